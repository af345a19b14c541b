using System;
using calravia.TiLocalDisplay.Generic;

namespace calravia.TiLocalDisplay.Managers
{
	/// <summary>
	///		Defines the types of folder attributes.
	/// </summary>
	public enum FolderAttributes {
		/// <summary>
		/// Temporary is 0, so a field of this type that was never set reads as Temporary.
		/// </summary>
		Temporary=0, 
		/// <summary>
		/// marks folder as persisitent
		/// </summary>
		Permanent=1,
		/// <summary>
		/// These are plain values, unlike FolderTypes below, whose members are single bits and can
		/// be combined.
		/// </summary>
		Session = 2
	};

	/// <summary>
	/// Defines the types of folder.
	/// </summary>
    [Flags]
	public enum FolderTypes {
        /// <summary>
        /// Represents a Temporary Folder.
        /// </summary>
		TemporaryFolder = 0x01,
        /// <summary>
        /// Represents the ServicePackTempFolder.
        /// </summary>
        ServicePackTempFolder = 0x02,
        /// <summary>
        /// Represents the SystemFolder.
        /// </summary>
        SystemFolder = 0x04,
        /// <summary>
        /// Represents the LogFolder.
        /// </summary>
        LogFolder = 0x08,
        /// <summary>
        /// Represents the IniFolder.
        /// </summary>
		IniFolder = 0x10,
        /// <summary>
        /// represents the PermanentFwFilesFolder.
        /// </summary>
        PermanentFwFilesFolder = 0x20,
        /// <summary>
        /// Represents the GuiTemplateWorkingFolder.
        /// </summary>
        guiTemplateWorkingFolder = 0x40
	};
}
