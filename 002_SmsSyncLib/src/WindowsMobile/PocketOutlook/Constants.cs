namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// MAPI constants that callers pass by name.
	/// </summary>
	internal static class Constants {
		/// <summary>Bookmark of a table's first row, for IMAPITable.SeekRow.</summary>
		internal const int BOOKMARK_BEGINNING = 0;
	}
}	// ns
