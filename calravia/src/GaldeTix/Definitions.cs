/*
 * Maps device models to integer codes in two enums, one per catalog. The same model can carry
 * different codes in each: F452 is 6 in DeviceCatalogEthOPEN and 4 in DeviceCatalogSerialUSB,
 * while undefined is -1 in both.
 */
namespace GaldeTix
{
	public class Definitions
	{
		public Definitions() {}

		public enum DeviceCatalogEthOPEN
		{
			undefined = -1,
			F451 = 0,
			F451V = 1,
			MHSERVER = 2,
			MHGSM = 3,
			MH200 = 4,
			Telephone_communicator = 5,
			F452 = 6,
			F452V = 7,
			Porter_graphic_display = 8,
			Antitheft_control_panel = 9,
			GSM_Antitheft_control_panel = 10,
			MHSERVER2 = 11,
			F453AV = 12,
			H_L_N_NT4684 = 13,
			MHPOWERTV = 14,
			Gateway_KNX = 15,
			F453 = 16,
			INTERF2FIP = 17,
			LGRF452 = 18,
			LGRMH200 = 19,
			LGRH4684 = 20
		}

		public enum DeviceCatalogSerialUSB
		{
			undefined = -1,
			F451 = 0,
			F451V = 1,
			MHSERVER = 2,
			F457_WAPSERVER = 3,
			F452 = 4,
			F452V = 5,
			MH200 = 6,
			H4684 = 7,
			F453 = 8,
			F453AV = 9,
			INTERF2FIP = 10,
			LGRF452 = 11,
			LGRMH200 = 12,
			LGRH4684 = 13
		}
	}
}
