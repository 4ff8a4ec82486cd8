namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Which recipient list of a message a collection holds; written as PR_RECIPIENT_TYPE, so the
	/// values are MAPI_TO, MAPI_CC and MAPI_BCC.
	/// </summary>
	public enum RecipientCollectionType {
		/// <summary>The To: list.</summary>
		To  = 1,
		/// <summary>The Cc: list.</summary>
		Cc  = 2,
		/// <summary>The Bcc: list.</summary>
		Bcc = 3
	}

	/// <summary>
	/// A meeting attendee's answer. Other values pass through from the store unnamed.
	/// </summary>
	public enum RecipientStatus {
		/// <summary>No answer is known.</summary>
		Unknown = 0
	}

	/// <summary>
	/// A meeting attendee's role. Other values pass through from the store unnamed.
	/// </summary>
	public enum RecipientType {
		/// <summary>No role is known.</summary>
		Unknown = 0
	}
}	// ns
