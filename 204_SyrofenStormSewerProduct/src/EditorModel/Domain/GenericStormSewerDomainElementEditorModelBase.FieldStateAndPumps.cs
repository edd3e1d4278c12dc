using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// The members of the element editor base that its callers name: ApplyCustomFieldDefinitionState
    /// (for the ElementFieldDefinitions and GeometryAndResultFieldDefinitions parts), with the
    /// per-field delegates that FieldDelegateClosure keeps for it, and AddPump and DeletePump,
    /// which the pump station's pump collection form calls.
    /// </summary>
    public abstract partial class GenericStormSewerDomainElementEditorModelBase
    {
        private const string PumpStationPumpIDsFieldName = "PumpStationPumpIDs";
        private const string PumpStationPumpIdFieldName = "PumpStationPumpIDs_PumpId";

        /// <summary>
        /// Hands a field definition the read-only and choice delegates of its field. Definitions
        /// that are not domain field definitions, and custom fields, keep what they have.
        /// </summary>
        private void ApplyCustomFieldDefinitionState(IField field, IFieldDefinition fieldDefinition)
        {
            DomainFieldDefinition domainFieldDefinition = fieldDefinition as DomainFieldDefinition;
            if (domainFieldDefinition == null || fieldDefinition.FieldDataType == FieldDataType.Custom)
            {
                return;
            }

            FieldDelegateClosure closure = new FieldDelegateClosure();
            closure.owner = this;
            closure.field = field;

            switch (field.Name)
            {
                // An outfall or headwall whose boundary is another element has no upstream pond.
                case "Physical_UpstreamPondID":
                    domainFieldDefinition.ReadOnlyDelegate = new ReadOnlyDelegate(closure.IsBoundaryElementReadOnly);
                    break;
                // The boundary element is picked only for a boundary element type with no upstream pond.
                case "BoundaryElementType_ElementID":
                    domainFieldDefinition.ReadOnlyDelegate = new ReadOnlyDelegate(closure.IsPondConnectionReadOnly);
                    break;
                default:
                    // The generic rule reads the field type of a domain field; other fields are
                    // read-only where the filters hide them.
                    if (field is IDomainField)
                    {
                        domainFieldDefinition.ReadOnlyDelegate = new ReadOnlyDelegate(closure.IsGenericReadOnly);
                        domainFieldDefinition.ReturnNullValueWhenReadOnlyDelegate = new ReadOnlyDelegate(closure.ReturnNullWhenReadOnly);
                    }
                    else
                    {
                        domainFieldDefinition.ReadOnlyDelegate = new ReadOnlyDelegate(closure.IsFieldHidden);
                    }
                    break;
            }

            if (field.Name == "LossMethodType" && fieldDefinition is ChoiceDomainFieldDefinition)
            {
                ((ChoiceDomainFieldDefinition)fieldDefinition).ChoicesDelegate = new ChoicesDelegate(closure.GetLossMethodChoices);
            }
        }

        /// <summary>
        /// Adds a new pump to the pump station with the given id: a pump element is created and
        /// its id is added as a row of the station's pump collection.
        /// </summary>
        public void AddPump(int pumpStationId)
        {
            IEditField pumpIDsField = (IEditField)DomainElementField(PumpStationPumpIDsFieldName);
            ICollectionFieldListManager pumps = (ICollectionFieldListManager)pumpIDsField.GetValue(pumpStationId);
            int pumpId = Manager.DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager).Add();
            int row = pumps.Add();
            ((IEditField)pumps.Field(PumpStationPumpIdFieldName)).SetValue(row, pumpId);
            pumpIDsField.SetValue(pumpStationId, pumps);
        }

        /// <summary>
        /// Takes the pump with the given id out of this editor's pump station; the pump element
        /// itself stays.
        /// </summary>
        public void DeletePump(int pumpId)
        {
            IEditField pumpIDsField = (IEditField)DomainElementField(PumpStationPumpIDsFieldName);
            ICollectionFieldListManager pumps = (ICollectionFieldListManager)pumpIDsField.GetValue(ElementId);
            IField pumpIdField = pumps.Field(PumpStationPumpIdFieldName);
            // The values are keyed by the collection's row id; only the first row of the pump goes.
            foreach (System.Collections.DictionaryEntry row in pumpIdField.GetValues())
            {
                if (row.Value is int && (int)row.Value == pumpId)
                {
                    pumps.Delete((int)row.Key);
                    pumpIDsField.SetValue(ElementId, pumps);
                    return;
                }
            }
        }
    }
}
