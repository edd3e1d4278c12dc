/*
 * Serves an inflow-list collection field for one domain element type. For a given element and item
 * it builds separate hydrograph-list and hydrograph-count fields, looked up by name under
 * "DryLoad" for this type. It also hands the base class its own list manager.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;
    using System.Data;

    public class InflowListCollectionField : DomainElementCollectionFieldBase, IInflowListCollectionField
    {
        public InflowListCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        public virtual IInflowHydrographListCollectionField GetHydrographFieldFor(int elementID, int itemID)
        {
            IDomainField field = (IDomainField) base.DomainDataSet.FieldManager.DomainElementField("InflowHydrographList", "DryLoad", base.DomainElementType.Name);
            // A new field object bound to elementID and itemID is built on every call.
            return new InflowHydrographCollectionField(base.DomainDataSet, field.FieldType, base.DomainElementType, this.AlternativeRecordDataBroker, elementID, itemID);
        }

        public virtual IField GetHydrographCountFieldFor(int elementID, int itemID)
        {
            IDomainField field = (IDomainField) base.DomainDataSet.FieldManager.DomainElementField("InflowHydrographListCount", "DryLoad", base.DomainElementType.Name);
            // The count field wraps its own newly built hydrograph field for the same element and
            // item.
            return new InflowHydrographListCountField(base.DomainDataSet, field.FieldType, base.DomainElementType, this.AlternativeRecordDataBroker, elementID, this.GetHydrographFieldFor(elementID, itemID));
        }

        public virtual void DeleteHydrographFor(int elementID, int itemID)
        {
            IEditField field = this.GetHydrographFieldFor(elementID, itemID);
            ICollectionFieldListManager manager = (ICollectionFieldListManager) field.GetValue(elementID);
            // Deleting from the last index down keeps the remaining indices valid; for a list of
            // three, indices 2, 1, 0 are removed in turn.
            for (int i = manager.Count - 1; i >= 0; i--)
            {
                manager.Delete(i);
            }
            // Writes the emptied list back, even when it held no items.
            field.SetValue(elementID, manager);
        }

        protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
        {
            // The cast throws InvalidCastException if FieldType is not an IDomainElementFieldType.
            return new InflowListCollectionFieldListManager(base.DomainDataSet, base.FieldType, dataTable, this.AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker, ((IDomainElementFieldType) base.FieldType).AlternativeType);
        }
    }
}
