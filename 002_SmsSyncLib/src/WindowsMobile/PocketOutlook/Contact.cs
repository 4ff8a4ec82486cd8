using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Represents a PocketOutlook contact item.
    /// </summary>
    /// <remarks>Use the <see cref="Contact"/> class to create, modify, and remove Pocket Outlook Contacts.</remarks>
	public class Contact : PimItem, IDisposable
    {
        /// <summary>
        /// Handle to the wrapped store item. Most members go through it directly. Dispose releases
        /// it and sets it to null, and from then on any property access throws
        /// NullReferenceException.
        /// </summary>
        internal IContact contact;

        #region << Events >>

        /// <summary>
        /// AccountName property changed.
        /// </summary>
        public event EventHandler AccountNameChanged
        {
            add
            {
                // Handlers live in EventList under this string key. The matching setter raises the
                // event by looking up the same string, so the key here and the text in the setter
                // must match character for character, or handlers are stored but never called.
                this.EventList.AddHandler("AccountNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("AccountNameChanged", value);
            }
        }

        /// <summary>
        /// Anniversary property changed.
        /// </summary>
        public event EventHandler AnniversaryChanged
        {
            add
            {
                this.EventList.AddHandler("AnniversaryChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("AnniversaryChanged", value);
            }
        }

        /// <summary>
        /// AssistantName property changed.
        /// </summary>
        public event EventHandler AssistantNameChanged
        {
            add
            {
                this.EventList.AddHandler("AssistantNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("AssistantNameChanged", value);
            }
        }

        /// <summary>
        /// AssistantTelephoneNumber property changed.
        /// </summary>
        public event EventHandler AssistantTelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("AssistantTelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("AssistantTelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// Birthday property changed.
        /// </summary>
        public event EventHandler BirthdayChanged
        {
            add
            {
                this.EventList.AddHandler("BirthdayChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BirthdayChanged", value);
            }
        }

        /// <summary>
        /// Body property changed.
        /// </summary>
        public event EventHandler BodyChanged
        {
            add
            {
                this.EventList.AddHandler("BodyChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BodyChanged", value);
            }
        }

        /// <summary>
        /// Business2TelephoneNumber property changed.
        /// </summary>
        public event EventHandler Business2TelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("Business2TelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("Business2TelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// BusinessAddressCity property changed.
        /// </summary>
        public event EventHandler BusinessAddressCityChanged
        {
            add
            {
                this.EventList.AddHandler("BusinessAddressCityChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BusinessAddressCityChanged", value);
            }
        }

        /// <summary>
        /// BusinessAddressCountry property changed.
        /// </summary>
        public event EventHandler BusinessAddressCountryChanged
        {
            add
            {
                this.EventList.AddHandler("BusinessAddressCountryChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BusinessAddressCountryChanged", value);
            }
        }

        /// <summary>
        /// BusinessAddressPostalCode property changed.
        /// </summary>
        public event EventHandler BusinessAddressPostalCodeChanged
        {
            add
            {
                this.EventList.AddHandler("BusinessAddressPostalCodeChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BusinessAddressPostalCodeChanged", value);
            }
        }

        /// <summary>
        /// BusinessAddressState property changed.
        /// </summary>
        public event EventHandler BusinessAddressStateChanged
        {
            add
            {
                this.EventList.AddHandler("BusinessAddressStateChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BusinessAddressStateChanged", value);
            }
        }

        /// <summary>
        /// BusinessAddressStreet property changed.
        /// </summary>
        public event EventHandler BusinessAddressStreetChanged
        {
            add
            {
                this.EventList.AddHandler("BusinessAddressStreetChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BusinessAddressStreetChanged", value);
            }
        }

        /// <summary>
        /// BusinessFaxNumber property changed.
        /// </summary>
        public event EventHandler BusinessFaxNumberChanged
        {
            add
            {
                this.EventList.AddHandler("BusinessFaxNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BusinessFaxNumberChanged", value);
            }
        }

        /// <summary>
        /// BusinessTelephoneNumber property changed.
        /// </summary>
        public event EventHandler BusinessTelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("BusinessTelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("BusinessTelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// CarTelephoneNumber property changed.
        /// </summary>
        public event EventHandler CarTelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("CarTelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("CarTelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// Categories property changed.
        /// </summary>
        public event EventHandler CategoriesChanged
        {
            add
            {
                this.EventList.AddHandler("CategoriesChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("CategoriesChanged", value);
            }
        }

        /// <summary>
        /// Children property changed.
        /// </summary>
        public event EventHandler ChildrenChanged
        {
            add
            {
                this.EventList.AddHandler("ChildrenChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("ChildrenChanged", value);
            }
        }

        /// <summary>
        /// CompanyName property changed.
        /// </summary>
        public event EventHandler CompanyNameChanged
        {
            add
            {
                this.EventList.AddHandler("CompanyNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("CompanyNameChanged", value);
            }
        }

        /// <summary>
        /// CompanyTelephoneNumber property changed.
        /// </summary>
        public event EventHandler CompanyTelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("CompanyTelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("CompanyTelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// CustomerId property changed.
        /// </summary>
        public event EventHandler CustomerIdChanged
        {
            add
            {
                this.EventList.AddHandler("CustomerIdChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("CustomerIdChanged", value);
            }
        }

        /// <summary>
        /// Department property changed.
        /// </summary>
        public event EventHandler DepartmentChanged
        {
            add
            {
                this.EventList.AddHandler("DepartmentChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("DepartmentChanged", value);
            }
        }

        /// <summary>
        /// Email1Address property changed.
        /// </summary>
        public event EventHandler Email1AddressChanged
        {
            add
            {
                this.EventList.AddHandler("Email1AddressChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("Email1AddressChanged", value);
            }
        }

        /// <summary>
        /// Email2Address property changed.
        /// </summary>
        public event EventHandler Email2AddressChanged
        {
            add
            {
                this.EventList.AddHandler("Email2AddressChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("Email2AddressChanged", value);
            }
        }

        /// <summary>
        /// Email3Address property changed.
        /// </summary>
        public event EventHandler Email3AddressChanged
        {
            add
            {
                this.EventList.AddHandler("Email3AddressChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("Email3AddressChanged", value);
            }
        }

        /// <summary>
        /// FileAs property changed.
        /// </summary>
        public event EventHandler FileAsChanged
        {
            add
            {
                this.EventList.AddHandler("FileAsChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("FileAsChanged", value);
            }
        }

        /// <summary>
        /// FirstName property changed.
        /// </summary>
        public event EventHandler FirstNameChanged
        {
            add
            {
                this.EventList.AddHandler("FirstNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("FirstNameChanged", value);
            }
        }

        /// <summary>
        /// GovernmentId property changed.
        /// </summary>
        public event EventHandler GovernmentIdChanged
        {
            add
            {
                this.EventList.AddHandler("GovernmentIdChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("GovernmentIdChanged", value);
            }
        }

        /// <summary>
        /// Home2TelephoneNumber property changed.
        /// </summary>
        public event EventHandler Home2TelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("Home2TelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("Home2TelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// HomeAddressCity property changed.
        /// </summary>
        public event EventHandler HomeAddressCityChanged
        {
            add
            {
                this.EventList.AddHandler("HomeAddressCityChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("HomeAddressCityChanged", value);
            }
        }

        /// <summary>
        /// HomeAddressCountry property changed.
        /// </summary>
        public event EventHandler HomeAddressCountryChanged
        {
            add
            {
                this.EventList.AddHandler("HomeAddressCountryChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("HomeAddressCountryChanged", value);
            }
        }

        /// <summary>
        /// HomeAddressPostalCode property changed.
        /// </summary>
        public event EventHandler HomeAddressPostalCodeChanged
        {
            add
            {
                this.EventList.AddHandler("HomeAddressPostalCodeChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("HomeAddressPostalCodeChanged", value);
            }
        }

        /// <summary>
        /// HomeAddressState property changed.
        /// </summary>
        public event EventHandler HomeAddressStateChanged
        {
            add
            {
                this.EventList.AddHandler("HomeAddressStateChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("HomeAddressStateChanged", value);
            }
        }

        /// <summary>
        /// HomeAddressStreet property changed.
        /// </summary>
        public event EventHandler HomeAddressStreetChanged
        {
            add
            {
                this.EventList.AddHandler("HomeAddressStreetChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("HomeAddressStreetChanged", value);
            }
        }

        /// <summary>
        /// HomeFaxNumber property changed.
        /// </summary>
        public event EventHandler HomeFaxNumberChanged
        {
            add
            {
                this.EventList.AddHandler("HomeFaxNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("HomeFaxNumberChanged", value);
            }
        }

        /// <summary>
        /// HomeTelephoneNumber property changed.
        /// </summary>
        public event EventHandler HomeTelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("HomeTelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("HomeTelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// IM1Address property changed.
        /// </summary>
        public event EventHandler IM1AddressChanged
        {
            add
            {
                this.EventList.AddHandler("IM1AddressChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("IM1AddressChanged", value);
            }
        }

        /// <summary>
        /// IM2Address property changed.
        /// </summary>
        public event EventHandler IM2AddressChanged
        {
            add
            {
                this.EventList.AddHandler("IM2AddressChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("IM2AddressChanged", value);
            }
        }

        /// <summary>
        /// IM3Address property changed.
        /// </summary>
        public event EventHandler IM3AddressChanged
        {
            add
            {
                this.EventList.AddHandler("IM3AddressChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("IM3AddressChanged", value);
            }
        }

        /// <summary>
        /// JobTitle property changed.
        /// </summary>
        public event EventHandler JobTitleChanged
        {
            add
            {
                this.EventList.AddHandler("JobTitleChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("JobTitleChanged", value);
            }
        }

        /// <summary>
        /// LastName property changed.
        /// </summary>
        public event EventHandler LastNameChanged
        {
            add
            {
                this.EventList.AddHandler("LastNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("LastNameChanged", value);
            }
        }

        /// <summary>
        /// Manager property changed.
        /// </summary>
        public event EventHandler ManagerChanged
        {
            add
            {
                this.EventList.AddHandler("ManagerChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("ManagerChanged", value);
            }
        }

        /// <summary>
        /// MiddleName property changed.
        /// </summary>
        public event EventHandler MiddleNameChanged
        {
            add
            {
                this.EventList.AddHandler("MiddleNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("MiddleNameChanged", value);
            }
        }

        /// <summary>
        /// MobileTelephoneNumber property changed.
        /// </summary>
        public event EventHandler MobileTelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("MobileTelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("MobileTelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// Nickname property changed.
        /// </summary>
        public event EventHandler NicknameChanged
        {
            add
            {
                this.EventList.AddHandler("NicknameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("NicknameChanged", value);
            }
        }

        /// <summary>
        /// OfficeLocation property changed.
        /// </summary>
        public event EventHandler OfficeLocationChanged
        {
            add
            {
                this.EventList.AddHandler("OfficeLocationChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("OfficeLocationChanged", value);
            }
        }

        /// <summary>
        /// OtherAddressCity property changed.
        /// </summary>
        public event EventHandler OtherAddressCityChanged
        {
            add
            {
                this.EventList.AddHandler("OtherAddressCityChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("OtherAddressCityChanged", value);
            }
        }

        /// <summary>
        /// OtherAddressCountry property changed.
        /// </summary>
        public event EventHandler OtherAddressCountryChanged
        {
            add
            {
                this.EventList.AddHandler("OtherAddressCountryChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("OtherAddressCountryChanged", value);
            }
        }

        /// <summary>
        /// OtherAddressPostalCode property changed.
        /// </summary>
        public event EventHandler OtherAddressPostalCodeChanged
        {
            add
            {
                this.EventList.AddHandler("OtherAddressPostalCodeChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("OtherAddressPostalCodeChanged", value);
            }
        }

        /// <summary>
        /// OtherAddressState property changed.
        /// </summary>
        public event EventHandler OtherAddressStateChanged
        {
            add
            {
                this.EventList.AddHandler("OtherAddressStateChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("OtherAddressStateChanged", value);
            }
        }

        /// <summary>
        /// OtherAddressStreet property changed.
        /// </summary>
        public event EventHandler OtherAddressStreetChanged
        {
            add
            {
                this.EventList.AddHandler("OtherAddressStreetChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("OtherAddressStreetChanged", value);
            }
        }

        /// <summary>
        /// PagerNumber property changed.
        /// </summary>
        public event EventHandler PagerNumberChanged
        {
            add
            {
                this.EventList.AddHandler("PagerNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("PagerNumberChanged", value);
            }
        }

        /// <summary>
        /// Picture property changed.
        /// </summary>
        public event EventHandler PictureChanged
        {
            add
            {
                // This key is raised only by SetPicture. The Picture property itself has no
                // setter.
                this.EventList.AddHandler("PictureChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("PictureChanged", value);
            }
        }

        /// <summary>
        /// RadioTelephoneNumber property changed.
        /// </summary>
        public event EventHandler RadioTelephoneNumberChanged
        {
            add
            {
                this.EventList.AddHandler("RadioTelephoneNumberChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("RadioTelephoneNumberChanged", value);
            }
        }

        /// <summary>
        /// RingTone property changed.
        /// </summary>
        public event EventHandler RingToneChanged
        {
            add
            {
                this.EventList.AddHandler("RingToneChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("RingToneChanged", value);
            }
        }

       /// <summary>
       /// Spouse property changed.
       /// </summary>
        public event EventHandler SpouseChanged
        {
            add
            {
                this.EventList.AddHandler("SpouseChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("SpouseChanged", value);
            }
        }

        /// <summary>
        /// Suffix property changed.
        /// </summary>
        public event EventHandler SuffixChanged
        {
            add
            {
                this.EventList.AddHandler("SuffixChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("SuffixChanged", value);
            }
        }

        /// <summary>
        /// Title property changed.
        /// </summary>
        public event EventHandler TitleChanged
        {
            add
            {
                this.EventList.AddHandler("TitleChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("TitleChanged", value);
            }
        }

        /// <summary>
        /// WebPage property changed.
        /// </summary>
        public event EventHandler WebPageChanged
        {
            add
            {
                this.EventList.AddHandler("WebPageChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("WebPageChanged", value);
            }
        }

        /// <summary>
        /// YomiCompanyName property changed.
        /// </summary>
        public event EventHandler YomiCompanyNameChanged
        {
            add
            {
                this.EventList.AddHandler("YomiCompanyNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("YomiCompanyNameChanged", value);
            }
        }

        /// <summary>
        /// YomiFirstName property changed.
        /// </summary>
        public event EventHandler YomiFirstNameChanged
        {
            add
            {
                this.EventList.AddHandler("YomiFirstNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("YomiFirstNameChanged", value);
            }
        }

        /// <summary>
        /// YomiLastName property changed.
        /// </summary>
        public event EventHandler YomiLastNameChanged
        {
            add
            {
                this.EventList.AddHandler("YomiLastNameChanged", value);
            }
            remove
            {
                this.EventList.RemoveHandler("YomiLastNameChanged", value);
            }
        }
        #endregion


        /// <summary>
        /// Initializes a new instance of the Contact class.
        /// </summary>
        public Contact()
            : this(Utilities.PoomStore.Contacts)
        {
            // Set after both chained constructors have run. A contact made this way is only in
            // memory, and Update skips the Save call while this flag is false.
            this.isAdded = false;
        }

		internal Contact(Folder folder) : base(folder)
		{
            // Creates a new item in the store's memory. Save is called on it only from Update.
            this.contact = (IContact)Utilities.PoomStore.CreateItem(ItemType.Contact);
		}

        internal Contact(IContact pIContact)
            : base(Utilities.PoomStore.Contacts)
        {
            // Wraps an item that already exists without creating another. This instance then owns
            // the reference and releases it in Dispose. Copy uses it to wrap the duplicate.
            this.contact = pIContact;
        }

        /// <summary>
        /// Returns an opened <see cref="Contact"/> corresponding to the specified <see cref="ItemId"/>.
        /// </summary>
        /// <param name="itemId">Id of the contact to open.</param>
        public Contact(ItemId itemId)
        {
            // An item opened by id is already in the store, so Update saves it directly and keeps
            // this id.
            this.isAdded = true;
            this.id = itemId;
            object item = Utilities.PoomStore.GetItemFromOid(itemId.poomId);
            // A missing item and an item of another kind raise the same ArgumentException with the
            // same message.
            if (item == null)
            {
                throw new ArgumentException("Item referred to by ItemId is not a Contact");
            }
            if (!(item is IContact))
            {
                throw new ArgumentException("Item referred to by ItemId is not a Contact");
            }
            this.contact = ((IContact)(item));
        }

        /// <summary>
        /// Copies a <see cref="Contact"/>  to the Contacts folder.
        /// </summary>
        /// <returns>Copied <see cref="Contact"/>.</returns>
        public Contact Copy()
        {
            // The copy is a separate store item in a separate Contact. The caller disposes it
            // independently of this one. Null is returned when the COM call gives no copy.
            IContact copy;
            this.contact.Copy(out copy);
            if (copy != null) return new Contact(copy);
            return null;
        }

        /// <summary>
        /// Deletes the contact from the storage media.
        /// </summary>
        public override void Delete()
        {
            // Delete has to come before Dispose, which releases and nulls the COM reference. The
            // object is unusable once this returns.
            this.contact.Delete();
            this.Dispose();
        }

        /// <summary>
        /// Displays the current status of the <see cref="Contact"/> item just as if the user had picked the item from the item list and tapped Edit.
        /// </summary>
        internal override void Display()
        {
            this.contact.Display();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><b>true</b> if managed resources should be disposed; otherwise, <b>false</b>.</param>
        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run again, for example after Delete, without releasing
            // the same reference twice.
            if (this.contact != null)
            {
                Marshal.ReleaseComObject(this.contact);
                this.contact = null;
            }
            // Base cleanup runs after the COM reference has been released, on both the disposing
            // and finalizing paths.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows a map and directions to the contact's address.
        /// </summary>
        public void FindOnMap()
        {
            // Looks up the contact by its stored id's poomId. The contact therefore needs an id,
            // as one opened by id or saved through Update has.
            Utilities.FindOnMap(ItemId.poomId, ItemType.Contact);
        }

        internal override void GetItem()
        {
            // The base type and OpenProperty in Picture and SetPicture reach the item through this
            // field.
            this.item = (IItem)(this.contact);
        }

        internal override int GetOid()
        {
            int poomId;
            // The object id the store assigned to this item.
            this.contact.get_Oid(out poomId);
            return poomId;
        }

        /// <summary>
        /// Saves the <see cref="Contact"/> in vCard format.
        /// </summary>
        /// <param name="path">File path.</param>
        public void SaveAs(string path)
        {
            // Append is false, so an existing file at path is replaced, not extended.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false);
            // The embedded CRLF makes this single call write both the BEGIN and the VERSION lines,
            // so the card declares itself as vCard 2.1.
            sw.WriteLine("BEGIN:VCARD\r\nVERSION:2.1");
            // N is written even when both names are empty, giving "N:;". Family name comes first
            // and given name second, as the vCard N field orders them.
            sw.WriteLine("N:"+LastName+";"+FirstName);
            // FN is always written. It takes FileAs as stored, not a name assembled from the
            // parts.
            sw.WriteLine("FN:"+FileAs);
            // ORG is written when either part is set. A missing part is left blank beside the
            // semicolon, so a company with no department gives "ORG:C;".
            if (CompanyName != "" | Department != "")
            {
                sw.WriteLine("ORG:" + CompanyName + ";" + Department);
            }
            if (JobTitle != "")
            {
                sw.WriteLine("TITLE:" + JobTitle);
            }
            if (Body != "")
            {
                // The note is quoted-printable encoded so that line breaks and non-ASCII text in
                // the body fit on one property line.
                sw.WriteLine("NOTE;ENCODING=QUOTED-PRINTABLE:" + Utilities.QuotedPrintableEncode(Body));
            }
            if (BusinessTelephoneNumber != "")
            {
                sw.WriteLine("TEL;WORK;VOICE:" + BusinessTelephoneNumber);
            }
            // The second work number carries the same WORK;VOICE tags as the first, so a reader
            // sees two work voice numbers in file order.
            if (Business2TelephoneNumber != "")
            {
                sw.WriteLine("TEL;WORK;VOICE:" + Business2TelephoneNumber);
            }
            if (HomeTelephoneNumber != "")
            {
                sw.WriteLine("TEL;HOME;VOICE:" + HomeTelephoneNumber);
            }
            if (MobileTelephoneNumber != "")
            {
                sw.WriteLine("TEL;CELL;VOICE:" + MobileTelephoneNumber);
            }
            if (CarTelephoneNumber != "")
            {
                sw.WriteLine("TEL;CAR;VOICE:" + CarTelephoneNumber);
            }
            if (PagerNumber != "")
            {
                sw.WriteLine("TEL;Pager;VOICE:" + PagerNumber);
            }
            if (BusinessFaxNumber != "")
            {
                sw.WriteLine("TEL;WORK;FAX:" + BusinessFaxNumber);
            }
            if (HomeFaxNumber != "")
            {
                sw.WriteLine("TEL;HOME;FAX:" + HomeFaxNumber);
            }
            if (Home2TelephoneNumber != "")
            {
                // The second home number shares the HOME;VOICE tags of the first, in the same way
                // as the two work numbers.
                sw.WriteLine("TEL;HOME;VOICE:" + Home2TelephoneNumber);
            }
            // The non-short-circuit | calls all six getters, each a round trip to the COM item.
            // The block is written when any one of them is non-empty, and empty parts stay as
            // blank slots between the semicolons.
            if (OfficeLocation != "" | BusinessAddressStreet != "" | BusinessAddressCity != "" | BusinessAddressState != "" | BusinessAddressCountry != "" | BusinessAddressPostalCode != "")
            {
                // The vCard 2.1 ADR value runs post office box; extended address; street;
                // locality; region; postal code; country. The box is left empty and OfficeLocation
                // fills the extended slot, so the line reads
                // ";Office;Street;City;State;Postal;Country" after the tag.
                sw.WriteLine("ADR;WORK:;" + OfficeLocation + ";" + BusinessAddressStreet + ";" + BusinessAddressCity + ";" + BusinessAddressState + ";" + BusinessAddressPostalCode + ";" + BusinessAddressCountry);
                // The label is the printable form of the same address. It puts office, street,
                // "city, state postal" and country on separate lines joined with CRLF,
                // quoted-printable encoded so the breaks fit on one property line. With no office
                // and parts S, C, ST, P, K it starts with an empty line, then "S", "C, ST P" and
                // "K".
                sw.WriteLine("LABEL;WORK;ENCODING=QUOTED-PRINTABLE:" + Utilities.QuotedPrintableEncode(OfficeLocation + "\r\n" + BusinessAddressStreet + "\r\n" + BusinessAddressCity + ", " + BusinessAddressState + " " + BusinessAddressPostalCode + "\r\n" + BusinessAddressCountry));
            }
            // The home block is written when any of its five fields is set. There is no office
            // field on the home side.
            if (HomeAddressStreet != "" | HomeAddressCity != "" | HomeAddressState != "" | HomeAddressCountry != "" | HomeAddressPostalCode != "")
            {
                // The box and extended slots are both empty on the home side, hence the two
                // semicolons before the street.
                sw.WriteLine("ADR;HOME:;;" + HomeAddressStreet + ";" + HomeAddressCity + ";" + HomeAddressState + ";" + HomeAddressPostalCode + ";" + HomeAddressCountry);
                // Same layout as the work label minus the office line. For example, S, C, ST, P, K
                // gives "S\r\nC, ST P\r\nK". An empty city still leaves ", ST P" on the middle
                // line.
                sw.WriteLine("LABEL;HOME;ENCODING=QUOTED-PRINTABLE:" + Utilities.QuotedPrintableEncode(HomeAddressStreet + "\r\n" + HomeAddressCity + ", " + HomeAddressState + " " + HomeAddressPostalCode + "\r\n" + HomeAddressCountry));
            }
            // WebPage is null both when nothing is stored and when the stored text cannot be
            // parsed as a Uri. Either way no URL line is written.
            if (WebPage != null)
            {
                // The URL goes out in Uri.ToString form, which can differ in small details from
                // the text that was stored.
                sw.WriteLine("URL;WORK:" + WebPage.ToString());
            }
            // MinValue is how the Birthday getter reports an unset date, so an unset birthday
            // writes no BDAY line.
            if (Birthday != DateTime.MinValue)
            {
                // Eight digits with no separators: four-digit year, then two-digit month, then
                // two-digit day.
                sw.WriteLine("BDAY:" + Birthday.ToString("yyyyMMdd"));
            }
            if (Email1Address != "")
            {
                // The first e-mail address is tagged as the preferred Internet address.
                sw.WriteLine("EMAIL;PREF;INTERNET:" + Email1Address);
            }
            sw.WriteLine("END:VCARD");
            sw.Close();
        }

        /// <summary>
        /// Sets the contents of the Picture property of the item.
        /// </summary>
        /// <param name="fileName">Contents of the specified file are set on the Picture property for the item.</param>
        public void SetPicture(string fileName)
        {
            // The existence check runs on every platform. A missing file throws even where the
            // picture could not be stored anyway.
            if (!System.IO.File.Exists(fileName))
            {
                throw new System.IO.FileNotFoundException("File does not exist");
            }
            // Outside Magneto nothing further happens: the file is not read and no event is
            // raised.
            if (Utilities.IsMagneto)
            {
                SmsSyncLib.Runtime.InteropServices.ComTypes.IStream stream;
                // Opens the picture property for writing. The Picture getter reads the same
                // property id with a different flag value. This needs this.item, which GetItem
                // fills from the wrapped contact.
                if (this.item == null) this.GetItem();
                this.item.OpenProperty((int)ContactProperty.Picture, 0x40000000, out stream);
                // A null stream means the property could not be opened, and the file is then left
                // unread.
                if (stream != null)
                {
                    // The file is opened read-only with read sharing, so other readers can keep it
                    // open during the copy.
                    System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                    SmsSyncLib.Runtime.InteropServices.ComTypes.ComStream win32Stream = new SmsSyncLib.Runtime.InteropServices.ComTypes.ComStream(stream, true);
                    // Data moves in 512-byte chunks. A 1300-byte file goes over as 512, 512 and
                    // 276 bytes, and the loop ends when Read returns 0.
                    byte[] data = new byte[512];
                    int bytesRead = file.Read(data, 0, data.Length);
                    while (bytesRead != 0)
                    {
                        // Only bytesRead bytes are written, so the leftover tail of the buffer
                        // from the previous chunk is never sent on the last pass.
                        win32Stream.Write(data, 0, bytesRead);
                        bytesRead = file.Read(data, 0, data.Length);
                    }
                    win32Stream.Close();
                    file.Close();
                }
                // On Magneto the event is raised once the copy step is reached, after the streams
                // are closed.
                if (this.EventList["PictureChanged"] != null)
                {
                    ((EventHandler)(this.EventList["PictureChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation, in this case <see cref="Contact.FileAs"/>.
        /// </summary>
        /// <returns>A string whose value is the same as the <see cref="Contact.FileAs"/>.</returns>
        public override string ToString()
        {
            // FileAs is returned exactly as stored, including an empty string.
            return this.FileAs;
        }

        /// <summary>
        /// Saves changes to the item.
        /// </summary>
		public override void Update()
		{
            // Only items marked as added are saved. A contact from the parameterless constructor
            // skips Save here while the flag stays false.
            if (this.isAdded)
            {
                this.contact.Save();
                if (this.isNew)
                {
                    // The id is read after Save so that it comes from the stored item. Items that
                    // are not new keep the id they already have.
                    this.id = new ItemId(this.GetOid());
                }
            }
			// Base update runs after the save step, whether or not Save was called.
			base.Update();
		}

		/// <summary>
		/// Gets or sets the name of the sync service of the account. Set to an empty string if this is empty(Magneto only).
		/// </summary>
		public string AccountName
        {
            get
            {
                // Off Magneto, or when no value is stored, the result is an empty string, never
                // null.
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.AccountName];
                    if (value != null)
                    {
                        // ToString turns whatever type the property table holds into text.
                        return value.ToString();
                     }
                }
                return string.Empty;
            }
            set
            {
                // Off Magneto the assignment is ignored and no event is raised. The getter keeps
                // returning an empty string.
                if (Utilities.IsMagneto)
                {
                    // Magneto-only fields go through the Properties table keyed by
                    // ContactProperty, not through the typed COM accessors.
                    this.Properties[ContactProperty.AccountName] = value;
                    if (this.EventList["AccountNameChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["AccountNameChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

		/// <summary>
        /// Gets or sets the anniversary stored for this item. Set to DateTime.MinValue if this is empty.
		/// </summary>
		public DateTime Anniversary
        {
            get
            {
                DateTime anniversary;
                this.contact.get_Anniversary(out anniversary);
                // Same sentinel mapping as Birthday. Any other value is returned with whatever
                // kind the COM call gives it.
                if (anniversary == OutlookDateTime.None)
                {
                    return DateTime.MinValue;
                }
                return anniversary;
            }
            set
            {
                // The value is passed through with no kind conversion, so a UTC value is stored
                // with its UTC clock reading.
                this.contact.put_Anniversary(value);
                // Raised right after the value is written to the COM item, before any Update, and
                // with no check that the value actually changed.
                if (this.EventList["AnniversaryChanged"] != null)
                {
                    ((EventHandler)(this.EventList["AnniversaryChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the full name of the assistant of the contact.
        /// </summary>
        public string AssistantName
        {
            get
            {
                string assistantName;
                this.contact.get_AssistantName(out assistantName);
                return assistantName;
            }
            set
            {
                this.contact.put_AssistantName(value);
                if (this.EventList["AssistantNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["AssistantNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the telephone number of the assistant of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string AssistantTelephoneNumber
        {
            get
            {
               string assistantTelephoneNumber;
                this.contact.get_AssistantTelephoneNumber(out assistantTelephoneNumber);
                return assistantTelephoneNumber;
            }
            set
            {
                this.contact.put_AssistantTelephoneNumber(value);
                if (this.EventList["AssistantTelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["AssistantTelephoneNumberChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the birthdate of the contact. Set to DateTime.MinValue if this is empty.
        /// </summary>
        public DateTime Birthday
        {
            get
            {
                DateTime birthday;
                this.contact.get_Birthday(out birthday);
                // The store's no-date sentinel becomes DateTime.MinValue. SaveAs tests for that
                // value to leave out an unset birthday.
                if (birthday == OutlookDateTime.None)
                {
                    return DateTime.MinValue;
                }
                // Stored birthdays carry no kind of their own. They are tagged as local time to
                // match the way the setter turns UTC input into local time.
                return DateTime.SpecifyKind(birthday, DateTimeKind.Local);
            }
            set
            {
                // A UTC value is first moved to local wall-clock time. A UTC birthday close to
                // midnight can therefore land on the neighbouring calendar day once stored.
                if (value.Kind == DateTimeKind.Utc)
                {
                    value = value.ToLocalTime();
                }
                // The kind is cleared before the value reaches the COM item. The getter stamps
                // Local back on, so a read after a write always comes back as a Local value,
                // whatever kind the caller passed in.
                value = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                this.contact.put_Birthday(value);
                if (this.EventList["BirthdayChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BirthdayChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the value of the body text of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string Body
        {
            get
            {
                string body;
                this.contact.get_Body(out body);
                return body;
            }
            set
            {
                this.contact.put_Body(value);
                if (this.EventList["BodyChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BodyChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the body text of the contact as a byte array. The body text must start with the signature tag.
        /// </summary>
        /// <remarks>Setting this to <b>null</b> or an empty array will cause the ink body to be cleared.</remarks>
        public byte[] BodyInk
        {
            get
            {
                WindowsCE.CEBLOB blob;
                this.contact.get_BodyInk(out blob);
                // The bytes are copied into a managed array before the blob is freed, so the
                // returned array does not refer to native memory.
                byte[] value = blob.ToByteArray();
                // The native blob memory is released here once its bytes have been copied.
                blob.Free();
                return value;
            }
            set
            {
                WindowsCE.CEBLOB blob = WindowsCE.CEBLOB.FromByteArray(value);
                try
                {
                    this.contact.put_BodyInk(ref blob);
                }
                finally
                {
                    // The finally block frees the blob even when put_BodyInk throws.
                    blob.Free();
                }
            }
        }

        /// <summary>
        /// Gets or sets the second work telephone number of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string Business2TelephoneNumber
        {
            get
            {
                string business2TelephoneNumber;
                this.contact.get_Business2TelephoneNumber(out business2TelephoneNumber);
                return business2TelephoneNumber;
            }
            set
            {
                this.contact.put_Business2TelephoneNumber(value);
                if (this.EventList["Business2TelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["Business2TelephoneNumberChanged"]))(this, EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Gets or sets the business city that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string BusinessAddressCity
        {
            get
            {
                string businessAddressCity;
                this.contact.get_BusinessAddressCity(out businessAddressCity);
                return businessAddressCity;
            }
            set
            {
                this.contact.put_BusinessAddressCity(value);
                if (this.EventList["BusinessAddressCityChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BusinessAddressCityChanged"]))(this, EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Gets or sets the business country that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string BusinessAddressCountry
		{
			get
			{
                string businessAddressCountry;
                this.contact.get_BusinessAddressCountry(out businessAddressCountry);
                return businessAddressCountry;
			}
			set
			{
				this.contact.put_BusinessAddressCountry(value);
                if (this.EventList["BusinessAddressCountryChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BusinessAddressCountryChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the business postal code that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string BusinessAddressPostalCode
		{
			get
			{
                string businessAddressPostalCode;
                this.contact.get_BusinessAddressPostalCode(out businessAddressPostalCode);
                return businessAddressPostalCode;
			}
			set
			{
				this.contact.put_BusinessAddressPostalCode(value);
                if (this.EventList["BusinessAddressPostalCodeChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BusinessAddressPostalCodeChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the business state or province that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string BusinessAddressState
		{
			get
			{
                string businessAddressState;
                this.contact.get_BusinessAddressState(out businessAddressState);
                return businessAddressState;
			}
			set
			{
				this.contact.put_BusinessAddressState(value);
                if (this.EventList["BusinessAddressStateChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BusinessAddressStateChanged"]))(this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets or sets the street address of the business that is associated with the contact.
        /// </summary>
        public string BusinessAddressStreet
		{
			get
			{
                string businessAddressStreet;
                this.contact.get_BusinessAddressStreet(out businessAddressStreet);
                return businessAddressStreet;
			}
			set
			{
				this.contact.put_BusinessAddressStreet(value);
                if (this.EventList["BusinessAddressStreetChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BusinessAddressStreetChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the business fax number that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string BusinessFaxNumber
		{
			get
			{
                string businessFaxNumber;
                this.contact.get_BusinessFaxNumber(out businessFaxNumber);
                return businessFaxNumber;
			}
			set
			{
				this.contact.put_BusinessFaxNumber(value);
                if (this.EventList["BusinessFaxNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BusinessFaxNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the business telephone number that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string BusinessTelephoneNumber
		{
			get
			{
                string businessTelephoneNumber;
                this.contact.get_BusinessTelephoneNumber(out businessTelephoneNumber);
                return businessTelephoneNumber;
			}
			set
			{
				this.contact.put_BusinessTelephoneNumber(value);
                if (this.EventList["BusinessTelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["BusinessTelephoneNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the car telephone number that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string CarTelephoneNumber
		{
			get
			{
                string carTelephoneNumber;
                this.contact.get_CarTelephoneNumber(out carTelephoneNumber);
                return carTelephoneNumber;
			}
			set
			{
				this.contact.put_CarTelephoneNumber(value);
                if (this.EventList["CarTelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["CarTelephoneNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the categories assigned to the contact. Set to an empty string if this is empty.
		/// </summary>
		public string Categories
		{
			get
			{
                string categories;
                this.contact.get_Categories(out categories);
                return categories;
            }
			set
			{
				this.contact.put_Categories(value);
                if (this.EventList["CategoriesChanged"] != null)
                {
                    ((EventHandler)(this.EventList["CategoriesChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a comma-delimited list of the children's names that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
        public string Children
        {
            get
            {
                string children;
                this.contact.get_Children(out children);
                return children;
            }
            set
            {
               this.contact.put_Children(value);
                if (this.EventList["ChildrenChanged"] != null)
                {
                    ((EventHandler)(this.EventList["ChildrenChanged"]))(this, EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Gets or sets the company name of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string CompanyName
		{
			get
			{
                string companyName;
                this.contact.get_CompanyName(out companyName);
                return companyName;
            }
			set
			{
				this.contact.put_CompanyName(value);
                if (this.EventList["CompanyNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["CompanyNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the telephonenumber of the company of the contact. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string CompanyTelephoneNumber
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.CompanyTelephoneNumber];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.CompanyTelephoneNumber] = value;
                    if (this.EventList["CompanyTelephoneNumberChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["CompanyTelephoneNumberChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the type of contact(read-only). Magneto only.
        /// </summary>
        public ContactType ContactType
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.ContactType];
                    if (value != null)
                    {
                        // The stored number is converted through Int32 and cast to the enum. A
                        // number with no matching enum name still converts.
                        return (ContactType)Convert.ToInt32(value);
                    }
                }
                // Device is returned both off Magneto and when no type is stored.
                return ContactType.Device;
            }
        }

        /// <summary>
        /// Gets or sets A customer ID. Set to an empty string if this is empty. (Magneto only).
        /// </summary>
        public string CustomerId
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.CustomerId];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.CustomerId] = value;
                    if (this.EventList["CustomerIdChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["CustomerIdChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

		/// <summary>
		/// Gets or sets the department of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string Department
        {
            get
            {
                string department;
                this.contact.get_Department(out department);
                return department;
            }
            set
            {
                this.contact.put_Department(value);
                if (this.EventList["DepartmentChanged"] != null)
                {
                    ((EventHandler)(this.EventList["DepartmentChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the primary e-mail address of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string Email1Address
        {
            get
            {
                string email1Address;
                this.contact.get_Email1Address(out email1Address);
                return email1Address;
            }
            set
            {
                this.contact.put_Email1Address(value);
                if (this.EventList["Email1AddressChanged"] != null)
                {
                    ((EventHandler)(this.EventList["Email1AddressChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the second e-mail address of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string Email2Address
        {
            get
            {
                string email2Address;
                this.contact.get_Email2Address(out email2Address);
                return email2Address;
            }
            set
            {
                this.contact.put_Email2Address(value);
                if (this.EventList["Email2AddressChanged"] != null)
                {
                    ((EventHandler)(this.EventList["Email2AddressChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the third e-mail address of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string Email3Address
        {
            get
            {
                string email3Address;
                this.contact.get_Email3Address(out email3Address);
                return email3Address;
            }
            set
            {
                this.contact.put_Email3Address(value);
                if (this.EventList["Email3AddressChanged"] != null)
                {
                    ((EventHandler)(this.EventList["Email3AddressChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the file-as string for sorting and display of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string FileAs
        {
            get
            {
                string fileAs;
                this.contact.get_FileAs(out fileAs);
                return fileAs;
            }
            set
            {
                this.contact.put_FileAs(value);
                if (this.EventList["FileAsChanged"] != null)
                {
                    ((EventHandler)(this.EventList["FileAsChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the first name of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string FirstName
        {
            get
            {
                string firstName;
                this.contact.get_FirstName(out firstName);
                return firstName;
            }
            set
            {
                this.contact.put_FirstName(value);
                if (this.EventList["FirstNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["FirstNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets The government ID number. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string GovernmentId
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.GovernmentId];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.GovernmentId] = value;
                    if (this.EventList["GovernmentIdChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["GovernmentIdChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

		/// <summary>
		/// Gets or sets the second home telephone number of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string Home2TelephoneNumber
		{
			get
			{
                string home2TelephoneNumber;
                this.contact.get_Home2TelephoneNumber(out home2TelephoneNumber);
                return home2TelephoneNumber;
			}
			set
			{
				this.contact.put_Home2TelephoneNumber(value);
                if (this.EventList["Home2TelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["Home2TelephoneNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
		/// Gets or sets the home city that is associated with the contact. Set to an empty string if this is empty.
        /// </summary>
        public string HomeAddressCity
        {
            get
            {
                string homeAddressCity;
                this.contact.get_HomeAddressCity(out homeAddressCity);
                return homeAddressCity;
            }
            set
            {
                this.contact.put_HomeAddressCity(value);
                if (this.EventList["HomeAddressCityChanged"] != null)
                {
                    ((EventHandler)(this.EventList["HomeAddressCityChanged"]))(this, EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Gets or sets the home country that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string HomeAddressCountry
		{
			get
			{
                string homeAddressCountry;
                this.contact.get_HomeAddressCountry(out homeAddressCountry);
                return homeAddressCountry;
			}
			set
			{
				this.contact.put_HomeAddressCountry(value);
                if (this.EventList["HomeAddressCountryChanged"] != null)
                {
                    ((EventHandler)(this.EventList["HomeAddressCountryChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the home postal code that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string HomeAddressPostalCode
		{
			get
			{
                string homeAddressPostalCode;
                this.contact.get_HomeAddressPostalCode(out homeAddressPostalCode);
                return homeAddressPostalCode;
			}
			set
			{
				this.contact.put_HomeAddressPostalCode(value);
                if (this.EventList["HomeAddressPostalCodeChanged"] != null)
                {
                    ((EventHandler)(this.EventList["HomeAddressPostalCodeChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the home state or province that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string HomeAddressState
		{
			get
			{
                string homeAddressState;
                this.contact.get_HomeAddressState(out homeAddressState);
                return homeAddressState;
			}
			set
			{
				this.contact.put_HomeAddressState(value);
                if (this.EventList["HomeAddressStateChanged"] != null)
                {
                    ((EventHandler)(this.EventList["HomeAddressStateChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the home street address that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string HomeAddressStreet
		{
			get
			{
                string homeAddressStreet;
                this.contact.get_HomeAddressStreet(out homeAddressStreet);
                return homeAddressStreet;
			}
			set
			{
				this.contact.put_HomeAddressStreet(value);
                if (this.EventList["HomeAddressStreetChanged"] != null)
                {
                    ((EventHandler)(this.EventList["HomeAddressStreetChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the home fax number. Set to an empty string if this is empty.
		/// </summary>
		public string HomeFaxNumber
		{
			get
			{
                string homeFaxNumber;
                this.contact.get_HomeFaxNumber(out homeFaxNumber);
                return homeFaxNumber;
			}
			set
			{
				this.contact.put_HomeFaxNumber(value);
                if (this.EventList["HomeFaxNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["HomeFaxNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
		/// Gets or sets the home telephone number of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string HomeTelephoneNumber
        {
            get
            {
                string homeTelephoneNumber;
                this.contact.get_HomeTelephoneNumber(out homeTelephoneNumber);
                return homeTelephoneNumber;
            }
            set
            {
                this.contact.put_HomeTelephoneNumber(value);
                if (this.EventList["HomeTelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["HomeTelephoneNumberChanged"]))(this, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Gets or sets the first instant messaging address of the contact(Magneto only). Set to an empty string if this is empty.
        /// </summary>
        public string IM1Address
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.IM1Address];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.IM1Address] = value;
                    if (this.EventList["IM1AddressChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["IM1AddressChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the second instant messaging address of the contact(Magneto only). Set to an empty string if this is empty.
        /// </summary>
        public string IM2Address
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.IM2Address];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.IM2Address] = value;
                    if (this.EventList["IM2AddressChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["IM2AddressChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the third instant messaging address of the contact(Magneto only). Set to an empty string if this is empty.
        /// </summary>
        public string IM3Address
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.IM3Address];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.IM3Address] = value;
                    if (this.EventList["IM3AddressChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["IM3AddressChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

		/// <summary>
		/// Gets or sets the job title of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string JobTitle
		{
			get
			{
                // On Magneto the title comes from the Properties table, and the cast to string
                // passes a null value through as null.
                if (Utilities.IsMagneto)
                {
                    return (string)this.Properties[ContactProperty.JobTitle];
                }
                string jobTitle;
                this.contact.get_JobTitle(out jobTitle);
                return jobTitle;
			}
			set
			{
				this.contact.put_JobTitle(value);
                if (this.EventList["JobTitleChanged"] != null)
                {
                    ((EventHandler)(this.EventList["JobTitleChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the last name of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string LastName
        {
            get
            {
                string lastName;
                this.contact.get_LastName(out lastName);
                return lastName;
            }
            set
            {
                this.contact.put_LastName(value);
                if (this.EventList["LastNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["LastNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the manager of the contact. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string Manager
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.Manager];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.Manager] = value;
                    if (this.EventList["ManagerChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["ManagerChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
		/// Gets or sets the middle name of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string MiddleName
        {
            get
            {
                string middleName;
                this.contact.get_MiddleName(out middleName);
                return middleName;
            }
            set
            {
                this.contact.put_MiddleName(value);
                if (this.EventList["MiddleNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["MiddleNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the MMS address for the contact. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string Mms
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.Mms];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.Mms] = value;
                }
            }
        }

		/// <summary>
		/// Gets or sets the mobile telephone number of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string MobileTelephoneNumber
		{
			get
			{
                string mobileTelephoneNumber;
                this.contact.get_MobileTelephoneNumber(out mobileTelephoneNumber);
                return mobileTelephoneNumber;
			}
			set
			{
				this.contact.put_MobileTelephoneNumber(value);
                if (this.EventList["MobileTelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["MobileTelephoneNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets or sets the nickname for the contact. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string Nickname
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.Nickname];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.Nickname] = value;
                    if (this.EventList["NicknameChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["NicknameChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

		/// <summary>
		/// Gets or sets the office location of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string OfficeLocation
		{
			get
			{
                string officeLocation;
                this.contact.get_OfficeLocation(out officeLocation);
                return officeLocation;
			}
			set
			{
				this.contact.put_OfficeLocation(value);
                if (this.EventList["OfficeLocationChanged"] != null)
                {
                    ((EventHandler)(this.EventList["OfficeLocationChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the other city that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string OtherAddressCity
		{
			get
			{
                string otherAddressCity;
                this.contact.get_OtherAddressCity(out otherAddressCity);
                return otherAddressCity;
			}
			set
			{
				this.contact.put_OtherAddressCity(value);
                if (this.EventList["OtherAddressCityChanged"] != null)
                {
                    ((EventHandler)(this.EventList["OtherAddressCityChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the other country that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string OtherAddressCountry
		{
			get
			{
                string otherAddressCountry;
                this.contact.get_OtherAddressCountry(out otherAddressCountry);
                return otherAddressCountry;
			}
			set
			{
				this.contact.put_OtherAddressCountry(value);
                if (this.EventList["OtherAddressCountryChanged"] != null)
                {
                    ((EventHandler)(this.EventList["OtherAddressCountryChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the other postal code that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string OtherAddressPostalCode
		{
			get
			{
                string otherAddressPostalCode;
                this.contact.get_OtherAddressPostalCode(out otherAddressPostalCode);
                return otherAddressPostalCode;
			}
			set
			{
				this.contact.put_OtherAddressPostalCode(value);
                if (this.EventList["OtherAddressPostalCodeChanged"] != null)
                {
                    ((EventHandler)(this.EventList["OtherAddressPostalCodeChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the other state or province that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string OtherAddressState
		{
			get
			{
                string otherAddressState;
                this.contact.get_OtherAddressState(out otherAddressState);
                return otherAddressState;
			}
			set
			{
				this.contact.put_OtherAddressState(value);
                if (this.EventList["OtherAddressStateChanged"] != null)
                {
                    ((EventHandler)(this.EventList["OtherAddressStateChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the other street address that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string OtherAddressStreet
		{
			get
			{
                string otherAddressStreet;
                this.contact.get_OtherAddressStreet(out otherAddressStreet);
                return otherAddressStreet;
			}
			set
			{
				this.contact.put_OtherAddressStreet(value);
                if (this.EventList["OtherAddressStreetChanged"] != null)
                {
                    ((EventHandler)(this.EventList["OtherAddressStreetChanged"]))(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the pager number that is associated with the contact. Set to an empty string if this is empty.
		/// </summary>
		public string PagerNumber
		{
			get
			{
                string pagerNumber;
                this.contact.get_PagerNumber(out pagerNumber);
                return pagerNumber;
			}
			set
			{
				this.contact.put_PagerNumber(value);
                if (this.EventList["PagerNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["PagerNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets the picture that is associated with the contact.
        /// </summary>
        /// <remarks>Use the <see cref="SetPicture(string)"/> method to set the image.</remarks>
        public Image Picture
        {
            // Each read decodes the picture again and returns a new Bitmap, which the caller then
            // owns and disposes.
            get
            {
                Bitmap bitmap = null;
                // The result is null off Magneto, when the property stream cannot be opened, or
                // when the stream is empty.
                if (Utilities.IsMagneto)
                {
                    SmsSyncLib.Runtime.InteropServices.ComTypes.IStream stream;
                    // Same property id as SetPicture, opened with the flag value used for reading
                    // here.
                    if (this.item == null) this.GetItem();
                    this.item.OpenProperty((int)ContactProperty.Picture, 0x80000000u, out stream);
                    if (stream == null)
                    {
                        return bitmap;
                    }
                    SmsSyncLib.Runtime.InteropServices.ComTypes.ComStream win32Stream = new SmsSyncLib.Runtime.InteropServices.ComTypes.ComStream(stream, false);
                    // An empty stream yields null instead of being passed to Bitmap.
                    if (win32Stream.Length != 0)
                    {
                        // The bytes are gathered into a MemoryStream before decoding. A 2000-byte
                        // picture takes reads of 512, 512, 512 and 464 bytes, then a zero-length
                        // read that ends the loop. The bitmap reads the stream from its start and
                        // keeps it open for as long as it lives.
                        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                        byte[] data = new byte[512];
                        int bytesRead = win32Stream.Read(data, 0, data.Length);
                        while (bytesRead > 0)
                        {
                            memoryStream.Write(data, 0, bytesRead);
                            bytesRead = win32Stream.Read(data, 0, data.Length);
                        }
                        memoryStream.Position = 0;
                        bitmap = new Bitmap(memoryStream);
                    }
                    // The COM stream is closed whether or not a bitmap was built.
                    win32Stream.Close();
                }
                return bitmap;
            }
        }

		/// <summary>
		/// Gets or sets the radio telephone number of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string RadioTelephoneNumber
		{
			get
			{
                string radioTelephoneNumber;
                this.contact.get_RadioTelephoneNumber(out radioTelephoneNumber);
                return radioTelephoneNumber;
			}
			set
			{
				this.contact.put_RadioTelephoneNumber(value);
                if (this.EventList["RadioTelephoneNumberChanged"] != null)
                {
                    ((EventHandler)(this.EventList["RadioTelephoneNumberChanged"]))(this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets or sets the ring tone for the contact. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string RingTone
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.RingTone];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.RingTone] = value;
                    if (this.EventList["RingToneChanged"] != null)
                    {
                        ((EventHandler)(this.EventList["RingToneChanged"]))(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the phone number for the contact associated with the SIM. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string SIMPhone
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.SIMPhone];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.SIMPhone] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a contact's smart property(Magneto only).
        /// </summary>
        public ContactProperty SmartProperty
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.SmartProperty];
                    if (value != null)
                    {
                        return (ContactProperty)Convert.ToInt32(value);
                    }
                }
                // Zero is returned when nothing is available. It need not match a named
                // ContactProperty value.
                return (ContactProperty)0;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    // Stored as an unsigned 32-bit number. The getter converts back through Int32,
                    // which covers stored values from 0 to Int32.MaxValue; Convert.ToInt32 throws
                    // OverflowException above that.
                    this.Properties[ContactProperty.SmartProperty] = Convert.ToUInt32(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the phone number for the SMS address for the contact. Set to an empty string if this is empty(Magneto only).
        /// </summary>
        public string Sms
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object value = this.Properties[ContactProperty.Sms];
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.Sms] = value;
                }
            }
        }

        /// <summary>
		/// Gets or sets the spouse of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string Spouse
        {
            get
            {
                string spouse;
                this.contact.get_Spouse(out spouse);
                return spouse;
            }
            set
            {
                this.contact.put_Spouse(value);
                if (this.EventList["SpouseChanged"] != null)
                {
                    ((EventHandler)(this.EventList["SpouseChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
		/// Gets or sets the suffix of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string Suffix
        {
            get
            {
                string suffix;
                this.contact.get_Suffix(out suffix);
                return suffix;
            }
            set
            {
                this.contact.put_Suffix(value);
                if (this.EventList["SuffixChanged"] != null)
                {
                    ((EventHandler)(this.EventList["SuffixChanged"]))(this, EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Gets or sets the title of the contact. Set to an empty string if this is empty.
		/// </summary>
		public string Title
		{
			get
			{
                string title;
                this.contact.get_Title(out title);
                return title;
			}
			set
			{
				this.contact.put_Title(value);
                if (this.EventList["TitleChanged"] != null)
                {
                    ((EventHandler)(this.EventList["TitleChanged"]))(this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets or sets the Web page of the contact. Set to <b>null</b> if this is empty.
        /// </summary>
        public Uri WebPage
        {
            get
            {
                string webPage;
                this.contact.get_WebPage(out webPage);
                // A null and an empty string from the store both give null.
                if (string.IsNullOrEmpty(webPage))
                {
                    return null;
                }
                Uri webPageAddress;
                try
                {
                    if (webPage.IndexOf("://") != -1)
                    {
                        webPageAddress = new Uri(webPage);
                    }
                    else
                    {
                        webPageAddress = new Uri("http://" + webPage);
                    }
                }
                catch
                {
                    // Any parse failure is caught and reported as null, the same result as an
                    // empty field.
                    webPageAddress = null;
                }
                return webPageAddress;
            }
            set
            {
                if (value == null)
                {
                    // Null clears the stored page by writing an empty string, which the getter
                    // maps back to null.
                    this.contact.put_WebPage("");
                }
                else
                {
                    // The stored text is the Uri.ToString form, so reading it back takes the "://"
                    // branch.
                    this.contact.put_WebPage(value.ToString());
                }
                // Raised for clearing as well as for setting.
                if (this.EventList["WebPageChanged"] != null)
                {
                    ((EventHandler)(this.EventList["WebPageChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the phonetic spelling of the company name of the contact. Set to an empty string if this is empty.
		/// </summary>
        public string YomiCompanyName
        {
            get
            {
                string yomiCompanyName;
                this.contact.get_YomiCompanyName(out yomiCompanyName);
                return yomiCompanyName;
            }
            set
            {
                this.contact.put_YomiCompanyName(value);
                if (this.EventList["YomiCompanyNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["YomiCompanyNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the phonetic spelling of the first name of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string YomiFirstName
        {
            get
            {
                string yomiFirstName;
                this.contact.get_YomiFirstName(out yomiFirstName);
                return yomiFirstName;
            }
            set
            {
                this.contact.put_YomiFirstName(value);
                if (this.EventList["YomiFirstNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["YomiFirstNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the phonetic spelling of the last name of the contact. Set to an empty string if this is empty.
        /// </summary>
        public string YomiLastName
        {
            get
            {
                string yomiLastName;
                this.contact.get_YomiLastName(out yomiLastName);
                return yomiLastName;
            }
            set
            {
                this.contact.put_YomiLastName(value);
                if (this.EventList["YomiLastNameChanged"] != null)
                {
                    ((EventHandler)(this.EventList["YomiLastNameChanged"]))(this, EventArgs.Empty);
                }
            }
        }
	}
}
