using System;
using System.Collections.Generic;
using Syrofen.Support.Library;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Compares the text a ribbon control shows with its command's full label, for the paths
    /// that the command search lists.
    /// </summary>
    internal static class LocalizedLabelExtensions
    {
        /// <summary>
        /// True when the text has fewer words than the label and each of its words is a word of
        /// the label (case aside): "Open" of "Open File".
        /// </summary>
        internal static bool IsWordSubsetOfFullLocalizedLabel(this string text, string label)
        {
            IList<string> textWords = StringLibrary.GetWords(text.ToLowerInvariant());
            IList<string> labelWords = StringLibrary.GetWords(label.ToLowerInvariant());

            if (textWords.Count == 0 || textWords.Count >= labelWords.Count)
            {
                return false;
            }

            foreach (string word in textWords)
            {
                if (!labelWords.Contains(word))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The label's words in the label's order, each written as the text writes it where the
        /// text has it: "open" of "Open File" gives "open File".
        /// </summary>
        internal static string GetLabelWithMissingWords(this string text, string label)
        {
            IList<string> textWords = StringLibrary.GetWords(text);
            IList<string> labelWords = StringLibrary.GetWords(label);

            for (int i = 0; i < labelWords.Count; i++)
            {
                foreach (string textWord in textWords)
                {
                    if (string.Equals(textWord, labelWords[i], StringComparison.OrdinalIgnoreCase))
                    {
                        labelWords[i] = textWord;
                        break;
                    }
                }
            }
            return string.Join(" ", labelWords);
        }

        /// <summary>
        /// True when the text is a shorter form of the label that is not made of its words:
        /// "Props" of "Properties".
        /// </summary>
        internal static bool IsAlternateShortRepresentationOfFullLocalizedLabel(this string text, string label)
        {
            return !StringLibrary.IsBlank(text) && text.Length < label.Length &&
                   !string.Equals(text, label, StringComparison.OrdinalIgnoreCase);
        }
    }
}
