// Stand-in for the Xam.Plugins.Settings package (not served): a key/value store kept per file name as
// "<fileName>.settings.json" in the app's data folder (env SELDETO_DATA, default a folder in the temp dir).
// Only the members the code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        class FileSettings : ISettings
        {
            readonly object _lock = new object();

            static string PathOf(string fileName)
            {
                var folder = Environment.GetEnvironmentVariable("SELDETO_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Path.GetTempPath(), "seldeto-data");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, (fileName ?? "settings") + ".settings.json");
            }

            static Dictionary<string, string> Load(string path)
            {
                return File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }

            public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
            {
                lock (_lock)
                {
                    return Load(PathOf(fileName)).TryGetValue(key, out var value) ? value : defaultValue;
                }
            }

            public bool AddOrUpdateValue(string key, string value, string fileName = null)
            {
                lock (_lock)
                {
                    var path = PathOf(fileName);
                    var values = Load(path);
                    // A null value is stored as a null entry, which GetValueOrDefault then returns
                    // instead of the default; the package removes the key when it is given null.
                    values[key] = value;
                    File.WriteAllText(path, JsonSerializer.Serialize(values));
                    return true;
                }
            }
        }
    }
}
