using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Support.Results;
using Syrofen.Support.LandXML;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    /// <summary>
    /// StormSewerProduct.EditorModel.Results.Scenarios.SwmmElementSummaryTableEditorModelBase
    /// </summary>
    public abstract class SwmmElementSummaryTableEditorModelBase : SelectableDomainElementTableEditorModelBase, ITableEditorModel
    {
        /// <summary>
        /// Created on first access, and subclasses may replace it through the protected setter.
        /// </summary>
        private IList m_listColumnDefinitions;
        /// <summary>
        /// Kept apart from the list so GetRowLabelAt can read labels directly; it is null until
        /// InitializeFieldDefinitions runs.
        /// </summary>
        private DomainFieldDefinition _LabelFieldDefinition;


        /// <summary>
        /// Rows are built from the union of the active elements of every type listed here, in the
        /// order the types are listed.
        /// </summary>
        protected abstract DomainElementType[] SupportedElementTypes
        { get; }


        /// <summary>
        /// Called last from InitializeFieldDefinitions, so the subclass columns always follow
        /// ElementID, Label and the summary type.
        /// </summary>
        protected abstract void AddElementSpecificFieldDefinitions();

        public SwmmElementSummaryTableEditorModelBase(string editorModelName, DomainElementType elementType, IModelingElementManager manager,
                                                NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
            : base(editorModelName, (int)elementType, manager, npm, channel, aundoManager, project)
        {
            // Relies on the field definitions already being in place once the base constructor
            // returns.
            InitializeColumnDefinitions();
        }

        #region ITableEditorModel Methods

        public string GetRowLabelAt(int aindex)
        {
            // Throws if the label value is null, because ToString is called on it directly.
            return _LabelFieldDefinition.GetValueAt(aindex).ToString();
        }

        #endregion


        protected override void InitializeElementIds()
        {
            // Rebuilt from scratch, so an element type listed twice would add its ids twice.
            ElementIds = new HmIDCollection();
            foreach (DomainElementType elementType in SupportedElementTypes)
            {
                // Each element type is queried through its own manager rather than this table's
                // manager.
                ElementIds.AddRange(GetActiveElementIDsForDomainElementType(elementType));
            }
            SelectedIds = ElementIds;
        }

        private HmIDCollection GetActiveElementIDsForDomainElementType(DomainElementType domType)
        {
            IDomainElementManager elementManager = Project.DomainDataSet.DomainElementManager((int)domType);
            IField activeTopologyIsActiveField = elementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(activeTopologyIsActiveField, ComparisonOperator.EqualTo, true);
            return (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(), filters);
        }

        /// <summary>
        /// Element ID comes first and Label second; GetRowLabelAt reads the label through its own
        /// reference, not by position.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Element ID
            IField field = Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.DomainElement, 20);
            // A value of -1 is used as the default for ElementID.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, -1));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Label
            field = Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 20);
            _LabelFieldDefinition = new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
            FieldDefinitions.Add(_LabelFieldDefinition);
            _LabelFieldDefinition.ReadOnly = true;
            _LabelFieldDefinition.SetSupportsSetValues(false);

            // Manually add in the 'SummaryElementType' field (which is calculated from 'DomElemType', but is represented as an enum type);
            // The regular 'Field definition' system won't readily expose this field as part of the 'normal' field definitions.
            field = new SummaryElementTypeField(Manager.DomainDataSet);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            AddElementSpecificFieldDefinitions();
        }

        // This function must always be hit at the time the virtual function InitializeFieldDefinitions() is called.
        protected IFieldDefinition AddUnitizedResultFieldDefinition(string resultFieldName, string resultRecordName)
        {
            // The result field is looked up under the engine name "IxsalioProductEngine".
            IResultField resultField = ResultField(resultFieldName, resultRecordName);
            IFieldDefinition resultFieldDefinition = FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
                                                                                   NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this,
                                                                                   (IDomainElementManager)Manager);
            // Manually forcing the RunoffStatistics to read-only results properties.
            // The RunoffStatistics are represented as fields in the results, but modeled as a node in
            // the ResutlsSTudies FieldTree. The node is marked as results only but the value is not.
            ((FieldDefinitionBase)resultFieldDefinition).ReadOnly = true;
            FieldDefinitions.Add(resultFieldDefinition);

            return resultFieldDefinition;
        }

        protected IFieldDefinition AddResultFieldDefinition(string resultFieldName, string resultRecordName)
        {
            IResultField resultField = ResultField(resultFieldName, resultRecordName);
            // Unlike AddUnitizedResultFieldDefinition, no numeric formatter is passed here.
            IFieldDefinition resultFieldDefinition = FieldDefinitionFactory.NewResultsFieldDefinition(resultField, this, (IDomainElementManager)Manager);
            // Manually forcing the RunoffStatistics to read-only results properties.
            // The RunoffStatistics are represented as fields in the results, but modeled as a node in
            // the ResutlsSTudies FieldTree. The node is marked as results only but the value is not.
            ((FieldDefinitionBase)resultFieldDefinition).ReadOnly = true;

            FieldDefinitions.Add(resultFieldDefinition);

            return resultFieldDefinition;
        }

        #region ITableEditorModel Members

        /// <summary>
        /// If the table editor model supports a drop down list that allows
        /// the user to enter a new child table row.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        /// <summary>
        /// If the table editor model supports a drop down list that allows
        /// the user to edit an existing child table row.
        /// </summary>
        public override bool AllowEdit
        {
            get { return false; }
        }

        /// <summary>
        /// If the table editor model supports a drop down list that allows
        /// the user to remove an existing child table row.
        /// </summary>
        public override bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// If the table editor model supports the ability to reorder
        /// rows (ie the user can move rows up or down in the presentation).
        /// if the client calls UpdateRowPositions for a table that does not
        /// support reordering rows an exception will result.
        /// </summary>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// If the table editor model supports the ability to reorder columns
        /// (ie the user can move columns left or right in the presentation).
        /// If the client calls UpdateColumnSpacingDefinitions for a table that
        /// does not support moving columns an exception will result.
        /// </summary>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// If the table supports sorting the values by column
        /// </summary>
        public bool SupportsSorting
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the ColumnDefinition objects associated with the columns of the table.
        /// </summary>
        public virtual IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }
                return m_listColumnDefinitions;
            }
            protected set { m_listColumnDefinitions = value; }
        }
  

       /// <summary>
        /// Is the user allowed to resize columns in the table so that they need not
        /// all have the same width.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Is the user allowed to edit the label field of the column
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Is the user allowed to resize extend the depth of rows so that one row is much deeper
        /// than others.
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }


        #endregion

        private IResultField ResultField(string resultFieldName, string resultRecordTypeName)
        {
            return (IResultField)Project.DomainDataSet.FieldManager.ResultField(resultFieldName, "IxsalioProductEngine", resultRecordTypeName);
        }

        private void InitializeColumnDefinitions()
        {
            for (int index = 0; index < FieldDefinitions.Count; index++)
            {
                IFieldDefinition definition = ((IFieldDefinition)FieldDefinitions[index]);
                ((FieldDefinitionBase)definition).ReadOnly = true;
                // Each column is created with width 15 and forced read-only.
                ColumnDefinitions.Add(new ColumnDefinition(definition, 15));
            }
        }
    }
}
