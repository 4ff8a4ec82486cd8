namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The kind of object an entry id opened, as OpenEntry reports it (MAPI_STORE, MAPI_FOLDER,
	/// MAPI_MESSAGE).
	/// </summary>
	internal enum MessagingType {
		Store   = 1,
		Folder  = 3,
		Message = 5
	}
}	// ns
