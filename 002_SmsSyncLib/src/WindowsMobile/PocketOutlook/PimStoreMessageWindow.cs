/*
 * A hidden message window that turns PIM and database notification messages into item added,
 * changed and deleted calls on the parent PoomStore's contact, appointment and task collections.
 * Messages at or above 0x8100 are PIM item notifications, carrying the item id in WParam and a
 * folder type in LParam. Messages from 0x401 up to that range are database notifications, whose
 * LParam database id is looked up in tables to find the folder. Disposal closes any open entries
 * in handles before disposing the base window.
 */
using System;
using System.Collections;
using Microsoft.WindowsCE.Forms;


namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    internal sealed class PimStoreMessageWindow : MessageWindow, IDisposable
    {
        /// <summary>
        /// These database codes are matched only when the message is below 0x8100 and its database
        /// id is a key in tables.
        /// </summary>
        private const int DB_CEOID_CHANGED = 0x0406; // 1030
        private const int DB_CEOID_CREATED = 0x0401; // 1025
        private const int DB_CEOID_RECORD_DELETED = 0x0403; // 1027
        /// <summary>
        /// Of the PIM item codes, the LOCAL ones set PimItemEventArgs.local, while the REMOTE ones
        /// leave it at its default.
        /// </summary>
        private const int PIM_ITEM_CHANGED_LOCAL = 0x8102;
        private const int PIM_ITEM_CHANGED_REMOTE = 0x8107;
        private const int PIM_ITEM_CREATED_LOCAL = 0x8100;
        private const int PIM_ITEM_CREATED_REMOTE = 0x8105;
        private const int PIM_ITEM_DELETED_LOCAL = 0x8101;
        private const int PIM_ITEM_DELETED_REMOTE = 0x8106;
        
        /// <summary>
        /// Fixed at three slots; Dispose closes each nonzero handle and zeroes it, so a repeated
        /// Dispose closes nothing twice.
        /// </summary>
        IntPtr[] handles = new IntPtr[3];
        PoomStore parent;
        /// <summary>
        /// Keys are database ids and values are folder types. Keys must be boxed Int32, since
        /// ContainsKey is called with a boxed int. Values must unbox to FolderType for the cast in
        /// WndProc to succeed.
        /// </summary>
        internal Hashtable tables = new Hashtable();
        
        public PimStoreMessageWindow(PoomStore parent)
        {
            this.parent = parent;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            for (int i = 0; i < this.handles.Length; i++)
            {
                if (handles[i] != IntPtr.Zero)
                {
                    SmsSyncLib.NativeMethods.CloseHandle(handles[i]);
                    handles[i] = IntPtr.Zero;
                }
            }
            base.Dispose();
        }

        ~PimStoreMessageWindow()
        {
            Dispose(false);
        }

        /// <summary>
        /// Folders other than contact, calendar and task are ignored here and in the two handlers
        /// below.
        /// </summary>
        void OnItemAdded(PimItemEventArgs e)
        {
            switch (e.folder)
            {
                case FolderType.Contact: parent.Contacts.Items.OnItemAdded(e); break;
                case FolderType.Calendar: parent.Appointments.Items.OnItemAdded(e); break;
                case FolderType.Task: parent.Tasks.Items.OnItemAdded(e); break;
            }
        }

        void OnItemChanged(PimItemEventArgs e)
        {
            switch (e.folder)
            {
                case FolderType.Contact: parent.Contacts.Items.OnItemChanged(e); break;
                case FolderType.Calendar: parent.Appointments.Items.OnItemChanged(e); break;
                case FolderType.Task: parent.Tasks.Items.OnItemChanged(e); break;
            }
        }

        void OnItemDeleted(PimItemEventArgs e)
        {
            switch (e.folder)
            {
                case FolderType.Contact: parent.Contacts.Items.OnItemDeleted(e); break;
                case FolderType.Calendar: parent.Appointments.Items.OnItemDeleted(e); break;
                case FolderType.Task: parent.Tasks.Items.OnItemDeleted(e); break;
            }
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            int databaseId;
            PimItemEventArgs pimeventargs;

            // Only messages above 0x400, the WM_USER base, are examined; every message, handled or
            // not, still reaches base.WndProc at the end.
            if (m.Msg > 0x400)
            {

                #region local and remote PIM events
                // Example: 0x8102 sets local and raises OnItemChanged. 0x8103 and 0x8104 also fall
                // in this range but match no case, so nothing is raised for them.
                if (m.Msg >= PIM_ITEM_CREATED_LOCAL)
                {
                    // The folder comes from the low 16 bits of LParam, sign-extended through
                    // short; LParam 0x00010003 gives folder value 3.
                    PimItemEventArgs e = new PimItemEventArgs((int)m.WParam, (FolderType)(short)m.LParam.ToInt32());

                    switch (m.Msg)
                    {
                        case PIM_ITEM_CREATED_LOCAL:
                            e.local = true;
                            OnItemAdded(e);
                            break;

                        case PIM_ITEM_DELETED_LOCAL:
                            e.local = true;
                            OnItemDeleted(e);
                            break;

                        case PIM_ITEM_CHANGED_LOCAL:
                            e.local = true;
                            OnItemChanged(e);
                            break;

                        case PIM_ITEM_CREATED_REMOTE:
                            OnItemAdded(e);
                            break;

                        case PIM_ITEM_DELETED_REMOTE:
                            OnItemDeleted(e);
                            break;

                        case PIM_ITEM_CHANGED_REMOTE:
                            OnItemChanged(e);
                            break;
                    }
                }
                #endregion

                #region database change events
                else 
                {
                    // Example: message 0x0406 with an LParam id present in tables raises
                    // OnItemChanged for that table's folder, while an id absent from tables is
                    // ignored.
                    databaseId = m.LParam.ToInt32();
                    if (tables.ContainsKey(databaseId))
                    {
                        pimeventargs = new PimItemEventArgs((int)m.WParam, (FolderType)tables[databaseId]);
                        switch (m.Msg)
                        {
                            case DB_CEOID_CREATED:
                                OnItemAdded(pimeventargs);
                                break;

                            case DB_CEOID_RECORD_DELETED:
                                OnItemDeleted(pimeventargs);
                                break;

                            case DB_CEOID_CHANGED:
                                OnItemChanged(pimeventargs);
                                break;
                        }
                    }
                }
            }
            #endregion

            base.WndProc(ref m);
        }
    }
}
