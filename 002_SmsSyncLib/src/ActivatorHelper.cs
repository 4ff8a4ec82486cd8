using System;
using SmsSyncLib.Runtime.InteropServices;

namespace SmsSyncLib
{
    /// <summary>
    /// Creates instances, going through CoCreateInstance directly for COM classes.
    /// </summary>
    public static class ActivatorHelper
    {
        static ActivatorHelper()
        {
            NativeMethods.NagScreen();
        }

        public static object CreateInstance(Type type)
        {
            // Takes the COM path only if both the class and its first interface carry a Guid
            // attribute. It requests IUnknown and wraps the result as that first interface;
            // otherwise it falls back to Activator.CreateInstance.
            if (type.IsClass && type.IsCOMObject)
            {
                object[] cga = type.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                if (cga.Length > 0)
                {
                    Guid rclsid = new Guid(((System.Runtime.InteropServices.GuidAttribute)cga[0]).Value);
                    Type[] ift = type.GetInterfaces();
                    if (ift.Length > 0)
                    {
                        object[] igac = ift[0].GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                        if (igac.Length > 0)
                        {
                            System.Runtime.InteropServices.GuidAttribute igacv = (System.Runtime.InteropServices.GuidAttribute)igac[0];
                            IntPtr val;
                            Guid iid = MarshalHelper.IUnknown;
                            // A failed HRESULT is thrown as an exception before the pointer is
                            // used.
                            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(NativeMethods.CoCreateInstance(ref rclsid, IntPtr.Zero, NativeMethods.CLSCTX_INPROC_SERVER, ref iid, out val));
                            return MarshalHelper.GetTypedObjectForIUnknown(val, ift[0]);
                        }
                    }
                }
            }
            return Activator.CreateInstance(type);
        }
    }
}
