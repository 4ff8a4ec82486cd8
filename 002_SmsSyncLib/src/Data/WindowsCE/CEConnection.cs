/*
 * Presents a Windows CE database volume as a DbConnection. The connection string names a volume
 * file, Open mounts it with CeMountDBVol and records its guid, and Close unmounts it again. An
 * empty path selects the system volume instead, which is never mounted or unmounted. Only a state
 * flag and the guid are kept, so each Open is matched by a Close that undoes it.
 */
namespace SmsSyncLib.Data.WindowsCE
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Runtime.InteropServices;

    internal class CEConnection : DbConnection, IDbConnection, IDisposable
    {
        private string connectionString;
        /// <summary>
        /// Set from the connection string by ParseConnectionString; chooses the mount flags in
        /// Open.
        /// </summary>
        internal bool edb;
        private ConnectionState state;
        /// <summary>
        /// Filled by CeMountDBVol, or set to CEGuid.System when there is no path; Close unmounts it
        /// unless it is the system guid.
        /// </summary>
        internal CEGuid guid;
        private string path;

        public CEConnection()
        {
            this.connectionString = "";
        }

        public CEConnection(string connectionString) {
            this.connectionString = "";
            this.ConnectionString = connectionString;
        }
        
        protected override DbTransaction BeginDbTransaction(IsolationLevel il)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }
        
        /// <summary>
        /// Requires an open connection; the new name becomes the volume path while edb and
        /// ConnectionString keep their values, and a failed reopen leaves the connection closed.
        /// </summary>
        public override void ChangeDatabase(string databaseName)
        {
            if (this.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            this.Close();
            this.path = databaseName;
            this.Open();
        }
        
        public override void Close()
        {
            // Closing a closed connection does nothing, so Dispose and repeated Close calls have
            // no further effect.
            if (this.state == ConnectionState.Open)
            {
                if (!this.guid.IsSystem)
                {
                    NativeMethods.CeUnmountDBVol(ref this.guid);
                }

                this.state = ConnectionState.Closed;
            }
        }
        
        protected override DbCommand CreateDbCommand()
        {
            return null;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (this.state == ConnectionState.Open)
            {
                this.Close();
            }
            base.Dispose(disposing);
        }
        
        public override void Open()
        {
            // No path means the system volume: nothing is mounted, and this branch does not check
            // whether the connection is already open.
            if (this.path == null || this.path.Length == 0)
            {
                this.state = ConnectionState.Open;
                this.guid = CEGuid.System;
            }
            else
            {
                // 0x80000003 is the value 3 with the top bit added, and it is used only when the
                // connection string named provider=edb.
                uint flags = 3;

                if (this.edb)
                {
                    flags = 0x80000003;
                }
                if (this.state == ConnectionState.Open)
                {
                    throw new InvalidOperationException("The connection is already open.");
                }

                // The mount fills the guid by reference; on failure the state stays Closed and the
                // exception carries the Win32 error code.
                if (!NativeMethods.CeMountDBVol(ref this.guid, this.path, flags))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Error mounting DB volume");
                }

                this.state = ConnectionState.Open;
            }
        }
        // Properties
        public override string ConnectionString
        {
            get
            {
                return this.connectionString;
            }
            set
            {
                this.connectionString = value;
                // Each assignment re-parses the string and replaces both the path and the edb
                // flag; an open volume is not remounted, so a new path takes effect on the next
                // Open.
                this.path = ParseConnectionString(connectionString, out edb);
            }
        }

        

        public override string Database
        {
            get
            {
                return this.path;
            }
        }
        
        public override string DataSource
        {
            get
            {
                return this.Database;
            }
        }

        public override string ServerVersion
        {
            get
            {
                return "";
            }
        }
        
        public override ConnectionState State
        {
            get
            {
                return this.state;
            }
        }
        
        int IDbConnection.ConnectionTimeout
        {
            get
            {
                return 0;
            }
        }

        internal static string ParseConnectionString(string connectionString, out bool edb)
        {
            string database = "";
            edb = false;
            int index;

            // Keywords are searched in a lower-cased copy but the value is cut from the original,
            // so the path keeps its case. For data source=pim.vol;provider=edb; the value starts
            // at 0 + 12 (the keyword's length), the ; is at 19, and the result is pim.vol with edb
            // true.
            index = connectionString.ToLower().IndexOf("data source=");

            if (index != -1) {    
                index += 12;
                int end;
                end = connectionString.ToLower().IndexOf(";", index);
                if (end != -1) {
                    database = connectionString.Substring(index, end - index);
                }
                else {
                    database = connectionString.Substring(index, connectionString.Length - index);
                }
                // provider=edb is looked for only when a data source key exists, and it may appear
                // before or after that key.
                if (connectionString.ToLower().IndexOf("provider=edb") != -1) {
                    edb = true;
                }
                else {
                    edb = false;
                }
            }
            else {
                // A string without the key is taken whole as the path, so an empty string leads
                // Open to use the system volume.
                database = connectionString;
            }            
            // Surrounding single quotes are stripped, so data source='a.vol' yields a.vol.
            return database.Trim('\'');            
        }
    }

}
