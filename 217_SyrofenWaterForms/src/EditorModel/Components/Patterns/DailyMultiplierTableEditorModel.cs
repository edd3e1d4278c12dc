/*
 * Table editor model for a daily multiplier pattern with two columns: a read-only day-name label
 * and the multiplier value from the element manager's first supported field. The constructor fills
 * the day names before building the columns. The columns are found by the field names
 * "MultiplierLabel" and "Multiplier", so those names must match the field definitions. Row labels
 * are empty, and reordering and sorting are off; only column widths can be resized.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class DailyMultiplierTableEditorModel : DisconnectedObjectEditorModelBase,
                                                   ITableEditorModel
    {
        public DailyMultiplierTableEditorModel(IObjectListManager amanager,
                                               NumericPresentationManager anpm)
            : base("DailyMultiplierTableEditorModel", amanager, anpm)
        {
            InitializeDayNames();
            InitializeColumnDefinitions();
        }

        public string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        public bool SupportsRowReordering => false;

        public bool SupportsColumnReordering => false;

        public bool SupportsSorting => false;

        public IList ColumnDefinitions => m_listColumnDefinitions;

        public bool SupportsColumnWidthResizing => true;

        public bool SupportsColumnLabelEditing => false;

        public bool SupportsRowHeightResizing => false;

        public DailyMultiplierElementManager DailyMultiplierElementManager => (DailyMultiplierElementManager)ElementManager;

        protected override void InitializeFieldDefinitions()
        {
            // Field initializers run before the base constructor, so DayNames already exists even
            // if this runs during base construction. While the list is still empty, it is filled
            // here so that the label column gets names.
            if (DayNames.Count == 0)
                InitializeDayNames();

            // The ArrayList is copied to a string array for the read-only label field.
            FieldDefinitions.Add(new PatternMulitplierFieldDefinition(this,
                                                                      (string[])((ArrayList)DayNames).ToArray(typeof(string))));

            // Index 0 assumes the manager exposes at least one supported field. That field becomes
            // the multiplier column.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                                                 ElementManager.SupportedFields()[0],
                                                 "Multiplier"));
        }

        private void InitializeDayNames()
        {
            DayNames.Add(TextManager.Current["Monday"]);
            DayNames.Add(TextManager.Current["Tuesday"]);
            DayNames.Add(TextManager.Current["Wednesday"]);
            DayNames.Add(TextManager.Current["Thursday"]);
            DayNames.Add(TextManager.Current["Friday"]);
            DayNames.Add(TextManager.Current["Saturday"]);
            DayNames.Add(TextManager.Current["Sunday"]);
        }

        private void InitializeColumnDefinitions()
        {
            // Widths 15 and 20 are passed with each column. FieldDefinitionNamed must find both
            // names among those added in InitializeFieldDefinitions.
            ColumnDefinitions.Add(new ColumnDefinition(
                                   FieldDefinitionNamed("MultiplierLabel"), 15));

            ColumnDefinitions.Add(new ColumnDefinition(
                                    FieldDefinitionNamed("Multiplier"), 20));
        }

        private IList DayNames => m_listDayNames;

        #region Fields

        private IList m_listColumnDefinitions = new ArrayList(1);
        private IList m_listDayNames = new ArrayList(7);

        #endregion
    }
}
