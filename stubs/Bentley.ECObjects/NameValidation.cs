// Stand-in for the maker's EC name rules: a name is letters, digits and underscores and does not
// start with a digit; any other character is written as _xHHHH_ (its UTF-16 code in hex).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Bentley.ECObjects.Schema
{
    public static class ECNameValidation
    {
        private static readonly Regex s_encoded = new Regex("_x([0-9A-Fa-f]{4})_");

        private static bool IsValidChar(char c, bool first)
        {
            return c == '_' || (c < 128 && (char.IsLetter(c) || (!first && char.IsDigit(c))));
        }

        /// <summary>Encodes the name in place; true when it had to be changed.</summary>
        public static bool EncodeToValidName(ref string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            StringBuilder encoded = new StringBuilder();
            bool changed = false;
            for (int i = 0; i < name.Length; i++)
            {
                if (IsValidChar(name[i], i == 0))
                {
                    encoded.Append(name[i]);
                    continue;
                }
                encoded.Append("_x").Append(((int)name[i]).ToString("X4", CultureInfo.InvariantCulture)).Append("_");
                changed = true;
            }
            name = encoded.ToString();
            return changed;
        }

        /// <summary>Decodes the name in place; true when it held encoded characters.</summary>
        public static bool DecodeFromValidName(ref string name)
        {
            if (string.IsNullOrEmpty(name) || !s_encoded.IsMatch(name))
                return false;
            name = s_encoded.Replace(name, m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToString());
            return true;
        }
    }
}
