// Stand-in for the Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes packages
// (not served): no App Center service is reached; each tracked event or error is recorded as one line in
// "appcenter.log" in the app's data folder (env SELDETO_DATA, default a folder in the temp dir).
// Only the members the code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.AppCenter
{
    static class Recorder
    {
        static readonly object _lock = new object();

        public static void Record(string kind, string name, IDictionary<string, string> properties)
        {
            var folder = Environment.GetEnvironmentVariable("SELDETO_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "seldeto-data");
            var line = $"{DateTime.UtcNow:o} {kind} {name}" + string.Concat((properties ?? new Dictionary<string, string>()).Select(p => $" {p.Key}={p.Value}"));
            lock (_lock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "appcenter.log"), line.Replace("\n", " ") + Environment.NewLine);
            }
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Recorder.Record("event", name, properties);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Recorder.Record("error", exception?.GetType().Name + ": " + exception?.Message, properties);
        }
    }
}
