using System;
using System.Windows.Forms;

namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// Defines the type of action to perform with the aplications.
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Represents a new project
        /// </summary>
        New,
        /// <summary>
        /// Represents a project to be opened
        /// </summary>
        Open,
        /// <summary>
        /// Represents the upload section.
        /// </summary>
        Upload,
		/// <summary>
		/// Represents the update firmware section
		/// </summary>
		UpdateFwBootLoader,
        /// <summary>
        /// Represents the EEPROM update section.
        /// </summary>
        UpdateEEprom,
        /// <summary>
        /// Represents the upload img section.
        /// </summary>
        UpdateImg
    }
    
	/// <summary>
	/// The start menu followed by three steps. The declared order gives the values 0 to 3.
	/// </summary>
	public enum Navi{
        startMenu,
        passo1,
        passo2,
        passo3
    }

    /// <summary> Defines the available and supported style of user interface
	/// The number is related to the xml theme
	/// resource defined by means of Janus style object.</summary>
	/// <remarks>Date: 03/02/2006</remarks>
    public enum Styles : int
    {
        /// <summary>
        /// The numbers match the xml theme resources, so keep them fixed. Default is 3, not 0, so
        /// an unset Styles value means Polyx.
        /// </summary>
        Polyx=0,
        AxoluteDark=1,
        Lexus=2,
        Default=3,
        Glass=4,
        AxoluteLight=5,
        Rainbow = 6
		
	}

    /// <summary>
    /// Struct that defines properties to a form.
    /// </summary>
    public struct FormDimension
    {
        /// <summary>
        /// width
        /// </summary>
        public int width;
        /// <summary>
        /// height
        /// </summary>
        public int height;
        /// <summary>
        /// left
        /// </summary>
        public int left;
        /// <summary>
        /// top
        /// </summary>
        public int top;

        /// <summary>
        /// Type of form
        /// </summary>
        public FormWindowState fws;
    }
}
