/*
 * Describes and creates the object-list entries that map an external customer field name to an
 * internal customer field. The manager exposes a lazily built set of four column definitions and
 * finds them by name through their fixed positions. It builds each CustomerFieldMapping from a
 * string, an IField and a unit index. Each mapping keeps its field ID and unit index in step with
 * the customer field whenever that field is assigned.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Domain
{
	public class CustomerFieldMappingManager : ObjectListManagerBase
	{
		public CustomerFieldMappingManager() { }

		/// <summary>
		/// This is built on the first SupportedFields call, and the same collection is returned on
		/// every later call.
		/// </summary>
		FieldCollection m_collectionFields;

		public override Syrofen.Support.Support.FieldCollection SupportedFields()
		{
			if (m_collectionFields == null)
			{
				// The order of the adds below fixes the indexes that Field relies on: 0 is the
				// external name, 1 the internal name, 2 the unit index and 3 the internal field
				// ID.
				m_collectionFields = new FieldCollection(4);

				IField externalFieldNameField =
					new ObjectListAttributeModel(
						new DisconnectedAttributeDefinition(
							LoadBuilderFieldNames.CustomerFieldMapping_ExternalFieldName, typeof(string), null,
							Unit.None, null,
							LoadBuilderFieldNames.CustomerFieldMapping_ExternalFieldName, null, null,
							string.Empty),
						this, LoadBuilderFieldNames.CustomerFieldMapping_ExternalFieldName);
				m_collectionFields.Add(externalFieldNameField);

				IField internalFieldNameField =
					new ObjectListAttributeModel(
						new DisconnectedAttributeDefinition(
							LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldName, typeof(string), null,
							Unit.None, null,
							LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldName, null, null,
							string.Empty),
						this, LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldName);
				m_collectionFields.Add(internalFieldNameField);

				IField unitIndexField =
					new ObjectListAttributeModel(
						new DisconnectedAttributeDefinition(
							LoadBuilderFieldNames.CustomerFieldMapping_FieldUnitIndex, typeof(int), null,
							Unit.None, null,
							LoadBuilderFieldNames.CustomerFieldMapping_FieldUnitIndex, null, null,
							UnitConversionManager.UnitIndex.None),
						this, LoadBuilderFieldNames.CustomerFieldMapping_FieldUnitIndex);
				m_collectionFields.Add(unitIndexField);

				IField internalFieldIdField =
					new ObjectListAttributeModel(
						new DisconnectedAttributeDefinition(
							LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldId, typeof(int), null,
							Unit.None, null,
							LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldId, null, null,
							string.Empty),
						this, LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldId);
				m_collectionFields.Add(internalFieldIdField);
				
			}
			return m_collectionFields;
		}

		/// <summary>
		/// Matches the name against the four known field names and returns the column at its fixed
		/// index, or null for any other name. The call goes through SupportedFields, so it builds
		/// the cache if needed.
		/// </summary>
		public IField Field(string astringName)
		{
			if (astringName == LoadBuilderFieldNames.CustomerFieldMapping_ExternalFieldName)
			{
				return SupportedFields()[0];
			}
			if (astringName == LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldName)
			{
				return SupportedFields()[1];
			}
			if (astringName == LoadBuilderFieldNames.CustomerFieldMapping_FieldUnitIndex)
			{
				return SupportedFields()[2];
			}
			if (astringName == LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldId)
			{
				return SupportedFields()[3];
			}
			return null;
		}

		public override Type ElementType
		{
			get { return typeof(CustomerFieldMapping); }
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The arguments must be a string, an IField and a UnitIndex, in that order; any other
			// types make the casts throw InvalidCastException.
			return new CustomerFieldMapping((string)aarrayArgs[0], (IField)aarrayArgs[1], (UnitConversionManager.UnitIndex)aarrayArgs[2]);
		}

		/// <summary>
		/// Intentionally empty: new positions get no default values.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition)
		{
		}
	}

	public class CustomerFieldMapping
	{
		/// <summary>
		/// This is the default customer field. The CustomerField setter recognizes it by name and
		/// maps it to field ID 0.
		/// </summary>
		public static readonly IField NullCustomerField = new NullField(string.Empty, TextManager.Current["None"]);

		/// <summary>
		/// FieldUnitIndex is set before CustomerField, and the CustomerField setter overwrites it.
		/// The stored unit is therefore the field's working unit for an IUnitizedField, or None
		/// otherwise, whatever value was passed in.
		/// </summary>
		public CustomerFieldMapping(string externalFieldName, IField customerField, UnitConversionManager.UnitIndex unit)
		{
			ExternalFieldName = externalFieldName;
			FieldUnitIndex = unit;
			CustomerField = customerField;
		}


		string externalFieldName = string.Empty;
		public string ExternalFieldName
		{
			get
			{
				return externalFieldName;
			}
			set
			{
				externalFieldName = value;
			}
		}

		int fieldId = 0;
		public int CustomerFieldId
		{
			get
			{
				return fieldId;
			}
			set
			{
				// Changing the ID drops the stored field object; setting the same ID again keeps
				// it.
				if (value != fieldId)
				{
					fieldId = value;
					customerField = null;
				}
			}
		}

		IField customerField = NullCustomerField;
		public IField CustomerField
		{
			get 
			{ 
				return customerField; 
			}

			set
			{
				customerField = value;
				// Derives the ID from the new field. For example, a field with Id 42 gives
				// CustomerFieldId 42, and NullCustomerField gives 0.
				fieldId = (CustomerField.Name == NullCustomerField.Name) ? 0 : CustomerField.Id;
				// Only unitized fields carry a working unit. Any other field resets the unit to
				// None, so an earlier unit does not stay attached to a different field.
				if (CustomerField is IUnitizedField)
				{
					FieldUnitIndex = ((IUnitizedField)CustomerField).WorkingUnitIndex;
				}
				else
				{
					FieldUnitIndex = UnitConversionManager.UnitIndex.None;
				}
			}
		}

		UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None;
		public UnitConversionManager.UnitIndex FieldUnitIndex
		{
			get
			{
				return unit;
			}
			set
			{
				unit = value;
			}
		}
	}

}
