using System;
using System.Collections;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Forward cursor over the items of a PimItemCollection. The count is read again on each
    /// MoveNext, so items added or deleted meanwhile are seen.
    /// </summary>
    internal class PimItemCollectionEnumerator : IEnumerator
    {
        PimItemCollection m_parent = null;
        PimItem m_item = null;
        int m_index = 0;

        internal PimItemCollectionEnumerator(PimItemCollection parent)
        {
            m_parent = parent;
        }

        #region IEnumerator Members

        public bool MoveNext()
        {
            int count;
            m_parent.collection.get_Count(out count);
            // The native collection counts from 1.
            if (m_index >= count)
                return false;
            m_index++;
            object item;
            m_parent.collection.Item(m_index, out item);
            m_item = m_parent.Wrap(item);
            return true;
        }

        public void Reset()
        {
            m_index = 0;
        }

        public object Current
        {
            get { return m_item; }
        }

        #endregion
    }
}
