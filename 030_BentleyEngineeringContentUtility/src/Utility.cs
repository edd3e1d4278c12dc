using System.Globalization;
using System.Text;

namespace Bentley.EngineeringContent.Utility.UI
    {
    /// <summary>
    /// Text helpers for making EC names from display strings.
    /// </summary>
    internal static class Utility
        {
        /// <summary>
        /// Replaces each accented letter with its letter alone (é becomes e).
        /// </summary>
        internal static string StripAccents (string text)
            {
            StringBuilder stripped = new StringBuilder (text.Length);
            foreach (char c in text.Normalize (NormalizationForm.FormD))
                {
                if (CharUnicodeInfo.GetUnicodeCategory (c) != UnicodeCategory.NonSpacingMark)
                    stripped.Append (c);
                }
            return stripped.ToString().Normalize (NormalizationForm.FormC);
            }

        /// <summary>
        /// Replaces each punctuation character, symbol and space with the replacement character.
        /// </summary>
        internal static string ReplacePunctuationAndSymbols (string text, char replacement)
            {
            StringBuilder replaced = new StringBuilder (text.Length);
            foreach (char c in text)
                replaced.Append (char.IsPunctuation (c) || char.IsSymbol (c) || char.IsWhiteSpace (c) ? replacement : c);
            return replaced.ToString();
            }
        }
    }
