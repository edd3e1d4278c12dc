// The publisher's configuration variables (the CAD host's workspace
// variables, which the host takes from its configuration files and the environment). Without a
// host, a variable is read from the process environment unless a key-in has set it here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Map.Mobile.Publisher.Util
    {
    internal static class ConfigVar
        {
        private const string PREFIX = "MAPMOBILEPUBLISHER_";
        private static readonly Dictionary<string, string> s_set = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void SetConfigVar(string name, string value)
            {
            lock (s_set)
                s_set[name] = value;
            }

        /// <summary>The variable's value, empty when it is defined nowhere.</summary>
        public static string ExpandConfigVar(string name)
            {
            lock (s_set)
                {
                string value;
                if (s_set.TryGetValue(name, out value))
                    return value ?? string.Empty;
                }
            return Environment.GetEnvironmentVariable(name) ?? string.Empty;
            }

        private static bool IsSet(string name)
            {
            string value = ExpandConfigVar(name).Trim();
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            }

        public static bool GetDebugMode() { return IsSet(PREFIX + "DEBUG"); }
        public static bool GetIcsMode() { return ExpandConfigVar(PREFIX + "MODE").Trim().Equals("ICS", StringComparison.OrdinalIgnoreCase); }
        public static bool GetNoCompression() { return IsSet(PREFIX + "NO_COMPRESSION"); }
        public static bool GetNoOffsetCellZ() { return IsSet(PREFIX + "NO_OFFSET_CELL_Z"); }
        public static bool GetViewFilterNoDefaultModel() { return IsSet(PREFIX + "VIEWFILTER_NO_DEFAULT_MODEL"); }
        public static string GetMinFTSLength() { return ExpandConfigVar(PREFIX + "MIN_FTS_LENGTH"); }
        public static string GetConnectProjectGuid() { return ExpandConfigVar(PREFIX + "CONNECT_PROJECT_GUID"); }
        public static string GetExpiryDate() { return ExpandConfigVar(PREFIX + "EXPIRY_DATE"); }
        public static string GetExpiresIn() { return ExpandConfigVar(PREFIX + "EXPIRES_IN"); }
        public static string GetFontPaths() { return ExpandConfigVar("MS_FONTPATH"); }
        public static string GetIntermediateDir() { return ExpandConfigVar(PREFIX + "INTERMEDIATE_DIR"); }
        /// <summary>The model display mode; null when it is not defined.</summary>
        public static string GetModelDisplayMode()
            {
            string mode = ExpandConfigVar(PREFIX + "MODEL_DISPLAY_MODE");
            return mode.Length == 0 ? null : mode;
            }

        /// <summary>The names of the defined variables that give extra map properties
        /// (MAPMOBILEPUBLISHER_PROP_...), in name order.</summary>
        public static IEnumerable<string> GetWorkspaceDefinedProps()
            {
            const string PROP_PREFIX = PREFIX + "PROP_";
            List<string> names = Environment.GetEnvironmentVariables().Keys.Cast<string>().ToList();
            lock (s_set)
                names.AddRange(s_set.Keys);
            return names.Where(name => name.StartsWith(PROP_PREFIX, StringComparison.OrdinalIgnoreCase))
                .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(name => name, StringComparer.OrdinalIgnoreCase).ToList();
            }
        }
    }
