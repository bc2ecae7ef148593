// Stand-in for the Windows Phone SDK's IsolatedStorageSettings: the application's settings, kept in its
// isolated store (.NET's own IsolatedStorageFile) as one "key<TAB>type<TAB>value" line each. They are read
// on first use and written when the phone closes or deactivates the app.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                    if (store.FileExists(FileName))
                    {
                        using (StreamReader reader = new StreamReader(store.OpenFile(FileName, FileMode.Open)))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                string[] fields = line.Split('\t');
                                applicationSettings[fields[0]] = Convert.ChangeType(fields[2], Type.GetType(fields[1]), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                return applicationSettings;
            }
        }

        /// <summary>
        /// True only when the key is there and its value is a T.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            object stored;
            if (base.TryGetValue(key, out stored) && stored is T)
            {
                value = (T)stored;
                return true;
            }
            value = default(T);
            return false;
        }

        internal void Save()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            using (StreamWriter writer = new StreamWriter(store.OpenFile(FileName, FileMode.Create)))
            {
                foreach (KeyValuePair<string, object> setting in this)
                {
                    if (setting.Value != null)
                    {
                        writer.WriteLine(setting.Key + "\t" + setting.Value.GetType().FullName + "\t" + Convert.ToString(setting.Value, CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Forgets the settings read so far, so the next use reads them from the store again, as a new start of the app does.
        /// </summary>
        internal static void Reload()
        {
            applicationSettings = null;
        }
    }
}
