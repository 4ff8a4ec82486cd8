/*
 * Wraps one record of a Windows CE property database as an IDataRecord whose columns are addressed
 * by ordinal or by property id. The reading constructor pulls a record through
 * CeReadRecordPropsEx, decodes each returned property entry into a managed value, and then frees
 * the native buffer. The other constructor builds a blank record of fixed width for the caller to
 * fill in. Property ids carry a column index in the high 16 bits and a CEVT type code in the low
 * 16 bits; GetPropIdFromType builds them and GetTypeFromPropId reads the type back. Every write
 * through the setters or indexers also sets the matching changed flag.
 */
using System;
using System.Text;
using System.Data;
using SmsSyncLib.Runtime.InteropServices;
using System.Runtime.InteropServices;
using System.IO;
using SmsSyncLib.WindowsCE;

namespace SmsSyncLib.Data.WindowsCE
{
    internal class CEUpdatableRecord : IDataRecord
    {
        /// <summary>
        /// These type codes are not taken from NativeMethods; GetPropIdFromType writes them into
        /// the low word of a property id, and GetTypeFromPropId reads them back from it.
        /// </summary>
        private const int CEVT_UI4 = 19;
        private const int CEVT_RECID = 101;
        private const int CEVT_AUTO_I4 = 102;
        private const int CEVT_AUTO_I8 = 103;

        /// <summary>
        /// Parallel to values: an entry turns true when that ordinal is assigned through an
        /// indexer, a Set method or SetValues, and nothing in this class turns it back to false.
        /// </summary>
        internal bool[] changed;

        /// <summary>
        /// The record object id from CeReadRecordPropsEx; zero means no record was read or none has
        /// been assigned yet.
        /// </summary>
        int oid = 0;
        /// <summary>
        /// propids, values and changed always have the same length, set by whichever constructor
        /// ran.
        /// </summary>
        internal int[] propids;
        CEDataReader reader = null;
        /// <summary>
        /// Only the reading constructor sets this to true, and it does so even when it read
        /// nothing; the blank constructor leaves it false.
        /// </summary>
        bool updatable = false;
        internal object[] values;

        internal CEUpdatableRecord(CEDataReader reader, bool increment)
        {
            this.reader = reader;
            IntPtr buffer;
            int cBuffer;
            short numvalues = 0;
            int[] ids = null;
            // If the reader has no column ids, numvalues stays 0 and ids stays null for the native
            // call.
            if (reader.propids != null)
            {
                ids = reader.propids;
                numvalues = (short)ids.Length;
            }
            // numvalues is passed by reference, and on return it holds the number of entries in
            // buffer, which sizes the arrays below. The CEDB_ALLOWREALLOC flag is passed only when
            // increment is true.
            oid = NativeMethods.CeReadRecordPropsEx(reader.handle, increment ? NativeMethods.CEDB_ALLOWREALLOC : 0, ref numvalues, ids, out buffer, out cBuffer, IntPtr.Zero);
            // A zero object id is treated as no record read, which gives an empty record with
            // FieldCount 0.
            if (oid != 0)
            {
                propids = new int[numvalues];
                values = new object[numvalues];
                changed = new bool[numvalues];
                for (int i = 0; i < numvalues; i++)
                {
                    // Each entry is CEPropValStruct.Size bytes long, so entry i starts at i times
                    // that size, with the property id in its first four bytes.
                    propids[i] = Marshal.ReadInt32(buffer, (i * CEPropValStruct.Size));
                    // A nonzero flags word marks the property as absent, and it is read as DBNull.
                    if (Marshal.ReadInt16(buffer, (i * CEPropValStruct.Size) + ((int)CEPropValStruct.FlagsOffset)) != 0) // flags
                        values[i] = DBNull.Value;
                    else
                    {
                        // Reading only 16 bits at the start of the entry yields the low word of
                        // the property id, which is its type code.
                        switch (Marshal.ReadInt16(buffer, (i * CEPropValStruct.Size)))      // vt
                        {
                            case NativeMethods.CEVT_BOOL:
                                Int32 v = Marshal.ReadInt32(buffer, (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset));
                                if (v != 0)
                                    values[i] = true;
                                else
                                    values[i] = false;
                                break;
                            case NativeMethods.CEVT_FILETIME:
                                // The 64-bit FILETIME is converted as UTC, so the resulting
                                // DateTime has Kind Utc.
                                Int64 time = (Int64)Marshal.PtrToStructure((IntPtr)((Int32)buffer + (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset)), typeof(Int64));
                                values[i] = DateTime.FromFileTimeUtc(time);
                                break;
                            case NativeMethods.CEVT_BLOB:
                                // A blob is a byte count at the data offset followed by a pointer
                                // four bytes later. The bytes are copied into a managed array
                                // because the buffer is freed after the loop.
                                Int32 size = Marshal.ReadInt32(buffer, (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset));
                                IntPtr vbuffer = (IntPtr)Marshal.ReadInt32(buffer, (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset + 4));
                                Byte[] blob = new Byte[size];
                                System.Runtime.InteropServices.Marshal.Copy(vbuffer, blob, 0, size);
                                values[i] = blob;
                                break;
                            case NativeMethods.CEVT_LPWSTR:
                                // The string is copied into a managed string now, because its
                                // pointer refers to memory that is released along with the buffer.
                                IntPtr str = (IntPtr)Marshal.ReadInt32(buffer, (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset));
                                values[i] = Marshal.PtrToStringUni(str);
                                break;
                            case CEVT_AUTO_I8:
                                values[i] = Marshal.PtrToStructure((IntPtr)(buffer.ToInt32() + (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset)), typeof(Int64));
                                break;
                            case NativeMethods.CEVT_I2:
                                values[i] = Marshal.ReadInt16(buffer, (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset));
                                break;
                            case NativeMethods.CEVT_UI2:
                                values[i] = Marshal.PtrToStructure((IntPtr)((Int32)buffer + (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset)), typeof(ushort));
                                break;
                            case CEVT_UI4:
                                values[i] = Marshal.PtrToStructure((IntPtr)((Int32)buffer + (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset)), typeof(uint));
                                break;
                            case NativeMethods.CEVT_R8:
                                values[i] = Marshal.PtrToStructure((IntPtr)((Int32)buffer + (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset)), typeof(double));
                                break;
                            case NativeMethods.CEVT_I4:
                            case CEVT_AUTO_I4:
                                values[i] = Marshal.ReadInt32(buffer, (i * CEPropValStruct.Size) + ((int)CEPropValStruct.DataOffset));
                                break;
                            // Any other type code, including CEVT_RECID and CEVT_STREAM, is read
                            // as DBNull.
                            default:
                                values[i] = DBNull.Value;
                                break;
                        }
                    }
                }
                // Freed only after every value has been copied into managed memory; freeing
                // earlier would leave strings and blobs reading released memory.
                Marshal.FreeHGlobal(buffer);
            }
            else
            {
                propids = new int[0];
                values = new object[0];
                changed = new bool[0];
            }
            updatable = true;
        }

        /// <summary>
        /// Builds a blank record of len columns, with all property ids zero, all values null and no
        /// changed flags, for the caller to fill in.
        /// </summary>
        internal CEUpdatableRecord(CEDataReader reader, int len)
        {
            this.oid = 0; // no OID set yet
            this.propids = new int[len];
            this.values = new object[len];
            this.changed = new bool[len];
            this.reader = reader;
        }

        #region IDataRecord Members

        /// <summary>
        /// The Convert-based getters throw on DBNull, so check IsDBNull first. A stored value
        /// outside the target range throws OverflowException, for example a uint above
        /// Int32.MaxValue read with GetInt32.
        /// </summary>
        public bool GetBoolean(int i)
        {
            return Convert.ToBoolean(values[i]);
        }

        /// <summary>
        /// fieldOffset is narrowed to int. A null buffer gives the field's length; otherwise at most
        /// the bytes left after fieldOffset are copied, and their count is returned.
        /// </summary>
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            Byte[] blob = values[i] as Byte[];
            if (buffer == null)
                return blob.Length;
            // Example: a 10-byte blob read with fieldOffset 4 and length 8 copies 6 bytes and
            // returns 6.
            length = Math.Min(length, blob.Length - (int)fieldOffset);
            Buffer.BlockCopy(blob, (int)fieldOffset, buffer, bufferoffset, length);
            return length;
        }

        public string GetDataTypeName(int i)
        {
            // Returns the CLR type name for the column's type code, for example System.Int32 for
            // CEVT_I4; an unknown code gives System.DBNull.
            return GetTypeFromPropId(propids[i]).ToString();
        }

        public DateTime GetDateTime(int i)
        {
            return Convert.ToDateTime(values[i]);
        }

        public double GetDouble(int i)
        {
            return Convert.ToDouble(values[i]);
        }

        public Type GetFieldType(int i)
        {
            return GetTypeFromPropId(GetPropIdFromIndex(i));
        }

        public short GetInt16(int i)
        {
            return Convert.ToInt16(values[i]);
        }

        public int GetInt32(int i)
        {
            return Convert.ToInt32(values[i]);
        }

        public string GetName(int i)
        {
            // The column name is the property id in uppercase hex with no prefix. For example,
            // index 2 with type CEVT_UI4 (19) gives 0x20013, which is named "20013".
            return GetPropIdFromIndex(i).ToString("X");
        }

        public int GetOrdinal(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                try
                {
                    // Parsing as hex accepts lowercase letters and leading zeros, so "2001f" and
                    // "0002001F" both match 0x2001F. Text that is not hex, or that does not fit in
                    // 32 bits, throws here; the exception is swallowed and -1 is returned.
                    Int32 key = Int32.Parse(name, System.Globalization.NumberStyles.HexNumber);
                    for (int i = 0; i < propids.Length; i++)
                    {
                        if (propids[i] == key)
                            return i;
                    }
                }
                catch { }
            }
            // Also returned for a null or empty name, and for a well-formed id that no column
            // carries.
            return -1;
        }

        private Int32 GetPropIdFromIndex(int index)
        {
            return propids[index];
        }

        internal static uint GetPropIdFromType(int index, Type columnType)
        {
            // The column index goes into the high word and the type code into the low word; index
            // 2 with typeof(uint) gives 0x20000 | 19 = 0x20013.
            uint propid = (uint)(index << 16); // 16, not 17 because we can return an errorCode in the low WORD
            if (columnType == typeof(short))
                return propid | NativeMethods.CEVT_I2;
            if (columnType == typeof(long))
                return propid | CEVT_AUTO_I8;
            if (columnType == typeof(int))
                return propid | NativeMethods.CEVT_I4;
            if (columnType == typeof(bool))
                return propid | NativeMethods.CEVT_BOOL;
            if (columnType == typeof(ushort))
                return propid | NativeMethods.CEVT_UI2;
            if (columnType == typeof(uint))
                return propid | CEVT_UI4;
            if (columnType == typeof(double))
                return propid | NativeMethods.CEVT_R8;
            if (columnType == typeof(String))
                return propid | NativeMethods.CEVT_LPWSTR;
            if (columnType == typeof(DateTime))
                return propid | NativeMethods.CEVT_FILETIME;
            if (columnType == typeof(byte[]))
                return propid | NativeMethods.CEVT_BLOB;
            if (columnType == typeof(Stream))
                return propid | NativeMethods.CEVT_STREAM;
            return propid; // VT_EMPTY == NOT PRESENT
        }

        public string GetString(int i)
        {
            // Calls ToString on the stored value, so an entry never assigned in a blank record
            // throws; DBNull gives an empty string.
            return values[i].ToString();
        }

        internal static Type GetTypeFromPropId(Int32 propid)
        {
            // Only the low word, the type code, decides the result, and the index in the high word
            // is ignored; CEVT_RECID and CEVT_AUTO_I4 both report int.
            switch (propid & 0xFFFF)
            {
                case NativeMethods.CEVT_I2:
                    return typeof(short);
                case NativeMethods.CEVT_I4:
                case CEVT_RECID:
                case CEVT_AUTO_I4:
                    return typeof(int);
                case NativeMethods.CEVT_R8:
                    return typeof(double);
                case NativeMethods.CEVT_BOOL:
                    return typeof(bool);
                case NativeMethods.CEVT_UI2:
                    return typeof(ushort);
                case CEVT_UI4:
                    return typeof(uint);
                case NativeMethods.CEVT_FILETIME:
                    return typeof(DateTime);
                case NativeMethods.CEVT_BLOB:
                    return typeof(byte[]);
                case NativeMethods.CEVT_LPWSTR:
                    return typeof(String);
                case NativeMethods.CEVT_STREAM:
                    return typeof(Stream);
                case CEVT_AUTO_I8:
                    return typeof(long);
                default:
                    return typeof(DBNull);
            }
        }

        public object GetValue(int i)
        {
            return values[i];
        }

        public int GetValues(object[] values)
        {
            if (this.values == null)
                return 0;
            Int32 cValues;
            // Copies the smaller of the caller's length and FieldCount: a 3-slot array passed for
            // a 5-column record receives the first 3 values, and 3 is returned.
            if (values.Length < this.values.Length)
                cValues = values.Length;
            else
                cValues = this.values.Length;

            for (int i = 0; i < cValues; i++)
                values.SetValue(this.values[i], i);

            return cValues;
        }

        public bool IsDBNull(int i)
        {
            // DBNull.Value is a singleton, so a reference comparison is enough; a null entry in a
            // blank record does not count as DBNull.
            return values[i] == DBNull.Value;
        }

        #endregion

        #region IDataRecord Members

        /// <summary>
        /// Each Set method goes through the int indexer, so it stores the value without conversion
        /// and marks the column as changed.
        /// </summary>
        public void SetBool(int ordinal, bool value)
        {
            this[ordinal] = value;
        }

        public void SetDateTime(int ordinal, DateTime value)
        {
            this[ordinal] = value;
        }

        public void SetDouble(int ordinal, double value)
        {
            this[ordinal] = value;
        }

        public void SetInt16(int ordinal, short value)
        {
            this[ordinal] = value;
        }

        public void SetInt32(int ordinal, int value)
        {
            this[ordinal] = value;
        }

        public void SetString(int ordinal, string value)
        {
            this[ordinal] = value;
        }

        public void SetValue(int ordinal, object value)
        {
            this[ordinal] = value;
        }

        public int SetValues(object[] values)
        {
            Int32 size = 0;
            // Like GetValues, this writes at most the smaller of the input length and FieldCount,
            // marking each written column as changed; extra input values are ignored.
            if (values.Length > this.values.Length)
                size = this.values.Length;
            else
                size = values.Length;

            for (int i = 0; i < size; i++)
            {
                this.values[i] = values[i];
                this.changed[i] = true;
            }

            return size;
        }

        #endregion

        Byte IDataRecord.GetByte(int i)
        {
            return Convert.ToByte(values[i]);
        }

        Char IDataRecord.GetChar(int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        IDataReader IDataRecord.GetData(int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        decimal IDataRecord.GetDecimal(int i)
        {
            return Convert.ToDecimal(values[i]);
        }

        float IDataRecord.GetFloat(int i)
        {
            return Convert.ToSingle(values[i]);
        }

        Guid IDataRecord.GetGuid(int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        long IDataRecord.GetInt64(int i)
        {
            return Convert.ToInt64(values[i]);
        }

        #region IDataRecord Members

        public int FieldCount
        {
            get { return values.Length; }
        }

        #endregion

        #region IDataRecord Members

        /// <summary>
        /// Matches name case-sensitively against each property id formatted as uppercase hex, so
        /// "2001f" finds nothing here even though GetOrdinal accepts it. An unmatched name throws
        /// DataException on both read and write.
        /// </summary>
        public object this[string name]
        {
            get
            {
                for (int i = 0; i < propids.Length; i++)
                {
                    if (propids[i].ToString("X") == name)
                        return values[i];
                }
                throw new DataException();
            }
            set
            {
                for (int i = 0; i < propids.Length; i++)
                {
                    if (propids[i].ToString("X") == name)
                    {
                        this.values[i] = value;
                        this.changed[i] = true;
                        return;
                    }
                }
                throw new DataException();
            }
        }

        /// <summary>
        /// Writing by ordinal stores the value as given, with no type check against the property
        /// id, and flags the column as changed.
        /// </summary>
        public object this[int i]
        {
            get
            {
                return values[i];
            }

            set
            {
                this.values[i] = value;
                this.changed[i] = true;
            }
        }

        #endregion

        /// <summary>
        /// Settable from within the assembly, since the blank constructor starts the id at zero.
        /// </summary>
        internal Int32 Oid
        {
            get { return oid; }
            set { oid = value; }
        }

        public bool Updatable
        {
            get { return updatable; }
        }
    }
}
