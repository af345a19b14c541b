using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;

using calravia.TiLocalDisplay.Generic;

namespace calravia.TiLocalDisplay
{
	/// <summary>
	/// Class ConfiguratorAttributes contains all the attributes for the configurator.
	/// </summary>
	class ConfiguratorAttributes
	{
		#region SkinVer
		/// <summary>
		/// SkinVer and ManagedFwVers are compile-time constants, so other assemblies that reference
		/// them take the value in when they are built.
		/// </summary>
		internal const string SkinVer = "1";
		#region ManagedFwVers
		internal const string ManagedFwVers = "1";

		/// <summary>
		/// Brand and the language list stay null until something assigns them; no default is given
		/// here.
		/// </summary>
		static string _brand;
		static string _availableLanguages;

		static string _softwareFriendlyName = "TiLocalDisplay";
		
		static string _appResourcesDllName = "appResources.dll";
		static string _appParamsDllName = "appParams.dll";
		static string _appParamsXmlName = "appParams.xml";

		internal static string iniFileName = "app.ini";

		#region versions_name
		/// <summary>
		/// These five stay null until SetSoftwareVersionName has run.
		/// </summary>
		internal static string SoftwareNameWithVersion;
		internal static string SoftwareVersion;
		internal static string SoftwareVersionV;
		internal static string SoftwareVersionR;
		internal static string SoftwareVersionB;
		#endregion

		static string _deviceFriendlyName = "TiLocalDisplay";
		/// <summary>
		/// Device and brand IDs are kept as two-digit strings. The scenario grid compares BrandID
		/// with "02" to choose the description of the name field.
		/// </summary>
		static string _deviceID = "07";
		static string _deviceID2 = "40";
		static string _deviceID3 = "00";
		static string _brandID = "01";
		static string _zipFrwPassword = "<zip-firmware-password>";

		static string _confPwd = "<configuration-zip-password>";	// Password per Zip cifrati dalla Home
		// ATTENZIONE:
		// Lo stesso valore deve essere inserito anche nella property
		// di GlobalProtection

		/// <summary>
		/// Gets and sets the Brand of the project
		/// </summary>
		public static string Brand
		{
			get
			{
				return _brand;
			}

			set
			{
				_brand = value;
			}
		}

		/// <summary>
		/// Gets and sets the languages available for this project
		/// </summary>
		public static string AvailableLanguages
		{
			get
			{
				return _availableLanguages;
			}

			set
			{
				_availableLanguages = value;
			}
		}

		/// <summary>
		/// Gets and sets the Friendly Name of the Software
		/// </summary>
		public static string SoftwareFriendlyName	
		{
			get	
			{
				return _softwareFriendlyName;
			}
			set	
			{
				_softwareFriendlyName = value;
			}
		}
		/// <summary>
		///< Gets the name of the file - to be copied in the ext flash boot partitionate a tempo di link
		/// </summary>
		public static string AppResourcesDllName
		{
			get
			{
				return _appResourcesDllName;
			}
		}

		/// <summary>
		///< Gets the name of the file - to be copied in the ext flash boot partition al tempo di link
		/// </summary>
		public static string AppParamsDllName
		{
			get
			{
				return _appParamsDllName;
			}
		}

		/// <summary>
		/// Gets and sets the app params xml file name
		/// </summary>
		public static string AppParamsXmlName
		{
			get
			{
				return _appParamsXmlName;
			}
			set
			{
				_appParamsXmlName = value;
			}
		}

		/// <summary>
		/// Gets and sets the device's friendly name
		/// </summary>
		public static string DeviceFriendlyName	
		{
			get	
			{
				return _deviceFriendlyName;
			}
			set	
			{
				_deviceFriendlyName = value;
			}
		}
		/// <summary>
		/// Gets and sets the ID to put in the ProFile
		/// </summary>
		public static string DeviceID	
		{
			get	
			{
				return _deviceID;
			}
			set	
			{
				_deviceID = value;
			}
		}
		/// <summary>
		/// Gets and sets the ID2 to put in the ProFile
		/// </summary>
		public static string DeviceID2	
		{
			get	
			{
				return _deviceID2;
			}
			set	
			{
				_deviceID2 = value;
			}
		}
		/// <summary>
		/// Gets and sets the ID3 to put in the ProFile
		/// </summary>
		public static string DeviceID3	
		{
			get	
			{
				return _deviceID3;
			}
			set	
			{
				_deviceID3 = value;
			}
		}

		/// <summary>
		/// Gets and sets the ID to put an the ProFile
		/// </summary>
		public static string BrandID	
		{
			get	
			{
				return _brandID;
			}
			set	
			{
				_brandID = value;
			}
		}

		/// <summary>
		/// Gets and sets the password to unzip the frw package
		/// </summary>
		public static string ZipFrwPassword	
		{
			get	
			{
				return _zipFrwPassword;
			}
			set	
			{
				_zipFrwPassword = value;
			}
		}

		/// <summary>
		/// Gets and sets the ZipFilePassword for GlobalProtection
		/// </summary>
		public static string ConfPwd	
		{
			get	
			{
				return _confPwd;
			}
			set	
			{
				_confPwd = value;
			}
		}

		/// <summary>
		/// Method that sets the current SoftwareVersion according to major and minor version
		/// </summary>
		internal static void SetSoftwareVersionName()
		{
			// Throws if ProductVersion is not a dotted numeric version. With only major.minor,
			// Build is -1 and shows up as such below.
			System.Version applicationVersion = new Version(Application.ProductVersion);
						
			SoftwareVersion = String.Format("{0}.{1}.{2}", applicationVersion.Major, applicationVersion.Minor, applicationVersion.Build);
			
			// The build number is left out of this name. Example: friendly name TiLocalDisplay and
			// version 1.2.3 give "TiLocalDisplay_0102".
			SoftwareNameWithVersion = String.Format("{0}_{1}{2}", SoftwareFriendlyName, applicationVersion.Major.ToString().PadLeft(2,'0'), applicationVersion.Minor.ToString().PadLeft(2,'0'));
			
			// Each part is padded to at least two digits, so 1 gives "01". PadLeft never shortens,
			// so 123 stays "123".
			SoftwareVersionV = applicationVersion.Major.ToString().PadLeft(2,'0');
			SoftwareVersionR = applicationVersion.Minor.ToString().PadLeft(2, '0');
			SoftwareVersionB = (applicationVersion.Build.ToString().PadLeft(2, '0'));
		}
		#endregion
		#endregion
		#region Skins
		/// <summary>
		/// Fixed once, when the type is initialized, from the executable's folder rather than the
		/// current directory.
		/// </summary>
		internal static string SkinsFolder = Path.Combine(Application.StartupPath,"Skins");
		
		#endregion

	}
}
