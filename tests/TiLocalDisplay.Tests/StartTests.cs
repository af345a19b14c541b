/*
 * App.Start is expected to read the brand and available languages, create the ini file with log
 * level "0", and load an XML document that has a function node.
 */
using System.IO;
using calravia.TiLocalDisplay;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;
using Xunit;

namespace TiLocalDisplay.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReadsAppParamsAndOpensTheStartMenuWithItsTexts()
        {
            App.Start();

            Assert.Equal("01", ConfiguratorAttributes.Brand);
            Assert.Equal("en,it", ConfiguratorAttributes.AvailableLanguages);
            string ini = Path.Combine(AppFolderManager.GetFolder(FolderTypes.IniFolder), ConfiguratorAttributes.iniFileName);
            Assert.True(File.Exists(ini));
            Assert.Equal("0", IniFileManager.GetValue("Log", "level"));
            Assert.NotNull(XMLManager.XmlDoc.SelectSingleNode("//function"));

            // The start menu opened afterwards shows its English texts.
            using (StartMenu start = App.StartMenu())
            {
                start.Show();
                Assert.Equal("New project", start.Controls.Find("uiButtonNew", true)[0].Text);
            }
        }
    }
}
