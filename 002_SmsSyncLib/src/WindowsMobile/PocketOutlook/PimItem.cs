using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Represents an item in Pocket Outlook (e.g. a contact, an appointment or a task) and 
    /// provides common methods and properties to manage this item.
    /// </summary>
    public class PimItem : MarshalByRefObject, IDisposable
    {
        #region Member Variables
        /// <summary>
        /// One list holds the handlers for every event on this item and its subclasses, keyed by
        /// event name. A handler is only reached if the same name string is used when adding,
        /// removing and raising.
        /// </summary>
        private EventHandlerList eventList;
        internal ItemId id;
        internal bool isAdded;
        internal bool isNew;
        internal IItem item;
        internal PimItemCollection parent;
        PimPropertySet properties;
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the SourceId property has changed.
        /// </summary>
        public event EventHandler SourceIdChanged
        {
            // This key must match the one the SourceId setter looks up; a different spelling would
            // silently drop the handler.
            add { EventList.AddHandler("SourceIdChanged", value); }
            remove { EventList.RemoveHandler("SourceIdChanged", value); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves parent unset and isNew false. isAdded is true, so the Update check in this class
        /// passes for items built this way.
        /// </summary>
        internal PimItem()
        {
            eventList = new EventHandlerList();
            isAdded = true;
        }

        /// <summary>
        /// Items created against a folder are marked new, so a subclass Update can take the id
        /// assigned by the store after the first save. The folder must not be null, because its
        /// itemCollection is read here.
        /// </summary>
        internal PimItem(Folder folder)
        {
            eventList = new EventHandlerList();
            isAdded = true;
            parent = folder.itemCollection;
            isNew = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a new category to the item. The new category will not appear until the item has been updated.
        /// </summary>
        /// <param name="category">A string representation of the category to be added.</param>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions. If called on
        /// a mobile device which does not support the method then no action will be taken.</para>
        /// <para>Categories are defined in the PIM (pocket information manager), remarks must reference defined categories.</para>
        /// </remarks>
        public void AddCategory(string category)
        {
            // When Utilities.IsMagneto is false the call does nothing and raises no error.
            if (Utilities.IsMagneto)
            {
                // item is filled lazily. Subclasses supply it by overriding GetItem; the base
                // implementation leaves it unset.
                if (this.item == null) this.GetItem();
                item.AddCategory(category);
            }
        }

        /// <summary>
        /// Sends an item to another mobile device.
        /// </summary>
        /// <remarks>When this method is called the item will be stored in a special directory and
        /// the wireless infrared driver will be loaded by Windows Mobile. This will cause Windows Mobile
        /// to send the item to any other device that is in range.</remarks>
        public void Beam()
        {
            // The item is queued first and then sent, so Send transmits whatever the shared beam
            // object holds at that point.
            Utilities.PoomStore.Beam.AddItem(this);
            Utilities.PoomStore.Beam.Send();
        }

        /// <summary>
        /// Hook for subclasses; the base does nothing.
        /// </summary>
        internal virtual void ClearRecurrencePattern()
        {
        }

        /// <summary>
        /// Permanently removes an item from the collection and releases the resources used by the object.
        /// </summary>
        public virtual void Delete()
        {
        }

        /// <summary>
        /// Fallback dialog used when Utilities.IsMagneto is false; the base does nothing.
        /// </summary>
        internal virtual void Display()
        {
        }

        /// <summary>
        /// Releases all resources used by the PimItem.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the PimItem and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The COM reference is released once and then cleared, so a second Dispose skips the
            // release.
            if (item != null)
            {
                Marshal.ReleaseComObject(item);
                item = null;
            }
            // Runs on both paths, including the finalizer path, so the public Dispose needs no
            // separate call.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the PimItem class.
        /// </summary>
        ~PimItem()
        {
            // false tells overrides that they are being called from the finalizer.
            this.Dispose(false);
        }

        /// <summary>
        /// Returns the item that matches a specified <see cref="ItemId"/>.
        /// </summary>
        /// <param name="itemId">The <see cref="ItemId"/> of the item.</param>
        /// <returns>The item that match the specified <see cref="ItemId"/>.</returns>
        public static PimItem FromItemId(ItemId itemId)
        {
            // A zero poomId is treated as unset throughout this class (see ItemId), so it is
            // rejected before the store is queried.
            if(itemId.poomId == 0)
                throw new ArgumentException("Invalid ItemId");

            object obj = Utilities.PoomStore.GetItemFromOid(itemId.poomId);
            if(obj == null) throw new ArgumentException("No item found with a matching ItemId");

            // Only appointments, contacts and tasks are wrapped. Any other stored object gets the
            // same error as a missing one.
            if(obj is IAppointment)
                return new Appointment((IAppointment)obj);
            else if(obj is IContact)
                return new Contact((IContact)obj);
            else if(obj is ITask)
                return new Task((ITask)obj);
            else
                throw new ArgumentException("No item found with a matching ItemId");
        }

        /// <summary>
        /// Subclasses set item from their typed COM reference here.
        /// </summary>
        internal virtual void GetItem()
        {
        }

        /// <summary>
        /// 0 means no id is known; ItemId then asks again on the next read.
        /// </summary>
        internal virtual int GetOid()
        {
            return 0;
        }

        /// <summary>
        /// Removes a category from the item. The category will not be removed until the item has been updated.
        /// </summary>
        /// <param name="category">The category to be removed.</param>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions. If called on
        /// a mobile device which does not support the method then no action will be taken.</para>
        /// <para>Categories are defined in the PIM (pocket information manager), remarks must reference defined categories.</para>
        /// </remarks>
        public void RemoveCategory(string category)
        {
            if (Utilities.IsMagneto)
            {
                if (this.item == null) this.GetItem();
                item.RemoveCategory(category);
            }
        }

        /// <summary>
        /// Opens the native PIM UI in a modal dialog box.
        /// </summary>
        public void ShowDialog()
        {
            if (Utilities.IsMagneto)
            {
                if (this.item == null) this.GetItem();
                item.Display(IntPtr.Zero);
            }
            else
                this.Display();
        }

        /// <summary>
        /// Opens the native PIM UI, allowing the user to edit the item.
        /// </summary>
        public void ShowEditDialog()
        {
            if (Utilities.IsMagneto)
            {
                // On Smartphone, appointments always open the read-only dialog, and tasks do so
                // below OS version 5.2. Every other case opens the edit dialog.
                if (SmsSyncLib.WindowsCE.Forms.SystemSettingsHelper.Platform == SmsSyncLib.WindowsCE.Forms.WinCEPlatform.Smartphone)
                {
                    if (this.GetType() == typeof(Appointment))
                    {
                        this.ShowDialog();
                        return;
                    }
                    if (this.GetType() == typeof(Task))
                    {
                        if (Environment.OSVersion.Version < new Version(5, 2))
                        {
                            this.ShowDialog();
                            return;
                        }
                    }
                }
                if (this.item == null) this.GetItem();
                item.Edit(IntPtr.Zero);
            }
            else
                this.Display();
        }

        /// <summary>
        /// Commits any changes that are made in the object.
        /// </summary>
        /// <exception cref="PocketOutlookException">The item has not been Added to the collection.</exception>
        public virtual void Update()
        {
            // Subclass overrides call this after their own save, so an item that was never added
            // throws here after nothing has been written.
            if (this.isAdded == false)
                throw new PocketOutlookException("Cannot Update a PimItem that has not been Added to a Collection");
        }
        #endregion

        #region Private Properties
        internal EventHandlerList EventList
        {
            get { return this.eventList; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the Item Id for the item.
        /// </summary>
        /// <value>The <see cref="ItemId"/> for the item.</value>
        public ItemId ItemId
        {
            get
            {
                // The id is cached only once it is non-zero. While it is 0, for example before a
                // new item is first saved, each read calls GetOid again.
                if (this.id == null || this.id.poomId == 0)
                {
                    this.id = new ItemId(GetOid());
                }
                return this.id;
            }
        }

        /// <summary>
        /// Gets the properties of an item.
        /// </summary>
        /// <value>The properties of an item.</value>
        public PimPropertySet Properties
        {
            get
            {
                // Returns null when Utilities.IsMagneto is false. Every caller in this class
                // checks that flag first.
                if (properties == null && Utilities.IsMagneto)
                {
                    if (this.item == null) this.GetItem();
                    properties = new PimPropertySet(this.item);
                }
                return properties;
            }
        }

        /// <summary>
        /// Gets or sets the unique ID for the source of the item.
        /// </summary>
        /// <value>The unique numeric ID identifying the source of the item.</value>
        /// <remarks>
        /// <para>The SourceId property is for internal use only and is reserved for marking
        /// the source of an Item created by a synchronization provider.</para>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// </remarks>
        public int SourceId
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object val = this.Properties[ContactProperty.SourceId];
                    // Returns 0 when the property is absent or Utilities.IsMagneto is false.
                    if (val != null) return Convert.ToInt32(val);
                }
                return 0;
            }
            set
            {
                // When Utilities.IsMagneto is false the setter neither writes nor raises
                // SourceIdChanged.
                if (Utilities.IsMagneto)
                {
                    this.Properties[ContactProperty.SourceId] = (uint)value;
                    if (EventList["SourceIdChanged"] != null)
                        ((EventHandler)EventList["SourceIdChanged"])(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }
}
