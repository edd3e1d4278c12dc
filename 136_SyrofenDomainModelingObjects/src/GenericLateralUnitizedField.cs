/*
 * Lateral field that converts units. LateralFieldBase keeps values in the storage unit, and this
 * class converts them only as they pass in and out. Each read override takes the base result and
 * converts it into the working unit with UnitLibrary. Each write converts the incoming value into
 * the storage unit before handing it to the base. The unit indexes are not held here; they are
 * read from and written to the geometry lateral field, which must implement IUnitizedField or the
 * casts throw.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using System;
    using System.Collections;

    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Domain.DataObjects;

    internal sealed class GenericLateralUnitizedField : LateralFieldBase, IUnitizedField
    {
        #region Public/Intenal:
        /// <summary>
        /// Setting this changes the working unit on the geometry lateral field itself, not on this
        /// object.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ((IUnitizedField)GeometryLateralField).WorkingUnitIndex;
            }
            set
            {
                ((IUnitizedField)GeometryLateralField).WorkingUnitIndex = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return ((IUnitizedField)GeometryLateralField).StorageUnitIndex;
            }
        }

        /// <summary>
        /// Goes through the converting GetValue override, so the result is in the working unit. The
        /// cast throws if the stored value is not a double.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }



        public override Object GetValue(int elementID)
        {
            return UnitLibrary.GetValueInWorkingUnit(base.GetValue(elementID), this);
        }

        public override void SetValue(int elementID, Object value)
        {
            base.SetValue(elementID, UnitLibrary.GetValueInStorageUnit(value, this));
        }



        /// <summary>
        /// Assumes the base returns an IHmIDToDoubleDictionary; the cast throws for any other
        /// dictionary.
        /// </summary>
        public override IDictionary GetValues()
        {
            return UnitLibrary.GetValuesInWorkingUnit((IHmIDToDoubleDictionary)base.GetValues(), this);
        }

        /// <summary>
        /// The same conversion is used for every operation, so the value passed in must be in the
        /// working unit.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, Object value)
        {
            base.SetValues(operation, UnitLibrary.GetValueInStorageUnit(value, this));
        }



        public override Array GetUniqueValues()
        {
            Array unique = base.GetUniqueValues();
            // Only double arrays are converted; arrays of any other type come back exactly as the
            // base returned them.
            if (unique is double[])
            {
                double[] values = (double[])unique;
                unique = UnitLibrary.GetValuesInWorkingUnit(values, this);
            }
            return unique;
        }
        #endregion


        //Constructor:
        public GenericLateralUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, IField geometryLateralField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, geometryLateralField)
        { }    
    }
}
