/*
 * Reads and writes field values through a cross-element data broker, addressed by row position and
 * by the field's Id and name. Before a single or bulk write, the context is logged to the domain
 * element change log when the broker is a domain type broker. The write then goes to the broker,
 * and bulk writes hand it the operation and filter rather than looping here.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class CrossElementFieldBase : SelectableFieldBase, IDataField
    {
        private ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker;

        /// <summary>
        /// The broker maps the field type's ID to its table name.
        /// </summary>
        public string TableName { get { return CrossElementFieldListManagerDataBroker.GetTableName(FieldType.Id); } }

        public CrossElementFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
            : base(domainDataSet, fieldType)
        {
            this.crossElementFieldListManagerDataBroker = crossElementFieldListManagerDataBroker;
        }

        public override object GetValue(int index) { return CrossElementFieldListManagerDataBroker.GetValue(index, Id, FieldType.Name); }

        /// <summary>
        /// Keys are the row positions 0..Count-1 of the broker's current load; a real field gives
        /// a dictionary of doubles.
        /// </summary>
        public override System.Collections.IDictionary GetValues()
        {
            int count = CrossElementFieldListManagerDataBroker.Count;
            // A typed dictionary sized to the broker's count; an entry is filled for each
            // position.
            System.Collections.IDictionary values = Syrofen.Support.Library.TypeLibrary.NewTypedDictionaryFor(FieldDataType, count);
            for (int i = 0; i < count; i++) { values[i] = GetValue(i); }
            return values;
        }
        public override void SetValue(int index, object value) 
        {
            LogSetValueContext(index);
            CrossElementFieldListManagerDataBroker.SetValue(index, Id, Name, value);
        }

        protected override void SetValuesImpl(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            // The broker always receives a filter collection, never null.
            if (filterContextCollection == null) { filterContextCollection = new FilterContextCollection(); }

            //For multiple bulk setting if value=0, we are clearing out values
            if(FieldDataType == FieldDataType.Enumerated && value is int && ((int)value)==0)
            {
                // Only a boxed int 0 on an enumerated field becomes null; other values pass
                // through unchanged.
                value = null;
            }

            // Bulk writes log the context with no row.
            LogSetValueContext(-1);
            CrossElementFieldListManagerDataBroker.SetValues(Name, operation, value, filterContextCollection);
        }

        private void LogSetValueContext(int index)
        {
            // -1 should make sure we aren't logging a specific row

            int rowIndex = index == -1 ? -1 : CrossElementFieldListManagerDataBroker.GetActiveElementID(index);

            // Brokers that are not IDomainTypeDataBroker write nothing to the change log.
            if (CrossElementFieldListManagerDataBroker is IDomainTypeDataBroker)
            {
                DomainElementChangeLogger.WriteDomainElementTypeLogContext(rowIndex, ((IDomainTypeDataBroker)CrossElementFieldListManagerDataBroker).DomainElementTypeID);
            }
        }

        protected ICrossElementFieldListManagerDataBroker CrossElementFieldListManagerDataBroker { get { return crossElementFieldListManagerDataBroker; } }
    }   
}
