/*
 * Picks the text a field choice shows: the field's own Label, or a custom label when one is given
 * and isn't empty.
 */
using Syrofen.Support.Support;

namespace Syrofen.DesignStandards.Forms.EditorModel
{
    /// <summary>
    /// The labels that the criterion field choices show.
    /// </summary>
    public partial class DesignStandardsEditorModel
    {
        private static string GetLabelForFieldEntry(IField field)
        {
            return field.Label;
        }

        private static string GetLabelForFieldEntry(IField field, string customLabel)
        {
            // A null or empty customLabel both fall back to field.Label.
            return string.IsNullOrEmpty(customLabel) ? GetLabelForFieldEntry(field) : customLabel;
        }
    }
}
