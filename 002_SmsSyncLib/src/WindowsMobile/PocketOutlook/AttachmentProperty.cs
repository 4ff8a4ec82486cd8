/*
 * Native property identifiers for an attachment's data, file name, method, number and size, stored
 * as uint.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	internal enum AttachmentProperty : uint {
		AttachmentDataBin  = 922812674,
		AttachmentFilename = 923009055,
		AttachmentMethod   = 923074563,
		AttachmentNumber   = 237043715,
		AttachmentSize     = 236978179
	}
}	// ns
