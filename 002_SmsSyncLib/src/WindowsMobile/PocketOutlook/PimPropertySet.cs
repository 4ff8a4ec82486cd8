using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    ///<summary>
    ///Contains methods and properties for interacting with the PocketOutlook PIM
    ///</summary>
    ///<remarks>
    ///Used to add custom properties to existing items and for retrieving the value
    ///of a hidden property (a property that doesn't have a public managed wrapper)
    ///For compliance with the Pocket Outlook Managed API, added properties to existing
    ///Items will not be visible in the object model. However, PimPropertySet
    ///provides a mechanism for interacting with these properties. Note that there is a 
    ///potential for unsynchronized property collections if changes are being made through
    ///another avenue, including the native OutlookSession object.
    ///</remarks>
    public sealed class PimPropertySet
    {
        /// <summary>
        /// Holds existing independent hidden properties.
        /// </summary>
        private static Hashtable propertyIdTable = new Hashtable();
        /// <summary>
        /// The Item that stores the Properties.
        /// </summary>
        /// <remarks>This is provided for internal retrieval and use proper encapsulation.</remarks>
        private IItem parent;
        /// <summary>
        /// The name-to-id cache is static and shared by every PimPropertySet, because ids come from
        /// Utilities.PoomStore and not from the parent item.
        /// </summary>
        internal PimPropertySet(IItem parent) { this.parent = parent; }
        /// <summary>
        /// Create a new hidden property of type string
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public bool Add(string propertyName)
        {
            return Add(propertyName, typeof(string), 0);
        }
        /// <summary>
        /// Create a new hidden property of indicated type
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool Add(string propertyName, Type type)
        {
            return Add(propertyName, type, 0);
        }
        /// <summary>
        /// Create a new property of the indicated type.
        /// </summary>
        /// <param name="propertyName">Name of the Property</param>
        /// <param name="type">Type of the property. Int32, String, Bool, etc</param>
        /// <param name="flags">Indicate that the hidden property is multivalued and/or a default property</param>
        /// <returns>True if the property was created, false if it already exists.</returns>
        public bool Add(string propertyName, Type type, PimPropertyFlags flags)
        {
            int id = 0;
            int hr = 0;
            // A cached name returns false without asking the store, even if the requested type
            // differs.
            if (!propertyIdTable.Contains(propertyName))
            {
                PropertyType propertyType = GetPropertyType(type);
                // Flags, the create bit and the type code are combined into one value. For a
                // string with no flags: 0x10000 | 0x1F = 0x1001F.
                int createFlags = (int)flags | 0x10000/*PIM_CREATE*/ | (int)propertyType;
                hr = Utilities.PoomStore.GetIDFromName(propertyName, createFlags, out id);
                switch (hr)
                {
                    // This result is reported as false, and no id is cached.
                    case unchecked((int)0xFFFF0002):
                        return false;
                    case 0x0:
                        propertyIdTable.Add(propertyName, id);
                        break;
                    default:
                        // Throws for failure codes. A non-zero success code falls through and
                        // returns false.
                        Marshal.ThrowExceptionForHR(hr);
                        return false;
                }
                return (true);
            }
            else
                return (false);
        }
        /// <summary>
        /// Determine if the indicated hidden property already exists.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public bool Contains(string propertyName)
        {
            int propertyId = 0;
            //If the property already exists in this collection, don't process
            if (propertyIdTable.Contains(propertyName))
                return true;
            //Otherwise, look the property up in the Pim Database
            else if (Utilities.PoomStore.GetIDFromName(propertyName, 0, out propertyId) == 0)
            {
                propertyIdTable[propertyName] = propertyId;
                return (true);
            }
            else
                return false;
        }
        /// <summary>
        /// Unsupported types throw ArgumentException. The setter also uses this to check the
        /// value's type against the tag.
        /// </summary>
        private PropertyType GetPropertyType(Type type)
        {
            if (type == typeof(string))
                return PropertyType.String;
            else if (type == typeof(int))
                return PropertyType.Int32;
            else if (type == typeof(double))
                return PropertyType.Double;
            else if (type == typeof(uint))
                return PropertyType.UInt32;
            else if (type == typeof(ushort))
                return PropertyType.UInt16;
            else if (type == typeof(bool))
                return PropertyType.Bool;
            else if (type == typeof(short))
                return PropertyType.Int16;
            else if (type == typeof(byte[]))
                return PropertyType.Blob;
            else if (type == typeof(Stream))
                return PropertyType.Stream;
            else if (type == typeof(DateTime))
                return PropertyType.DateTime;
            else throw new ArgumentException("Error in type: " + type + ". This type is not supported");
        }
        /// <summary>
        /// Default value returned when the item holds no value. Blob and Stream give null.
        /// </summary>
        private object ReturnEmpty(PropertyType propertyType)
        {
            switch (propertyType)
            {
                case PropertyType.Blob:
                case PropertyType.Stream:
                    return null;
                case PropertyType.String:
                    return string.Empty;
                case PropertyType.Int16:
                    return (short)0;
                case PropertyType.AutoI4:
                case PropertyType.Int32:
                    return 0;
                case PropertyType.Double:
                    return 0.0;
                case PropertyType.Bool:
                    return false;
                case PropertyType.UInt16:
                    return (UInt16)0;
                case PropertyType.UInt32:
                    return (UInt32)0;
                case PropertyType.DateTime:
                    return DateTime.MinValue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The tag value is reused as a ContactProperty. Only its number matters to the indexer.
        /// </summary>
        public object this[AppointmentProperty propertyName]
        {
            get { return this[(ContactProperty)propertyName]; }
            set { this[(ContactProperty)propertyName] = value; }
        }

        public object this[ContactProperty propertyName]
        {
            get
            {
                int bufferSize = 0;
                IntPtr ppPropVals = new IntPtr(0);
                int intProp = (int)propertyName;
                // The low 16 bits of the tag hold the PropertyType. For example, tag 0x8001001F
                // gives String (0x1F).
                PimPropertySet.PropertyType type = (PimPropertySet.PropertyType)(intProp & 0xFFFF);
                try
                {
                    parent.GetProps(new int[] { intProp }, SmsSyncLib.Data.WindowsCE.NativeMethods.CEDB_ALLOWREALLOC, 1, ref ppPropVals, ref bufferSize, NativeMethods.GetProcessHeap());
                    if (ppPropVals != IntPtr.Zero)
                    {
                        // The store marks a property the item does not hold with
                        // CEDB_PROPNOTFOUND (0x400) in wFlags.
                        if ((Marshal.ReadInt16(ppPropVals,6) & 0x400) != 0)
                            return (this.ReturnEmpty(type));
                        // The value starts 8 bytes into the returned structure, after the header
                        // that starts with the 4-byte tag.
                        IntPtr ptr = new IntPtr((ppPropVals.ToInt64() + 8));
                        switch (type)
                        {
                            case PimPropertySet.PropertyType.AutoI4:
                            case PimPropertySet.PropertyType.Int32:
                                return (Marshal.ReadInt32(ptr));
                            case PimPropertySet.PropertyType.Int16:
                                return (Marshal.ReadInt16(ptr));
                            case PimPropertySet.PropertyType.Blob:
                                // A blob holds a byte count at +0 and a data pointer at +8. A
                                // count of zero gives null, not an empty array.
                                int count = Marshal.ReadInt32(ptr);
                                if (count == 0)
                                    return (null);
                                else
                                {
                                    byte[] destination = new byte[count];
                                    IntPtr source = Marshal.ReadIntPtr(ptr, 8);
                                    Marshal.Copy(source, destination, 0, count);
                                    return (destination);
                                }
                            case PimPropertySet.PropertyType.Double:
                                return ((double)Marshal.PtrToStructure(ptr, typeof(double)));
                            case PimPropertySet.PropertyType.String:
                                return (Marshal.PtrToStringUni(Marshal.ReadIntPtr(ptr)));
                            case PimPropertySet.PropertyType.DateTime:
                                // The FILETIME is stored as a low and a high 32-bit part.
                                int lowPart = Marshal.ReadInt32(ptr);
                                // The cast to uint stops the low half from being sign-extended. A
                                // low part of 0xFFFFFFFF would otherwise set all 32 high bits.
                                long fileTime = ((long)Marshal.ReadInt32(ptr, 4) << 32) | (uint)lowPart;
                                return (DateTime.SpecifyKind(DateTime.FromFileTimeUtc(fileTime), DateTimeKind.Utc));
                            case PimPropertySet.PropertyType.Bool:
                                // Booleans are stored as 16-bit values. Any non-zero value is
                                // true.
                                return (Marshal.ReadInt16(ptr) != 0);
                            case PimPropertySet.PropertyType.UInt16:
                                return (((ushort)Marshal.PtrToStructure(ptr, typeof(ushort))));
                            case PimPropertySet.PropertyType.UInt32:
                                return (((uint)Marshal.PtrToStructure(ptr, typeof(uint))));
                            default:
                                break;
                        }
                    }
                    else
                        return (this.ReturnEmpty(type));
                }
                finally
                {
                    // Runs on every path, including the early returns above.
                    if (ppPropVals != IntPtr.Zero)
                        Marshal.FreeHGlobal(ppPropVals);
                }
                // Reached for types the switch does not read, such as Stream.
                return null;
            }
            set
            {
                int dwPropTag;
                PimPropertySet.PropertyType expected, type;
                dwPropTag = (int)propertyName;
                type = (PimPropertySet.PropertyType)(dwPropTag & 0xFFFF);
                // Perform Type Checking
                if (value != null)
                {
                    // A null value skips the type check, so null can be written to a property of
                    // any type.
                    expected = GetPropertyType(value.GetType());
                    if (type != expected)
                        throw new ArgumentException("The type of the argument does not match the type of the property");
                }
                // Create a SPropVal Structure
                IntPtr pProp;
                // 24 bytes hold a CEPROPVAL and the native VARIANT that GetNativeVariantForObject
                // fills; both keep the value at +8.
                pProp = Marshal.AllocHGlobal(24);
                IntPtr blob = IntPtr.Zero;
                // First, Get the MAPI Variant via MarshalNativeVariant for
                // anything, but especially strings where the ValueType is not
                // particularly clear from the Generic pProp Value. A date is a FILETIME and
                // a blob a count with a data pointer, which a VARIANT does not give.
                if (value is DateTime)
                    Marshal.WriteInt64(pProp, 8, ((DateTime)value).ToFileTimeUtc());
                else if (value is byte[])
                {
                    blob = Marshal.AllocHGlobal(((byte[])value).Length);
                    Marshal.Copy((byte[])value, 0, blob, ((byte[])value).Length);
                    Marshal.WriteInt32(pProp, 8, ((byte[])value).Length);
                    Marshal.WriteIntPtr(pProp, 16, blob);
                }
                else
                    Marshal.GetNativeVariantForObject(value, pProp);
                // Marshaled out Value Types have a null reference for dwPropTag
                // so, write dwPropTag to the object only after the GetNativeVariant
                // call.
                Marshal.WriteInt32(pProp, dwPropTag);
                try
                {
                    parent.SetProps(0, 1, pProp);
                }
                finally
                {
                    // Freed even when SetProps throws, with the string the variant holds.
                    if (value is string)
                        Marshal.FreeBSTR(Marshal.ReadIntPtr(pProp, 8));
                    Marshal.FreeHGlobal(pProp);
                    Marshal.FreeHGlobal(blob);
                }
            }
        }
        public object this[TaskProperty propertyName]
        {
            get { return this[(ContactProperty)propertyName]; }
            set { this[(ContactProperty)propertyName] = value; }
        }

        public object this[string propertyName]
        {
            get
            {
                // When Utilities.IsMagneto is false, every name is reported as missing.
                if (!Utilities.IsMagneto)
                    throw new ArgumentException("Property \"" + propertyName + "\" does not exist");
                int intProp = 0;
                // Contains fills propertyIdTable on a store hit, so the table lookup below
                // succeeds.
                if (!Contains(propertyName))
                    throw new ArgumentException("Property \"" + propertyName + "\" does not exist");
                else
                    intProp = (int)propertyIdTable[propertyName];
                // The stored id is used directly as the tag, so its low 16 bits decide how the
                // value is read.
                return this[(ContactProperty)(intProp)];
            }
            set
            {
                if (!Utilities.IsMagneto)
                    throw new ArgumentException("Property \"" + propertyName + "\" does not exist");
                int intProp = 0;
                if (!Contains(propertyName))
                    throw new ArgumentException("Property \"" + propertyName + "\" does not exist");
                else
                    intProp = (int)propertyIdTable[propertyName];
                this[(ContactProperty)(intProp)] = value;
            }
        }
        //Backport of enum MapiPropertyType.
        private enum PropertyType
        {
            /// <summary>
            /// These values are the low 16 bits of a property tag.
            /// </summary>
            Int16 = 0x02,  // 2-byte signed integer (s.
            Int32 = 0x03,  // 4-byte signed integer (l.
            Double = 0x05,  // Floating point (double (
            Bool = 0x0b,  // MAPI_BOOLEAN - ? (short int
            UInt16 = 0x12,  // 2-byte unsigned integer (us
            UInt32 = 0x13,  // 4-byte unsigned integer (
            String = 0x1F,  // Wide-character string(UCS
            DateTime = 0x40,  // FILETIME (64-bit int) w. 100-nanosecond intervals since
            Blob = 0x41,  // Uninterpreted (counted byt
            Stream = 0x64,
            AutoI4 = 0x66
        }
    }
}
