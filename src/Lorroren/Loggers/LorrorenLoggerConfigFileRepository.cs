/*
 * Applies "Name=value" settings from a persistent-data file onto LorrorenLoggerPrefs each time
 * MayLoad runs. Lines are split at the first '=' and both sides trimmed. Names are matched exactly
 * and case-sensitively, so "fluentdhost" is skipped.
 */
using System.IO;
using Lorroren.Loggers.ConfigEditor;

namespace Lorroren.Loggers
{
    /// <summary>
    /// Reads a logger config file, when one is present in the persistent data folder, into
    /// LorrorenLoggerPrefs. Each line is "Name=value" with a LorrorenLoggerPrefs property name;
    /// other lines are skipped.
    /// </summary>
    public static class LorrorenLoggerConfigFileRepository
    {
        private const string FILE_NAME = "LorrorenLogger.config";

        public static void MayLoad()
        {
            var path = FileManager.FileManager.GetPersistentDataPath(FILE_NAME);
            if (!FileManager.FileManager.FileExists(path))
            {
                return;
            }
            foreach (var line in File.ReadAllLines(path))
            {
                var pos = line.IndexOf('=');
                // pos is -1 without '=' and 0 for an empty name; both are skipped. A value may
                // itself contain '=' because only the first one splits.
                if (pos <= 0)
                {
                    continue;
                }
                var value = line.Substring(pos + 1).Trim();
                int number;
                // Parsed once for every line. An integer setting with a non-numeric value, e.g.
                // "FluentdPort=abc", keeps its current value.
                var isNumber = int.TryParse(value, out number);
                switch (line.Substring(0, pos).Trim())
                {
                    case "FluentdHost": LorrorenLoggerPrefs.FluentdHost = value; break;
                    case "FluentdPort": if (isNumber) LorrorenLoggerPrefs.FluentdPort = number; break;
                    case "DeviceId": LorrorenLoggerPrefs.DeviceId = value; break;
                    case "UnityStackTraceDepth": if (isNumber) LorrorenLoggerPrefs.UnityStackTraceDepth = number; break;
                    case "EnableUnityLogger": LorrorenLoggerPrefs.EnableUnityLogger = isTrue(value); break;
                    case "EnableNativeLogger": LorrorenLoggerPrefs.EnableNativeLogger = isTrue(value); break;
                    case "AddsUnityStackTrace": LorrorenLoggerPrefs.AddsUnityStackTrace = isTrue(value); break;
                    case "AddsNativeStackTrace": LorrorenLoggerPrefs.AddsNativeStackTrace = isTrue(value); break;
                }
            }
        }

        private static bool isTrue(string value)
        {
            // Only "1" or "true" in any letter case is true. Any other value, such as "yes", sets
            // the flag to false rather than leaving it unchanged.
            return value == "1" || value.ToLowerInvariant() == "true";
        }
    }
}
