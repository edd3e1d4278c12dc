/*
 * Read-only field whose per-element values come from an alternative record chosen by
 * ActiveAlternativeID, and which reports every value in a working unit. Reads go through the base
 * class or the alternative record data broker, which yield storage-unit values, and UnitLibrary
 * converts them into WorkingUnitIndex. The working unit starts equal to the storage unit, so no
 * conversion happens until a caller sets WorkingUnitIndex. ActiveAlternativeID should be set
 * before reading, since AlternativeID() and AlternativeRecord() both depend on it.
 */
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
    public class GenericAlternativeUnitizedReadOnlyField : DomainElementReadOnlyFieldBase, IUnitizedField, IAlternativeField
    {
        private UnitConversionManager.UnitIndex workingUnitIndex;
        /// <summary>
        /// Stays 0 until ActiveAlternativeID is assigned; the AlternativeID() override hands it to
        /// every broker call in this class.
        /// </summary>
        private int alternativeID;

        #region Constructors

        public GenericAlternativeUnitizedReadOnlyField(IDomainDataSet domainDataSet, IFieldType fieldType,
            IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            workingUnitIndex = StorageUnitIndex;
        }

        #endregion

        #region Public Interface

        public override object GetValue(int elementID)
        {
            return UnitLibrary.GetValueInWorkingUnit(base.GetValue(elementID), this);
        }

        public override IDictionary GetValues()
        {
            return UnitLibrary.GetValuesInWorkingUnit((IHmIDToDoubleDictionary)base.GetValues(), this);
        }

        #endregion

        #region Properties

        public int ActiveAlternativeID
        {
            get { return alternativeID; }
            set { alternativeID = value; }
        }

        public override IAlternativeRecord AlternativeRecord() 
        {
            // Resolves the alternative of this field's alternative type by the active ID, then
            // takes that alternative's record for this field's domain element type.
            var alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return FieldType.StorageUnit(); }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return workingUnitIndex;
            }
            set
            {
                workingUnitIndex = value;
            }
        }

        #endregion

        #region IUnitizedField Members

        public double GetDoubleValue(int id)
        {
            // Goes straight to the broker with the active alternative and this field's Id rather
            // than through base.GetValue, then converts the result to the working unit.
            return UnitLibrary.GetValueInWorkingUnit(AlternativeRecordDataBroker.GetDoubleValue(id, AlternativeID(), Id), this);
        }

        #endregion

        #region IDataStatistics Members

        public override System.Array GetUniqueValues()
        {
            var vals = base.GetUniqueValues();

            // Only double arrays are converted; arrays of any other element type are returned
            // exactly as the base produced them.
            if (vals is double[])
            {
                var doubles = (double[])vals;
                vals = UnitLibrary.GetValuesInWorkingUnit(doubles, this);
            }

            return vals;
        }

        public double[] GetStatistics(StatisticType[] statTypes)
        {
            return GetStatistics(statTypes, null);
        }

        public double[] GetStatistics(StatisticType[] statTypes, FilterContextCollection filterContexts)
        {
            var values = AlternativeRecordDataBroker.GetStatisticValues(AlternativeID(), Id, DomainElementType.Id, statTypes, filterContexts);

            // The broker reports statistics in storage units, so conversion is skipped when both
            // units match.
            if (WorkingUnitIndex != StorageUnitIndex)
            {
                var workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
                var storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

                for (int i = 0; i < statTypes.Length; ++i)
                {
                    // A count is a number of records, not a measured quantity: a Count of 5 stays
                    // 5 while a mean or sum is converted.
                    if (statTypes[i] != StatisticType.Count)
                    {
                        values[i] = workingUnit.ConvertFrom(values[i], storageUnit);
                    }
                }
            }

            return values;
        }

        #endregion

        #region Overrides

        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }

        #endregion
    }
}
