/*
 * Reference node field that converts units where values pass through it. The base stores values in
 * the storage unit. Reads of one value, all values or the unique values pass the base result
 * through UnitLibrary into the working unit. Writes convert the incoming value into the storage
 * unit before calling the base. The working and storage unit indexes live on the geometry
 * reference node field, which is cast to IUnitizedField on every access.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using System;
    using System.Data;
    using System.Collections;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;

    internal sealed class GenericReferenceNodeUnitizedField : ReferenceNodeFieldBase, IUnitizedField
    {
        #region Public/Internal:
        public override Object GetValue(int elementID)
        {
            return UnitLibrary.GetValueInWorkingUnit(base.GetValue(elementID), this);
        }

        public override void SetValue(int elementID, Object value)
        {
            base.SetValue(elementID, UnitLibrary.GetValueInStorageUnit(value, this));
        }



        /// <summary>
        /// Assumes the base returns an IHmIDToDoubleDictionary; the cast throws if it does not.
        /// </summary>
        public override IDictionary GetValues()
        {
            return UnitLibrary.GetValuesInWorkingUnit((IHmIDToDoubleDictionary)base.GetValues(), this);
        }

        /// <summary>
        /// Every operation gets the same conversion, so callers pass the value in the working unit.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, Object value)
        {
            base.SetValues(operation, UnitLibrary.GetValueInStorageUnit(value, this));
        }



        public override Array GetUniqueValues()
        {
            Array unique = base.GetUniqueValues();
            // Unique value arrays of a type other than double are returned without conversion.
            if (unique is double[])
            {
                double[] values = (double[])unique;
                unique = UnitLibrary.GetValuesInWorkingUnit(values, this);
            }
            return unique;
        }
        #endregion


        #region IUnitizedField Members:
        /// <summary>
        /// The setter changes the working unit on the geometry reference node field, not on this
        /// object.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ((IUnitizedField)GeometryReferenceNodeField).WorkingUnitIndex;
            }
            set
            {
                ((IUnitizedField)GeometryReferenceNodeField).WorkingUnitIndex = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return ((IUnitizedField)GeometryReferenceNodeField).StorageUnitIndex;
            }
        }

        /// <summary>
        /// Calls the converting GetValue, so the value is in the working unit; the cast throws for
        /// a non-double value.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }
        #endregion


        //Constructor:
        public GenericReferenceNodeUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, IField geometryReferenceNodeField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, geometryReferenceNodeField)
        { }
    }
}
