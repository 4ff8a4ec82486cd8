using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SmsSyncLib.Runtime.InteropServices.ComTypes
{
    /// <summary>
    /// A Stream over a COM IStream. Closing it commits a writable stream and releases the COM
    /// object.
    /// </summary>
    public class ComStream : Stream
    {
        private IStream stream;
        private bool writable;

        /// <summary>
        /// Wraps stream; writable says whether it was opened for writing.
        /// </summary>
        public ComStream(IStream stream, bool writable)
        {
            this.stream = stream;
            this.writable = writable;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return this.writable; }
        }

        public override long Length
        {
            get
            {
                // IStream has no length of its own: seek to the end and back.
                long position = this.Position;
                long length = this.Seek(0, SeekOrigin.End);
                this.Seek(position, SeekOrigin.Begin);
                return length;
            }
        }

        public override long Position
        {
            get { return this.Seek(0, SeekOrigin.Current); }
            set { this.Seek(value, SeekOrigin.Begin); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // IStream reads into the start of a buffer, so an offset goes through a copy.
            byte[] data = offset == 0 ? buffer : new byte[count];
            int read;
            Marshal.ThrowExceptionForHR(this.stream.Read(data, count, out read));
            if (data != buffer)
                Buffer.BlockCopy(data, 0, buffer, offset, read);
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] data = buffer;
            if (offset != 0)
            {
                data = new byte[count];
                Buffer.BlockCopy(buffer, offset, data, 0, count);
            }
            int written;
            Marshal.ThrowExceptionForHR(this.stream.Write(data, count, out written));
        }

        /// <summary>
        /// SeekOrigin's values are those of STREAM_SEEK_SET, _CUR and _END.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            long position;
            Marshal.ThrowExceptionForHR(this.stream.Seek(offset, (int)origin, out position));
            return position;
        }

        public override void SetLength(long value)
        {
            Marshal.ThrowExceptionForHR(this.stream.SetSize(value));
        }

        public override void Flush()
        {
            Marshal.ThrowExceptionForHR(this.stream.Commit(0));
        }

        protected override void Dispose(bool disposing)
        {
            // Close may come twice (a reader over this stream closes it too).
            if (this.stream != null)
            {
                if (this.writable)
                    this.Flush();
                Marshal.ReleaseComObject(this.stream);
                this.stream = null;
            }
            base.Dispose(disposing);
        }
    }
}
