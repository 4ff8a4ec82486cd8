using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The device's messaging accounts: one per message store of the MAPI session. The store
    /// named "SMS" is the SMS account, "MMS" the MMS account, and every other one an e-mail account.
    /// </summary>
    public sealed class MessageStore
    {
        private const int PR_ENTRYID = 0x0FFF0102;
        private const int PR_DISPLAY_NAME = 0x3001001F;

        private IMAPISession session;
        private SmsAccount smsAccount;
        private MmsAccount mmsAccount;
        private EmailAccountCollection emailAccounts = new EmailAccountCollection();

        internal MessageStore()
        {
            Marshal.ThrowExceptionForHR(NativeMethods.MAPIInitialize(IntPtr.Zero));
            Marshal.ThrowExceptionForHR(NativeMethods.MAPILogonEx(0, null, null, 0, out session));

            IMAPITable table;
            session.GetMsgStoresTable(0, out table);
            table.SetColumns(new int[] { 2, PR_ENTRYID, PR_DISPLAY_NAME }, 0);
            for (PropertyValue[] row = Utilities.GetSingleRow(table); row.Length > 0; row = Utilities.GetSingleRow(table))
            {
                byte[] entryid = (byte[])row[0].Value;
                string name = row[1].Value as string;
                IMsgStore store;
                session.OpenMsgStore(0, entryid.Length, entryid, 0, 0, out store);
                if (name == "SMS")
                    smsAccount = new SmsAccount((IMAPIProp)store, entryid, name);
                else if (name == "MMS")
                    mmsAccount = new MmsAccount((IMAPIProp)store, entryid, name);
                else
                    emailAccounts.Add(new EmailAccount((IMAPIProp)store, entryid, name));
            }
            Marshal.ReleaseComObject(table);
        }

        /// <summary>Gets the SMS account, or null when the device has none.</summary>
        public SmsAccount SmsAccount
        {
            get { return smsAccount; }
        }

        /// <summary>Gets the MMS account, or null when the device has none.</summary>
        public MmsAccount MmsAccount
        {
            get { return mmsAccount; }
        }

        /// <summary>Gets the e-mail accounts.</summary>
        public EmailAccountCollection EmailAccounts
        {
            get { return emailAccounts; }
        }

        /// <summary>
        /// Opens a folder or message of any store by its entry id; type tells which it is.
        /// </summary>
        internal object OpenEntry(byte[] entryId, out MessagingType type)
        {
            int objectType;
            IntPtr unknown;
            // MAPI_BEST_ACCESS, so folders and messages can be changed.
            session.OpenEntry(entryId.Length, entryId, 0, 0x10, out objectType, out unknown);
            type = (MessagingType)objectType;
            object entry = Marshal.GetObjectForIUnknown(unknown);
            Marshal.Release(unknown);
            return entry;
        }
    }
}
