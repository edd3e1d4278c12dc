/*
 * Counts the pumps assigned to each pump station, reading the pump-to-station link under a chosen
 * alternative. Callers set ActiveAlternativeID first; AlternativeID() returns it, so the
 * alternative record and the station field used for filtering both come from that alternative.
 * GetValue and both GetValues overloads end in GetPumpCount, which runs one filtered selection per
 * station.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{

    using System.Collections;
    using Syrofen.Support.Library;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.NumericalMethods;
    using Syrofen.Support.Support;

    public class PumpStationPumpIDsCountAlternativeField : DomainElementReadOnlyFieldBase, IAlternativeField
    {
        public PumpStationPumpIDsCountAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker) { }

        /// <summary>
        /// Starts at 0 until a caller assigns ActiveAlternativeID.
        /// </summary>
        private int alternativeID = 0;

        public int ActiveAlternativeID
        {
            get { return alternativeID; }
            set { alternativeID = value; }
        }

        public override IAlternativeRecord AlternativeRecord()
        {
            // Resolves the active alternative through the alternative manager for this field's
            // alternative type, then asks it for the record of this field's domain element type.
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(this.ActiveAlternativeID);
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        public override object GetValue(int elementID)
        {
            return GetPumpCount(elementID);
        }

        public override IDictionary GetValues()
        {
            IDomainElementManager dem = DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.IdahoPumpStation);
            // Takes every ID from the IdahoPumpStation element manager and hands it to the
            // overload below.
            using (HmIDCollection ids = dem.ElementIDs())
                return GetValues(ids);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable(ids.Count);

            // The passed collection is disposed here, so callers must not use ids after this call.
            using (ids)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    // Example: for ids {5, 9}, where two pumps reference station 5 and none
                    // reference station 9, the result is {5: 2, 9: 0}.
                    values.Add(ids[i], GetPumpCount(ids[i]));
                }
            }

            return values;
        }

        private int GetPumpCount(int pumpStationID)
        {
            IField pumpStationIDField = GetPumpStationIDField();
            IDomainElementManager dem = DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.StandardPumpElementManager);

            FilterContextCollection filterContexts = new FilterContextCollection();
            // Keeps only pumps whose pump station field equals this station ID, so a station with
            // no pumps yields 0.
            filterContexts.Add(pumpStationIDField, ComparisonOperator.EqualTo, pumpStationID);

            using (HmIDCollection ids = (HmIDCollection)dem.SelectElementIDs(new SortContextCollection(), filterContexts))
                return ids.Count;
        }

        private IField GetPumpStationIDField()
        {
            // Passes AlternativeID() so the station link is read as it stands in the active
            // alternative.
            return DomainDataSet.FieldManager.AlternativeField(DomainFieldTypeConstants.Physical_PumpStation, FieldTypeNames.Physical_PumpStation.SubGroup, FieldTypeNames.Physical_PumpStation.BasePump, AlternativeID());
        }

        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }
    }

}
