// The text lookup of the coordinate-system dialogs, over the string table
// shipped in the part (Resources/GeoCoordinateStrings.txt, key=text lines).
using System;
using System.Collections.Generic;
using System.IO;

namespace Bentley.GeoCoordinates
    {
    public static class GeoCoordinateLocalization
        {
        private static Dictionary<string, string> s_strings;

        private static Dictionary<string, string> Strings
            {
            get
                {
                if (null == s_strings)
                    {
                    Dictionary<string, string> strings = new Dictionary<string, string> ();
                    using (Stream stream = typeof (GeoCoordinateLocalization).Assembly.GetManifestResourceStream ("Bentley.GeoCoordinates.GeoCoordinateStrings.txt"))
                    using (StreamReader reader = new StreamReader (stream))
                        {
                        string line;
                        while (null != (line = reader.ReadLine ()))
                            {
                            int equals = line.IndexOf ('=');
                            if (line.StartsWith ("#") || equals <= 0)
                                continue;
                            strings[line.Substring (0, equals)] = line.Substring (equals + 1);
                            }
                        }
                    s_strings = strings;
                    }
                return s_strings;
                }
            }

        /// <summary>The text of the key; the key itself when the table has none.</summary>
        public static string GetLocalizedString (string key)
            {
            return GetLocalizedStringNoSubst (key) ?? key;
            }

        /// <summary>The text of the key; null when the table has none.</summary>
        public static string GetLocalizedStringNoSubst (string key)
            {
            string text;
            return (null != key && Strings.TryGetValue (key, out text)) ? text : null;
            }
        }
    }
