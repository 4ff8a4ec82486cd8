/*
 * How much of a message has been downloaded, plus native store event kinds, each event kind a
 * separate bit from 2 to 64.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	public enum DownloadState {
		HeaderOnly   = 0,
		FullItem     = 1,
		Partial      = 2
	}

	internal enum EventType {
		NewMail        = 2,
		ObjectCreated  = 4,
		ObjectDeleted  = 8,
		ObjectModified = 16,
		ObjectMoved    = 32,
		ObjectCopied   = 64
	}
}	// ns
