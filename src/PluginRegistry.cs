using System.Reflection;
using Microsoft.Win32;

namespace Quarevel.ExportPlugin
{
    /// <summary>
    /// The plug-in's settings, kept in the current user's registry so that they survive from one run of the
    /// editor to the next.
    /// </summary>
    public static class PluginRegistry
    {
        private static string keyPath;

        /// <summary>
        /// Sets the registry key from the plug-in's assembly name.
        /// </summary>
        public static void Initialize(Assembly argAssembly)
        {
            keyPath = @"Software\" + argAssembly.GetName().Name;
        }

        // Index into the naming list of the settings panel: 0 for combined, 1 for first photo
        public static int FileNamingScheme
        {
            get { return (int)GetValue("FileNamingScheme", 0); }
            set { SetValue("FileNamingScheme", value); }
        }

        // Index into the format list of the settings panel: 0 for JPEG, 1 for TIFF 8-bit, 2 for TIFF 16-bit
        public static int OutputFileFormat
        {
            get { return (int)GetValue("OutputFileFormat", 0); }
            set { SetValue("OutputFileFormat", value); }
        }

        public static string CustomSuffix
        {
            get { return (string)GetValue("CustomSuffix", string.Empty); }
            set { SetValue("CustomSuffix", value); }
        }

        public static bool ReimportToC1
        {
            get { return (int)GetValue("ReimportToC1", 0) != 0; }
            set { SetValue("ReimportToC1", value ? 1 : 0); }
        }

        // Folder of the Quarevel Pro program
        public static string QuarevelProPath
        {
            get { return (string)GetValue("QuarevelProPath", string.Empty); }
            set { SetValue("QuarevelProPath", value); }
        }

        private static object GetValue(string name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }

        private static void SetValue(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
            {
                key.SetValue(name, value);
            }
        }
    }
}
