using System.Collections;

using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Alternatives
{
    /// <summary>
    /// Table of the fire flow nodes (junctions and hydrants) with their fire flow fields (needed fire
    /// flow, upper limit, residual, zone and system pressures, and whether these local constraints
    /// apply), read and written in the alternative the record table sets; the water editor model
    /// factory has no alternative table of these nodes. Its fields are its own, as
    /// DemandNodeCustomerDemandAlternativeTableEditorModel keeps them, so the rest of the program
    /// goes on reading the active scenario's alternative.
    /// </summary>
    public class FireFlowNodeAlternativeTableEditorModel : GraphicalDomainElementEditorModelBase, ITableEditorModel, IAlternativeTableEditorModel
    {
        private readonly IList m_fields = new ArrayList();
        private readonly IList m_columnDefinitions = new ArrayList();
        private int m_alternativeID;

        public FireFlowNodeAlternativeTableEditorModel(int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel,
            UndoManager aundoManager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel)
            : base("FireFlowNodeAlternativeTableEditorModel", elementTypeID, amanager, anpm, achannel, aundoManager, aprojectDomain, aapplicationModel, null)
        {
            foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
            {
                m_columnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));
            }
        }

        /// <summary>
        /// The fields are made for no alternative; SetActiveAlternativeID points them at one.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            foreach (IField field in Manager.DomainDataSet.FieldManager.AlternativeFields((int)AlternativeType.FireFlowAlternative, ElementTypeID, 0))
            {
                m_fields.Add(field);
                FieldDefinitions.Add(field is IUnitizedField
                    ? new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName])
                    : NewFieldDefinition((IEditField)field));
            }
        }

        protected override void InitializeElementIds()
        {
            ElementIds = Manager.ElementIDs();
        }

        public int GetActiveAlternativeID(string alternativeTypeName)
        {
            return m_alternativeID;
        }

        public void SetActiveAlternativeID(string alternativeTypeName, int alternativeID)
        {
            m_alternativeID = alternativeID;
            foreach (IAlternativeField field in m_fields)
            {
                field.ActiveAlternativeID = alternativeID;
            }
        }

        public IList ColumnDefinitions => m_columnDefinitions;

        public string GetRowLabelAt(int aindex) => ElementIdAt(aindex).ToString();

        public bool SupportsColumnLabelEditing => false;
        public bool SupportsColumnReordering => false;
        public bool SupportsColumnWidthResizing => true;
        public bool SupportsRowHeightResizing => true;
        public bool SupportsRowReordering => false;
        public bool SupportsSorting => true;

        protected override string HasCalculationMessagesNowFieldName => "IdahoDomainElementResults_HasCalculationMessagesNow";

        public override bool AllowNew => false;
        public override bool AllowEdit => Project.AllowEdit;
        public override bool AllowRemove => false;
    }
}
