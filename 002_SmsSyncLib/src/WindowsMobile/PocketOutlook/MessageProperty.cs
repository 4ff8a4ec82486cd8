namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// MAPI property tags of a message (property id in the high word, type in the low word).
	/// MessageCondition stores a member's name, so the names must stay as they are.
	/// </summary>
	public enum MessageProperty {
		/// <summary>PR_SUBJECT.</summary>
		Subject             = 0x0037001F,
		/// <summary>PR_MESSAGE_CLASS.</summary>
		MessageClass        = 0x001A001F,
		/// <summary>PR_BODY.</summary>
		Body                = 0x1000001F,
		/// <summary>PR_MSG_STATUS.</summary>
		MessageStatus       = 0x0E170003,
		/// <summary>PR_MESSAGE_FLAGS.</summary>
		MessageFlags        = 0x0E070003,
		/// <summary>PR_MESSAGE_DELIVERY_TIME.</summary>
		MessageDeliveryTime = 0x0E060040,
		/// <summary>PR_SENDER_EMAIL_ADDRESS.</summary>
		SenderEmailAddress  = 0x0C1F001F,
		/// <summary>PR_SENDER_NAME.</summary>
		Sender              = 0x0C1A001F,
		/// <summary>PR_HASATTACH.</summary>
		HasAttachments      = 0x0E1B000B,
		/// <summary>PR_IMPORTANCE.</summary>
		Importance          = 0x00170003,
		/// <summary>PR_SENSITIVITY.</summary>
		Sensitivity         = 0x00360003
	}

	/// <summary>
	/// Tags the library reads for itself: entry ids of a store's special folders (the Windows
	/// Mobile ones in the 0x81xx range) and of messages.
	/// </summary>
	internal enum InternalProperty {
		EntryID               = 0x0FFF0102,
		ParentEntryID         = 0x0E090102,
		IpmSubtreeEntryID     = 0x35E00102,
		IpmOutboxEntryID      = 0x35E20102,
		IpmWasteBasketEntryID = 0x35E30102,
		IpmSentmailEntryID    = 0x35E40102,
		IpmInboxEntryID       = unchecked((int)0x81030102),
		IpmDraftsEntryID      = unchecked((int)0x81040102),
		SmsRawBody            = unchecked((int)0x81320102),
		ContentLengthEx       = unchecked((int)0x81070003)
	}

	/// <summary>
	/// MAPI property tags of a message folder.
	/// </summary>
	public enum MessageFolderProperty {
		/// <summary>PR_DISPLAY_NAME.</summary>
		DisplayName = 0x3001001F
	}
}	// ns
