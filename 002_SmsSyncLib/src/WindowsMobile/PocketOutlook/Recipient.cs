/*
 * Represents a message recipient in one of two modes. Built from an IRecipient, it reads and
 * writes name, address, status and type through that COM object. Built from strings, it keeps its
 * own name and address, and CleanAddress splits a "Name <address>" form into the two. ToHGlobal
 * writes the local fields as a block of property values for native code, and ToString formats
 * either mode for display.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    using System;

    public sealed class Recipient
    {
        private string address;
        private string name;
        private IRecipient pimRecipient;
        /// <summary>
        /// True only for the IRecipient constructor; every property checks it to choose between the
        /// COM object and the local fields.
        /// </summary>
        private bool poom;

        internal Recipient(IRecipient recipient)
        {
            this.pimRecipient = recipient;
            this.poom = true;
        }

        public Recipient(string address) : this(null, address)
        {
        }

        public Recipient(string name, string address)
        {
            if (name == null)
            {
                this.name = "";
            }
            else
            {
                // Surrounding single quotes are removed; a name that CleanAddress finds inside the
                // address then replaces this one.
                this.name = name.Trim(new char[] { '\'' });
            }
            // A null address leaves the field null without throwing, while an empty or blank
            // address throws in CleanAddress.
            if (address != null)
            {
                this.CleanAddress(address);
            }
        }

        internal void CleanAddress(string addr)
        {
            if (addr == null || addr.Trim().Length == 0)
            {
                throw new ArgumentException("Invalid address.");
            }
            // The first < and the last > bound the address. For "N" <A>, the name becomes N
            // (double quotes, single quotes and spaces trimmed) and the address becomes A.
            int start = addr.IndexOf("<", 0x0, addr.Length);
            int end = addr.LastIndexOf(">");
            if (start != -1 && end != -1)
            {                
                this.name = addr.Substring(0, start).Trim('"', '\'', ' ');
                this.address = addr.Substring(start + 1, (end - start) - 1);
            }
            else
            {
                // Without both brackets, the whole string becomes the address and the name is left
                // as it was.
                this.address = addr;
            }
        }

        internal IntPtr ToHGlobal(IntPtr parentBuffer, RecipientCollectionType type, out int count, string addresstype)
        {
            count = 0;
            IntPtr block = IntPtr.Zero;
            // The first recipient's block is allocated on its own; later ones are allocated with
            // AllocMoreMapi against the parent buffer.
            if (parentBuffer == IntPtr.Zero)
            {
                block = NativeMethods.AllocMapi(64);
            }
            else
            {
                block = NativeMethods.AllocMoreMapi(64, parentBuffer);
            }
            // Each property value takes 16 bytes (0x10) at offset count * 16, so the 64-byte block
            // holds at most four: the optional name, then the address, the address type and the
            // recipient type. This leaves count at 3 or 4.
            if (!string.IsNullOrEmpty(this.name))
            {
                new PropertyValue(0x3001001f, this.name).ToHGlobal((IntPtr) (((long) block) + (count * 0x10)), block);
                count++;
            }
            
            // These two are built first but written after the address, so the block order is
            // address, address type, type.
            PropertyValue typeValue = new PropertyValue(0xc150003, (int) type);
            PropertyValue addressTypeValue = new PropertyValue(0x3002001f, addresstype);
            new PropertyValue(0x3003001f, this.address).ToHGlobal((IntPtr) (((long) block) + (count * 0x10)), block);
            count++;
            addressTypeValue.ToHGlobal((IntPtr) (((long) block) + (count * 0x10)), block);
            count++;
            typeValue.ToHGlobal((IntPtr) (((long) block) + (count * 0x10)), block);
            count++;
            return block;
        }

        public override string ToString()
        {
            // A plain recipient shows just the address when it has no name, when name and address
            // match, or when the address still holds a <, which the Address setter can store
            // because it does no parsing.
            if (!this.poom)
            {
                if (string.IsNullOrEmpty(this.Name))
                {
                    return this.Address;
                }
                if (this.Name == this.Address)
                {
                    return this.Address;
                }
                if (this.address != null && this.address.IndexOf('<') > -1)
                {
                    return this.Address;
                }
                
            }
            // POOM recipients always take this quoted form, for example "N" <A>.
            return ("\"" + this.Name + "\" <" + this.Address + ">");
        }

        public string Address
        {
            get
            {
                if (this.poom)
                {
                    string str;
                    this.pimRecipient.get_Address(out str);
                    return str;
                }
                return this.address;
            }
            set
            {
                if (this.poom)
                {
                    this.pimRecipient.put_Address(value);
                }
                else
                {
                    // Stored exactly as given, without the splitting that CleanAddress does.
                    this.address = value;
                }
            }
        }

        public string Name
        {
            get
            {
                if (this.poom)
                {
                    string str;
                    this.pimRecipient.get_Name(out str);
                    return str;
                }
                return this.name;
            }
        }

        public RecipientStatus Status
        {
            get
            {
                // Status and Type use the COM object only on OS version 5.2 or later; otherwise
                // the getters return Unknown and the setters do nothing.
                if (this.poom && (Environment.OSVersion.Version >= new Version(5, 2)))
                {
                    RecipientStatus status;
                    this.pimRecipient.get_Status(out status);
                    return status;
                }
                return RecipientStatus.Unknown;
            }
            set
            {
                if (this.poom && (Environment.OSVersion.Version >= new Version(5, 2)))
                {
                    this.pimRecipient.put_Status(value);
                }
            }
        }

        public RecipientType Type
        {
            get
            {
                if (this.poom && (Environment.OSVersion.Version >= new Version(5, 2)))
                {
                    RecipientType type;
                    this.pimRecipient.get_Type(out type);
                    return type;
                }
                return RecipientType.Unknown;
            }
            set
            {
                if (this.poom && (Environment.OSVersion.Version >= new Version(5, 2)))
                {
                    this.pimRecipient.put_Type(value);
                }
            }
        }
    }
}
