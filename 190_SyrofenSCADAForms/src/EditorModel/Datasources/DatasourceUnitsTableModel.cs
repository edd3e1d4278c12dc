/*
 * Shows datasource units in a two-column grid: a read-only label and a unit picked from a list.
 * InitializeFieldDefinitions turns the element manager's first two supported fields into those
 * field definitions, and the constructor then builds column definitions by looking those fields up
 * by name. When the grid asks for a row's unit choices, GetUnits fills in a default unit for any
 * row whose unit is still 0. It takes that default from the attribute name via the matching
 * standard numeric formatter. Commit, BeginEdit and CancelEdit only delegate to the base class.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SCADA.Forms.Domain.Datasources;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
{
    public class DatasourceUnitsTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel, ICommitModel
    {
        #region Constructors

        /// <summary>
        /// Column definitions look up the field definitions named Label and Unit, so those must
        /// already be registered when the constructor body runs.
        /// </summary>
        public DatasourceUnitsTableModel(string astringName, IObjectListManager amanager, NumericPresentationManager anpm, UndoManager undoManager)
            : base(astringName, amanager, anpm)
        {
            InitializeColumnDefinitions();
            UndoManager = undoManager;
        }

        /// <summary>
        /// Every row gets an empty label, so the grid shows no row headers.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        #region WN-1474 Commit()

        public override int Commit()
        {
            return base.Commit();
        }
        
        #endregion

        #region WN-1471 BeginEdit() and CancelEdit()

        public override void BeginEdit()
        {
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
        }

        #endregion

        #endregion

        #region ITableEditorModel Properties

        /// <summary>
        /// Of the table capabilities, only column width resizing is enabled; labels, order, row
        /// heights and sorting stay fixed.
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public IList ColumnDefinitions  { get; private set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Relies on the order of the manager's supported fields: index 0 becomes a read-only field
        /// and index 1 a pick-only choice field. In the choice list, each item's Key is shown and
        /// its Value is stored. The choices are built per row by GetUnits, so the list can depend
        /// on the row's element.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField ifield = ElementManager.SupportedFields()[0];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            ifield = ElementManager.SupportedFields()[1];
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, ifield, ifield.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetUnits;
        }

        /// <summary>
        /// Property names in the order Label then Unit, the same names the column definitions look
        /// up.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[2] { "Label", "Unit" };
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Column widths are 20 for the label and 18 for the unit.
        /// </summary>
        private void InitializeColumnDefinitions()
        {
            ColumnDefinitions = new ArrayList();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Unit"), 18));
        }

        /// <summary>
        /// Maps an attribute name to a standard quantity, looks up the formatter for it and returns
        /// the unit index of its display unit. For example, "OPCUnit_Head" and "ScadaUnit_Level"
        /// both resolve through the Elevation formatter, and "ScadaUnit_Demand" resolves through
        /// Flow. Unknown names and missing formatters return 0.
        /// </summary>
        private int GetDefaultUnitForAttribute(string name)
        {
            int result = 0;
            string format = string.Empty;

            switch (name)
            {
                // SCADA Attributes
                case "ScadaUnit_Concentration":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration);
                    break;
                case "ScadaUnit_Demand":
                case "ScadaUnit_Flow":
                case "ScadaUnit_FlowSetting":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow);
                    break;
                case "ScadaUnit_Velocity":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
                    break;
                case "ScadaUnit_HydraulicGrade":
                case "ScadaUnit_HydraulicGradeSetting":
                case "ScadaUnit_Level":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation);
                    break;
                case "ScadaUnit_Pressure":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure);
                    break;
                case "ScadaUnit_RelativeClosure":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage);
                    break;
                // OPC Attributes
                case "OPCUnit_Flow":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow);
                    break;
                case "OPCUnit_Head":
                case "OPCUnit_HydraulicGrade":
                case "OPCUnit_Level":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation);
                    break;
                case "OPCUnit_Pressure":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure);
                    break;
                case "OPCUnit_Velocity":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
                    break;
                case "OPCUnit_Age":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
                    break;
                case "OPCUnit_Concentration":
                    format = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration);
                    break;
            }
            // An empty format means the name matched no case, so the result stays 0.
            if (!string.IsNullOrEmpty(format))
            {
                NumericFormatter numericFormatter = this.NumericPresentationManager[format];

                if (numericFormatter != null)
                    result = (int)UnitConversionManager.Current.UnitIndexFor(numericFormatter.DisplayUnit);
            }

            return result;
        }

        /// <summary>
        /// A unit of 0 is treated as unset. The default is written to the element and also through
        /// the field definition, so the grid shows it. If no default is found, the unit stays 0 and
        /// the lookup repeats on the next call.
        /// </summary>
        private IList GetUnits(IFieldDefinition fd, int id)
        {
            DatasourceUnit dataUnit = ElementAt(id) as DatasourceUnit;
            if (dataUnit.Unit == 0)
            {
                dataUnit.Unit = this.GetDefaultUnitForAttribute(dataUnit.Name);
                ((IPositioningFieldDefinition)fd).SetValueAt(id, dataUnit.Unit);
            }
            return dataUnit.Choices();
        }

        #endregion
    }
}
