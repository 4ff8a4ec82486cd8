namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// How private an item is. Pocket Outlook items and MAPI messages (PR_SENSITIVITY) number
	/// these alike, so one enum serves both.
	/// </summary>
	public enum Sensitivity {
		Normal       = 0,
		Personal     = 1,
		Private      = 2,
		Confidential = 3
	}
}	// ns
