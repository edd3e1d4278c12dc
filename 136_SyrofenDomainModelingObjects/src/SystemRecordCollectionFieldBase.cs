using System;
using System.Collections;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region CollectionFieldBase
	/// <summary>
	/// CollectionFieldBase class.
	/// </summary>
	public abstract class SystemRecordCollectionFieldBase : 
		SystemRecordFieldBase, 
		ICollectionField
	{
		#region Construction

		/// <summary>SystemRecordCollectionFieldBase constructor</summary>
		/// <param name="domainDataSet">Domain data set</param>
		/// <param name="fieldType">Field type</param>
		/// <param name="alternativeType">Alternative type</param>
		/// <param name="systemRecordDataBroker">System alternative record data broker</param>
		public SystemRecordCollectionFieldBase(IDomainDataSet domainDataSet, 
			IFieldType fieldType, 
			IAlternativeType alternativeType,
			ISystemAlternativeRecordDataBroker systemRecordDataBroker) 
			: base(domainDataSet, fieldType, alternativeType, systemRecordDataBroker) {}

		#endregion

		#region CollectionFieldBase methods

		/// <summary>Retrieves an empty ICollectionFieldListManager instance</summary>
		/// <returns>ICollectionFieldListManager</returns>
		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			// The empty table comes from this field's own Id and is wrapped, so callers always get
			// a list manager rather than a raw table.
			DataTable resultsTable = SystemAlternativeRecordDataBroker.GetEmptyCollectionTable(Id);

			return NewCollectionFieldListManager(resultsTable);
		}

		/// <summary>
		/// Every collection value handed out is built here, so each manager shares this field's
		/// field type, alternative type and the field-type broker of the same connection.
		/// </summary>
		protected ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
		{
			// FieldType must also be an ISystemRecordFieldType, or the cast throws
			// InvalidCastException.
			return new SystemRecordCollectionFieldListManager(
				DomainDataSet, FieldType, dataTable,
				SystemAlternativeRecordDataBroker.Connection.SystemRecordFieldTypeDataBroker, 
				((ISystemRecordFieldType)FieldType).AlternativeType);
		}
		#endregion

		#region IField interface implementation

		/// <summary>Gets a value from the registry corresponing to the passed in element</summary>
		/// <param name="elementID">Modeling element id</param>
		/// <returns>object</returns>
		public override object GetValue(int elementID)
		{
			// Each element keeps its own table per field, and a new manager wraps it on every
			// read.
			DataTable collectionObject = 
				SystemAlternativeRecordDataBroker.GetCollectionValue(elementID, Id);

			return NewCollectionFieldListManager(collectionObject);
		}

		/// <summary>Sets a value from the registry corresponding to the passed in element</summary>
		/// <param name="elementID">Modeling element id</param>
		/// <param name="value">Value</param>
		public override void SetValue(int elementID, object value)
		{
			// The value must be an InMemoryCollectionFieldListManagerBase, or the cast throws; a
			// null value fails on reading DataTable.
			InMemoryCollectionFieldListManagerBase listManager = (InMemoryCollectionFieldListManagerBase)value;

			SystemAlternativeRecordDataBroker.SetCollectionValue(elementID, Id, listManager.DataTable);
		}

		/// <summary>Retrieves all values from the registry.</summary>
		/// <returns>IDictionary</returns>
		public override IDictionary GetValues()
		{
			// Collection fields have no bulk form, so values go element by element through
			// GetValue and SetValue.
			throw new NotSupportedException();
		}

		/// <summary>Updates registry with new values.</summary>
		/// <param name="operation">Change operation</param>
		/// <param name="value">Value</param>
		public override void SetValues(SetValuesOperation operation, object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>Default value</summary>
		public override object DefaultValue
		{
			get 
			{
				// Keyed by the field type's Id through an IElementType cast, and a new manager is
				// built on each read.
				DataTable collectionObject = 
					SystemAlternativeRecordDataBroker.GetEmptyCollectionTable(((IElementType)FieldType).Id);

				return NewCollectionFieldListManager(collectionObject);
			}
		}
		#endregion
	}
	#endregion
}
