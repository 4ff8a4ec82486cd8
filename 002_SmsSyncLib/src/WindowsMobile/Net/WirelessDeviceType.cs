/*
 * Radio save actions, device kinds and radio states; Phone and Bluetooth get 2 and 3 by counting
 * on from WiFi = 1.
 */
namespace SmsSyncLib.WindowsMobile.Net
{
	//=========================================================================
	// RADIODEVICES.H
	//=========================================================================
	internal enum SAVEACTION {
		RADIODEVICES_DONT_SAVE	= 0x00000000,
		RADIODEVICES_PRE_SAVE	= 0x00000001,
		RADIODEVICES_POST_SAVE	= 0x00000002
	}

	public enum WirelessDeviceType {
		WiFi = 1,
		Phone,
		Bluetooth
	}

	public enum WirelessState {
		Off = 0,
		On = 1,
		Discoverable = 2
	}
}	// ns
