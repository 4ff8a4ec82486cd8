/*
 * Finds and caches the assembly of the process's main module, loading it from the path reported by
 * GetModuleFileName; the static constructor calls NativeMethods.NagScreen once before the class is
 * first used.
 */
using System;
using System.Security.Permissions;
using System.Text;
using System.Security;
using SmsSyncLib.WindowsCE.Forms;
using System.Reflection;
using System.IO;



namespace SmsSyncLib.Reflection
{
    public static class AssemblyHelper
    {
        private const int MAX_PATH = 260;

        static AssemblyHelper()
        {
            NativeMethods.NagScreen();
        }

        private static Assembly entryAssembly;
        public static Assembly GetEntryAssembly()
        {
            if (entryAssembly == null)
            {
                // The buffer holds MAX_PATH UTF-16 characters at two bytes each; the returned
                // length counts characters, so a 40-character path is decoded from 80 bytes.
                byte[] fileName = new byte[MAX_PATH * 2];
                int fileNameLength = NativeMethods.GetModuleFileName(IntPtr.Zero, fileName, MAX_PATH);
                // A zero length leaves the cache null, so the next call tries again.
                if (fileNameLength > 0)
                {
                    if (fileNameLength > MAX_PATH)
                        throw new PathTooLongException("Assembly name is longer than MAX_PATH characters.");

                    entryAssembly = Assembly.LoadFrom(Encoding.Unicode.GetString(fileName, 0, fileNameLength * 2));
                }
            }

            return entryAssembly;
        }
    }
}
