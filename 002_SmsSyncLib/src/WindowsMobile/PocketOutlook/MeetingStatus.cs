namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Built from the store's meeting bits: meeting 1, received 2, canceled 4. An accepted
	/// meeting was received (1 + 2); a canceled one was received and canceled (1 + 2 + 4).
	/// </summary>
	public enum MeetingStatus {
		NonMeeting   = 0,
		Meeting      = 1,
		MeetingAccepted = 3,
		MeetingCanceled = 7
	}
}	// ns
