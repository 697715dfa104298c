using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using XClasses;
using Xunit;

namespace CorporateScreenSaver.Tests
{
    public class EventWriterTests
    {
        static EventWriterTests()
        {
            // Under Mono this keeps the event log as files in a folder of the tests' own.
            var folder = Path.Combine(Path.GetTempPath(), "ISS-Tests-EventLog-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
        }

        private static string NewApplicationName()
        {
            return "IssTests" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        private static Tuple<string, EventLogEntryType>[] EntriesOf(string applicationName)
        {
            using (var log = new EventLog("Application"))
            {
                return log.Entries.Cast<EventLogEntry>()
                    .Where(e => e.Source == applicationName)
                    .Select(e => Tuple.Create(e.Message, e.EntryType))
                    .ToArray();
            }
        }

        [Fact]
        public void WarningsAndErrorsAreWrittenUnderTheApplicationNamePrefixedByTheVersion()
        {
            var applicationName = NewApplicationName();
            var writer = new EventWriter(false, applicationName, "1.2.3.4");

            writer.Warn("disk almost full");
            writer.Error("playlist unreadable");
            writer.Error("Failed to load Media item", new InvalidOperationException("codec missing"));

            Assert.Equal(new[]
            {
                Tuple.Create("1.2.3.4 disk almost full", EventLogEntryType.Warning),
                Tuple.Create("1.2.3.4 playlist unreadable", EventLogEntryType.Error),
                Tuple.Create("1.2.3.4 Failed to load Media item", EventLogEntryType.Error),
                Tuple.Create("1.2.3.4 codec missing", EventLogEntryType.Error)
            }, EntriesOf(applicationName));
        }

        [Fact]
        public void DebugMessagesAreWrittenOnlyInDebugMode()
        {
            var enabled = NewApplicationName();
            var disabled = NewApplicationName();

            new EventWriter(true, enabled, "0.0.0.1").Debug("ticker loaded");
            new EventWriter(false, disabled, "0.0.0.1").Debug("ticker loaded");

            Assert.Equal(new[] { Tuple.Create("0.0.0.1 ticker loaded", EventLogEntryType.Information) },
                EntriesOf(enabled));
            Assert.Empty(EntriesOf(disabled));
        }
    }
}
