/*
 * Opens the personal information store. It creates the Outlook application COM object, opens a
 * CEConnection on a volume chosen for the platform, creates a message window, and logs on with
 * that window's handle. Appointment, contact, task and beam folders are created on first use over
 * the same application object and are disposed with the store. Dispose logs off, tears down the
 * window and the connection, and releases the COM object, after which the instance cannot be used
 * again.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using SmsSyncLib.Data.WindowsCE;
    using SmsSyncLib.WindowsCE.Forms;

    

    internal sealed class PoomStore : IDisposable
    {
        // Fields
        private AppointmentFolder appointments;
        internal CEConnection connection;
        private ContactFolder contacts;
        private BeamFolder infrared;
        internal PimStoreMessageWindow messageWindow;
        internal IPOutlookApp outlookApplication;
        private TaskFolder tasks;
        // Methods
        internal PoomStore()
        {
            this.outlookApplication = new CPOutlookApp();
            this.connection = new CEConnection();
            
            if (Utilities.IsMagneto)
            {
                
                // This string parses to path pim.vol with edb set, so Open mounts it with the flag
                // value that has the top bit added.
                this.connection.ConnectionString = "data source=pim.vol;provider=edb;";
                
            }
            else
            {
                if (SystemSettingsHelper.Platform == WinCEPlatform.Smartphone)
                {
                    // Without provider=edb, this volume is mounted with the plain flag value.
                    this.connection.ConnectionString = "data source=\\Storage\\mxip_initdb.vol;";
                }
                else
                {                
                    // An empty string leaves the path empty, so Open selects the system volume and
                    // mounts nothing.
                    this.connection.ConnectionString = "";
                }
            }            
            this.connection.Open();

            

            this.messageWindow = new PimStoreMessageWindow(this);
            // Logon is given the message window's handle, so the window must be created first.
            this.outlookApplication.Logon(this.messageWindow.Hwnd);


        }

        public object CreateItem(ItemType type)
        {
            object item;
            this.outlookApplication.CreateItem(type, out item);
            return item;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A second call finds the application already released and throws
            // ObjectDisposedException.
            if (this.outlookApplication == null)
            {
                throw new ObjectDisposedException("PoomStore", "PoomStore is already disposed");
            }
            // The folders are disposed only on the disposing path; the rest of the teardown runs
            // in either case.
            if (disposing)
            {
                if (this.contacts != null)
                {
                    this.contacts.Dispose();
                    this.contacts = null;
                }
                if (this.appointments != null)
                {
                    this.appointments.Dispose();
                    this.appointments = null;
                }
                if (this.tasks != null)
                {
                    this.tasks.Dispose();
                    this.tasks = null;
                }
                if (this.infrared != null)
                {
                    this.infrared.Dispose();
                    this.infrared = null;
                }
            }
            this.outlookApplication.Logoff();
            // Queued window messages are processed after Logoff and before the message window is
            // disposed.
            Application.DoEvents();
            if (this.messageWindow != null)
            {
                this.messageWindow.Dispose();
                this.messageWindow = null;
            }
            if (this.connection != null)
            {
                this.connection.Close();
                this.connection = null;
            }
            // The COM object is released last, after everything built on it is torn down;
            // KeepAlive keeps this instance reachable until the method ends.
            Marshal.ReleaseComObject(this.outlookApplication);
            this.outlookApplication = null;
            GC.KeepAlive(this);
        }

  

        public int GetIDFromName(string name, int flags, out int propId)
        {
            // Looks up a single name (count 1), returns the COM call's result code, and passes
            // back the id through propId.
            return this.outlookApplication.GetIDsFromNames(1, new string[] { name }, flags, out propId);
        }

        public object GetItemFromOid(int oid)
        {
            object item;
            this.outlookApplication.GetItemFromOid(oid, out item);
            return item;
        }

        public ITimeZone GetTimeZoneFromIndex(int index)
        {
            ITimeZone zone;
            this.outlookApplication.GetTimeZoneFromIndex(index, out zone);
            return zone;
        }
        
        // Properties
        public AppointmentFolder Appointments
        {
            get
            {
                // Each folder property builds its folder once over the shared application object
                // and returns the cached one afterward; Dispose clears the cache.
                if (this.appointments == null)
                {
                    this.appointments = new AppointmentFolder(this.outlookApplication);
                }
                return this.appointments;
            }
        }

        public BeamFolder Beam
        {
            get
            {
                if (this.infrared == null)
                {
                    this.infrared = new BeamFolder(this.outlookApplication);
                }
                return this.infrared;
            }
        }

        public ContactFolder Contacts
        {
            get
            {
                if (this.contacts == null)
                {
                    this.contacts = new ContactFolder(this.outlookApplication);
                }
                return this.contacts;
            }
        }

       

        public TaskFolder Tasks
        {
            get
            {
                if (this.tasks == null)
                {
                    this.tasks = new TaskFolder(this.outlookApplication);
                }
                return this.tasks;
            }
        }
    }
}
