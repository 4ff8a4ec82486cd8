namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// How a Message object came to be: new, or opened from a stored item.
	/// </summary>
	internal enum CreationType {
		New        = 0,
		FromItemId = 1
	}
}	// ns
