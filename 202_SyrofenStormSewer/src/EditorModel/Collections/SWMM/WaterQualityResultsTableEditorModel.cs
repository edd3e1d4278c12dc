/*
 * Presents water-quality results as a read-only list with one pollutant per row, each row holding
 * a nested time–concentration curve that can be graphed. The outer table needs a domain data set.
 * With one, rows show a pollutant ID choice column labeled by pollutant labels. Without one, no
 * fields or columns are defined, and row labels fall back to an item-count text. Each row offers
 * only the curve field, which WQResultTimeConcentrationCurveTableEditorModel edits. That model's
 * graph uses WQResultGraphFieldDefinition to read exactly the row count captured when the graph
 * definitions were made.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using DCI = System.Globalization.CultureInfo;

using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
    public class WaterQualityResultsTableEditorModel : StormSewerCollectionElementTableEditorModelBase, IListViewEditorModel
    {

        #region Member Variables

        /// <summary>
        /// This is the source of the pollutant support elements; while it is null, field and column
        /// setup do nothing.
        /// </summary>
        private IDomainDataSet m_dataset;

        /// <summary>
        /// Supplies the ElementIdentifierFormat used to show pollutant ID choices.
        /// </summary>
        private IProject m_currentProject;

        #endregion        

        #region Fields
        
        /// <summary>
        /// Holds the pollutant manager's Label field, fetched on the first labeled row and cleared
        /// in Dispose.
        /// </summary>
        private IField m_fieldLabel;
        
        #endregion        


        /// <summary>
        /// Both values are assigned before the two Initialize calls, because field setup reads
        /// DomainDataSet and CurrentProject. Field setup must also come before column setup,
        /// because the columns look definitions up by name.
        /// </summary>
        public WaterQualityResultsTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDomainDataSet adataset, IProject currentProject, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
            m_dataset = adataset;
            m_currentProject = currentProject;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }


        /// <summary>
        /// Returns the same one-element list whatever the row index, so each row offers only its
        /// nested curve.
        /// </summary>
        public override IList FieldDefinitionsForRow(int aintRow)
        {
            IList idefinitions = new ArrayList(1);
            idefinitions.Add(FieldDefinitionNamed("ResultTimeConcentrationCurve"));
            return idefinitions;
        }

        /// <summary>
        /// Reruns field setup, which takes effect only when DomainDataSet is set; the list is
        /// cleared first, so a rerun replaces the definitions rather than duplicating them.
        /// </summary>
        public void ForceInitializeFieldDefinitions()
        {
            InitializeFieldDefinitions();
        }

        /// <summary>
        /// Reruns column setup under the same DomainDataSet condition, clearing the column list
        /// before adding.
        /// </summary>
        public void ForceInitializeColumnDefinitions()
        {
            InitializeColumnDefinitions();
        }

        /// <summary>
        /// Count is formatted with the invariant culture, so 3 rows pass "3" into the localized
        /// text whatever the user's culture.
        /// </summary>
        public override string GetTabularReportDisplayValue()
        {
            return TextManager.Current["CollectionMoreItems", Count.ToString(DCI.InvariantCulture)];
        }

        /// <summary>
        /// Maps a row index to a pollutant ID through the positioning definition, then reads that
        /// pollutant's label. For example, a row holding pollutant ID 42 returns the Label value of
        /// element 42. The ID must be a boxed int and the label a string, or the casts throw.
        /// </summary>
        public override string GetRowLabelAt(int aintIndex)
        {
            if (null == DomainDataSet)
            {
                return TextManager.Current["CollectionMoreItems", Count.ToString(DCI.InvariantCulture)];
            }
            IPositioningFieldDefinition pfd = (IPositioningFieldDefinition)FieldDefinitionNamed("PollutantsCollection_PollutantID");
            // Fetched lazily and kept until Dispose.
            if (null == m_fieldLabel)
            {
                m_fieldLabel = DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager).ModelingElementField("Label");
            }
           
            int pollutantId = (int)pfd.GetValueAt(aintIndex);
            return (string)PollutantLabelField.GetValue(pollutantId);
        }
        
        /// <summary>
        /// This and the next three members always return fixed values: nothing is checked, every
        /// row uses image 0, and label or check changes are refused by returning false.
        /// </summary>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        /// <summary>
        /// Drops the cached label field before the base class disposes.
        /// </summary>
        public override void Dispose()
        {
            m_fieldLabel = null;
            base.Dispose();
        }

        #region Properties

        public override CollectionType CollectionType
        {
            get
            {
                // Marks this collection as a sub-component rather than a plain table.
                return CollectionType.SubComponent;
            }
        }

        /// <summary>
        /// Together with AllowEdit and AllowRemove below, this stops rows from being added, edited
        /// or removed through the grid.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Matches SetRowLabelAt and SetCheckedAt, which refuse every change.
        /// </summary>
        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        public bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The setter does not rerun setup; ForceInitializeFieldDefinitions and
        /// ForceInitializeColumnDefinitions rebuild once a data set is present.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get { return m_dataset; }
            set { m_dataset = value; }
        }

        #endregion

        protected override void InitializeFieldDefinitions()
        {
            // When the data set is null, the existing definitions are left untouched rather than
            // cleared.
            if (null != DomainDataSet)
            {
                FieldDefinitions.Clear();
                IField field = null;
                ISupportElementManager staSEMgr = DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager);
                field = CollectionFieldListManager.Field("PollutantsCollection_PollutantID");
                // Choices come from the pollutant support element manager and are shown in the
                // project's identifier format. The last definition added is then made read-only
                // and marked as not supporting set values. Those casts assume the factory returns
                // a DomainFieldDefinition.
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, staSEMgr,CurrentProject.Options.ElementIdentifierFormat));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
                ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
                
                // This is a nested collection field whose editor type is
                // WQResultTimeConcentrationCurveTableEditorModel, and it is also marked as not
                // supporting set values.
                field = CollectionFieldListManager.Field("ResultTimeConcentrationCurve");
                FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(WQResultTimeConcentrationCurveTableEditorModel), this, NumericPresentationManager, field, field.Name));
                ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            if (null != DomainDataSet)
            {
                // Only the pollutant ID column is shown; the curve is reached through
                // FieldDefinitionsForRow.
                this.ColumnDefinitions.Clear();
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PollutantsCollection_PollutantID"), 15));
            }
        }

        /// <summary>
        /// Returns the cache without fetching it, so the value is null until GetRowLabelAt has
        /// filled it.
        /// </summary>
        private IField PollutantLabelField
        {
            get 
            {
                return m_fieldLabel;
            }
        }

        private IProject CurrentProject
        {
            get
            {
                return m_currentProject;
            }
        }
    }

    /// <summary>
    /// Shows one pollutant's result curve as a read-only time and concentration table that can be
    /// graphed.
    /// </summary>
    public class WQResultTimeConcentrationCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public WQResultTimeConcentrationCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        { }

        public override CollectionType CollectionType
        {
            get
            {
                // The graph variant of a sub-component collection.
                return CollectionType.SubComponentGraph;
            }
        }

        /// <summary>
        /// Adding and removing rows is off. AllowEdit keeps the base behavior, but both fields
        /// below are marked read-only.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            // Both fields take their default value and their type-named formatter from the field,
            // and each is made read-only right after it is added.
            field = CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Time");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Concentration");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        protected override void InitializeColumnDefinitions()
        {
            // Time and concentration columns, each 20 wide.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ResultTimeConcentrationCurve_Time"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ResultTimeConcentrationCurve_Concentration"), 20));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] defs = new IGraphFieldDefinition[2];
            // Count is captured once and passed to both definitions, so the graph reads exactly
            // that many rows even if the row count changes before the graph draws. Concentration
            // is on the left axis and time on the bottom, each with a fixed standard formatter.
            int count = Count;
            defs[0] = new WQResultGraphFieldDefinition(count, AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Concentration"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration)]);
            defs[1] = new WQResultGraphFieldDefinition(count, AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Time"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeLarge)]);
            return defs;
        }
    }

    /// <summary>
    /// A graph field that reads a fixed number of values straight from the field by row position.
    /// </summary>
    public class WQResultGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
        /// <summary>
        /// Set only by the constructor, from the count the caller captured.
        /// </summary>
        private int m_rowCount = 0;

        public WQResultGraphFieldDefinition(int rowCount, AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter)
            : base(axisType, graphModel, field, numericFormatter)
        {
            m_rowCount = rowCount;
        }

        /// <summary>
        /// Reads positions 0 through m_rowCount − 1, and graphSeriesModel is not consulted. A count
        /// of 0 gives an empty array, and a count of 3 reads rows 0, 1 and 2. Each value must be a
        /// boxed double, or the cast throws.
        /// </summary>
        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            double[] doubleArray = new double[m_rowCount];

            for (int n = 0; n < m_rowCount; n++)
            {
                doubleArray[n] = (double)Field.GetValue(n);
            }

            return doubleArray;
        }
    }
}
