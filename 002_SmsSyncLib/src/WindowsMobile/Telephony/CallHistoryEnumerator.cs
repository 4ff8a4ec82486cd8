/*
 * Walks a CallHistory one entry at a time. Each MoveNext asks the parent for the next entry, and
 * enumeration stops when it returns null. Reset seeks the parent back to its beginning.
 */
using System.Collections.Generic;
using System.Collections;
using System.Runtime; 
using SmsSyncLib.WindowsCE;
using SmsSyncLib.Data.WindowsCE;

namespace SmsSyncLib.WindowsMobile.Telephony
{
    internal class CallHistoryEnumerator : IEnumerator
    {
        CallDetails m_entry = null;
        CallHistory m_parent = null;
        int m_index = -1;

        internal CallHistoryEnumerator(CallHistory parent)
        {
            m_parent = parent;
        }

        #region IEnumerator Members

        public bool MoveNext()
        {
            m_index++;
            // No position is passed to GetEntry, so the parent's own cursor decides which entry
            // comes next.
            m_entry = m_parent.GetEntry();
            return (m_entry != null);
        }

        public void Reset()
        {
            m_parent.Seek(CEDB_SEEK.BEGINNING, 0);
            m_index = -1;
        }

        /// <summary>
        /// Null before the first MoveNext and after the last entry.
        /// </summary>
        public object Current
        {
            get { return m_entry; }
        }

        #endregion
    }
}
