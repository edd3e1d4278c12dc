/*
 * Counts the pumps assigned to each pump station from base element data, with no alternative
 * involved. GetValue counts one station; GetValues builds a Hashtable keyed by station ID, either
 * for the IDs given or for every element of the pump station manager. Each count is a filtered ID
 * selection over the pump element manager.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{

    using System.Collections;
    using Syrofen.Support.Library;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.NumericalMethods;
    using Syrofen.Support.Support;

    public class PumpStationPumpIDsCountField : DomainElementReadOnlyFieldBase
    {
        public PumpStationPumpIDsCountField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker) { }

        public override object GetValue(int elementID)
        {
            return GetPumpCount(elementID);
        }

        public override IDictionary GetValues()
        {
            IDomainElementManager dem = DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.IdahoPumpStation);
            using (HmIDCollection ids = dem.ElementIDs())
                return GetValues(ids);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            // Sized to the number of IDs; each station costs one selection, so n stations mean n
            // queries.
            IDictionary values = new System.Collections.Hashtable(ids.Count);

            // Disposes the caller's collection, so ids must not be used after this call.
            using (ids)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    values.Add(ids[i], GetPumpCount(ids[i]));
                }
            }

            return values;
        }

        /// <summary>
        /// Virtual so a subclass can change which field links a pump to its station; this version
        /// takes the element field rather than an alternative field.
        /// </summary>
        protected virtual IField GetPumpStationIDField()
        {
            return DomainDataSet.FieldManager.DomainElementField(DomainFieldTypeConstants.Physical_PumpStation, FieldTypeNames.Physical_PumpStation.SubGroup, FieldTypeNames.Physical_PumpStation.BasePump);
        }

        private int GetPumpCount(int pumpStationID)
        {
            IField pumpStationIDField = GetPumpStationIDField();
            IDomainElementManager dem = DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.StandardPumpElementManager);

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(pumpStationIDField, ComparisonOperator.EqualTo, pumpStationID);

            // Example: station 12 with three pumps whose station field is 12 returns 3; the
            // selected collection is disposed once counted.
            using (HmIDCollection ids = (HmIDCollection)dem.SelectElementIDs(new SortContextCollection(), filterContexts))
                return ids.Count;
        }
    }
}
