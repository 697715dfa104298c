using System;
using System.Diagnostics;

namespace XClasses
{
    public class EventWriter : IEventLogger {
        private readonly bool _debugmodeEnabled;
        private readonly string _applicationName;
        private readonly string _applicationVersion;

        public EventWriter(bool DebugModeEnabled, string ApplicationName, string ApplicationVersion)
        {
            _debugmodeEnabled = DebugModeEnabled;
            _applicationName = ApplicationName;
            _applicationVersion = ApplicationVersion;
            
        }
        public void Debug(string text)
        {
            if (_debugmodeEnabled) EventLog.WriteEntry(_applicationName, _applicationVersion + " " + text, EventLogEntryType.Information);
            System.Diagnostics.Debug.WriteLine("Wrote to EventLog " + text);
        }
        
        public void Warn(string text)
        {
            EventLog.WriteEntry(_applicationName, _applicationVersion + " " + text, EventLogEntryType.Warning);
            System.Diagnostics.Debug.WriteLine("Wrote to EventLog " + text);
        }

        public void Error(string text)
        {
            EventLog.WriteEntry(_applicationName, _applicationVersion + " " + text, EventLogEntryType.Error);
            System.Diagnostics.Debug.WriteLine("Wrote to EventLog " + text);
        }
        public void Error(string text, Exception ex)
        {
            Error(text);
            Error(ex.Message);
        }

     
    }
}
