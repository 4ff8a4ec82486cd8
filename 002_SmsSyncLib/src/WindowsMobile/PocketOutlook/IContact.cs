/*
 * Declares the COM view of a Pocket Outlook contact, so managed code can read and write its fields
 * and can save, delete, copy and show it. The interface is not marked IUnknown-only, so it is
 * dual: the runtime places IDispatch's four slots ahead of the first method here. Every later
 * method is then reached only by its position in this list, never by its name. The 50 getters come
 * first, then the 50 setters in the same order, then the item actions. Moving, adding or dropping
 * any line shifts every slot after it, and calls then land on the wrong native function. Each void
 * method turns a failing HRESULT into an exception instead of returning it.
 */
using System;
using System.Runtime.InteropServices;
using SmsSyncLib.WindowsCE;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Contacts
	//=========================================================================
	[ComImport]
	[Guid("7F804E40-2010-11d2-8F18-0000F87A4335")]
	internal interface IContact {
		/// <summary>
		/// Dual like IAppointment: the slots follow IDispatch's in pimstore.h order, 50 getters,
		/// then 50 setters in the same order. Dates are DATE doubles.
		/// </summary>
		void get_Birthday(out DateTime pst);
		/// <summary>
		/// Like Birthday, the native DATE value is converted to a DateTime by the marshaler, and no
		/// time-zone step is applied here.
		/// </summary>
		void get_Anniversary(out DateTime pst);
		/// <summary>
		/// String getters receive a BSTR, which the marshaler turns into a String and then frees,
		/// so callers never handle the native buffer.
		/// </summary>
		void get_BusinessFaxNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_CompanyName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Department([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Email1Address([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_MobileTelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_OfficeLocation([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_PagerNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_BusinessTelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_JobTitle([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_HomeTelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Email2Address([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Spouse([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Email3Address([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Home2TelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_HomeFaxNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_CarTelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_AssistantName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_AssistantTelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Children([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Categories([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_WebPage([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Business2TelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Title([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		/// <summary>
		/// These name getters sit in the middle of the run, and their slots come only from where
		/// they stand in it. The order here has to keep matching the native declaration.
		/// </summary>
		void get_FirstName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_MiddleName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_LastName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Suffix([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_HomeAddressStreet([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_HomeAddressCity([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_HomeAddressState([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_HomeAddressPostalCode([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_HomeAddressCountry([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_OtherAddressStreet([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_OtherAddressCity([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_OtherAddressState([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_OtherAddressPostalCode([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_OtherAddressCountry([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		/// <summary>
		/// The address getters run Home, then Other, then Business, each as Street, City, State,
		/// PostalCode, Country. The setters repeat that exact run, so a change in one block has to
		/// be mirrored in the other.
		/// </summary>
		void get_BusinessAddressStreet([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_BusinessAddressCity([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_BusinessAddressState([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_BusinessAddressPostalCode([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_BusinessAddressCountry([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_RadioTelephoneNumber([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_FileAs([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Body([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_YomiCompanyName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_YomiFirstName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		/// <summary>
		/// This is the fiftieth and last getter; the slot right after it belongs to put_Birthday,
		/// which opens the setter half.
		/// </summary>
		void get_YomiLastName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);

		/// <summary>
		/// Setters use the same marshaling as the matching getter. A String passed in is copied
		/// into a new BSTR for the call and freed after it returns.
		/// </summary>
		void put_Birthday(DateTime st);
		void put_Anniversary(DateTime st);
		void put_BusinessFaxNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_CompanyName([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Department([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Email1Address([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_MobileTelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_OfficeLocation([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_PagerNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_BusinessTelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_JobTitle([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_HomeTelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Email2Address([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Spouse([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Email3Address([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Home2TelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_HomeFaxNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_CarTelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_AssistantName([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_AssistantTelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Children([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Categories([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_WebPage([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Business2TelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Title([MarshalAs(UnmanagedType.BStr)] String pwsz);
		/// <summary>
		/// The setters keep the getters' order exactly, so a name field's put_ slot is its get_
		/// slot plus fifty.
		/// </summary>
		void put_FirstName([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_MiddleName([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_LastName([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Suffix([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_HomeAddressStreet([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_HomeAddressCity([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_HomeAddressState([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_HomeAddressPostalCode([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_HomeAddressCountry([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_OtherAddressStreet([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_OtherAddressCity([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_OtherAddressState([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_OtherAddressPostalCode([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_OtherAddressCountry([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_BusinessAddressStreet([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_BusinessAddressCity([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_BusinessAddressState([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_BusinessAddressPostalCode([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_BusinessAddressCountry([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_RadioTelephoneNumber([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_FileAs([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Body([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_YomiCompanyName([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_YomiFirstName([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_YomiLastName([MarshalAs(UnmanagedType.BStr)] String pwsz);

		/// <summary>
		/// Save commits the values set through the put_ methods to the store.
		/// </summary>
		void Save();
		void Delete();
		/// <summary>
		/// Copy hands back a second IContact in its own wrapper, which is independent of this one.
		/// </summary>
		void Copy(out IContact ppolCopy);
		void Display();
		/// <summary>
		/// get_Oid yields the 32-bit object identifier of the stored item.
		/// </summary>
		void get_Oid(out Int32 poid);
		/// <summary>
		/// put_BodyInk takes the CEBLOB by reference, so the native side receives its address
		/// rather than a copy; get_BodyInk writes one back through its out parameter.
		/// </summary>
		void put_BodyInk(ref CEBLOB pcebl);
		void get_BodyInk(out CEBLOB pcebl);
	}	// interface
}	// ns
