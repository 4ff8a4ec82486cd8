using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>Provides information about the access of an item and accompanies the <see cref="ItemAccessed"/> event.</summary>
    public class PimItemEventArgs : EventArgs
    {


        internal FolderType folder;


        /// <summary>
        /// The constructor does not set this field, so it stays false until code in this assembly
        /// assigns it.
        /// </summary>
        internal bool local;

        private int oid;

        internal PimItemEventArgs(int oid, FolderType folder)
        {
            this.oid = oid;
            this.folder = folder;
        }

        /// <summary>Retrieves the unique identifier for the item.</summary>
        /// <value>An <see cref="ItemId"/> structure that uniquely identifies the item.</value>
        public ItemId ItemId

        {
            get
            {

                // Builds a new ItemId from the stored object id on every call.
                return new ItemId(oid);
            }
        }



        /// <summary>Retrieves value indicating whether the caller added the item.</summary>
        /// <value><b>true</b> if the caller added the item; otherwise, <b>false</b>.</value>

        /// <remarks><para>If the caller is an external process such as ActiveSync, you cannot use the value of this property to determine whether the external process added the item or whether some other application added the item.</para></remarks>


        public bool Local
        {
            get
            {


                return local;
            }
        }
    }
}
