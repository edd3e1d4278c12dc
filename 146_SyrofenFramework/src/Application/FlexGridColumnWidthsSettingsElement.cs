using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Saves and restores grid column widths as form settings, keyed by control name:
    /// "&lt;name&gt;.Grid" for the row header and "&lt;name&gt;.&lt;field name&gt;" for each
    /// column.
    /// </summary>
    public class FlexGridColumnWidthsSettingsElement
    {
        public FlexGridColumnWidthsSettingsElement(string controlName)
        {
            ControlName = controlName;
        }

        /// <summary>
        /// Attempts to add the current settings.  This is little more than a collection of
        /// <see cref="ColumnDefinition"/> objects and their respoective <see cref="ColumnDefinition.WidthInCharacters"/>
        /// </summary>
        /// <param name="formSettings">An existing <see cref="FormSettingsStorageElement"/> into which to add the column widths.</param>
        /// <param name="tableEditor"><see cref="ITableEditorModel"/> whoose column widths to add.</param>
        public void AddColumnWidths(FormSettingsStorageElement formSettings, ITableEditorModel tableEditor)
        {
            // Do the row header columns
            int headerWidth = 0;
            IFlexGridTableEditorModelEx exFlexGridEditorModel = tableEditor as IFlexGridTableEditorModelEx;
            if (exFlexGridEditorModel != null)
            {
                headerWidth = exFlexGridEditorModel.RowHeaderColumnWidthInCharacters;
            }

            // The header width goes in the Left slot and the other slots are zero. A grid without
            // a row header stores 0, which AssignColumnWidths treats as "keep the current width".
            formSettings.AddControl(GetGridSettingsKey(), headerWidth, 0, 0, 0);

            // Now the actual columns
            foreach (ColumnDefinition col in tableEditor.ColumnDefinitions)
            {
                // Columns are keyed by field name, so two columns on the same field would share
                // one setting.
                formSettings.AddControl(GetColumnSettingsKey(col), col.WidthInCharacters, 0, 0, 0);
            }
        }

        /// <summary>
        /// Attempts to assign the values in the <see cref="FormSettingsStorageElement"/> to the
        /// "live" object model columns.  This is little more than a collection of 
        /// <see cref="ColumnDefinition"/>s and their respoective <see cref="ColumnDefinition.WidthInCharacters"/>
        /// </summary>
        /// <param name="formSettings">The settings whose values you want to push into the live form.</param>
        /// <param name="tableEditor"><see cref="ITableEditorModel"/> whoose columns you want to push those
        /// settings into</param>
        /// <returns>True if the settings were found in the settings storage object.  False if there were
        /// no settings for this object.</returns>
        public bool AssignColumnWidths(FormSettingsStorageElement formSettings, ITableEditorModel tableEditor)
        {
            ControlSettingsElement gridSettings = formSettings.GetControl(GetGridSettingsKey());
            // A missing grid key means nothing was ever saved, and no column is touched.
            if (gridSettings == null)
            {
                return false;
            }

            // Do the header column wiedth
            IFlexGridTableEditorModelEx exFlexGridEditorModel = tableEditor as IFlexGridTableEditorModelEx;
            // A stored 0 leaves the current header width as it is.
            if (exFlexGridEditorModel != null && 0 != gridSettings.Left)
            {
                exFlexGridEditorModel.RowHeaderColumnDefinition.WidthInCharacters = gridSettings.Left;
            }

            // Get all the columns from the settings object.
            foreach (ColumnDefinition col in tableEditor.ColumnDefinitions)
            {
                string colKey = GetColumnSettingsKey(col);
                gridSettings = formSettings.GetControl(colKey);
                if (gridSettings != null)
                {
                    // Unlike the header width, a stored 0 here is applied as is, and columns with
                    // no saved entry keep their widths.
                    col.WidthInCharacters = gridSettings.Left;
                }
            }

            return true;
        }

        #region Properties
        private string ControlName { get; set; }
        #endregion

        #region Private methods
        private string GetGridSettingsKey()
        {
            return ControlName + ".Grid";
        }

        private string GetColumnSettingsKey(ColumnDefinition column)
        {
            return ControlName + "." + column.FieldDefinition.Name;
        }
        #endregion
    }
}
