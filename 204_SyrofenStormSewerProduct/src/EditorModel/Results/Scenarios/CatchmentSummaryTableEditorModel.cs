/*
 * Presents a read-only, sortable table of catchment rows: label, composite area, time of
 * concentration, composite C, and three calculated results (CA, intensity and rational flow). The
 * rows start as every element whose active-topology flag is true. UpdateElementIDs can later
 * narrow them to the elements whose Hydrologic_OutflowNode equals any of a given set of ids.
 * AlternativeSelectedIds goes the other way and returns the stored outflow-node values.
 * InitializeFieldDefinitions builds the field definitions, and the constructor wraps each one it
 * finds in a read-only column. Every Allow and Supports flag is false except sorting and column
 * width resizing.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.Results.Scenarios;
using Syrofen.Support.Support;
using DomainApp = Syrofen.Framework.Application;
using DomainFieldDef = Syrofen.Framework.Adapting.DomainFieldDefinition;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    public class CatchmentSummaryTableEditorModel
        : SelectableDomainElementTableEditorModelBase, IMelrevikResultSelectableTableEditorModel, ITableEditorModel
    {
        /// <summary>
        /// Backing list for ColumnDefinitions. It is created on first read, so it exists by the
        /// time the constructor's InitializeColumnDefinitions adds to it.
        /// </summary>
        private IList m_listColumnDefinitions;
        #region Construction
        public CatchmentSummaryTableEditorModel(
            IModelingElementManager manager,
            NumericPresentationManager npm,
            DomainElementEventChannel channel,
            UndoManager aundoManager,
            DomainApp.IDomainProject project)
            : base("CatchmentSummaryTableEditorModel",
                6, manager, npm, channel, aundoManager, project)
        {
            // Runs after the base constructor has finished, so only field definitions present by
            // then get a column; a definition added later has no column.
            InitializeColumnDefinitions();
        }
        #endregion //Construction

        #region Methods

        /// <summary>
        /// Collects the outflow-node value of every entry the field returns, in the dictionary's
        /// enumeration order. Each value is unboxed to int. An outflow node shared by several
        /// elements appears once per element, because no deduplication is done here.
        /// </summary>
        public HmIDCollection                   AlternativeSelectedIds()
        {
            IField outflowNodeField = Manager.DomainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic", "Catchment");
            IHmIDToObjectDictionary outflowNodeValues = (IHmIDToObjectDictionary)outflowNodeField.GetValues();
            // Sized to the dictionary count, since each entry contributes exactly one id.
            HmIDCollection outflowNodes = new HmIDCollection(outflowNodeValues.Count);
            IHmIDToObjectDictionaryEnumerator enumerator = outflowNodeValues.GetEnumerator();
            while (enumerator.MoveNext())
            {
                outflowNodes.Add((int)enumerator.Value);
            }
            return (outflowNodes);
        }

        /// <summary>
        /// Maps a set of outflow-node ids back to the elements that reference them. For each id it
        /// runs a filtered selection where the outflow-node field equals that id, then appends the
        /// matches not seen before. Example: for ids {7, 7, 9}, where elements 3 and 4 have outflow
        /// 7 and element 5 has outflow 9, the result is 3, 4, 5; the second 7 adds nothing.
        /// </summary>
        public void                             UpdateElementIDs(HmIDCollection ids)
        {
            HmIDCollection _ids = new HmIDCollection(ids.Count);
            IField field = Manager.DomainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic", "Catchment");
            // Used only as a set of ids already added; the stored values are null and only
            // Contains matters. An element matched by more than one input id is therefore listed
            // once, at its first position.
            IHmIDToObjectDictionary hashedIDs = new HmIDToObjectHashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                FilterContextCollection conditions = new FilterContextCollection();
                conditions.Add(field, ComparisonOperator.EqualTo, ids[i]);

                HmIDCollection temp = (HmIDCollection)
                    ((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), conditions);
                if (temp.Count > 0)
                {
                    for (int j = 0; j < temp.Count; j++)
                    {
                        if (!hashedIDs.Contains(temp[j]))
                        {
                            int ElementRecordTypeId = Manager.DomainDataSet.DomainElementTypeID(temp[j]);
                            hashedIDs.Add(temp[j], null);
                            _ids.Add(temp[j]);
                        }
                    }
                }
            }
            // Both the selection and the visible rows become the matched list, so the table shows
            // exactly those elements, all selected.
            SelectedIds = _ids;
            ElementIds = _ids;
            // With no matches, ApplySortFilter is called instead of a reset notification. With
            // matches, listeners receive an ItemsReset event with an empty change list and rebuild
            // the whole view.
            if (ElementIds.Count == 0)
            {
                ApplySortFilter();
            }
            else
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }

        /// <summary>
        /// No row headers: every row label is an empty string.
        /// </summary>
        public string                           GetRowLabelAt(int aindex)
        {
            return (string.Empty);
        }
        #endregion //Methods

        #region Protected Methods

        /// <summary>
        /// Starts the table with every element whose HMIActiveTopologyIsActive field equals true,
        /// and selects all of them.
        /// </summary>
        protected override void InitializeElementIds()
        {
            IField field = ((IDomainElementManager)Manager).DomainElementField(
                "HMIActiveTopologyIsActive", "HMIActiveTopology");
            FilterContextCollection filterCollection = new FilterContextCollection();
            filterCollection.Add(field, ComparisonOperator.EqualTo, true);
            // Also registers the same field under its name in the filter's string-to-field map,
            // alongside the comparison added above.
            filterCollection.AdditionalFilterStringToFieldsMap["HMIActiveTopologyIsActive"] = field;

            ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(
                new SortContextCollection(), filterCollection);
            SelectedIds = ElementIds;
        }

        /// <summary>
        /// Builds seven definitions in column order. The first four (label, composite area, time of
        /// concentration, composite C) are marked with SetSupportsSetValues(false). The last three
        /// come from FieldDefinitionFactory as result definitions with a default of 0. Each numeric
        /// definition takes its formatter from NumericPresentationManager, using the field type's
        /// formatter name.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            Syrofen.Domain.IResultField resultField = null;
            
            //Id
            field = Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDef(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((DomainFieldDef)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = new CompositeAreaField(Manager.DomainDataSet);
            // Kept so the composite C field below is built on this same area field instance.
            CompositeAreaField compositeFieldArea = (CompositeAreaField)field;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
                ((IEditField)field).DefaultValue,
                NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((DomainFieldDef)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);


            //TOC
            field = DomainElementField("Hydrologic_TimeOfConcentration",
                           "Hydrologic");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
                ((IEditField)field).DefaultValue,
                NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((DomainFieldDef)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Takes the area field created above, so this must stay after the area definition.
            field = new CompositeCField(Manager.DomainDataSet, compositeFieldArea);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
                ((IEditField)field).DefaultValue,
                NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((DomainFieldDef)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);


            resultField = ResultField(
                "GVFCatchmentResults_CatchmentCA",
                "GVFCatchmentResults");
            FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0d,
                this, (IDomainElementManager)Manager));

            resultField = ResultField(
                "GVFCatchmentResults_CatchmentIntensity",
                "GVFCatchmentResults");
            FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0d,
                this, (IDomainElementManager)Manager));

            resultField = ResultField(
                "GVFCatchmentResults_CatchmentRationalFlow",
                "GVFCatchmentResults");
            FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0d,
                this, (IDomainElementManager)Manager));
        }


        /// <summary>
        /// Looks up a result field by field name and result record type name, and casts it to
        /// IResultField.
        /// </summary>
        private IResultField                    ResultField(
            string resultFieldName,
            string resultRecordTypeName)
        {
            return (IResultField)((IDomainElementManager)Manager).ResultField(resultFieldName, resultRecordTypeName);
        }

        /// <summary>
        /// Shorthand for the manager's element-field lookup by field name and alternative type
        /// name.
        /// </summary>
        private IField                          DomainElementField(
            string fieldName,
            string alternativeTypeName)
        {
            return ((IDomainElementManager)Manager).DomainElementField(fieldName, alternativeTypeName);
        }

        #endregion //Protected methods

        #region Private methods
        /// <summary>
        /// Marks every field definition read-only and gives each a column with width argument 15.
        /// Columns are added in definition order, so column order follows
        /// InitializeFieldDefinitions.
        /// </summary>
        private void InitializeColumnDefinitions()
        {
            for (int index = 0; index < FieldDefinitions.Count; index++)
            {
                IFieldDefinition fieldDef = (IFieldDefinition)FieldDefinitions[index];
                ((FieldDefinitionBase)fieldDef).ReadOnly = true;
                ColumnDefinitions.Add(new ColumnDefinition(fieldDef, 15));
            }
        }
        #endregion //Private methods

        #region ITableEditorModel Members

        /// <summary>
        /// These three overrides stop the table from adding, editing or removing rows.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        /// <summary>
        /// Never returns null, because the list is created on first access.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                    m_listColumnDefinitions = new ArrayList();

                return m_listColumnDefinitions;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        #endregion
    }
}
