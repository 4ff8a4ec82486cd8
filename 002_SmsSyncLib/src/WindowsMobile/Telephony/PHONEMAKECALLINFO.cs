namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The call request that PhoneMakeCall takes (phone.h).
	/// </summary>
	internal struct PHONEMAKECALLINFO
	{
	}
}
