namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The priority of a task or a message. Pocket Outlook and MAPI (PR_IMPORTANCE) number these
	/// alike, so one enum serves both.
	/// </summary>
	public enum Importance {
		Low          = 0,
		Normal       = 1,
		High         = 2
	}
}	// ns
