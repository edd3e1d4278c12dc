/*
 * Presents a ground elevation field that takes every read and metadata query from the wrapped
 * ground elevation field. Each write also pushes the same value to the rim elevation of elements
 * whose set-rim-to-ground flag is true. Before each read or write it copies its own
 * WorkingUnitIndex onto the wrapped fields, so values pass through in the unit this field works
 * in. The rim elevation and flag fields are looked up lazily from the data set's field manager, by
 * name, the physical alternative and the element type ID given to the constructor, and then
 * cached. Bulk writes state the flag condition as a filter instead of checking each element.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Ground elevation field that also updates the rim elevation where the rim is set to follow the ground.
	/// </summary>
	public class GroundElevationUnitizedField : DomainElementUnitizedFieldBase, IField, IEditField, ISelectableField, IFieldStatistics, ISelectableFieldStatistics, IUnitizedField, IDomainField, IDomainElementField, IDataField
	{
		#region Private Fields
		/// <summary>
		/// Element type ID used as the key when fetching the rim field, the flag field and the
		/// element manager; it is fixed at construction.
		/// </summary>
		private int m_intElementTypeID;
		/// <summary>
		/// Wrapped field that holds all stored values and metadata; every read and property getter
		/// forwards to it.
		/// </summary>
		private IField m_fieldGroundElevation;
		/// <summary>
		/// Stays null until RimElevationField first fetches and caches it.
		/// </summary>
		private IField m_fieldRimElevation;
		private IField m_fieldSetRimToGround;
		private IDomainElementManager m_managerDomain;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public GroundElevationUnitizedField(IDomainDataSet domaindataSet, IFieldType fieldType, IDomainElementType domainElementType,IAlternativeRecordDataBroker alternativeRecordDataBroker, int elementTypeID, IField groundElevationField)
			:base(domaindataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_intElementTypeID = elementTypeID;
			m_fieldGroundElevation = groundElevationField;
		}
		#endregion


		#region Public members
		/// <summary>
		/// The unit is set first because the wrapped field converts values in its own working unit;
		/// reads never touch the rim field.
		/// </summary>
		public override object GetValue(int id)
		{
			((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
			return GroundElevationField.GetValue(id);
		}

		public override IDictionary GetValues(HmIDCollection ids)
		{
			((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
			return GroundElevationField.GetValues(ids);
		}

		public override IDictionary GetValues()
		{
			((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
			return GroundElevationField.GetValues();
		}

		public override void SetValues(SetValuesOperation operation, object value)
		{
			((IUnitizedField)RimElevationField).WorkingUnitIndex = WorkingUnitIndex;
			((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
			// Limits the rim write to elements whose flag equals true, so elements with the flag
			// off keep their rim elevation while every element gets the new ground elevation.
			FilterContextCollection filterContextCollection = new FilterContextCollection();
			filterContextCollection.Add(SetRimToGroundElevationField, ComparisonOperator.EqualTo, true);
			// Registers the flag field under the same name it was fetched by, alongside the filter
			// entry that uses it.
			filterContextCollection.AdditionalFilterStringToFieldsMap["Physical_SetRimToGroundElevation"] = SetRimToGroundElevationField;
			((ISelectableField)RimElevationField).SetValues(operation, value, filterContextCollection);
			((IEditField)GroundElevationField).SetValues(operation, value);
		}
		
		public override void SetValue(int id, object value)
		{
			// The flag is unboxed to bool, so it must have a non-null value for this id. With the
			// flag true and a value of 102.5, both rim and ground become 102.5; with the flag
			// false, only ground changes.
			if ((bool)SetRimToGroundElevationField.GetValue(id))
			{
				((IUnitizedField)RimElevationField).WorkingUnitIndex = WorkingUnitIndex;
				((IEditField)RimElevationField).SetValue(id, value);
			}
			((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
			((IEditField)GroundElevationField).SetValue(id, value);
		}

		public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{ 
			((IUnitizedField)RimElevationField).WorkingUnitIndex = WorkingUnitIndex;
			((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
			// The caller's filter is cloned so that adding the flag condition does not change it.
			// The rim gets the caller's filter plus flag = true, while the ground gets the
			// caller's filter unchanged.
			FilterContextCollection cloneFilterContextCollection = (FilterContextCollection)((ICloneable)filterContextCollection).Clone();
			cloneFilterContextCollection.Add(SetRimToGroundElevationField, ComparisonOperator.EqualTo, true);
			cloneFilterContextCollection.AdditionalFilterStringToFieldsMap["Physical_SetRimToGroundElevation"] = SetRimToGroundElevationField;
			((ISelectableField)RimElevationField).SetValues(operation, value, cloneFilterContextCollection);
			((ISelectableField)GroundElevationField).SetValues(operation, value, filterContextCollection);
		}

		/// <summary>
		/// Unique values come from the ground field alone, in this field's working unit.
		/// </summary>
		public override Array GetUniqueValues()
		{
			((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
			return ((IDomainField)GroundElevationField).GetUniqueValues();
		}

        public override IAlternativeRecord AlternativeRecord()
        {
            return ((IDomainElementField)GroundElevationField).AlternativeRecord();
        }

		#endregion

		#region Public properties
		/// <summary>
		/// Identity and metadata properties report the ground elevation field's own values, so this
		/// wrapper has its Id, Name and TableName. The Notes, Label and Category setters change the
		/// wrapped field.
		/// </summary>
		public override int Id
		{
			get { return GroundElevationField.Id; }
		}

		public override string Notes
		{
			get { return GroundElevationField.Notes; }
			set { GroundElevationField.Notes = value; }
		}

		public override string Name
		{
			get { return GroundElevationField.Name; }
		}

		public override FieldDataType FieldDataType
		{
			get { return GroundElevationField.FieldDataType; }
		}

		public override string Label
		{
			get { return GroundElevationField.Label; }
			set { GroundElevationField.Label = value; }
		}

		public override string Category
		{
			get { return GroundElevationField.Category; }
			set { GroundElevationField.Category = value; }
		}

		public override object DefaultValue
		{
			get { return ((IEditField)GroundElevationField).DefaultValue; }
		}

		public override string TableName
		{
			get { return ((IDataField)GroundElevationField).TableName; }
		}

		public virtual IAlternativeType AlternativeType
		{
			get { return ((IDomainElementField)GroundElevationField).AlternativeType; }
		}

		public virtual IDomainElementType OwnerDomainElementType
		{
			get { return ((IDomainElementField)GroundElevationField).OwnerDomainElementType; }
		}

		public virtual IDomainElementType DomainElementType
		{
			get { return ((IDomainElementField)GroundElevationField).DomainElementType; }
		}

		protected int ElementTypeID
		{
			get { return m_intElementTypeID; }
		}

		protected IField GroundElevationField
		{
			get { return m_fieldGroundElevation; }
		}

		/// <summary>
		/// Fetched on first access and cached. If the field manager returns null, the lookup runs
		/// again on the next access.
		/// </summary>
		protected virtual IField SetRimToGroundElevationField
		{
			get
			{
				if (m_fieldSetRimToGround == null)
				{
					m_fieldSetRimToGround = this.DomainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", (int)Syrofen.Domain.AlternativeType.PhysicalAlternative, ElementTypeID);
				}
				return m_fieldSetRimToGround;
			}
		}

		protected virtual IField RimElevationField
		{
			get
			{
				if (m_fieldRimElevation == null)
				{
					m_fieldRimElevation = this.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", (int)Syrofen.Domain.AlternativeType.PhysicalAlternative, ElementTypeID);
				}
				return m_fieldRimElevation;
			}
		}

		/// <summary>
		/// Fetched lazily and cached like the fields above, keyed by the same element type ID.
		/// </summary>
		protected IDomainElementManager DomainElementManager
		{
			get
			{
				if (m_managerDomain == null)
				{
					m_managerDomain = this.DomainDataSet.DomainElementManager(ElementTypeID);
				}
				return m_managerDomain;
			}
		}
		#endregion

	}


}
