using System;

using SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception;



namespace SmsSyncLib.WindowsMobile.PocketOutlook

{
    /// <summary>Represents an Multimedia Messaging Service (MMS) message.</summary>

    public sealed class MmsMessage : Message, IDisposable
    {


        /// <summary>Initializes a new instance of the <see cref="MmsMessage"/> class using the specified <see cref="ItemId"/>.</summary>

        /// <param name="id">The unique identifier for the MMS message.</param>



        public MmsMessage(ItemId id)
            : base(id)
        {

            Construct(id, false);
        }

        /// <summary>
        /// Loads the stored MMS message, meaning its cached properties and recipients. The parent
        /// folder is set to the MMS Drafts folder.
        /// </summary>
        internal void Construct(ItemId id, bool deleteNativeMessage)

        {
            parentFolder = Utilities.MessageStore.MmsAccount.Drafts;


            OpenNativeMessage();



            CacheProperties();





            // Recipients are read into a new To collection.
            toRecipients = new RecipientCollection(this, RecipientCollectionType.To);


            ReadRecipients(null, null);
        }

        /// <summary>Moves this <see cref="MmsMessage"/> to the specified destination folder.</summary>

        /// <param name="destination">The <see cref="MmsMessageFolder"/> to which to move this message. The specified destination folder must belong to the same <see cref="MessageStore"/> object as this message.</param>

        public void MoveTo(MmsMessageFolder destination)
        {
            // Accepts only MMS folders and hands the move to the base class.
            base.MoveTo(destination);
        }

        /// <summary>Gets or sets the subject for this message.</summary>

        /// <value>A <see cref="System.String"/> that represents the subject.</value>
        public string Subject
        {
            get
            {


                // A missing subject property gives an empty string, never null.
                object value = this.Properties[MessageProperty.Subject];

                if (value != null)

                {

                    return value.ToString();

                }

                return "";




            }
            set
            {

                base.Properties[MessageProperty.Subject] = value;
            }
        }

    }

}
