using System;
using System.Windows.Forms;
using calravia.SyvaLio;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;

namespace calravia.TiLocalDisplay
{
    /// <summary>
    /// Start of TiLocalDisplay: reads the brand and the languages from appParams.xml, sets up the
    /// application and opens the start menu.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Init();
            try
            {
                Application.Run(new StartMenu());
            }
            finally
            {
                AppFolderManager.UninitAppFolders();
            }
        }

        /// <summary>
        /// Everything the program needs before its first window.
        /// </summary>
        internal static void Init()
        {
            ConfiguratorAttributes.SetSoftwareVersionName();

            GenericUtility.GetAppAttributes();
            BTPropertyParser appParams = GenericUtility.PropertyParser;
            ConfiguratorAttributes.Brand = appParams.GetProperty("appParams/brand");
            ConfiguratorAttributes.AvailableLanguages = appParams.GetProperty("appParams/availableLanguages");

            GenericUtility.InitApplication();
            GenericUtility.Navi = Navi.startMenu;
        }
    }
}
