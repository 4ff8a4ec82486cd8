using System;
using System.Runtime.InteropServices;

using System.Diagnostics.CodeAnalysis;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>Provides access to a folder in an Outlook data store.</summary>
    public class Folder : MarshalByRefObject, IDisposable
    {
        internal IPOutlookApp application;
        private IntPtr databaseHandle;
        internal IFolder folder;

        internal FolderType folderType;

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Raw COM interface object must NOT be disposed on its own.")]

        internal IItem item;

        internal PimItemCollection itemCollection;

        private PimFolderNotification notification;

        private PimPropertySet properties;

        /// <summary>
        /// Binds to the application's default folder for the given type.
        /// </summary>
        internal Folder(IPOutlookApp application, FolderType type)
        {
            this.application = application;

            this.application.GetDefaultFolder(type, out this.folder);

            this.folderType = type;
        }
        /// <summary>Releases the resources used by this folder.</summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }



        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Raw COM interface object must be properly disposed here.")]
        protected virtual void Dispose(bool disposing)
        {
            // Each resource is released once and then cleared. A second call to Dispose, or a call
            // from the finalizer, therefore does nothing more.
            if (databaseHandle != IntPtr.Zero)
            {
                SmsSyncLib.NativeMethods.CloseHandle(databaseHandle);

                databaseHandle = IntPtr.Zero;
            }
            if (item != null)

            {
                Marshal.ReleaseComObject(item);
                item = null;

            }

            if (folder != null)
            {

                Marshal.ReleaseComObject(folder);
                folder = null;

            }
        }



        /// <summary>
        /// Runs only when Dispose was not called, and releases the same native handle and COM
        /// objects.
        /// </summary>
        ~Folder()
        {
            Dispose(false);
        }

        /// <summary>Gets or sets what item notifications are fired.</summary>
        /// <value>A <see cref="PimFolderNotification"/> that represents the types of notifications that are fired for the folder.</value>
        public PimFolderNotification Notification
        {
            get
            {
                // When the store returns no value, or the device keeps no folder properties, the
                // last value read is returned instead. Before any read, that is the enum default.
                object notificationRaw = this.Properties == null ? null : this.Properties[ContactProperty.Notification];
                if (notificationRaw != null)

                {

                    this.notification = (PimFolderNotification)Convert.ToInt32(notificationRaw);
                }
                return this.notification;
            }
            set
            {

                // Setting notifications on the Infrared folder, or where the device keeps no folder
                // properties, is silently ignored.
                if (this.folderType == FolderType.Infrared || this.Properties == null)

                    return;
                this.Properties[ContactProperty.Notification] = (uint)value;
            }
        }

        internal PimPropertySet Properties
        {
            get
            {
                // The property set is created once, and only when Utilities.IsMagneto is true.
                // Otherwise it stays null.
                if (Utilities.IsMagneto && (this.properties == null))

                {

                    this.item = (IItem)this.folder;
                    this.properties = new PimPropertySet(this.item);
                }
                return this.properties;
            }
        }
    }
}
