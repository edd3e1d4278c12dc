/*
 * Drives a table of seven snow pack parameters, shown as rows, with plowable, impervious and
 * pervious values as columns. The first column holds the row labels, each built from TextManager
 * text plus the display unit of the row's numeric formatter, and NumericFormatters keeps one
 * formatter per row in the same order. When a row's formatter is edited through the formatter
 * form, the labels are rebuilt, pushed into the label column, and ItemsChanged is raised for that
 * row. The plowable value in the last row is read-only.
 */
#region Namespaces

using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.EditorModel.Alternatives;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SnowPackElementTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        #region Fields
         
        /// <summary>
        /// Holds the four column definitions added by InitialCollumnDefinitions; the ArrayList
        /// grows past its initial capacity of 1.
        /// </summary>
        private IList m_listColumnDefinitions = new ArrayList(1);
        /// <summary>
        /// Seven row labels whose order must match the formatter order in
        /// InitializeNumercFormatters, because both are indexed by row position.
        /// </summary>
        private IList<string> m_listSnowPackLabels = new List<string>(7);
        IList<NumericFormatter> m_formatters;
        IApplicationModel m_applicationModel;

        #endregion

        #region Constructor

        public SnowPackElementTableEditorModel(IObjectListManager amanager, NumericPresentationManager anpm, IApplicationModel applicationModel)
            : base("SnowPackElementTableEditorModel", amanager, anpm)
        {
            m_applicationModel = applicationModel;
            // Labels come first so the label column has text, and column lookups by name need the
            // field definitions to exist already.
            InitializeSnowPackLabels();
            InitialCollumnDefinitions();
            InitializeNumercFormatters();
        }

        #endregion

        #region Public Methods
        public string GetRowLabelAt(int aindex)
        {
            // Rows have no header text, because the parameter names are shown in the first column.
            return string.Empty;
        }
        public bool HasFormatter(int position)
        {
            // Row 3 uses the GeneralNumbers formatter, so it reports no formatter; the other six
            // rows report one.
            return NumericFormatters[position].Name != NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumbers);
        }
        public void ShowNumericFormatterEditorForm(int position)
        {
            NumericFormatterEditorModel nfem =
                new NumericFormatterEditorModel(NumericFormatters[position].Name, NumericPresentationManager, 0);
            NumericFormatterFormModel nffm = new NumericFormatterFormModel(ApplicationModel, nfem, new UndoManager(1));
            FormLibrary.ShowNumericFormatterEditorForm(nffm, ApplicationModel.UserInterface.OwnerWindow);
            // The form may change the display unit, so the labels are rebuilt and given to the
            // label field, and the new unit suffix then appears in the table.
            InitializeSnowPackLabels();
            (FieldDefinitions[0] as SnowPackLabelFieldDefinition).UpdateLabels(new List<string>(SnowPackLabels).ToArray());
            IList l = new ArrayList();
            l.Add(position);
            // The event names only the edited row position.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, l));
        }
        #endregion

        #region Properties

        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsSorting { get { return false; } }
        public IList ColumnDefinitions { get { return m_listColumnDefinitions; } }
        public bool SupportsColumnWidthResizing { get { return true; } }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsRowHeightResizing { get { return false; } }

        public ArealDepletionElementManager ArealDepletionElementManager
        {
            // The cast throws if the element manager is of any other type.
            get { return (ArealDepletionElementManager)ElementManager; }
            
        }

        #endregion

        #region Protected Methods
        protected override void InitializeFieldDefinitions()
        {
            // Field initializers run before the base constructor, so the list exists even if this
            // runs early; an empty list means the labels have not been built yet.
            if (SnowPackLabels.Count == 0)
            {
                InitializeSnowPackLabels();
            }
            FieldDefinitions.Add(new SnowPackLabelFieldDefinition(this, new List<string>(SnowPackLabels).ToArray()));
            // Only Plowable gets a read-only delegate, so impervious and pervious can be edited in
            // every row.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[0], "Plowable"));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetPlowableReadOnly);
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[1], "Impervious"));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[2], "Pervious"));
        }
        #endregion

        #region Private Methods
        private void InitializeNumercFormatters()
        {
            // Order per row: 0–1 melt coefficients, 2 temperature, 3 general numbers (no unit),
            // 4–6 dimensions. This is called once in the constructor, and a second call would
            // append duplicates.
            NumericFormatters.Add(NumericPresentationManager["snowmeltcoefficientformatter"]);
            NumericFormatters.Add(NumericPresentationManager["snowmeltcoefficientformatter"]);
            NumericFormatters.Add(NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Temperature)]);
            NumericFormatters.Add(NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumbers)]);
            NumericFormatters.Add(NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)]);
            NumericFormatters.Add(NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)]);
            NumericFormatters.Add(NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)]);
        }
        private void InitializeSnowPackLabels()
        {
            // Clearing first lets the formatter form call this again without adding a second set
            // of labels.
            SnowPackLabels.Clear();
            SnowPackLabels.Add(TextManager.Current["MinMeltCoeff"] + " (" + NumericPresentationManager["snowmeltcoefficientformatter"].DisplayUnitLabel + ")");
            SnowPackLabels.Add(TextManager.Current["MaxMeltCoeff"] + " (" + NumericPresentationManager["snowmeltcoefficientformatter"].DisplayUnitLabel + ")");
            SnowPackLabels.Add(TextManager.Current["BaseTemperature"] + " (" + NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Temperature)].DisplayUnitLabel + ")");
            SnowPackLabels.Add(TextManager.Current["FractionFreeWaterCapacity"]);
            SnowPackLabels.Add(TextManager.Current["InitialSnowDepth"] + " (" + NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)].DisplayUnitLabel + ")");
            SnowPackLabels.Add(TextManager.Current["InitialFreeWater"] + " (" + NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)].DisplayUnitLabel + ")");
            SnowPackLabels.Add(TextManager.Current["DepthAtFullCover"] + " (" + NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionFormatter)].DisplayUnitLabel + ")");
        }
        private void InitialCollumnDefinitions()
        {
            // Looks up each field definition by name, so the names must match those used in
            // InitializeFieldDefinitions.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SnowPackLabel"), 30));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Plowable"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Impervious"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Pervious"), 15));
        }
        private bool GetPlowableReadOnly(IFieldDefinition fieldDef, int positionIndex)
        {
            // Row 6, the depth at full cover, cannot be edited for plowable; every other row can.
            if (positionIndex == 6)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Private Properties
        private IList<string> SnowPackLabels { get { return m_listSnowPackLabels; } }
        IList<NumericFormatter> NumericFormatters
        {
            get
            {
                // Created on first use, so the constructor's InitializeNumercFormatters always
                // finds a list.
                if (m_formatters == null)
                {
                    m_formatters = new List<NumericFormatter>();
                }
                return m_formatters;
            }
        }
        IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }
        #endregion
    }
}
