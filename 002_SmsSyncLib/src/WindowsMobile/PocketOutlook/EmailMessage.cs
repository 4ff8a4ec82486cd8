/*
 * Wraps one native MAPI message as an e-mail. A message is either created in a folder, by default
 * the Drafts folder of the first e-mail account, or opened from an ItemId, in which case
 * properties, recipients, body and attachments are read in at once, with the body falling back
 * from stored text properties to parsing the raw MIME stream. Send and Update write body,
 * recipients, attachments and properties back to the native message and close it, first creating
 * or reopening it when it is not open. The recipient and attachment collections are created on
 * first use and released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

using SmsSyncLib.Net.Mime;
using SmsSyncLib.Runtime.InteropServices.ComTypes;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Represents an email message.
    /// </summary>
    public sealed class EmailMessage : Message
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="EmailMessage"/> class.
        /// </summary>
        public EmailMessage()
            : this(Utilities.MessageStore.EmailAccounts[0].Drafts)
        {
        }

        /// <summary>
        /// The native message is created in the folder first; MoveTo and the two property writes
        /// that follow act on that new message.
        /// </summary>
        internal EmailMessage(EmailMessageFolder parentFolder)
        {
            this.parentFolder = parentFolder;

            CreateNativeMessage(this.parentFolder.folder);

            // create props
            base.MoveTo(this.parentFolder);

            // These two values are set on every newly created message; Send later overwrites the
            // status with its own value.
            Properties[MessageProperty.MessageFlags] = 0x28;
            Properties[MessageProperty.MessageStatus] = 0x20000;
        }

        /// <summary>
        /// Initializes a new  
        /// <see cref="EmailMessage"/> class from an existing item.
        /// </summary>
        /// <param name="id">The item identifier.</param>
        public EmailMessage(ItemId id)
            : this(id, Utilities.MessageStore.EmailAccounts[0].Drafts)
        {
        }

        /// <summary>
        /// Opening from an ItemId reads everything at once: cached properties, the three recipient
        /// lists, the body and the attachments. The recipient collections are built before
        /// ReadRecipients, which is passed the CC and Bcc collections just created.
        /// </summary>
        internal EmailMessage(ItemId id, EmailMessageFolder parent)
            : base(id)
        {
            creationType = CreationType.FromItemId;

            OpenNativeMessage();
            CacheProperties();

            parentFolder = parent;

            toRecipients = new RecipientCollection(this, RecipientCollectionType.To);
            ccRecipients = new RecipientCollection(this, RecipientCollectionType.Cc);
            bccRecipients = new RecipientCollection(this, RecipientCollectionType.Bcc);

            ReadRecipients(CC, Bcc);

            // The body is tried from three stream properties in turn: the Body property as UTF-16,
            // then two more as UTF-8, each later attempt running only when the earlier ones
            // failed.
            bool success = Utilities.GetStringFromStreamProperty(
                message, (int)MessageProperty.Body,
                Encoding.Unicode, out bodyText);

            if (!success)
                success = Utilities.GetStringFromStreamProperty(
                    message, 0x1000001E,
                    Encoding.UTF8, out bodyText);

            // This last attempt also needs the HAS_PR_BODY_HTML status bit, so a message without
            // it goes straight to the MIME check.
            if (!success && (status & MSGSTATUS.HAS_PR_BODY_HTML)
                == MSGSTATUS.HAS_PR_BODY_HTML)
                success = Utilities.GetStringFromStreamProperty(
                    message, 0x1013001E,
                    Encoding.UTF8, out bodyText);

            // Only when every attempt left the body null or empty is the raw MIME parsed; that
            // parse can also add To, CC and Bcc recipients taken from the headers.
            if (string.IsNullOrEmpty(bodyText))
                ParseMime();

            ReadAttachments();
        }

        /// <summary>
        /// Splits an address list on commas outside double quotes and adds each piece as a
        /// Recipient. Quote characters are dropped and spaces kept, so "\"Doe, J\" &lt;a@x&gt;,
        /// b@x" gives "Doe, J &lt;a@x&gt;" and " b@x". The last piece is added when the final
        /// character is reached, so an empty string adds nothing and a trailing comma leaves a
        /// final empty piece.
        /// </summary>
        private static void AddRecipients(RecipientCollection collection, string recipients)
        {
            StringBuilder recipientBuilder = new StringBuilder();
            List<string> splitStrings =
                new List<string>();
            bool inQuotes = false;
            char[] chars = recipients.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];

                switch (c)
                {
                    case '\"':
                        inQuotes = !inQuotes;
                        break;
                    case ',':
                        if (!inQuotes)
                        {
                            splitStrings.Add(recipientBuilder.ToString());
                            recipientBuilder.Remove(0, recipientBuilder.Length);
                        }
                        break;
                    default:
                        recipientBuilder.Append(c);
                        break;
                }

                if (i == chars.Length - 1)
                    splitStrings.Add(recipientBuilder.ToString());
            }

            foreach (string recipient in splitStrings)
            {
                // ignore the exception to allow the other addresses to be parsed
                try
                {
                    collection.Add(new Recipient(recipient));
                }
                catch { }
            }
        }

        /// <summary>
        /// Each collection is disposed once and its field nulled, so a second Dispose skips it; a
        /// later read of Attachments, CC or Bcc creates a fresh empty collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (attachmentCollection != null)
            {
                attachmentCollection.Dispose();
                attachmentCollection = null;
            }

            if (ccRecipients != null)
            {
                ccRecipients.Dispose();
                ccRecipients = null;
            }

            if (bccRecipients != null)
            {
                bccRecipients.Dispose();
                bccRecipients = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves the email message to the specified folder and sets 
        /// the <see cref="Message.Folder"/> property to the new folder.
        /// </summary>
        /// <param name="destination">The email message folder to which the message should be moved.</param>
        /// <exception cref="ObjectDisposedException">The <see cref="Message"/> has been disposed. </exception>
        public void MoveTo(EmailMessageFolder destination)
        {
            base.MoveTo(destination);
        }

        /// <summary>
        /// Rebuilds the body, and possibly recipients, from the raw MIME stream of the message.
        /// Headers are read up to the first blank line, then the body; for a multipart message only
        /// the first part that yields text is kept. An exception ends parsing and the text gathered
        /// so far still becomes the body; a missing stream gives an empty body.
        /// </summary>
        private void ParseMime()
        {
            StringBuilder stringBuilder = new StringBuilder();
            Stream stream = null;
            IStream iStream = null;
            message.OpenProperty(unchecked((int)0x81030102), 0, 0, 0, out iStream);

            if (iStream != null)
                try
                {
                    stream = new ComStream(iStream, false);
                    // ISO-8859-1 maps each byte to one char, so a body line gives its bytes back
                    // unchanged for decoding in the part's charset.
                    Encoding bytesAsChars = Encoding.GetEncoding(28591);
                    StreamReader sr = new StreamReader(stream, bytesAsChars);

                    // These start as Unknown, no charset, no boundary and UTF-8; header lines can
                    // change them, and a multipart part's own headers can change them again.
                    TransferEncoding bodyTransferEncoding = TransferEncoding.Unknown;
                    string charset = null, mimeBoundary = null;
                    string line = sr.ReadLine();
                    Encoding enc = Encoding.UTF8;
                    string deliveredTo = null;

                    //Parse header
                    while ((line != null) && (line != ""))
                    {
                        // Header lines are read as UTF-8 text.
                        line = Encoding.UTF8.GetString(bytesAsChars.GetBytes(line));
                        // Prefixes are matched with the colon and cut off with the colon and one
                        // space, e.g. "To: a@x" yields "a@x"; the value is decoded by
                        // ParseEncodedMimeHeader before it is split into addresses.
                        if (line.StartsWith("To:"))
                        {
                            string temp = Utilities.ParseEncodedMimeHeader(line.Substring("To: ".Length, line.Length - "To: ".Length));
                            if (!string.IsNullOrEmpty(temp))
                                AddRecipients(toRecipients, temp);
                        }
                        else if (line.StartsWith("Delivered-To:"))
                            deliveredTo = Utilities.ParseEncodedMimeHeader(line.Substring("Delivered-To: ".Length, line.Length - "Delivered-To: ".Length));
                        else if (line.StartsWith("CC:", StringComparison.OrdinalIgnoreCase))
                        {
                            // CC: is the only header here matched ignoring case; the others must
                            // match case exactly.
                            string temp = Utilities.ParseEncodedMimeHeader(line.Substring("CC: ".Length, line.Length - "CC: ".Length));
                            if (!string.IsNullOrEmpty(temp))
                                AddRecipients(ccRecipients, temp);
                        }
                        else if (line.StartsWith("Bcc:"))
                        {
                            string temp = Utilities.ParseEncodedMimeHeader(line.Substring("Bcc: ".Length, line.Length - "Bcc: ".Length));
                            if (!string.IsNullOrEmpty(temp))
                                AddRecipients(bccRecipients, temp);
                        }
                        else if (line.StartsWith("Content-Transfer-Encoding:"))
                        {
                            // The value must equal one of three names exactly; anything else,
                            // including other casing or trailing text, becomes Unknown, which the
                            // body loop decodes like 7bit.
                            switch (line.Substring("Content-Transfer-Encoding: ".Length, line.Length - "Content-Transfer-Encoding: ".Length))
                            {
                                case ("7bit"):
                                    bodyTransferEncoding = TransferEncoding.SevenBit;
                                    break;
                                case ("quoted-printable"):
                                    bodyTransferEncoding = TransferEncoding.QuotedPrintable;
                                    break;
                                case ("base64"):
                                    bodyTransferEncoding = TransferEncoding.Base64;
                                    break;
                                default:
                                    bodyTransferEncoding = TransferEncoding.Unknown;
                                    break;
                            }
                        }


                        //Find character set
                        if (line.IndexOf("charset=") > -1)
                        {
                            int charsetStartIndex = (line.IndexOf("charset=") + "charset=".Length);
                            int index = line.IndexOf(';', charsetStartIndex);
                            int length = line.Length;

                            if (index > -1)
                                length = index;

                            charset = line.Substring(charsetStartIndex, length - charsetStartIndex).Trim('"');
                            try
                            {
                                enc = Encoding.GetEncoding(charset);
                            }
                            catch
                            {
                                enc = Encoding.UTF8;
                            }
                        }
                        //Find boundary marker
                        if (line.IndexOf("boundary=") > -1)
                        {
                            int boundaryStartIndex = (line.IndexOf("boundary=") + "boundary=".Length);
                            int index = line.IndexOf(';', boundaryStartIndex);
                            int length = line.Length;

                            if (index > -1)
                                length = index;

                            mimeBoundary = line.Substring(boundaryStartIndex, length - boundaryStartIndex).Trim('\"');
                        }

                        line = sr.ReadLine();
                    }

                    //Fall back to the delivery address when no To: header was found
                    if (toRecipients.Count < 1 && deliveredTo != null)
                        AddRecipients(toRecipients, deliveredTo);

                    //Parse body
                    while (line != null && stringBuilder.Length < 1)
                    {
                        //We have a multipart message
                        if (mimeBoundary != null)
                        {
                            // Skips to the next line containing the boundary; reaching the end
                            // first leaves an empty body and returns, with the finally block still
                            // closing the stream.
                            while ((line != null) && (line.IndexOf(mimeBoundary) == -1))
                            {
                                line = sr.ReadLine();
                            }
                            if (line == null)
                            {
                                bodyText = "";
                                return;
                            }

                            // The part's own headers are read up to a blank line or another
                            // boundary line and can replace the transfer encoding, charset and
                            // boundary; here the boundary is also trimmed of ';'.
                            line = sr.ReadLine();
                            //Determine the body encoding
                            while ((line.IndexOf(mimeBoundary) == -1) && (line != ""))
                            {
                                if (line.StartsWith("Content-Transfer-Encoding"))
                                {
                                    switch (line.Substring("Content-Transfer-Encoding: ".Length, line.Length - "Content-Transfer-Encoding: ".Length))
                                    {
                                        case ("7bit"):
                                            bodyTransferEncoding = TransferEncoding.SevenBit;
                                            break;
                                        case ("quoted-printable"):
                                            bodyTransferEncoding = TransferEncoding.QuotedPrintable;
                                            break;
                                        case ("base64"):
                                            bodyTransferEncoding = TransferEncoding.Base64;
                                            break;
                                        default:
                                            bodyTransferEncoding = TransferEncoding.Unknown;
                                            break;
                                    }
                                }

                                //Find character set
                                if (line.IndexOf("charset=") > -1)
                                {
                                    int charsetStartIndex = (line.IndexOf("charset=") + "charset=".Length);
                                    int index = line.IndexOf(';', charsetStartIndex);
                                    int length = line.Length;

                                    if (index > -1)
                                        length = index;

                                    charset = line.Substring(charsetStartIndex, length - charsetStartIndex).Trim('"');
                                    try
                                    {
                                        enc = Encoding.GetEncoding(charset);
                                    }
                                    catch
                                    {
                                        enc = Encoding.UTF8;
                                    }
                                }
                                //Find boundary marker
                                if (line.IndexOf("boundary=") > -1)
                                {
                                    int boundaryStartIndex = (line.IndexOf("boundary=") + "boundary=".Length);
                                    int index = line.IndexOf(';', boundaryStartIndex);
                                    int length = line.Length;

                                    if (index > -1)
                                        length = index;

                                    mimeBoundary = line.Substring(boundaryStartIndex, length - boundaryStartIndex).Trim('\"', ';');
                                }

                                line = sr.ReadLine();
                            }
                            //In case there are multiple body parts, we only read the first as we expect text/plain to come first
                        }

                        // Whether or not the message is multipart, the line read here is the first
                        // one after the blank line ending the headers.
                        line = sr.ReadLine();

                        // Body lines are collected until the current boundary or the end of the
                        // stream. One decoder serves every line, so a character whose bytes
                        // straddle two base64 lines is decoded whole.
                        Decoder decoder = enc.GetDecoder();
                        while (line != null)
                        {
                            // Collection stops at the next boundary, so one pass reads only one
                            // part.
                            if (mimeBoundary != null && line.IndexOf(mimeBoundary) > -1)
                                break;

                            switch (bodyTransferEncoding)
                            {
                            case TransferEncoding.Unknown:
                            case TransferEncoding.SevenBit:
                                // The stream was read byte for byte. Each line is turned back into
                                // its bytes and decoded with the charset; UTF-8 text is cleaned too.
                                byte[] bytes = bytesAsChars.GetBytes(line);
                                string s = enc.GetString(bytes, 0, bytes.Length);
                                if (enc as UTF8Encoding == null)
                                {
                                    stringBuilder.Append(s);
                                }
                                else
                                    stringBuilder.Append(Utilities.CleanText(s));
                                // Only Unknown and 7bit lines get CRLF appended; quoted-printable
                                // output gets no separator added here.
                                stringBuilder.Append("\r\n");
                                break;
                            case TransferEncoding.QuotedPrintable:
                                stringBuilder.Append(Utilities.QuotedPrintableDecode(line));
                                break;
                            case TransferEncoding.Base64:
                                // Each base64 line is converted on its own, so it must be valid
                                // base64 by itself; a FormatException ends the parse with the text
                                // so far.
                                byte[] decode = Convert.FromBase64String(line);
                                char[] chars = new char[decoder.GetCharCount(decode, 0, decode.Length)];
                                stringBuilder.Append(chars, 0, decoder.GetChars(decode, 0, decode.Length, chars, 0));
                                break;
                            }
                            line = sr.ReadLine();
                        }
                    }
                    sr.Close();
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }
                }
            // Reached after success, after a caught exception and when the stream was missing; the
            // one early return sets an empty body itself.
            bodyText = stringBuilder.ToString();
        }

        /// <summary>
        /// Runs only when HasAttachments is present and true. The first value of each table row,
        /// cast to int, identifies one Attachment, and the COM table is released after the last
        /// row.
        /// </summary>
        private void ReadAttachments()
        {
            object hasAttachments = Properties[MessageProperty.HasAttachments];

            if (hasAttachments != null && ((bool)hasAttachments))
            {
                IMAPITable attachmentTable = null;
                message.GetAttachmentTable(0, out attachmentTable);

                //Since we can't just ask an IMAPITable how many rows it has inside
                //we keep reading until an empty set of rows is returned
                PropertyValue[] values = Utilities.GetSingleRow(attachmentTable);

                while (values.Length > 0)
                {
                    Attachments.Add(new Attachment(this, (int)values[0].Value));
                    values = Utilities.GetSingleRow(attachmentTable);
                }

                Marshal.ReleaseComObject(attachmentTable);
            }
        }

        /// <summary>
        /// Sends this email message on the explicitly specified account.
        /// </summary>
        /// <param name="account">The account to send from.</param>
        public void Send(EmailAccount account)
        {
            // Sends through the given account: with no open native message, one is created in that
            // account's Drafts folder, or reopened when an ItemId exists. Recipients are written
            // with address type SMTP, then body, status and attachments.
            if (disposed)
                throw new ObjectDisposedException("Message");

            if (message == null)
            {
                if (ItemId == null)
                {
                    CreateNativeMessage(account.Drafts.folder);
                    parentFolder = account.Drafts;
                }
                else
                    OpenNativeMessage();
            }

            WriteRecipients(CC, Bcc, "SMTP");

            Utilities.SetMessageBody(message, bodyText);

            Properties[MessageProperty.MessageStatus] = 0x10020000;
            WriteAttachments();

            // Cached properties are saved before SubmitMessage, so the submitted message carries
            // the status and other cached values; the message is closed afterwards.
            SavePropertiesToNativeObject();
            message.SubmitMessage(0);
            CloseNativeMessage();
        }

        /// <summary>
        /// Sends this email message on the account that matches <paramref name="accountName"/>.
        /// </summary>
        /// <param name="accountName">The name of the account.</param>
        public void Send(string accountName)
        {
            // The account is looked up by name among the store's e-mail accounts and the send goes
            // through the account overload.
            Send(Utilities.MessageStore.EmailAccounts[accountName]);
        }

        /// <summary>
        /// Saves changes to this item.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The <see cref="Message"/> has been disposed. </exception>
        public void Update()
        {
            // Writes the body, recipients and attachments to the native message, saves it and
            // closes it, without submitting. A message with no ItemId is created in the Drafts folder of its
            // folder's account.
            if (disposed)
                throw new ObjectDisposedException("Message");

            // Unlike Send, the status property is left unchanged, and the Drafts folder comes from
            // the current parent folder's account.
            if (message == null)
            {
                if (ItemId == null)
                    CreateNativeMessage(((EmailAccount)
                                         parentFolder.account).Drafts.folder);
                else
                    OpenNativeMessage();
            }

            Utilities.SetMessageBody(message, bodyText);
            WriteRecipients(CC, Bcc, "SMTP");
            WriteAttachments();

            SavePropertiesToNativeObject();
            CloseNativeMessage();
        }

        /// <summary>
        /// Writes only attachments still marked createdNew whose Name is an existing file path;
        /// others are passed over without error. Each gets a new native attachment, its file name
        /// without the directory, and the file's bytes copied in 512-byte chunks, so a 1300-byte
        /// file takes writes of 512, 512 and 276 bytes.
        /// </summary>
        private void WriteAttachments()
        {
            if (Attachments.Count > 0)
            {
                int attachmentIndex = 0;
                byte[] buffer = new byte[512]; int bytesRead;

                foreach (Attachment attachment in Attachments)
                {
                    if (attachment.createdNew)
                        try
                        {
                            if (System.IO.File.Exists(attachment.Name))
                            {
                                IMAPIProp attachmentProp;
                                message.CreateAttach(0, 0, out attachmentIndex,
                                                     out attachmentProp);
                                attachment.attachment = attachmentProp;
                                attachment.Properties[AttachmentProperty.AttachmentMethod] = 1;
                                attachment.Properties[AttachmentProperty.AttachmentFilename] =
                                    System.IO.Path.GetFileName(attachment.Name);

                                System.IO.BinaryReader reader =
                                    new System.IO.BinaryReader(
                                    new System.IO.FileStream(attachment.Name,
                                                             System.IO.FileMode.Open,
                                                             System.IO.FileAccess.Read,
                                                             System.IO.FileShare.ReadWrite));
                                IStream iStream = null;

                                try
                                {
                                    attachmentProp.OpenProperty((int)AttachmentProperty.AttachmentDataBin, 0, 0, 3, out iStream);

                                    // If the data property gives no stream, no bytes are copied,
                                    // yet the attachment is still marked written and saved.
                                    if (iStream != null)
                                    {
                                        ComStream comStream = new ComStream(iStream, true);

                                        bytesRead = reader.Read(buffer, 0, buffer.Length);
                                        while (bytesRead > 0)
                                        {
                                            comStream.Write(buffer, 0, bytesRead);
                                            bytesRead = reader.Read(buffer, 0, buffer.Length);
                                        }

                                        comStream.Close();
                                    }
                                }
                                finally
                                {
                                    // The file is closed also when the copy fails.
                                    reader.Close();
                                }

                                // Clearing the flag marks the attachment as written, so a later
                                // Update or Send does not add it again.
                                attachment.createdNew = false;
                                attachmentProp.SaveChanges(0);
                            }
                        }
                        catch (Exception exc)
                        {
                            // A failure for any attachment, including opening its file, is
                            // rethrown wrapped in PocketOutlookException with the cause as inner
                            // exception.
                            throw new PocketOutlookException("Error attaching files to the message to be sent.", exc);
                        }
                }
            }
        }

        /// <summary>
        /// Gets the collection of file and OLE attachments for this item.
        /// </summary>
        public AttachmentCollection Attachments
        {
            get
            {
                if (attachmentCollection == null)
                {
                    attachmentCollection = new AttachmentCollection();
                }

                return attachmentCollection;
            }
        }

        /// <summary>
        /// Gets the Bcc: field recipient collection for this item.
        /// </summary>
        public RecipientCollection Bcc
        {
            get
            {
                if (bccRecipients == null)
                {
                    bccRecipients = new RecipientCollection(this, RecipientCollectionType.Bcc);
                }

                return bccRecipients;
            }
        }

        private AttachmentCollection attachmentCollection;
        private RecipientCollection bccRecipients;

        /// <summary>
        /// Gets or sets the message body text.
        /// </summary>
        public string BodyText
        {
            get { return bodyText; }
            set { bodyText = value; }
        }

        /// <summary>
        /// Starts empty; the ItemId constructor and ParseMime overwrite it, and Send and Update
        /// write it to the native message.
        /// </summary>
        string bodyText = "";

        /// <summary>
        /// Gets the CC: field recipient collection for this item.
        /// </summary>
        public RecipientCollection CC
        {
            get
            {
                if (ccRecipients == null)
                {
                    ccRecipients = new RecipientCollection(this, RecipientCollectionType.Cc);
                }

                return ccRecipients;
            }
        }

        private RecipientCollection ccRecipients;

        /// <summary>
        /// Gets the <see cref="DownloadState"/> of this email message.
        /// </summary>
        public DownloadState DownloadState
        {
            get
            {
                // HEADERONLY is checked before PARTIAL, so a status with both bits reports
                // HeaderOnly; neither bit means the full item.
                if ((status & MSGSTATUS.HEADERONLY) == MSGSTATUS.HEADERONLY)
                    return DownloadState.HeaderOnly;
                if ((status & MSGSTATUS.PARTIAL) == MSGSTATUS.PARTIAL)
                    return DownloadState.Partial;
                return DownloadState.FullItem;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Importance"/> of this email message.
        /// </summary>
        public Importance Importance
        {
            get
            {
                object value = Properties[MessageProperty.Importance];

                // A null property value maps to Normal; otherwise the stored value is cast
                // straight to the enum.
                if (value != null)
                    return (Importance)value;

                return Importance.Normal;
            }
            set { Properties[MessageProperty.Importance] = (int)value; }
        }

        /// <summary>
        /// Gets the MIME text for this email as a string.
        /// </summary>
        public string MimeText
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("Message");

                // Makes sure a native message exists, creating one in the parent folder when there
                // is no id, then reads the raw MIME stream property as UTF-8, whereas ParseMime
                // reads the same property byte for byte.
                if (message == null)
                {
                    if (id == null)
                    {
                        CreateNativeMessage(parentFolder.folder);
                    }
                    else
                    {
                        OpenNativeMessage();
                    }
                }

                string mime = "";
                Utilities.GetStringFromStreamProperty(
                    message, unchecked((int)0x81030102), Encoding.UTF8,
                    out mime);

                return mime;
            }
        }

        /// <summary>
        /// Gets or sets the sensitivity of this email message.
        /// </summary>
        public Sensitivity Sensitivity
        {
            get
            {
                object value = Properties[MessageProperty.Sensitivity];

                if (value != null)
                    return (Sensitivity)value;

                return Sensitivity.Normal;
            }
            set { Properties[MessageProperty.Sensitivity] = (int)value; }
        }

        /// <summary>
        /// Gets the size of this email message, in bytes.
        /// </summary>
        public int Size
        {
            get
            {
                object value = Properties[InternalProperty.ContentLengthEx];

                // Read from ContentLengthEx; a null value gives 0.
                if (value != null)
                    return (int)value;

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the subject for this email.
        /// </summary>
        public string Subject
        {
            get
            {
                object value = Properties[MessageProperty.Subject];

                // Null gives an empty string; any other value is converted with ToString.
                if (value != null)
                    return value.ToString();

                return "";
            }
            set { Properties[MessageProperty.Subject] = value; }
        }
    }
}
