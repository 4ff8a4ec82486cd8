/*
 * Gets and sets single MAPI properties on a wrapped IMAPIProp by marshaling PropertyValue records
 * through MAPI-allocated buffers. Every enum indexer casts its key to MessageProperty and
 * forwards, so the values of all these enums are used directly as property tags. Each allocated
 * buffer is freed in a finally block, also when the native call throws.
 */
using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Wraps the MAPI IMAPIProp interface.
    /// </summary>
    public sealed class MailPropertySet
    {
        /// <summary>
        /// Bytes per marshaled PropertyValue entry; a batch of n values takes n times this, e.g. 48
        /// bytes for three.
        /// </summary>
        private const int PropertyValueSize = 16;

        private IMAPIProp item;

        internal MailPropertySet(IMAPIProp parent)
        {
            item = parent;
        }

        internal void Delete(int propertyName)
        {
            // The tag array is a count followed by the tags, here a count of one.
            item.DeleteProps(new int[] { 1, propertyName }, 0);
        }

        internal void SetProperties(PropertyValue[] values)
        {
            IntPtr buffer = NativeMethods.AllocMapi(PropertyValueSize * values.Length);

            try
            {
                // Value i is written at offset i * 16, and all values are set in one SetProps
                // call.
                for (int i = 0; i < values.Length; i++)
                    values[i].ToHGlobal(new IntPtr(buffer.ToInt64() + i * PropertyValueSize), buffer);
                item.SetProps(values.Length, buffer, 0);
            }
            finally
            {
                NativeMethods.MAPIFreeBuffer(buffer);
            }
        }

        internal object this[InternalProperty propertyName]
        {
            get { return this[(MessageProperty)propertyName]; }
            set { this[(MessageProperty)propertyName] = value; }
        }

        internal object this[AttachmentProperty propertyName]
        {
            get { return this[(MessageProperty)propertyName]; }
            set { this[(MessageProperty)propertyName] = value; }
        }

        public object this[MessageFolderProperty propertyName]
        {
            get { return this[(MessageProperty)propertyName]; }
            set { this[(MessageProperty)propertyName] = value; }
        }

        public object this[AccountProperty propertyName]
        {
            get { return this[(MessageProperty)propertyName]; }
            set { this[(MessageProperty)propertyName] = value; }
        }

        public object this[MessageProperty propertyName]
        {
            get
            {
                uint length = 0;
                IntPtr buffer = IntPtr.Zero;

                try
                {
                    // Asks for one property; a zero length or a VT_ERROR value both give null.
                    item.GetProps(new int[] {1, (int)propertyName}, 0x80000000, out length, out buffer);

                    if (length > 0)
                    {
                        // The value is read out of the native buffer before the finally block
                        // frees it.
                        PropertyValue value = PropertyValue.FromHGlobal(buffer);

                        if (value.Type == VarEnum.VT_ERROR)
                            return null;

                        return value.Value;
                    }
                }
                finally
                {
                    if (buffer != IntPtr.Zero)
                        NativeMethods.MAPIFreeBuffer(buffer);
                }

                return null;
            }
            set
            {
                // One entry-sized buffer holds the single value, and ToHGlobal gets it both as
                // target and as second argument.
                IntPtr buffer = NativeMethods.AllocMapi(PropertyValueSize);

                try
                {
                    PropertyValue property = new PropertyValue((int)propertyName, value);

                    property.ToHGlobal(buffer, buffer);

                    item.SetProps(1, buffer, 0);
                }
                finally
                {
                    NativeMethods.MAPIFreeBuffer(buffer);
                }
            }
        }
    }
}
