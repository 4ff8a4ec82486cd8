using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Options for a named property that PimPropertySet.Add creates. They are OR-ed into the
	/// GetIDsFromNames flags beside PIM_CREATE, so they keep the store's bit values.
	/// </summary>
	[Flags]
	public enum PimPropertyFlags {
		Indexed      = 0x200000,	// Indexed for faster Find
		DoNotReplicate = 0x400000	// Not carried over when the item is copied
	}
}	// ns
