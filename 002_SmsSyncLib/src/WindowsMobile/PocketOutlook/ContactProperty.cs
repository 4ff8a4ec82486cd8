/*
 * Enums for contact searches, for the kind of contact (device or SIM), and for the native property
 * identifiers of a contact's fields. The native store matches these identifiers by their explicit
 * values, so each must keep its value.
 */
using System;
using SmsSyncLib.WindowsCE;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	[Flags]
	public enum FindMatchingContactFlags {
		/// <summary>
		/// The search flags combine bitwise; matching on phone or e-mail is FindPhone | FindEmail,
		/// which is 3.
		/// </summary>
		FindPhone        = 1,	// Find the first phone match
		FindEmail        = 2,	// Find the first email match
		FindFileAs       = 4,	// Find the first FileAs match
		/// <summary>
		/// 0x80000000 is above int.MaxValue, so unchecked keeps the bit pattern, giving
		/// int.MinValue. FindPhone | IncludeSIM is then unchecked((int)0x80000001), a negative
		/// number.
		/// </summary>
		IncludeSIM       = unchecked((int) 0x80000000)	// Include SIM contacts
	}

	//=========================================================================
	// Contacts
	//=========================================================================
	public enum ContactType {
		Device       = 0,	// Device contact
		Sim          = 1	// SIM contact
	}

	/// <summary>
	/// Body (270467103), Categories, FolderCategories, DoNotSynchronize, Recent and SourceId have
	/// the same values as AppointmentProperty members, so a bare number does not show which kind of
	/// item it came from.
	/// </summary>
	public enum ContactProperty {
		AccountName  = 11206687,
		AllCommunicationMethods = 402915359,
		AllEmail     = 402718751,
		AllInstantMessaging = 402849823,
		AllPhone     = 402653215,
		AllPhoneAndSIM = 403046431,
		AllTextMessaging = 402784287,
		AllVoice     = 402980895,
		Anniversary  = 15794240,
		AssistantName= 9371679,
		AssistantTelephoneNumber = 10551327,
		Birthday     = 15728704,
		Body         = 270467103,
		BodyInk      = 1966180,
		Business2TelephoneNumber = 9961503,
		BusinessAddress = 281018399,
		BusinessAddressCity = 12714015,
		BusinessAddressCountry = 12910623,
		BusinessAddressPostalCode = 12845087,
		BusinessAddressState = 12779551,
		BusinessAddressStreet = 12648479,
		BusinessFaxNumber = 10158111,
		BusinessTelephoneNumber = 9895967,
		CarTelephoneNumber = 10354719,
		Categories   = 270336031,
		Children     = 10879007,
		CompanyName  = 9043999,
		CompanyTelephoneNumber = 10485791,
		/// <summary>
		/// This member shares its name with the ContactType enum above. Inside this enum the name
		/// means the property identifier, so code outside may need ContactProperty.ContactType to
		/// tell the two apart.
		/// </summary>
		ContactType  = 16908307,
		CustomerId   = 11075615,
		Department   = 9109535,
		DisplayName  = 279183391,
		DoNotSynchronize = 269484051,
		Email1Address= 9437215,
		Email2Address= 9502751,
		Email3Address= 9568287,
		FileAs       = 8388639,
		FirstName    = 8519711,
		FolderCategories = 270139423,
		GovernmentId = 11141151,
		Home2TelephoneNumber = 10092575,
		HomeAddress  = 282066975,
		HomeAddressCity = 13762591,
		HomeAddressCountry = 13959199,
		HomeAddressPostalCode = 13893663,
		HomeAddressState = 13828127,
		HomeAddressStreet = 13697055,
		HomeFaxNumber = 10223647,
		HomeTelephoneNumber = 10027039,
		IM1Address   = 9633823,
		IM2Address   = 9699359,
		IM3Address   = 9764895,
		JobTitle     = 9175071,
		LastName     = 8650783,
		Manager      = 9240607,
		MiddleName   = 8585247,
		Mms          = 279117855,
		MobileTelephoneNumber = 9830431,
		Nickname     = 8781855,
		Notification = 268501011,
		OfficeLocation = 9306143,
		OtherAddress = 283115551,
		OtherAddressCity = 14811167,
		OtherAddressCountry = 15007775,
		OtherAddressPostalCode = 14942239,
		OtherAddressState = 14876703,
		OtherAddressStreet = 14745631,
		PagerNumber  = 10289183,
		Picture      = 16711780,
		RadioTelephoneNumber = 10420255,
		Recent       = 270270475,
		RingTone     = 11010079,
		SIMPhone     = 196639,
		SmartProperty = 16252947,
		Sms          = 279052319,
		SourceId     = 1769491,
		Spouse       = 10813471,
		Suffix       = 8716319,
		Title        = 8454175,
		WebPage      = 10944543,
		YomiCompanyName = 8978463,
		YomiFileAs      = 16842783,
		YomiFirstName   = 8847391,
		YomiLastName    = 8912927
	}
}	// ns
