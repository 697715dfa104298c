/*
 * Shared static access point for logging, the settings file location (…\ISS\ISS.XML under the
 * common application data folder), and a helper that loads the configuration fresh from disk on
 * each call.
 */
using System;
using System.Reflection;
using CorporateScreenSaver.Data;
using XClasses;

namespace CorporateScreenSaver
{
    class Global
    {
        private static readonly IEventLogger Log = new EventWriter(true, "ISS", "0.0.0.1");
        internal static Uri ConfigurationPath = new Uri(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\ISS\");
        internal static Uri ConfigurationFile = new Uri(ConfigurationPath.LocalPath + "ISS.XML");

        #region Global Log
        internal static void LogDebug(string message)
        {
            // Each debug message re-reads and parses the settings file, so switching
            // EnableDebugMode in the file takes effect on the next message without a restart.
            if (DebugModeEnabled())
                Log.Debug(message);
        }

        internal static void LogWarning(string message)
        {
            Log.Warn(message);
        }

        internal static void LogError(string message, Exception ex)
        {
            Log.Error(message, ex);
        }
        #endregion

        #region Retrieve Configuration File

        internal static Xml.ApplicationConfiguration AppConfig()
        {
            return new Xml.Load(ConfigurationFile).Configuration();
        }

        #endregion

        public static string CurrentVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        private static bool DebugModeEnabled()
        {
            Xml.ApplicationConfiguration config = AppConfig();
            return config != null && config.EnableDebugMode;
        }
    }
}
