/*
 * Turns a flex table's selected columns and a selection set of element IDs into a grid of display
 * strings for a report section, with column labels and widths taken from the flex table's column
 * definitions. The base class fills the grid lazily: it first sets every cell to an empty string,
 * then runs the fill with the section's scenario active. The fill takes one of three paths. When
 * DomainElementTypeID is negative, fields are looked up per row by element type. Otherwise whole
 * columns are read in bulk for the selection, except that a sorted and filtered table editor model
 * is read for the node and pipe flex tables. Row and column counts are cached in fields, and the
 * model path overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;

namespace Syrofen.Reporting
{
    internal class FlexTableReportSection : TabularReportSectionBase, IFlexTableReportSection
    {
        #region Constructors

        /// <summary>
        /// DomainElementTypeID chooses the fill path in InitializeSectionTableImpl. A negative
        /// value means rows may be of mixed element types, so each row's type is looked up. Zero or
        /// a positive value reads whole columns, unless the table model and the node/pipe flex
        /// table conditions select the model path.
        /// </summary>
        public FlexTableReportSection(IDomainProject domainProject, int scenarioID, int timeStepIndex, int timeInSeconds, int domainElementTypeID, 
            FlexTableManagerElement flexTableManagerElement, HmIDCollection selectionSetIDs, ITableEditorModel domainTableModel)
            : base(domainProject, scenarioID, SectionType.FlexTable)
        {
            FlexTableManagerElement = flexTableManagerElement;
            SelectionSetIDs = selectionSetIDs;
            TimeStepIndex = timeStepIndex;
            TimeInSeconds = timeInSeconds;
            DomainElementTypeID = domainElementTypeID;
            DomainTableModel = domainTableModel;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The index follows the order returned by the flex table element's GetSelectedFields,
        /// which is also the column order of the grid, the labels and the widths.
        /// </summary>
        public FlexTableColumnDefinition GetFlexTableColumnDefinitionAt(int index)
        {
            return FlexTableColumnDefinitions[index];
        }

        public FlexTableManagerElement GetFlexTableElement()
        {
            return FlexTableManagerElement;
        }

        #endregion

        #region Pseudo-Private Methods

        /// <summary>
        /// Adds one label per column definition, in order. Real unitized fields get a label that
        /// ReportingLibrary builds from the definition label and the project's units. Other fields
        /// use the definition label; when that is null or empty, an error is logged and the field
        /// name is used instead.
        /// </summary>
        protected override void InitializeColumnLabels()
        {
            foreach (FlexTableColumnDefinition currentTableDefinition in FlexTableColumnDefinitions)
            {
                if (currentTableDefinition.Field.FieldDataType == FieldDataType.Real && currentTableDefinition.Field is IUnitizedField)
                {
                    ColumnLabels.Add(ReportingLibrary.GetDisplayLabelForUnitizedField(
                        currentTableDefinition.Label, DomainProject,
                        (IUnitizedField)currentTableDefinition.Field));
                }
                else
                {
                    string label = currentTableDefinition.Label;

                    if (string.IsNullOrEmpty(label))
                    {
                        ErrorLogger.Instance.LogError(new Exception(TextManager.Current[
                            "hr_FieldHasNoLabel_NameBeingUsed", currentTableDefinition.Field.Name]), DateTime.Now);

                        label = currentTableDefinition.Field.Name;
                    }

                    ColumnLabels.Add(label);
                }
            }
        }

        /// <summary>
        /// Replaces the base default of 15 per column with the width stored on each column
        /// definition, in the same order as the labels.
        /// </summary>
        protected override void InitializeColumnWidths()
        {
            foreach (FlexTableColumnDefinition currentTableDefinition in FlexTableColumnDefinitions)
            {
                ColumnWidths.Add(currentTableDefinition.ColumnWidth);
            }
        }

        /// <summary>
        /// Runs inside InitializeSectionTable, after the SectionTable getter has already filled
        /// RowCount by ColumnCount cells with empty strings, so any cell not written here stays
        /// empty. activeAlternativeIds caches the scenario's alternative IDs per alternative type
        /// for this one fill.
        /// </summary>
        protected override void InitializeSectionTableImpl()
        {
            IDictionary<int, int> activeAlternativeIds = new Dictionary<int, int>();

            // Fetched once and used by AssignActiveAlternativeID in every path, to point
            // alternative fields at the alternatives of the report's scenario.
            IScenario scenario = (DomainProject.DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario);

            // A negative type ID means the selection may mix element types, so fields are resolved
            // per row from the map built by CreateFieldMap.
            if (DomainElementTypeID < 0)
            {
                IDictionary<int, IDictionary<string, IField>> fieldMap = CreateFieldMap();

                for (int i = 0; i < RowCount; i++)
                {
                    // Row i shows the i-th selected ID. IDs that no longer exist in the data set
                    // are skipped and their row stays empty, as do rows whose element type has no
                    // entry in the map.
                    int rowID = SelectionSetIDs[i];
                    if (DomainProject.DomainDataSet.Exists(rowID))
                    {
                        int elementTypeID = DomainProject.DomainDataSet.DomainElementTypeID(rowID);
                        if (fieldMap.ContainsKey(elementTypeID))
                        {
                            IDictionary<string, IField> fields = fieldMap[elementTypeID];
                            for (int j = 0; j < ColumnCount; j++)
                            {
                                FlexTableColumnDefinition tableColumn = FlexTableColumnDefinitions[j];
                                IField field;
                                // Columns are matched by field name, so a column whose field the
                                // row's element type does not support shows an empty cell.
                                if (!fields.TryGetValue(tableColumn.Field.Name, out field))
                                {
                                    this.SectionTable[i][j] = string.Empty;
                                }
                                else
                                {
                                    // The field must point at the scenario's alternative before
                                    // its value is read; thanks to the cache, the scenario is
                                    // asked only once per alternative type.
                                    AssignActiveAlternativeID(activeAlternativeIds, scenario, field);

                                    // Checked in this order: unitized reals, enumerations and
                                    // references get view strings, collections show a count, and a
                                    // NullField gets its placeholder. Anything else falls back to
                                    // ToString, with null shown as empty.
                                    if (field.FieldDataType == FieldDataType.Real && field is IUnitizedField)
                                    {
                                        this.SectionTable[i][j] = ReportingLibrary.GetViewStringForUnitizedField(DomainProject, (field as IUnitizedField), rowID);
                                    }
                                    else if (field.FieldDataType == FieldDataType.Enumerated && field is IEnumeratedField)
                                    {
                                        this.SectionTable[i][j] = ReportingLibrary.GetViewStringForEnumeratedField(DomainProject, (field as IEnumeratedField), rowID);
                                    }
                                    else if (field.FieldDataType == FieldDataType.Referenced && field is IReferenceField)
                                    {
                                        this.SectionTable[i][j] = ReportingLibrary.GetViewStringForReferenceField(DomainProject, (field as IReferenceField), rowID);
                                    }
                                    else if (field.FieldDataType == FieldDataType.Collection)
                                    {
                                        this.SectionTable[i][j] = ReportingLibrary.GetCollectionCountStringForField(DomainProject, field, rowID);
                                    }
                                    else if (field is NullField)
                                    {
                                        this.SectionTable[i][j] = ReportingLibrary.GetNullFieldValueForField(rowID);
                                    }
                                    else
                                    {
                                        object value = field.GetValue(rowID);

                                        if (value != null)
                                        {
                                            this.SectionTable[i][j] = value.ToString();
                                        }
                                        else
                                        {
                                            this.SectionTable[i][j] = string.Empty;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (!(DomainTableModel != null && DomainElementTypeID > 0 && (this.FlexTableManagerElement.IsNodeConnectedPipeFlexTable || this.FlexTableManagerElement.IsPipeNodeFlexTable)))
            {
                // Bulk path, taken for a non-negative type ID unless a table model is given, the
                // type ID is above zero and the flex table is a node-connected-pipe or pipe-node
                // table. A type ID of zero always lands here, because the model test needs a value
                // above zero. Each column's values are read for all selected IDs at once, into a
                // dictionary keyed by element ID.
                IList<IDictionary> fieldResults = new List<IDictionary>(ColumnCount);
                for (int currentColumnIndex = 0; currentColumnIndex < ColumnCount; currentColumnIndex++)
                {
                    FlexTableColumnDefinition tableColumn = FlexTableColumnDefinitions[currentColumnIndex];
                    IField field = tableColumn.Field;

                    AssignActiveAlternativeID(activeAlternativeIds, scenario, field);

                    // Time-variant result fields are read for the report's scenario at
                    // TimeStepIndex, collection fields go through GetCollectionValues, and all
                    // other fields use plain GetValues.
                    if (field is IResultTimeVariantField)
                    {
                        fieldResults.Add(((IResultTimeVariantField)field).GetValues(
                            SelectionSetIDs, this.ScenarioID, TimeStepIndex));
                    }
                    else 
                    {
                        if (field.FieldDataType == FieldDataType.Collection)
                        {
                            fieldResults.Add(GetCollectionValues(field, SelectionSetIDs));
                        }
                        else
                        {
                            fieldResults.Add(field.GetValues(SelectionSetIDs));
                        }
                    }
                    // This second step replaces the column's raw value dictionary with a
                    // dictionary of display strings, keyed the same way. Fields that match none of
                    // these cases keep their raw values, which GetStringValue turns into text
                    // below.
                    if (field.FieldDataType == FieldDataType.Real && field is IUnitizedField)
                    {
                        fieldResults[currentColumnIndex] = ReportingLibrary.GetViewStringsForUnitizedField(DomainProject, (IUnitizedField)field, SelectionSetIDs, fieldResults[currentColumnIndex]);

                    }
                    else if (tableColumn.Field.FieldDataType == FieldDataType.Enumerated && field is IEnumeratedField)
                    {
                        fieldResults[currentColumnIndex] = ReportingLibrary.GetViewStringsForEnumeratedField(DomainProject, (IEnumeratedField)field, SelectionSetIDs, fieldResults[currentColumnIndex]);
                    }
                    else if (tableColumn.Field.FieldDataType == FieldDataType.Referenced && field is IReferenceField)
                    {
                        fieldResults[currentColumnIndex] = ReportingLibrary.GetViewStringsForReferenceField(DomainProject, (IReferenceField)field, SelectionSetIDs, fieldResults[currentColumnIndex]);
                    }
                    else if (tableColumn.Field.FieldDataType == FieldDataType.Collection)
                    {
                        fieldResults[currentColumnIndex] = ReportingLibrary.GetCollectionCountStringsForField(DomainProject, field, SelectionSetIDs, fieldResults[currentColumnIndex]);
                    }
                    else if (field is NullField)
                    {
                        fieldResults[currentColumnIndex] = ReportingLibrary.GetNullFieldValuesForField(SelectionSetIDs);
                    }
                }
                // Each cell is looked up by the row's element ID in its column dictionary, so rows
                // follow the order of SelectionSetIDs; a column with a null result stays empty.
                for (int i = 0; i < RowCount; i++)
                {
                    for (int j = 0; j < ColumnCount; j++)
                    {
                        if (fieldResults[j] != null)
                        {
                            SectionTable[i][j] = GetStringValue(fieldResults[j][SelectionSetIDs[i]]);
                        }
                        else
                        {
                            SectionTable[i][j] = string.Empty;
                        }
                    }
                }
            }// copy of node or pipe table, to keep the sort as display before the report an associated IList<FieldResult> do not work
            else
            {
                // Model path: the table editor model receives the selection and applies its own
                // sort and filter, so the report rows follow the model's order and count rather
                // than SelectionSetIDs. The cast requires a model that implements
                // ISelectableDomainTableEditorModel.
                ISelectableDomainTableEditorModel selectivemodeltable = (ISelectableDomainTableEditorModel)DomainTableModel;
                selectivemodeltable.SelectedIds = SelectionSetIDs;
                selectivemodeltable.ApplySortFilter(); 
                // Overwriting the cached counts changes RowCount and ColumnCount for everything
                // that reads them later. That is why the grid is cleared and rebuilt to the
                // model's size instead of keeping the size the SectionTable getter prepared.
                this.m_rowCount = DomainTableModel.Count;
                this.m_columnCount = DomainTableModel.ColumnDefinitions.Count;
                // initialize the new rows and columns
                this.SectionTable.Clear();
                for (int i = 0; i < RowCount; i++)
                {
                    IList<string> singlerows = new List<string>(ColumnCount);
                    for (int j = 0; j < ColumnCount; j++)
                        singlerows.Add(String.Empty);
                    this.SectionTable.Add(singlerows);
                }

                // The current active scenario and the scenario's active time step are saved, so
                // the model's column values can be read at the report's scenario and
                // TimeStepIndex. The finally block restores both, time step first, even if a read
                // throws.
                int activescen = DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
                IScenario timeStepScenario = (DomainProject.DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario);
                int activtimestep = timeStepScenario.ActiveTimeStep;
                try
                {
                    DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID = ScenarioID;
                    timeStepScenario.ActiveTimeStep = TimeStepIndex;

                    for (int i = 0; i < RowCount; i++)
                    {
                        for (int j = 0; j < ColumnCount; j++)
                        {
                            ColumnDefinition col = (ColumnDefinition)DomainTableModel.ColumnDefinitions[j];
                            // Only domain-field columns carry an IField whose alternative must be
                            // set; other column definitions are read as they are.
                            if (col.FieldDefinition is DomainFieldDefinition)
                            {
                                IField field = ((DomainFieldDefinition)col.FieldDefinition).GetAttribute();
                                AssignActiveAlternativeID(activeAlternativeIds, scenario, field);
                            }

                            // Values are read by row position i in the sorted model, not by
                            // element ID.
                            object ivalue = col.GetValueAt(i);
                            this.SectionTable[i][j] = ivalue != null ? ivalue.ToString() : string.Empty;
                        }
                    }
                }
                finally
                {
                    timeStepScenario.ActiveTimeStep = activtimestep;
                    DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID = activescen;
                }
            }
        }

        /// <summary>
        /// Points an alternative field at the alternative the scenario uses for the field's
        /// alternative type. The scenario is asked only for the first field of each type, and the
        /// cached ID is reused after that. For example, two columns of the same alternative type
        /// cause one scenario lookup and both get the same ID. Fields that are not alternative
        /// fields are left untouched.
        /// </summary>
        private static void AssignActiveAlternativeID(IDictionary<int, int> alternativeIDs, IScenario scenario, IField field)
        {
            if (field is IAlternativeField)
            {
                int alternativeTypeID = ((IAlternativeField)field).AlternativeType.Id;
                int alternativeID = 0;
                if (!alternativeIDs.TryGetValue(alternativeTypeID, out alternativeID))
                {
                    alternativeID = scenario.AlternativeID(alternativeTypeID);
                    alternativeIDs.Add(alternativeTypeID, alternativeID);
                }
                ((IAlternativeField)field).ActiveAlternativeID = alternativeID;
            }
        }

        /// <summary>
        /// Turns a column dictionary entry into cell text, showing a null entry as an empty string.
        /// </summary>
        private string GetStringValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.ToString();
        }

        /// <summary>
        /// Builds a map from element type ID to a map of field name to field, for every element
        /// type except the connected-nodes-and-pipes and pipe-nodes types. Each manager's supported
        /// fields are combined with its result fields. When two fields share a name, the first one
        /// added wins, so a supported field hides a result field of the same name.
        /// </summary>
        private IDictionary<int, IDictionary<string, IField>> CreateFieldMap()
        {
            DomainElementTypeCollection types = DomainProject.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
            IDictionary<int, IDictionary<string, IField>> map = DictionaryLibrary.NewDictionary<int, IDictionary<string, IField>>(types.Count);

            foreach (IDomainElementType elementType in types)
            {
                if (elementType.Id != (int)ModelingElementTypeIds.ConnectedNodesAndPipes && elementType.Id != (int)ModelingElementTypeIds.PipeNodes)
                {
                    IDomainElementManager elementManager = DomainProject.DomainDataSet.DomainElementManager(elementType.Id);
                    FieldCollection fields = elementManager.SupportedFields();
                    fields.AddRange(elementManager.SupportedResultFields());

                    if (!map.ContainsKey(elementType.Id))
                    {
                        map.Add(elementType.Id, new Dictionary<string, IField>(fields.Count));
                    }

                    foreach (IField field in fields)
                    {
                        if (!map[elementType.Id].ContainsKey(field.Name))
                        {
                            map[elementType.Id].Add(field.Name, field);
                        }
                    }
                }
            }

            return map;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Built once from the flex table label and TimeInSeconds, converted from seconds to the
        /// project's time display units with the unit label appended. An empty string marks the
        /// title as not yet built, so an empty resource result would be rebuilt on every read.
        /// </summary>
        public override string SectionTitle
        {
            get
            {
                if (m_sectionTitle == string.Empty)
                {
                    NumericFormatter timeFormatter = DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];
                    NumericConversionHandler timeConversionHandler = new NumericConversionHandler(UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Seconds), timeFormatter);
                    string timeString = timeConversionHandler.ViewStringFromStorageDouble(Convert.ToDouble(TimeInSeconds)) + " " + timeFormatter.DisplayUnitLabel;

                    m_sectionTitle = TextManager.Current["hr_FlexTableLabel", this.FlexTableManagerElement.Label, timeString];
                }
                return m_sectionTitle;
            }
        }

        /// <summary>
        /// -1 means not yet computed. The default is the selection size, but the model path in
        /// InitializeSectionTableImpl overwrites the cached value with the model's row count.
        /// </summary>
        protected override int RowCount
        {
            get
            {
                if (m_rowCount == -1)
                {
                    m_rowCount = SelectionSetIDs.Count;
                }
                return m_rowCount;
            }
        }

        /// <summary>
        /// -1 means not yet computed. The default is the number of selected column definitions, and
        /// the model path overwrites it with the model's column count.
        /// </summary>
        protected override int ColumnCount
        {
            get
            {
                if (m_columnCount == -1)
                {
                    m_columnCount = FlexTableColumnDefinitions.Count;
                }
                return m_columnCount;
            }
        }

        /// <summary>
        /// Builds a map from element ID to collection list manager for the bulk path. An element
        /// whose value is not a list manager gets an empty one from the collection field, so each
        /// selected ID gets an entry whose count can be shown.
        /// </summary>
        private IDictionary GetCollectionValues(IField field, HmIDCollection ids)
        {
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable();

            for (int i = 0; i < ids.Count; i++)
            {
                ICollectionFieldListManager value = field.GetValue(ids[i]) as ICollectionFieldListManager;

                if (value == null)
                {
                    value = ((ICollectionField)field).GetEmptyCollectionFieldListManager();
                }
                values.Add(ids[i], value);
            }
            return values;
        }
        #endregion

        #region Private Properties

        private FlexTableManagerElement FlexTableManagerElement { get; set; }

        private HmIDCollection SelectionSetIDs { get; set; }

        private int TimeStepIndex { get; set; }

        private int TimeInSeconds { get; set; }

        private int DomainElementTypeID { get; set; }

        private ITableEditorModel DomainTableModel { get; set; }

        /// <summary>
        /// Loaded once from the flex table element's selected fields; its order sets the column
        /// order everywhere in this class.
        /// </summary>
        private FlexTableColumnDefinitionCollection FlexTableColumnDefinitions
        {
            get
            {
                if (m_columnDefinitions == null)
                {
                    m_columnDefinitions = FlexTableManagerElement.GetSelectedFields();
                }
                return m_columnDefinitions;
            }
        }

        #endregion

        #region Private Fields

        private FlexTableColumnDefinitionCollection m_columnDefinitions;
        private int m_columnCount = -1;
        private int m_rowCount = -1;
        private string m_sectionTitle = string.Empty;

        #endregion
    }
}
