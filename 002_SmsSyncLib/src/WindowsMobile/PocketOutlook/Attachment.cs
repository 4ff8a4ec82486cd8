/*
 * Represents a mail attachment backed either by a native IMAPIProp or by a file on disk.
 * Attachments read from a message open the native object through the owning EmailMessage and take
 * their name and size from its property set, while attachments built from a path record the file
 * and its length. Save and AttachmentData read the native data property when an object is open and
 * the named file otherwise. Dispose drops the cached property set and releases the COM object.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    using SmsSyncLib.Runtime.InteropServices;
    using SmsSyncLib.Runtime.InteropServices.ComTypes;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    
    

    /// <summary>
    /// Holds the filename and size; the native attachment is opened on demand and stays open
    /// until Dispose.
    /// </summary>
    public sealed class Attachment : IDisposable
    {
        // Fields
        internal IMAPIProp attachment;
        /// <summary>
        /// Index passed to OpenAttach on the owning message's native object.
        /// </summary>
        internal int attachmentNumber;
        /// <summary>
        /// Set only by the file-path constructor.
        /// </summary>
        internal bool createdNew;
        private string filename;
        private int length;
        internal EmailMessage message;
        private MailPropertySet properties;

        // Methods
        internal Attachment(IMAPIProp attach)
        {
            this.attachment = attach;
            // The Properties getter builds its set over the object just stored, so no owning
            // message is needed here.
            this.filename = (string) this.Properties[AttachmentProperty.AttachmentFilename];
            this.length = (int) this.Properties[AttachmentProperty.AttachmentSize];
        }

        public Attachment(string fileName)
        {
            // A missing file throws before any field is set.
            if (!File.Exists(fileName))
            {
                throw new ArgumentException("fileName");
            }
            this.createdNew = true;
            this.Name = fileName;
            FileInfo info = new FileInfo(fileName);
            // Convert.ToInt32 throws OverflowException for a file longer than Int32.MaxValue
            // bytes.
            this.length = Convert.ToInt32(info.Length);
        }

        internal Attachment(EmailMessage message, int number)
        {
            this.message = message;
            this.attachmentNumber = number;
            // The native object has to be open before the property reads below.
            this.OpenNativeAttachment();
            this.filename = (string) this.Properties[AttachmentProperty.AttachmentFilename];
            this.length = (int) this.Properties[AttachmentProperty.AttachmentSize];
        }

        private void CloseNativeAttachment()
        {
            if (this.attachment != null)
            {
                // Releasing and then nulling the field makes a second Dispose do nothing here.
                Marshal.ReleaseComObject(this.attachment);
                this.attachment = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not consulted, so both explicit disposal and the finalizer release
        /// the COM object.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.properties != null)
            {
                this.properties = null;
            }
            this.CloseNativeAttachment();
        }

        ~Attachment()
        {
            this.Dispose(false);
        }

        private void OpenNativeAttachment()
        {
            if (this.attachment == null)
            {
                // OpenAttach is called on the parent message's native object, so that object is
                // opened first if it isn't open yet.
                if (this.message.message == null)
                {
                    this.message.OpenNativeMessage();
                }
                this.message.message.OpenAttach(this.attachmentNumber, IntPtr.Zero, 0, out this.attachment);
            }
        }

        public void Save(string path)
        {
            // An existing target is refused, and FileMode.CreateNew below also throws if the file
            // appears in between.
            if (File.Exists(path))
            {
                throw new ArgumentException("Specified filename already exists");
            }
            // Without an open native object, the attachment is copied from the file named by
            // filename.
            if (this.attachment == null)
            {
                File.Copy(this.filename, path);
            }
            else
            {
                BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.CreateNew, FileAccess.Write));
                // The native stream is copied in 128-byte chunks until Read returns 0. Both streams
                // are closed also when the copy fails.
                byte[] buffer = new byte[0x80];
                Stream attachmentData = null;
                try
                {
                    attachmentData = this.AttachmentData;
                    int count = attachmentData.Read(buffer, 0, buffer.Length);
                    while (count > 0)
                    {
                        writer.Write(buffer, 0, count);
                        count = attachmentData.Read(buffer, 0, buffer.Length);
                    }
                }
                finally
                {
                    writer.Close();
                    if (attachmentData != null)
                        attachmentData.Close();
                }
            }
        }

        // Properties
        public System.IO.Stream AttachmentData
        {
            get
            {
                // File-based attachments hand out a read-only FileStream that the caller has to
                // close.
                if (this.attachment == null)
                {
                    return new FileStream(this.filename, FileMode.Open, FileAccess.Read);
                }
                IStream stream = null;
                this.OpenNativeAttachment();
                // The binary data property is opened as an IStream and wrapped below as a .NET
                // Stream.
                this.attachment.OpenProperty((int) AttachmentProperty.AttachmentDataBin, 0, 0, 1, out stream);
                if (stream != null)
                {
                    return new ComStream(stream, false);
                }
                // Null means the property gave no stream.
                return null;
            }
        }

        public int Length
        {
            get
            {
                // Fixed when the attachment is constructed; changing Name later does not update
                // it.
                return this.length;
            }
        }

        public string Name
        {
            get
            {
                return this.filename;
            }
            set
            {
                // The setter accepts only a path to an existing file.
                if (!File.Exists(value))
                {
                    throw new ArgumentException("The file needed for the attachment does not exist.", "filename");
                }
                this.filename = value;
            }
        }

        public MailPropertySet Properties
        {
            get
            {
                // The set is built once and cached until Dispose clears it.
                if (this.properties == null)
                {
                    if (this.attachment == null)
                    {
                        // A file not yet stored on a message has no native attachment.
                        if (this.message == null)
                            return null;
                        this.OpenNativeAttachment();
                    }
                    this.properties = new MailPropertySet(this.attachment);
                }
                return this.properties;
            }
        }
    }
}
