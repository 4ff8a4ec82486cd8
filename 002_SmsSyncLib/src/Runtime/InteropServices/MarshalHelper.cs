namespace SmsSyncLib.Runtime.InteropServices
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Thin wrappers over Marshal. Pointers are read and written at the process's pointer size,
    /// and a native VARIANT is 8 bytes plus two pointers, with its payload at offset 8.
    /// </summary>
    public static class MarshalHelper
    {
        private static readonly Guid IManagedObject;
        internal static readonly Guid IUnknown;
        private static Hashtable modifiedInterfaces;
        /// <summary>
        /// Held in a static field so the delegate is not collected while native code still calls
        /// the function pointer made from it.
        /// </summary>
        private static QueryInterfaceDelegate qid;

        private const int E_NOINTERFACE = unchecked((int)0x80004002);

        [DllImport("coredll.dll", EntryPoint="LocalAlloc")]
        private static extern IntPtr LocalAlloc(uint uFlags, int uBytes);
        static MarshalHelper()
        {
            IManagedObject = new Guid("c3fcc19e-a970-11d2-8b5a-00a0c9b7c9c4");
            IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
            modifiedInterfaces = new Hashtable();
            qid = new QueryInterfaceDelegate(MarshalHelper.QueryInterface);
            NativeMethods.NagScreen();
        } 

        public static IntPtr AllocHGlobal(int cb)
        {
            
            if (cb < 1)
            {
                throw new ArgumentException("Size passed to AllocHGlobal must be greater than zero");
            }

            // LMEM_ZEROINIT zero-fills the block, and StringToHGlobalUni relies on that for its
            // terminator.
            return LocalAlloc(LMEM_ZEROINIT, cb);
        }
        
        private const uint LMEM_ZEROINIT = 0x40;   
    


        /// <summary>
        /// Decodes the VARIANT by hand for the listed types; every other type is left to
        /// Marshal.GetObjectForNativeVariant.
        /// </summary>
        public static object GetObjectForNativeVariant(IntPtr pSrcNativeVariant)
        {
            if (pSrcNativeVariant == IntPtr.Zero)
			{
				throw new ArgumentNullException("GetObjectForNativeVariant requires a valid pointer");
			}
			
			IntPtr data;
			// The type tag is the first 16-bit field of the VARIANT.
			VarEnum vt = (VarEnum)Marshal.ReadInt16(pSrcNativeVariant, 0);
			// For by-reference variants the slot at offset 8 holds a pointer to the value;
			// otherwise the value itself starts at offset 8.
			if ((vt & VarEnum.VT_BYREF) == VarEnum.VT_BYREF)
			{
                data = Marshal.ReadIntPtr(pSrcNativeVariant, 8);
			}
			else
			{
				data = (IntPtr)(pSrcNativeVariant.ToInt64()+8);			
			}

			switch (vt)
			{
				case VarEnum.VT_BLOB:
				case (VarEnum)0x00000064:
				case (VarEnum)0x00000065:
				case (VarEnum)0x00000067:
				case (VarEnum)0x00000102:
				{
					// These types keep a byte count at offset 8 and a data pointer after it (at 8
					// plus the pointer size, as BLOB aligns it), whatever data was set to above.
					int length = Marshal.ReadInt32(pSrcNativeVariant, 8);
                    IntPtr pDataInVariant = Marshal.ReadIntPtr(pSrcNativeVariant, 8 + IntPtr.Size);
					byte[] b = new byte[length];
					Marshal.Copy(pDataInVariant, b, 0, length);
					return b;
				}

				case VarEnum.VT_CLSID:
				case VarEnum.VT_BYREF | VarEnum.VT_CLSID:
				{
					byte[] g = new byte[16];
                    // The slot at data holds a pointer to the 16 GUID bytes, not the bytes
                    // themselves.
                    IntPtr val = Marshal.ReadIntPtr(data);
					Marshal.Copy(val, g, 0, 16);

					return new Guid(g);
				}

				case VarEnum.VT_FILETIME:
				{
					long filetime = (long)Marshal.PtrToStructure( data, typeof(long));
					return DateTime.FromFileTime(filetime);
				}

				case (VarEnum)0x00000066:
					return Marshal.ReadInt32(pSrcNativeVariant, 8);

				case VarEnum.VT_CY:
				case VarEnum.VT_BYREF | VarEnum.VT_CY:
				{
					long cyVal = (long)Marshal.PtrToStructure(data, typeof(long));
					return DecimalHelper.FromOACurrency(cyVal);
				}

				case VarEnum.VT_LPWSTR:
				case VarEnum.VT_BYREF | VarEnum.VT_LPWSTR:
				{
					IntPtr pstrW = Marshal.ReadIntPtr(data);
					// A null string pointer comes back as an empty string rather than null.
					if (pstrW == IntPtr.Zero)
					{
						return "";
					}
                   
                    
						return Marshal.PtrToStringUni(pstrW);
                    
					
					
				}
				
			}
			
			return Marshal.GetObjectForNativeVariant(pSrcNativeVariant);
        }

        /// <summary>
        /// Reads cVars consecutive VARIANTs. A zero count returns an empty array before the
        /// pointer is checked.
        /// </summary>
        public static object[] GetObjectsForNativeVariants(IntPtr aSrcNativeVariant, int cVars)
        {
            if (cVars < 0)
            {
                throw new ArgumentOutOfRangeException("cVars cannot be a negative number.");
            }

            if (cVars == 0)
            {
                return new object[0];
            }
            
            if (aSrcNativeVariant == IntPtr.Zero)
            {
                throw new ArgumentNullException("aSrcNativeVariant");
            }

            object[] returnValue = new object[cVars];

            for (int i = 0; i < cVars; i++)
            {
                

                try
                {
                    returnValue[i] = GetObjectForNativeVariant( (IntPtr)((Int64)aSrcNativeVariant + ((8 + 2 * IntPtr.Size) * i)) );
                }
                catch
                {
                    // A variant that fails to decode becomes null in its slot, so the array always
                    // has cVars entries.
                    returnValue[i] = null;
                }
            }

            return returnValue;
            
        }

        /// <summary>
        /// If the runtime cannot wrap the pointer and the object does not answer the interface's
        /// IID (IUnknown when no GuidAttribute), its vtable is replaced with a copy whose
        /// QueryInterface is the managed one below. Each pointer is patched at most once.
        /// </summary>
        public static object GetTypedObjectForIUnknown(IntPtr pUnk, Type t)
        {
            if (pUnk == IntPtr.Zero)
            {
                throw new ArgumentNullException("pUnk");
            }

            object retVal = Marshal.GetObjectForIUnknown(pUnk);
            if (retVal != null)
            {
                // We didn't need to modify the table, let's just return the result.
                return retVal;
            }
            else
            {
                // If we haven't modified this pointer already, let's replace the owning vTable.
                if (!modifiedInterfaces.ContainsKey(pUnk))
                {
                    Object[] attributes = t.GetCustomAttributes(typeof(GuidAttribute), false);
                    Guid g;
                    if (attributes.Length > 0)
                    {
                        g = new Guid(((GuidAttribute)attributes[0]).Value);
                    }
                    else
                    {
                        g = IUnknown;
                    }
                    
                    // Figure out if the interface even implements the queried interface.
                    IntPtr queried;
                    if (Marshal.QueryInterface(pUnk, ref g, out queried) == 0)
                    {
                        // Yes, it supports it, release the pointer and return
                        Marshal.Release(queried);
                    }
                    else
                    {
                        // The interface didn't support it, let's convert it
                        int size = t.GetMethods().Length + 3;
                        // Let's do some surgery to its vTable; the first pointer is the QI function:

                        IntPtr nVtable = Marshal.AllocHGlobal(size * IntPtr.Size);
                        // The copy has one pointer-sized slot per method of t plus QI, AddRef and
                        // Release; an interface with 5 methods gives 8 slots.
                        IntPtr oVtable = Marshal.ReadIntPtr(pUnk);

                        // new QueryInterface
                        IntPtr p = Marshal.GetFunctionPointerForDelegate(qid);
                        Marshal.WriteIntPtr(nVtable, p);

                        // AddRef/Release
                        Marshal.WriteIntPtr(nVtable, IntPtr.Size, Marshal.ReadIntPtr(oVtable, IntPtr.Size));
                        Marshal.WriteIntPtr(nVtable, 2 * IntPtr.Size, Marshal.ReadIntPtr(oVtable, 2 * IntPtr.Size));

                        for (int i = 3; i < size; i++) // Skip the first thee function pointers, they are QI/AddRef/Release.
                        {
                            Marshal.WriteIntPtr(nVtable, IntPtr.Size * i, Marshal.ReadIntPtr(oVtable, IntPtr.Size * i));
                        }
    
                        // Any call to QueryInterface from this point on will be replaced.

                        Marshal.WriteIntPtr(pUnk, nVtable);
                        // The original vtable is kept so ReleaseComObject can put it back and free
                        // the copy.
                        modifiedInterfaces.Add(pUnk, oVtable);
                    }
                }
                return Marshal.GetObjectForIUnknown(pUnk);
            }
        }

        
		internal delegate int QueryInterfaceDelegate(IntPtr pUnk, ref Guid iid,  out IntPtr ptr);
		/// <summary>
		/// Unpatched pointers go to the real QueryInterface. Patched ones refuse IManagedObject and
		/// answer every other IID with pUnk itself after an AddRef.
		/// </summary>
		public static int QueryInterface(IntPtr pUnk, ref Guid iid, out IntPtr ppv)
		{
			if (!modifiedInterfaces.ContainsKey(pUnk))
			{
				return Marshal.QueryInterface(pUnk, ref iid, out ppv);
			}
			
			if (iid == IManagedObject)
			{
				ppv = IntPtr.Zero;
				return E_NOINTERFACE;
			}

			ppv = pUnk;
			Marshal.AddRef(ppv);
			return 0; // S_OK
		}

        public static IntPtr ReadIntPtr(IntPtr ptr, int ofs) {
            return Marshal.ReadIntPtr(ptr, ofs);
        }

        /// <summary>
        /// A patched object gets its original vtable back and the copy freed before the runtime
        /// releases it.
        /// </summary>
        public static int ReleaseComObject(object o)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            IntPtr pUnk = Marshal.GetIUnknownForObject(o);
            
            if (modifiedInterfaces.ContainsKey(pUnk))
            {   
                // We may have replaced this object reference earlier, look it up
                lock (modifiedInterfaces)
                {
                    IntPtr orig = (IntPtr)modifiedInterfaces[pUnk];
                    // Let's replace it back
                    IntPtr curVtable = Marshal.ReadIntPtr(pUnk);
                        
                    // The original table is restored before the copy is freed, so the object never
                    // points at freed memory.
                    Marshal.WriteIntPtr(pUnk, orig);
                    // Release the allocated memory
                    Marshal.FreeHGlobal(curVtable);
                    // Remove it from our table.
                    modifiedInterfaces.Remove(pUnk);
                }
            }
            // The reference that GetIUnknownForObject added above.
            Marshal.Release(pUnk);

            return Marshal.ReleaseComObject(o);            
        }
        
        /// <summary>
        /// Null and empty strings both return IntPtr.Zero, and no memory is allocated for them.
        /// </summary>
        public static IntPtr StringToHGlobalUni(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return IntPtr.Zero;
            }

           
            // One extra char is allocated and left zero by LMEM_ZEROINIT as the terminator; "abc"
            // takes 8 bytes, the last 2 zero.
            IntPtr ptr = AllocHGlobal((s.Length + 1) * 2); 
            Marshal.Copy(s.ToCharArray(), 0, ptr, s.Length);
            return ptr;
        }

        

		public static void WriteIntPtr(IntPtr ptr, int ofs, IntPtr val) {
            Marshal.WriteIntPtr(ptr, ofs, val);
		}
        
        
    }
}
