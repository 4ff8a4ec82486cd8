using System.Reflection;

namespace SmsSyncLib
{
    /// <summary>
    /// A static class provide simple debugging functionality, mainly logging debug messages.
    /// </summary>

    public static class DebugHelper

    {
        /// <summary>
        /// Serializes log writes and deletes within this process.
        /// </summary>
        static object LockObj = new object();



        /// <summary>
        /// Cuts the file name off the module path to get its folder. For example, "\Program
        /// Files\App\Lib.dll" is 26 characters, and removing "Lib.dll" (7 characters) leaves the
        /// first 19. A separator and DebugLog.txt are then appended.
        /// </summary>
        static string LogPath = System.IO.Path.GetFullPath(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName.Substring(0, Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName.Length - System.IO.Path.GetFileName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName).Length))



 + System.IO.Path.DirectorySeparatorChar + "DebugLog.txt";
        /// <summary>
        /// Writes the string representation of the object to the log file if only when the syncing component is compiled under the DEBUG build configuration.
        /// </summary>

        /// <param name="obj">The object to be written to the log file.</param>



        [System.Diagnostics.Conditional("DEBUG")]


        public static void WriteLine(object obj)
        {
            // Because of the Conditional attribute, calls and their argument evaluation are
            // removed unless DEBUG is defined. Any I/O error is swallowed, so logging never
            // throws.
            try
            {


                lock (LockObj)
                {

                    // Opens in append mode and creates the file when it does not exist.
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(LogPath, true))
                    {
                        writer.WriteLine(obj);

                        writer.Close();
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Clears all data in the debug log file.
        /// </summary>
        /// <remarks>If the current build configuration is not DEBUG, calls to this method will be automatically ignored by the compiler.</remarks>


        [System.Diagnostics.Conditional("DEBUG")]


        public static void ClearLog()
        {
            try
            {
                lock (LockObj)
                {

                    // The next WriteLine starts a fresh file.
                    if (System.IO.File.Exists(LogPath))
                    {
                        System.IO.File.Delete(LogPath);
                    }
                }
            }
            catch { }
        }
    }


}
