/*
 * Loads the appSettings section of the entry program's .config file once, on first access, and
 * hands the same read-only collection to every later caller. The file is looked for next to the
 * entry assembly and parsed with XmlDocument. Each child element that has both a key and a value
 * attribute becomes an entry, and anything the loop can't read is skipped without being reported.
 * A missing file yields an empty collection.
 */
namespace SmsSyncLib.Configuration
{
    using SmsSyncLib.Reflection;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Xml;
       
    /// <summary>
    /// Provides simple ConfigurationManager implementation for applications with App.Config files
    /// </summary>
    public static class ConfigurationManager
    {
        // Fields
        private static ReadOnlyNameValueCollection appSettings;

        static ConfigurationManager() {
            NativeMethods.NagScreen();
        }

        public static NameValueCollection AppSettings
        {
            [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="SmsSyncLib.Configuration.ReadOnlyNameValueCollection")]
            get
            {
                if (appSettings == null)
                {
                    // Locking on the type object serialises the first load across threads; once
                    // the field is set, the null check above returns without taking the lock.
                    lock (typeof(ConfigurationManager))
                    {
                        // Another thread may have loaded the settings while this one waited. The
                        // shared field is set only once they are loaded and locked.
                        if (appSettings != null)
                            return appSettings;
                        ReadOnlyNameValueCollection settings = new ReadOnlyNameValueCollection();
                        // The code base URI is turned into a local file path and the suffix is
                        // appended, so Dir\App.exe reads Dir\App.exe.config.
                        string appConfigFilePath = new System.Uri(AssemblyHelper.GetEntryAssembly().GetName().CodeBase).LocalPath + ".config";
                        if (File.Exists(appConfigFilePath))
                        {
                            XmlDocument configFile = new XmlDocument();
                            // With no resolver, DTDs and external entities referenced by the file
                            // are not fetched.
                            configFile.XmlResolver = null;
                            // Load sits outside the try blocks, so a file that is not well-formed
                            // XML makes the getter throw and leaves the field null, and the next
                            // access tries again.
                            configFile.Load(appConfigFilePath);
                            try
                            {
                                // If the configuration or appSettings element is absent, the
                                // indexer yields null and the outer catch ends the load with
                                // whatever was added so far.
                                foreach (XmlNode setting in configFile["configuration"]["appSettings"].ChildNodes)
                                {
                                    try
                                    {
                                        // Nodes lacking either attribute, such as comments, throw
                                        // here and are skipped; a repeated key is appended by
                                        // NameValueCollection.Add, so Get returns the values
                                        // joined by commas.
                                        string key = setting.Attributes["key"].Value;
                                        string value = setting.Attributes["value"].Value;
                                        settings.Add(key, value);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Locking before publishing means no caller can add to or change the
                        // shared collection.
                        settings.IsReadOnly = true;
                        appSettings = settings;
                    }
                }
                return appSettings;
            }
        }
    }
}
