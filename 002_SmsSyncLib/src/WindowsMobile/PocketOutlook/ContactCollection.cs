namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The contacts of a <see cref="ContactFolder"/>; enumerating it yields <see cref="Contact"/> items.
    /// </summary>
    public sealed class ContactCollection : PimItemCollection
    {
        /// <summary>
        /// Reads the items of the folder's native object.
        /// </summary>
        internal ContactCollection(IPOutlookApp application, ContactFolder folder)
            : base(folder)
        {
        }

        internal override PimItem Wrap(object item)
        {
            return new Contact((IContact)item);
        }
    }
}
