/*
 * Creates an object for a given type. A COM class that carries a Guid attribute, and whose first
 * interface also carries one, is created through CoCreateInstance as an in-process server, and the
 * returned IUnknown is wrapped as that interface. Every other type goes to
 * Activator.CreateInstance. The static constructor runs NativeMethods.NagScreen once, before the
 * first call.
 */
using System;
using SmsSyncLib.Runtime.InteropServices;

namespace SmsSyncLib
{
    public static class ActivatorHelper
    {
        static ActivatorHelper()
        {
            NativeMethods.NagScreen();
        }

        public static object CreateInstance(Type type)
        {
            if (type.IsClass && type.IsCOMObject)
            {
                object[] classGuids = type.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                if (classGuids.Length > 0)
                {
                    Guid rclsid = new Guid(((System.Runtime.InteropServices.GuidAttribute)classGuids[0]).Value);
                    Type[] interfaces = type.GetInterfaces();
                    if (interfaces.Length > 0)
                    {
                        object[] interfaceGuids = interfaces[0].GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                        if (interfaceGuids.Length > 0)
                        {
                            IntPtr unknown;
                            Guid iid = MarshalHelper.IUnknown;
                            // A failing HRESULT is raised here as an exception, so a COM class
                            // that cannot be created does not fall back to
                            // Activator.CreateInstance.
                            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(NativeMethods.CoCreateInstance(ref rclsid, IntPtr.Zero, NativeMethods.CLSCTX_INPROC_SERVER, ref iid, out unknown));
                            return MarshalHelper.GetTypedObjectForIUnknown(unknown, interfaces[0]);
                        }
                    }
                }
            }
            return Activator.CreateInstance(type);
        }
    }
}
