/*
 * Wraps a tank's base-elevation field so it can stand in for that field under the same field
 * interfaces, and keeps dependent elevation fields up to date when it is edited. Each public
 * member forwards to the base-elevation field, casting it with as to the needed interface. An
 * interface the wrapped field lacks therefore surfaces as a NullReferenceException on use. Each
 * write first updates the base elevation and then calls Refresh. A single-id write refreshes only
 * that id, while bulk writes refresh every tank element ID from the domain data set. Refresh
 * passes the ids to each dependent field in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Domain;

namespace Syrofen.Water.Forms.Support.Domain
{
	public class TankBaseElevationLevelUnitizedField : 
		IEditField,
		IField,
		IUnitizedField,
		IAlternativeField,
		IDomainElementField,
		IDataField,
		ISelectableField,
		IFieldStatistics,
		ISelectableFieldStatistics,
		IDomainField,
		ICloneable
	{
		/// <summary>
		/// The wrapped field, which every read and write of this class goes to.
		/// </summary>
		private IField m_fieldBaseElevation;
		/// <summary>
		/// May be null. DependentFields replaces null with an empty collection, so refreshing then
		/// does nothing.
		/// </summary>
		private FieldCollection m_fcDependentFields;
		/// <summary>
		/// Used only to list all tank element IDs when a bulk write needs refreshing.
		/// </summary>
		private IDomainDataSet m_domainDataSet;

		public TankBaseElevationLevelUnitizedField( 
			IField baseElevationField, 
			FieldCollection dependentFields,
			IDomainDataSet domainDataSet )
		{
			m_fieldBaseElevation = baseElevationField;
			m_fcDependentFields = dependentFields;
			m_domainDataSet = domainDataSet;
		}

		public IDictionary GetValues( HmIDCollection ids )
		{
			return BaseElevationField.GetValues( ids );
		}

		public IDictionary GetValues()
		{
			return BaseElevationField.GetValues();
		}

		public object GetValue( int id )
		{
			return BaseElevationField.GetValue(id);
		}

		/// <summary>
		/// The value must be stored before Refresh, so the dependent fields are refreshed after the
		/// new base elevation is in place for this id.
		/// </summary>
		public void SetValue( int id, object value )
		{
			EditableBaseElevationField.SetValue(id, value);
			this.Refresh( id );
        }

		/// <summary>
		/// A bulk operation can touch any tank, so all tank IDs are refreshed rather than tracking
		/// which ones changed.
		/// </summary>
		public void SetValues( SetValuesOperation operation, object value )
		{
			EditableBaseElevationField.SetValues( operation, value );
			this.Refresh();
		}

		public double GetDoubleValue( int id )
		{
			return  UnitizedBaseElevationField.GetDoubleValue(id);
		}

		public IAlternativeRecord AlternativeRecord()
		{
			return AlternativeBaseElevationField.AlternativeRecord();
		}

		/// <summary>
		/// Although the filter may narrow the edit, the refresh still covers every tank ID.
		/// </summary>
		public void SetValues( SetValuesOperation operation, object value, FilterContextCollection filterContextCollection )
		{
			SelectableBaseElevationField.SetValues( operation, value, filterContextCollection );
			this.Refresh();
		}

		public double[] GetStatistics( StatisticType[] statTypes )
		{
			return StatisticsBaseElevationField.GetStatistics( statTypes );
		}

		public double[] GetStatistics( StatisticType[] statTypes, FilterContextCollection filterContexts )
		{
			return SelectableStatisticsBaseElevationField.GetStatistics( statTypes, filterContexts );
		}

		public Array GetUniqueValues()
		{
			return ( BaseElevationField as IDomainField ).GetUniqueValues();
		}

		/// <summary>
		/// Returns a clone of the wrapped field, not of this wrapper, so the copy does not refresh
		/// dependent fields.
		/// </summary>
		public object Clone()
		{
			return ( BaseElevationField as ICloneable ).Clone();
		}

		#region Private Methods
		private void Refresh()
		{
			// Example: with tanks 5, 8 and 12 in the data set, each dependent field has Refresh
			// called once with all three IDs.
			HmIDCollection elementIDs = DomainDataSet.DomainElementManager((int)ModelingElementType.Tank).ElementIDs();
			Refresh(elementIDs);
		}
		private void Refresh(int id)
		{
			// Wraps the single id in a one-element collection so both paths share the loop below.
			Refresh(new HmIDCollection(new int[]{id}));
		}
		/// <summary>
		/// Every dependent entry must be a TankElevationLevelUnitizedField, since the direct cast
		/// throws InvalidCastException for any other type.
		/// </summary>
		private void Refresh(HmIDCollection ids)
		{
			for (int i = 0; i < DependentFields.Count; i++)
			{
				TankElevationLevelUnitizedField field = (TankElevationLevelUnitizedField)DependentFields[i];
				field.Refresh( ids );
			}
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// Created lazily so Refresh can loop without a null check; the empty collection is kept in
		/// the field afterwards.
		/// </summary>
		private FieldCollection DependentFields
		{
			get
			{
				if(m_fcDependentFields==null)
					m_fcDependentFields = new FieldCollection();
				return m_fcDependentFields;
			}
        }
        #endregion

		private IField BaseElevationField
		{
			get
			{
				return m_fieldBaseElevation;
			}
        }
        private IEditField EditableBaseElevationField
		{
			get
			{
                return BaseElevationField as IEditField;
			}
        }
        private IUnitizedField UnitizedBaseElevationField
		{
			get
			{
                return BaseElevationField as IUnitizedField;
			}
        }
        private IAlternativeField AlternativeBaseElevationField
		{
			get
			{
                return BaseElevationField as IAlternativeField;
			}
        }
        private IDomainElementField DomainBaseElevationField
		{
			get
			{
                return BaseElevationField as IDomainElementField;
			}
        }
        private IDataField DataBaseElevationField
		{
			get
			{
                return BaseElevationField as IDataField;
			}
        }
        private ISelectableField SelectableBaseElevationField
		{
			get
			{
                return BaseElevationField as ISelectableField;
			}
        }
        private IFieldStatistics StatisticsBaseElevationField
		{
			get
			{
                return BaseElevationField as IFieldStatistics;
            }
        }
        private ISelectableFieldStatistics SelectableStatisticsBaseElevationField
		{
			get
			{
                return BaseElevationField as ISelectableFieldStatistics;
			}
        }

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;				
			}
        }
        
        #region Field Implementations
        #region IField Members

        public string Name
        {
            get { return BaseElevationField.Name; }
        }

        public int Id
        {
            get { return BaseElevationField.Id; }
        }

        public string Notes
        {
            get { return BaseElevationField.Notes; }
            set { BaseElevationField.Notes = value; }
        }

        public FieldDataType FieldDataType
        {
            get { return BaseElevationField.FieldDataType; }
        }

        public string Label
        {
            get { return BaseElevationField.Label; }
            set { BaseElevationField.Label = value; }
        }

        public string Category
        {
            get { return BaseElevationField.Category; }
            set { BaseElevationField.Category = value; }
        }

        #endregion

        #region IEditField Members

        public object DefaultValue
        {
            get { return EditableBaseElevationField.DefaultValue; }
        }

        #endregion

        #region IUnitizedField Members

        /// <summary>
        /// Unlike the area and diameter wrappers, no unit is forced here. The working unit belongs
        /// to the wrapped field and is read and set there.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return UnitizedBaseElevationField.WorkingUnitIndex;
            }
            set
            {
                UnitizedBaseElevationField.WorkingUnitIndex = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitizedBaseElevationField.StorageUnitIndex; }
        }

        #endregion


        #region IAlternativeField Members

        public int ActiveAlternativeID
        {
            get
            {
                return AlternativeBaseElevationField.ActiveAlternativeID;
            }
            set
            {
                AlternativeBaseElevationField.ActiveAlternativeID = value;
            }
        }

        /// <summary>
        /// Goes through DomainBaseElevationField and then casts to IAlternativeField; both casts
        /// apply to the same wrapped object.
        /// </summary>
        public IAlternativeType AlternativeType
        {
            get { return ( DomainBaseElevationField as IAlternativeField ).AlternativeType; }
        }
        #endregion

        #region IDomainElementField Members

        public IDomainElementType OwnerDomainElementType
        {
            get { return DomainBaseElevationField.OwnerDomainElementType; }
        }

        public IDomainElementType DomainElementType
        {
            get { return DomainBaseElevationField.DomainElementType; }
        }

        #endregion

        #region IDataField Members

        public string TableName
        {
            get { return DataBaseElevationField.TableName; }
        }

        #endregion

        #region IDomainField Members

        public IFieldType FieldType
        {
            get { return ( BaseElevationField as IDomainField ).FieldType; }
        }

        #endregion

        #endregion
    }
}
