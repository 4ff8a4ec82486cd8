namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>Provides access to a single contacts folder in a Pocket Outlook data store.</summary>

    public sealed class ContactFolder : Folder
    {
        internal ContactFolder(IPOutlookApp application)
            : base(application, FolderType.Contact)
        {
        }

        /// <summary>Gets the items in the folder.</summary>
        /// <value>A <see cref="ContactCollection"/> object that exposes the items in a folder as a collection.</value>

        public ContactCollection Items
        {
            get
            {

                // The collection is rebuilt when it was never created or when its inner collection
                // is gone.
                if ((this.itemCollection == null) || (this.itemCollection.collection == null))
                {


                    // we have to re-get default folder



                    // so that the item collection can be re-read from the data store

                    if (this.folder == null)
                    {
                        this.application.GetDefaultFolder(FolderType.Contact, out this.folder);
                    }
                    this.itemCollection = new ContactCollection(this.application, this);
                }
                return (ContactCollection)this.itemCollection;
            }
        }
    }
}
