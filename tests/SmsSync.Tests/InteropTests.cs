/*
 * Interop tests covering COM activation through ActivatorHelper, reference counts after
 * MarshalHelper.ReleaseComObject, blob reads from CEUpdatableRecord, and native pointers and
 * variants read at the process's real pointer width. Two private COM types that nothing registers
 * give activation a class that must fail.
 */
using System;
using System.Runtime.InteropServices;
using SmsSyncLib;
using SmsSyncLib.Data.WindowsCE;
using SmsSyncLib.Runtime.InteropServices;
using SmsSyncLib.WindowsMobile.PocketOutlook;
using Xunit;

namespace SmsSync.Tests
{
    /// <summary>
    /// The library's COM activation and native memory helpers on 64-bit Mono.
    /// </summary>
    public class InteropTests
    {
        /// <summary>
        /// Declared with ComImport and GUIDs that nothing registers, so activating NotRegistered
        /// must fail.
        /// </summary>
        [ComImport, Guid("6B1F0C2E-5A40-4D7B-9E0A-3C2B9D1E7F01"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface INotRegistered
        {
        }

        [ComImport, Guid("6B1F0C2E-5A40-4D7B-9E0A-3C2B9D1E7F02")]
        private class NotRegistered : INotRegistered
        {
        }

        [Fact]
        public void RegisteredComClassGivesAWorkingObject()
        {
            // Logon must come before GetDefaultFolder, and Logoff ends the session.
            IPOutlookApp app = (IPOutlookApp)ActivatorHelper.CreateInstance(typeof(CPOutlookApp));
            app.Logon(IntPtr.Zero);
            IFolder contacts;
            app.GetDefaultFolder(FolderType.Contact, out contacts);
            Assert.NotNull(contacts);
            app.Logoff();
        }

        [Fact]
        public void ReleasedComObjectKeepsNoMoreReferencesThanTheRuntimeLeaves()
        {
            object first = ActivatorHelper.CreateInstance(typeof(CPOutlookApp));
            object second = ActivatorHelper.CreateInstance(typeof(CPOutlookApp));
            // Each GetIUnknownForObject adds one reference, which the Marshal.Release calls below
            // give back.
            IntPtr firstUnknown = Marshal.GetIUnknownForObject(first);
            IntPtr secondUnknown = Marshal.GetIUnknownForObject(second);
            MarshalHelper.ReleaseComObject(first);
            Marshal.ReleaseComObject(second);
            // Marshal.Release returns the count left, so equal counts show that the helper's
            // release leaves exactly what the runtime's own ReleaseComObject leaves.
            Assert.Equal(Marshal.Release(secondUnknown), Marshal.Release(firstUnknown));
        }

        [Fact]
        public void RecordColumnsKeepTheirTypeAndBlobsTheirSize()
        {
            // The column number 2 lands in the high 16 bits, and double's type code fills the low
            // 16 bits.
            Assert.Equal(0x00020005u, CEUpdatableRecord.GetPropIdFromType(2, typeof(double)));
            CEUpdatableRecord record = new CEUpdatableRecord(null, 1);
            record.values[0] = new byte[] { 1, 2, 3 };
            // A null buffer asks only for the blob's length, 3.
            Assert.Equal(3, record.GetBytes(0, 0, null, 0, 0));
            byte[] buffer = new byte[10];
            // Reading from offset 1 leaves just the bytes 2 and 3, though ten were asked for, so
            // buffer[2] stays 0.
            Assert.Equal(2, record.GetBytes(0, 1, buffer, 0, buffer.Length));
            Assert.Equal(new byte[] { 2, 3, 0 }, new byte[] { buffer[0], buffer[1], buffer[2] });
        }

        [Fact]
        public void UnregisteredComClassGivesClassNotRegistered()
        {
            COMException error = null;
            try
            {
                ActivatorHelper.CreateInstance(typeof(NotRegistered));
            }
            catch (COMException e)
            {
                error = e;
            }
            Assert.NotNull(error);
            // 0x80040154 is the COM class-not-registered error, carried as a negative int.
            Assert.Equal(unchecked((int)0x80040154), error.ErrorCode);
        }

        [Fact]
        public void PointersAndVariantsAreReadAtTheirRealSize()
        {
            // Each variant is an 8-byte header followed by a two-pointer union: 24 bytes on 64-bit
            // and 16 on 32-bit.
            int size = 8 + 2 * IntPtr.Size;
            IntPtr variants = Marshal.AllocHGlobal(7 * size);
            IntPtr text = Marshal.StringToHGlobalUni("wide");
            IntPtr bstr = Marshal.StringToBSTR("basic");
            Guid guid = Guid.NewGuid();
            IntPtr clsid = Marshal.AllocHGlobal(16);
            Marshal.Copy(guid.ToByteArray(), 0, clsid, 16);
            IntPtr blob = Marshal.AllocHGlobal(3);
            Marshal.Copy(new byte[] { 1, 2, 3 }, 0, blob, 3);
            DateTime time = new DateTime(2024, 5, 1, 18, 30, 0, DateTimeKind.Local);
            try
            {
                // The seven type tags pair, in order, with the expected values below: an int, a
                // BSTR, a currency, a FILETIME, a wide string, a CLSID and a blob.
                short[] types = { 3, 8, 6, 64, 31, 72, 65 };
                for (int i = 0; i < types.Length; i++)
                    Marshal.WriteInt16(variants, i * size, types[i]);
                Marshal.WriteInt32(variants, 8, -42);
                MarshalHelper.WriteIntPtr(variants, size + 8, bstr);
                // Currency is a 64-bit integer scaled by 10,000, so 123456 reads back as 12.3456m.
                Marshal.WriteInt64(variants, 2 * size + 8, 123456);
                Marshal.WriteInt64(variants, 3 * size + 8, time.ToFileTime());
                MarshalHelper.WriteIntPtr(variants, 4 * size + 8, text);
                MarshalHelper.WriteIntPtr(variants, 5 * size + 8, clsid);
                // A blob holds its byte count at the value offset and its pointer one pointer
                // width later; on 64-bit that is 152 and 160 bytes from the start.
                Marshal.WriteInt32(variants, 6 * size + 8, 3);
                MarshalHelper.WriteIntPtr(variants, 6 * size + 8 + IntPtr.Size, blob);
                // Reading a pointer back must return exactly what was written at the same offset.
                Assert.Equal(text, MarshalHelper.ReadIntPtr(variants, 4 * size + 8));

                object[] values = MarshalHelper.GetObjectsForNativeVariants(variants, 7);
                Assert.Equal(new object[] { -42, "basic", 12.3456m, time, "wide", guid, new byte[] { 1, 2, 3 } }, values);
            }
            finally
            {
                // The native buffers are freed even when an assertion fails, each with the free
                // call that matches its allocator.
                Marshal.FreeHGlobal(variants);
                Marshal.FreeHGlobal(text);
                Marshal.FreeBSTR(bstr);
                Marshal.FreeHGlobal(clsid);
                Marshal.FreeHGlobal(blob);
            }
        }
    }
}
