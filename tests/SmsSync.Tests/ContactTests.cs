/*
 * Contact tests that add contacts through OutlookSession.Contacts.Items and then read them back by
 * listing, by reopening with an ItemId, or from the files and record logs under Device.Folder. A
 * change made after an add reaches the store only through Update, so reopened values show what was
 * saved. Every test uses the shared helpers Listed and Added, and Dispose ends the device after
 * each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SmsSyncLib.WindowsMobile.PocketOutlook;
using Xunit;

namespace SmsSync.Tests
{
    public class ContactTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets its own
        /// Device, and Dispose ends it afterwards.
        /// </summary>
        private readonly Device device = new Device();

        public void Dispose()
        {
            device.Dispose();
        }

        /// <summary>
        /// Copies the store's enumeration into an array so tests can count the contacts and index
        /// them in enumeration order.
        /// </summary>
        private static Contact[] Listed()
        {
            List<Contact> contacts = new List<Contact>();
            foreach (Contact contact in OutlookSession.Contacts.Items)
                contacts.Add(contact);
            return contacts.ToArray();
        }

        /// <summary>
        /// Adds a contact holding only the two names and returns that same object; later steps
        /// reopen it by its ItemId, and any further change to it needs Update to be stored.
        /// </summary>
        private static Contact Added(string first, string last)
        {
            Contact contact = new Contact();
            contact.FirstName = first;
            contact.LastName = last;
            OutlookSession.Contacts.Items.Add(contact);
            return contact;
        }

        [Fact]
        public void AddedContactIsListedWithItsFieldsAndStoredOnTheDevice()
        {
            Contact contact = new Contact();
            contact.FirstName = "Ann";
            contact.LastName = "Lee";
            contact.MobileTelephoneNumber = "+15550002";
            contact.Email1Address = "ann@example.org";
            contact.HomeAddressCity = "Springfield";
            // A leap-day birthday checks that a date found only in leap years survives storage.
            contact.Birthday = new DateTime(1980, 2, 29);
            contact.Anniversary = new DateTime(2005, 6, 1);
            contact.WebPage = new Uri("http://example.org/ann");
            OutlookSession.Contacts.Items.Add(contact);

            // Assert.Single fails unless the store holds exactly this one contact.
            Contact listed = Assert.Single(Listed());
            Assert.Equal(contact.ItemId.poomId, listed.ItemId.poomId);
            Assert.Equal("Ann", listed.FirstName);
            Assert.Equal("Lee", listed.LastName);
            Assert.Equal("+15550002", listed.MobileTelephoneNumber);
            Assert.Equal("ann@example.org", listed.Email1Address);
            Assert.Equal("Springfield", listed.HomeAddressCity);
            Assert.Equal(new DateTime(1980, 2, 29), listed.Birthday);
            Assert.Equal(new DateTime(2005, 6, 1), listed.Anniversary);
            Assert.Equal(new Uri("http://example.org/ann"), listed.WebPage);
            // Each contact is kept as a file named by its poomId under pim.vol/Contacts in the
            // device folder.
            string file = Path.Combine(Device.Folder, "pim.vol", "Contacts", contact.ItemId.poomId + ".item");
            // The first name appears in that file on its own line after a property tag.
            Assert.Contains("0082001F Ann\n", File.ReadAllText(file));
        }

        [Fact]
        public void ContactOpenedByItemIdIsChangedAndSaved()
        {
            ItemId id = Added("Bob", "Ray").ItemId;

            Contact opened = new Contact(id);
            opened.JobTitle = "Pilot";
            opened.Update();

            // Reading through PimItem.FromItemId as well as the constructor shows that both paths
            // see the saved change. FirstName still being Bob shows that Update kept the fields it
            // did not touch.
            Contact again = (Contact)PimItem.FromItemId(id);
            Assert.Equal("Bob", again.FirstName);
            Assert.Equal("Pilot", again.JobTitle);
            bool refused = false;
            try
            {
                // Only one contact exists, so poomId + 100 names no item, and opening it must
                // throw ArgumentException.
                new Contact(new ItemId(id.poomId + 100));
            }
            catch (ArgumentException)
            {
                refused = true;
            }
            Assert.True(refused);
        }

        [Fact]
        public void DeleteRemovesAndCopyAddsAContact()
        {
            Contact kept = Added("Cid", "Moe");
            // Dee is added and deleted at once, so only Cid and its copy remain: two listed
            // contacts, both Cid, with the copy under a new poomId.
            Added("Dee", "Ng").Delete();

            Contact copy = kept.Copy();

            Contact[] listed = Listed();
            Assert.Equal(2, listed.Length);
            Assert.Equal("Cid", listed[0].FirstName);
            Assert.Equal("Cid", listed[1].FirstName);
            Assert.NotEqual(kept.ItemId.poomId, copy.ItemId.poomId);
        }

        [Fact]
        public void ExtendedPropertiesRoundTrip()
        {
            Contact contact = Added("Eve", "Oz");
            contact.Nickname = "Evie";
            contact.Sms = "+15550003";
            // These built-in fields are set alongside the named properties, so one Update saves
            // both kinds.
            contact.SourceId = 7;
            PimPropertySet properties = contact.Properties;
            // Text is added with no type and then given a string; each of the other four names the
            // type its value is stored as.
            properties.Add("Text");
            properties.Add("Count", typeof(int));
            properties.Add("Flag", typeof(bool));
            properties.Add("When", typeof(DateTime));
            properties.Add("Data", typeof(byte[]));
            // DateTime equality compares ticks and not Kind, so this value must come back with the
            // same ticks.
            DateTime when = new DateTime(2024, 5, 1, 18, 30, 0, DateTimeKind.Utc);
            properties["Text"] = "hello";
            properties["Count"] = 42;
            properties["Flag"] = true;
            properties["When"] = when;
            properties["Data"] = new byte[] { 1, 2, 3 };
            contact.Update();

            Contact opened = new Contact(contact.ItemId);
            Assert.Equal("Evie", opened.Nickname);
            Assert.Equal("+15550003", opened.Sms);
            Assert.Equal(7, opened.SourceId);
            Assert.Equal("hello", opened.Properties["Text"]);
            Assert.Equal(42, opened.Properties["Count"]);
            Assert.Equal(true, opened.Properties["Flag"]);
            Assert.Equal(when, opened.Properties["When"]);
            // xUnit compares the two byte arrays element by element.
            Assert.Equal(new byte[] { 1, 2, 3 }, opened.Properties["Data"]);
            // A name that was never added reports false.
            Assert.False(opened.Properties.Contains("Nope"));
        }

        [Fact]
        public void CategoriesAreAddedAndRemoved()
        {
            Contact contact = Added("Fay", "Po");
            contact.AddCategory("Business");
            contact.AddCategory("Personal");
            // After two categories are added and one removed, Categories must hold just Personal,
            // with no separator or trace of Business left.
            contact.RemoveCategory("Business");
            contact.Update();

            Assert.Equal("Personal", new Contact(contact.ItemId).Categories);
        }

        [Fact]
        public void PictureAndInkBodyRoundTrip()
        {
            Contact contact = Added("Gus", "Qi");
            string file = Path.Combine(Device.Folder, "picture.png");
            using (Bitmap image = new Bitmap(3, 2))
            {
                image.SetPixel(1, 1, Color.Red);
                // A 3 by 2 PNG with one red pixel at (1, 1) gives both a size and a pixel to check
                // after the round trip.
                image.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            // SetPicture takes a file path, so the image is first written into the device folder.
            contact.SetPicture(file);
            contact.BodyInk = new byte[] { 9, 8, 7 };
            contact.Update();

            Contact opened = new Contact(contact.ItemId);
            using (Bitmap picture = (Bitmap)opened.Picture)
            {
                Assert.Equal(new Size(3, 2), picture.Size);
                // Colors are compared by ARGB because Color equality also weighs whether a color
                // is a named one, so Color.Red would not equal the pixel read back.
                Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(1, 1).ToArgb());
            }
            Assert.Equal(new byte[] { 9, 8, 7 }, opened.BodyInk);
        }

        [Fact]
        public void VCardHoldsTheContactsFields()
        {
            Contact contact = Added("Hal", "Ro");
            contact.CompanyName = "Acme";
            contact.HomeTelephoneNumber = "+15550004";
            string file = Path.Combine(Device.Folder, "hal.vcf");

            contact.SaveAs(file);

            string card = File.ReadAllText(file);
            // The card must open with the vCard 2.1 header, using CRLF line ends.
            Assert.StartsWith("BEGIN:VCARD\r\nVERSION:2.1", card);
            // N lists the last name before the first, and ORG ends with a separator for an empty
            // unit.
            Assert.Contains("N:Ro;Hal", card);
            Assert.Contains("ORG:Acme;", card);
            Assert.Contains("TEL;HOME;VOICE:+15550004", card);
            // No job title was set, so no TITLE line may be written.
            Assert.DoesNotContain("TITLE:", card);
        }

        [Fact]
        public void FindOnMapHandsTheBusinessOrElseTheHomeAddressToTheBrowser()
        {
            Contact work = Added("Ida", "Su");
            work.BusinessAddressStreet = "1 Main St";
            work.BusinessAddressCity = "Town";
            work.HomeAddressStreet = "2 Side St";
            // work has both addresses and home has only a home street; each Update stores them
            // before FindOnMap reads them.
            work.Update();
            Contact home = Added("Jo", "Ty");
            home.HomeAddressStreet = "3 Elm St";
            home.Update();

            work.FindOnMap();
            home.FindOnMap();

            // Each FindOnMap call records one non-empty browser line. The address is
            // percent-encoded, so 1 Main St, Town becomes 1%20Main%20St%2C%20Town.
            string recorded = Device.Recorded("browser", 2);
            Assert.Equal(2, recorded.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Contains("1%20Main%20St%2C%20Town", recorded);
            // work's home street never appears, so a business address wins over a home one; home
            // has no business address and falls back to 3 Elm St.
            Assert.DoesNotContain("2%20Side%20St", recorded);
            Assert.Contains("3%20Elm%20St", recorded);
        }

        [Fact]
        public void DialogsBeamAndPagesAreRecorded()
        {
            Contact contact = Added("Kim", "Vu");
            // The poomId ties each recorded line to this contact.
            int oid = contact.ItemId.poomId;

            contact.ShowDialog();
            contact.ShowEditDialog();
            contact.Beam();
            PimApplication.DisplayContacts();

            // Both dialogs write to the same dialogs record, in call order: display, then edit.
            Assert.Equal("display contact " + oid + "\nedit contact " + oid + "\n", Device.Recorded("dialogs", 2));
            // Beaming records a header naming the contact, followed by the same tagged first-name
            // line that the stored item file holds.
            Assert.StartsWith("beam contact " + oid + "\n0082001F Kim\n", Device.Recorded("infrared", 1));
            // DisplayContacts records a single line of its own.
            Assert.Equal("contacts\n", Device.Recorded("poutlook", 1));
        }
    }
}
