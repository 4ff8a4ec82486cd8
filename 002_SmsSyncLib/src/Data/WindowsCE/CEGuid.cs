namespace SmsSyncLib.Data.WindowsCE
{
    /// <summary>
    /// The CEGUID that names a mounted database volume. All four parts 0xFFFFFFFF name the
    /// system (object store) volume.
    /// </summary>
    internal struct CEGuid
    {
        internal uint Data1;
        internal uint Data2;
        internal uint Data3;
        internal uint Data4;

        internal static CEGuid System
        {
            get
            {
                CEGuid guid;
                guid.Data1 = guid.Data2 = guid.Data3 = guid.Data4 = 0xFFFFFFFF;
                return guid;
            }
        }

        internal bool IsSystem
        {
            get { return Data1 == 0xFFFFFFFF && Data2 == 0xFFFFFFFF && Data3 == 0xFFFFFFFF && Data4 == 0xFFFFFFFF; }
        }
    }
}
