using System;
using System.IO;
using Microsoft.Win32;

namespace YoutubeProject
{
    /// <summary>
    /// Settings kept under the product's own HKCU key, the Run at StartUp entry and the folders the
    /// app reads from. It uses no WPF type, so it also runs outside a WPF process.
    /// </summary>
    public class RegistryTools
    {
        private const string SettingsKey = @"Software\Renvovo YouTube to iPhone Converter";
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string RunValue = "Renvovo YouTube to iPhone Converter";

        /// <summary>
        /// The stored value, or null when the name or the key is absent.
        /// </summary>
        public object Read(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        /// <summary>
        /// Stores the value as text, so a bool (or CheckBox.IsChecked) reads back as "True" or
        /// "False", which Convert.ToBoolean takes.
        /// </summary>
        public void Write(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                key.SetValue(name, Convert.ToString(value));
            }
        }

        /// <summary>
        /// The user's Documents folder, ending in a separator.
        /// </summary>
        public string GetMyDocs()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The folder of the executable, which holds lang\ and the help files, ending in a separator.
        /// </summary>
        public string GetMyAppData()
        {
            return Path.GetDirectoryName(typeof(RegistryTools).Assembly.Location) + Path.DirectorySeparatorChar;
        }

        public bool RunAtStartUpStatus()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                return key != null && key.GetValue(RunValue) != null;
            }
        }

        public void AddRunAtStartUp()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                key.SetValue(RunValue, "\"" + typeof(RegistryTools).Assembly.Location + "\"");
            }
        }

        public void DeleteRunAtStartUp()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                key.DeleteValue(RunValue, false);
            }
        }
    }
}
