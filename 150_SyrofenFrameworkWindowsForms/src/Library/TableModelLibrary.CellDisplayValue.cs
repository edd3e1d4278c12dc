using System.Collections;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Library
{
    public sealed partial class TableModelLibrary
    {
        /// <summary>
        /// The text a table cell shows: a choice cell shows the text of its choice (or its own
        /// value when the choices lack it and the field takes typed values), other cells their
        /// value as text. The new-row line past the last item, and an empty value, show nothing.
        /// </summary>
        public static string GetCellDisplayValue(ITableEditorModel tableModel, ColumnDefinition columnDefinition, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= tableModel.Count)
            {
                return string.Empty;
            }

            object value = columnDefinition.GetValueAt(rowIndex);
            IChoiceFieldDefinition choiceField = columnDefinition.FieldDefinition as IChoiceFieldDefinition;
            if (choiceField != null)
            {
                string displayValue = GetChoiceListDisplayValue(choiceField.GetChoicesAt(rowIndex), value, choiceField.ChoiceDisplayMember, choiceField.ChoiceValueMember);
                if (displayValue != null)
                {
                    return displayValue;
                }
                if (choiceField.PickOnly)
                {
                    return string.Empty;
                }
            }

            return value == null ? string.Empty : value.ToString();
        }
    }
}
