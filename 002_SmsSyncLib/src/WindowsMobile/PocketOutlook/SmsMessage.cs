using System;
using System.Text;

using SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception;



namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>Represents an SMS message.</summary>



    public sealed class SmsMessage : Message, IDisposable
    {
        /// <summary>
        /// The PR_ constants are MAPI property tags passed to GetProps and to the stream read in
        /// Construct. Their values have to match the tags used by the message store.
        /// </summary>
        private const int PR_SUBJECT = 3604511;

        private const int PR_MESSAGE_CLASS = 1703967;

        private const int PR_BODY_A = 268435486;

        private const int PropertyValueSize = 16;

        private SmsMessageClass messageClass;

        private bool requestDeliveryReport;



        /// <summary>
        /// Holds the message text. Body reads and writes this field, and Update and Send store it
        /// as MessageProperty.Subject.
        /// </summary>
        private string subject;

        /// <summary>Initializes a new instance of the <see cref="SmsMessage"/> class.</summary>

        public SmsMessage()
        {
            // A new message starts in Drafts without a delivery report. From is set only when the
            // SMS account reports a non-empty phone number.
            messageClass = SmsMessageClass.Class1;
            parentFolder = Utilities.MessageStore.SmsAccount.Drafts;
            subject = "";
            requestDeliveryReport = false;
            if (!string.IsNullOrEmpty(Utilities.MessageStore.SmsAccount.PhoneNumber))
            {
                From = new Recipient(Utilities.MessageStore.SmsAccount.PhoneNumber);
            }
        }

        /// <summary>Initializes a new instance of the <see cref="SmsMessage"/> class using the specified <see cref="ItemId"/>.</summary>
        /// <param name="id">The unique identifier for the SMS message.</param>


        public SmsMessage(ItemId id)
            : base(id)
        {
            messageClass = SmsMessageClass.Class1;



            subject = "";

            requestDeliveryReport = false;

            Construct(id, false);
        }



        /// <summary>
        /// Same as the public constructor, except that when deleteNativeMessage is true the stored
        /// message is removed once its contents have been cached.
        /// </summary>
        internal SmsMessage(ItemId id, bool deleteNativeMessage)

            : base(id)
        {
            messageClass = SmsMessageClass.Class1;



            subject = "";

            requestDeliveryReport = false;

            Construct(id, deleteNativeMessage);
        }

        /// <summary>Initializes a new instance of the SmsMessage class using the specified recipient's phone number and message text.</summary>
        /// <param name="recipientPhoneNumber">A <see cref="System.String"/> that represents the phone number of the recipient of this <see cref="SmsMessage"/>.</param>
        /// <param name="message">A <see cref="System.String"/> that represents the message text of this <see cref="SmsMessage"/>.</param>


        public SmsMessage(string recipientPhoneNumber, string message)
            : this()
        {
            // The recipient gets an empty display name; only the phone number is set.
            To.Add(new Recipient("", recipientPhoneNumber));



            Body = message;
        }

        /// <summary>
        /// Loads the stored message into this object: cached properties, subject, message class,
        /// delivery-report flag and recipients.
        /// </summary>
        internal void Construct(ItemId id, bool deleteNativeMessage)

        {
            parentFolder = Utilities.MessageStore.SmsAccount.Drafts;


            // GetProps below reads from this native message, so it has to be opened first.
            OpenNativeMessage();



            CacheProperties();



            int[] propertyIds = new int[] { 2, PR_SUBJECT, PR_MESSAGE_CLASS };


            uint count;
            IntPtr propertyValues;
            message.GetProps(propertyIds, 0, out count, out propertyValues);

            string messageClassName = "";

            for (int i = 0; i < count; i++)
            {


                // Entries lie PropertyValueSize bytes apart from the start of the buffer. For
                // example, entry 2 is read 2 * 16 = 32 bytes in.
                PropertyValue value = PropertyValue.FromHGlobal((IntPtr)(propertyValues.ToInt64() + (i * PropertyValueSize)));


                switch (value.ID)
                {
                    case PR_MESSAGE_CLASS:
                        {
                            messageClassName = (string)value.Value;


                            // A class name containing ReturnCall marks a delivery-report request.
                            // Send and Update write the same suffix back, so the flag survives a
                            // save and reload.
                            requestDeliveryReport = messageClassName.IndexOf("ReturnCall") != -1;

                            continue;
                        }
                    case PR_SUBJECT:

                        subject = (string)value.Value;


                        break;



                    default:

                        continue;
                }
            }
            // The buffer is released only after every entry has been read. It is released even
            // when count is zero.
            NativeMethods.MAPIFreeBuffer(propertyValues);

            // For vCard messages the text is read as ASCII from the PR_BODY_A stream and replaces
            // the subject read above. The comparison is exact and case-sensitive.
            if (messageClassName == "IPM.SMStext.vCard")
            {
                Utilities.GetStringFromStreamProperty(message, PR_BODY_A, Encoding.ASCII, out subject);
            }
            // Recipients are read into a new To collection, which replaces any earlier one.
            toRecipients = new RecipientCollection(this, RecipientCollectionType.To);


            ReadRecipients(null, null);

            // Deletion comes only after all content has been copied into this object, and the
            // native handle is closed afterwards.
            if (deleteNativeMessage)
            {
                Delete();


                CloseNativeMessage();
            }
        }

        /// <summary>Moves this <see cref="SmsMessage"/> to the specified destination folder.</summary>
        /// <param name="destination">The destination to which to move this <see cref="SmsMessage"/>. The value of this parameter must belong to the same object model as this <see cref="SmsMessage"/>.</param>

        /// <remarks><para>If this <see cref="SmsMessage"/> has not been stored yet, a native message is first created in the Drafts folder.</para></remarks>


        public void MoveTo(SmsMessageFolder destination)
        {
            // A message that was never stored has no native item to move, so one is created in
            // Drafts first. If checking the id throws, the same creation is done in the catch
            // block.
            try
            {


                if (((base.id == null) || (base.id.IsEmpty())))
                {
                    CreateNativeMessage(Utilities.MessageStore.SmsAccount.Drafts.folder);
                    Properties[MessageProperty.MessageStatus] =
 262144;
                }
            }
            catch
            {

                CreateNativeMessage(Utilities.MessageStore.SmsAccount.Drafts.folder);

                Properties[MessageProperty.MessageStatus] =

 262144;
            }

            base.MoveTo(destination);
        }

        /// <summary>Sends this <see cref="SmsMessage"/> to each recipient in the <see cref="Message.To"/> collection.</summary>

        /// <remarks>If the device has no SMS capability, <see cref="PocketOutlookException"/> is thrown.</remarks>


        public void Send()
        {
            // Throws before anything is sent when the device has no SMS account.
            if (Utilities.MessageStore.SmsAccount == null) throw new PocketOutlookException("Device does not have SMS capability");

            // With no recipients, nothing is sent and no sent copy is kept.
            if (To.Count > 0)
            {




                Sms sms = new Sms();
                int messageId;



                // Each recipient gets a separate send with the same text, delivery-report flag and
                // class. A result of 0 counts as success; any other value is passed to
                // ThrowCorrectSmsException. The handle is closed also when a send fails.
                try
                {
                    foreach (Recipient recip in To)
                    {
                        int hResult = sms.SendMessage(recip.Address, Body, requestDeliveryReport, (int)messageClass,





                            out messageId);
                        if (hResult != 0)
                        {


                            Utilities.ThrowCorrectSmsException(hResult);
                        }
                    }
                }
                finally
                {
                    sms.Close();
                }



                // A sent copy is kept only when the SaveSent value is the integer 1. A missing key
                // or value never matches.
                if (1.Equals(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Inbox\Settings", "SaveSent", 0)))
                {

                    // Uses the native message if it is already open. Otherwise it opens the stored
                    // item, or creates a new one in Sent Items when the message was never stored.
                    if (this.message == null)
                    {
                        if (this.ItemId == null)
                        {


                            CreateNativeMessage(Utilities.MessageStore.SmsAccount.SentItems.folder);

                            Properties[MessageProperty.MessageStatus] =

 262144;

                            Properties[MessageProperty.MessageFlags] =

 40;
                        }

                        else
                        {
                            OpenNativeMessage();
                        }


                    }



                    WriteRecipients(null, null, "SMS");


                    // The class is written as IPM.SMSText, plus .ReturnCall when a delivery report
                    // was requested, so Construct can read the flag back.
                    string className = "IPM.SMSText";


                    if (requestDeliveryReport)
                    {
                        className = className + ".ReturnCall";
                    }


                    // The sent copy is marked read and stamped with the local time of sending.
                    Read = true;

                    Properties[MessageProperty.Subject] = subject;

                    Properties[MessageProperty.MessageDeliveryTime] =

 DateTime.Now;

                    Properties[MessageProperty.MessageClass] = className;

                    if (From != null)
                    {

                        Properties[MessageProperty.SenderEmailAddress] =

 From.Address;
                    }

                    // Properties are saved before the handle is closed, and the move to Sent Items
                    // happens last.
                    SavePropertiesToNativeObject();

                    CloseNativeMessage();

                    MoveTo(Utilities.MessageStore.SmsAccount.SentItems);
                }
            }
        }

        /// <summary>Updates and saves any changes to this <see cref="SmsMessage"/>.</summary>
        /// <remarks>
        ///   <para>You must call the <see cref="SmsMessage.Update"/> method to update and save any changes to the cached properties on this object. If the object is new, <see cref="SmsMessage.Update"/> creates a new entry in the message store. Otherwise, changes are written to the existing item.</para>
        /// </remarks>


        public void Update()
        {
            // A message that was never stored is created in Drafts; a stored one is reopened.
            if (this.message == null)
            {
                if (this.ItemId == null)
                {
                    CreateNativeMessage(Utilities.MessageStore.SmsAccount.Drafts.folder);

                    Properties[MessageProperty.MessageStatus] =

 262144;

                    Properties[MessageProperty.MessageFlags] =

 40;

                    base.MoveTo(parentFolder.account.drafts);
                }

                else
                {
                    OpenNativeMessage();
                }


            }



            WriteRecipients(null, null, "SMS");


            // Same class naming as in Send, so that Construct restores RequestDeliveryReport.
            string className = "IPM.SMSText";


            if (requestDeliveryReport)
            {
                className = className + ".ReturnCall";
            }



            Properties[MessageProperty.Subject] = subject;

            Properties[MessageProperty.MessageClass] = className;


            SavePropertiesToNativeObject();

            CloseNativeMessage();
        }

        /// <summary>Gets or sets the message text of this <see cref="SmsMessage"/> object.</summary>
        /// <value>A <see cref="System.String"/> that represents the message text of this <see cref="SmsMessage"/> object.</value>
        public string Body
        {


            get
            {
                return subject;
            }
            set
            {


                subject = value;
            }
        }

        /// <summary>Gets or sets the message class of this <see cref="SmsMessage"/> object.</summary>
        /// <value>A <see cref="SmsMessageClass"/> that represents how a mobile phone's handset processes a message type.</value>
        public SmsMessageClass MessageClass
        {


            get
            {
                return messageClass;
            }
            set
            {


                messageClass = value;
            }
        }

        /// <summary>Gets the raw array of bytes representing the entire message as it was received over the air.</summary>
        /// <value>An array of <see cref="System.Byte"/> that represents the entire contents of the received message.</value>
        /// <remarks>The raw contents are the complete, unencoded SMS message, including headers used internally by the SMS system. This information is useful for applications that detect Wireless Application Protocol (WAP) indications over an SMS transport layer.</remarks>
        public byte[] RawBody
        {
            get
            {
                return (byte[])Properties[InternalProperty.SmsRawBody];
            }
        }

        /// <summary>Gets or sets whether to request delivery confirmation for this <see cref="SmsMessage"/> object.</summary>

        /// <value>You should set this property to <b>true</b> if you want to provide the recipient the ability to respond to messages you send with the user's permission (for example, so the user can return a phone call to your service center). Although a recipient can decide not to accept your request to respond to messages, or can override the callback number you specify, callback permissions are useful to service providers who create content-based messaging applications.</value>


        public bool RequestDeliveryReport

        {
            // This flag is passed to every send and decides the .ReturnCall suffix of the stored
            // class name.
            get
            {
                return requestDeliveryReport;
            }
            set
            {
                requestDeliveryReport = value;
            }
        }
    }
}
