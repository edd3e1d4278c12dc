/*
 * Cross-element field whose values are converted between a working unit and the storage unit.
 * Setters turn caller values from the working unit into storage units before the base writes them,
 * and getters turn stored values back into the working unit. The working unit starts equal to the
 * storage unit. Statistics come from the database when no conversion is needed; otherwise they are
 * computed here from converted values.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericCrossElementUnitizedField : CrossElementFieldBase, IUnitizedField
    {
        private UnitConversionManager.UnitIndex workingUnitIndex;

        #region Constructors

        public GenericCrossElementUnitizedField(IDomainDataSet domainDataSet, IFieldType collectionFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
            : base(domainDataSet, collectionFieldType, crossElementFieldListManagerDataBroker)
        {
            // Makes every conversion a no-op until a caller picks another working unit.
            WorkingUnitIndex = StorageUnitIndex;
        }

        #endregion

        #region Members

        public override object Clone()
        {
            // The clone is built from the same data set, field type and broker, so its working
            // unit resets to the storage unit instead of copying this one's.
            return new GenericCrossElementUnitizedField(DomainDataSet, FieldType, CrossElementFieldListManagerDataBroker);
        }

        #endregion

        #region Public Interface

        public override object GetValue(int index)
        {
            return UnitLibrary.GetValueInWorkingUnit(base.GetValue(index), this);
        }
        
        public override void SetValue(int elementID, object value)
        {
            // Converting here keeps everything the base writes in the storage unit, whatever
            // working unit the caller uses.
            base.SetValue(elementID, UnitLibrary.GetValueInStorageUnit(value, this));
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, UnitLibrary.GetValueInStorageUnit(value, this));
        }

        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, UnitLibrary.GetValueInStorageUnit(value, this), filterContextCollection);
        }

        public override System.Collections.IDictionary GetValues()
        {
            return UnitLibrary.GetValuesInWorkingUnit((IHmIDToDoubleDictionary)base.GetValues(), this);
        }

        #endregion

        #region Properties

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

        public double GetDoubleValue(int index)
        {
            // Reads by position from the broker using this field's Id and type name.
            return UnitLibrary.GetValueInWorkingUnit(CrossElementFieldListManagerDataBroker.GetDoubleValue(index, Id, FieldType.Name), this);
        }

        #endregion

        #region IDataStatistics Members

        public double[] GetStatistics(StatisticType[] statTypes)
        {
            try
            {
                // try to optimize by calling the database; it reports storage units, so it is only
                // used when no conversion to the working unit is needed
                if (!WorkingUnitIndex.Equals(StorageUnitIndex))
                    throw new System.InvalidOperationException();
                return CrossElementFieldListManagerDataBroker.GetStatisticValues(Id, FieldType.Name, statTypes);
            }
            catch
            {
                // default mechanism
                System.Collections.IDictionary values = Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(CrossElementFieldListManagerDataBroker.Count);
                for (int i = 0; i < CrossElementFieldListManagerDataBroker.Count; ++i)
                {
                    values[i + 1] = GetDoubleValue(i);
                }
                return StatisticsLibrary.GetStatisticValues(new[] { values }, statTypes);
            }
        }

        #endregion
    }
}
