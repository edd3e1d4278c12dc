using System;
using System.Collections;
using System.Data;

using Syrofen.Domain.DataObjects;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	#region SupportElementCollectionFieldBase

	/// <summary>
	/// Support element field whose value is a table of rows, handed out as a list manager. A
	/// field type serialized as binary keeps the table as one blob and its row count in the
	/// companion field named after it with "Count".
	/// </summary>
	public abstract class SupportElementCollectionFieldBase : SupportElementFieldBase, ICollectionField
	{
		private int countFieldTypeId;

		protected SupportElementCollectionFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, attributeType, supportElementManagerDataBroker)
		{
		}

		#region SupportElementFieldBase Overrides

		public override object GetValue(int elementID)
		{
			if (FieldType.IsSerializedAsBinary)
			{
				return NewCollectionFieldListManager(
					DataLibrary.DeserializeCollectionValue(
						(byte[])base.GetValue(elementID),
						SupportElementManagerDataBroker.GetEmptyCollectionTable(Id)));
			}

			return NewCollectionFieldListManager(SupportElementManagerDataBroker.GetCollectionValue(elementID, Id));
		}

		/// <summary>
		/// The value must be a list manager made by this field (an in-memory one).
		/// </summary>
		public override void SetValue(int elementID, object value)
		{
			DataTable dataTable = ((InMemoryCollectionFieldListManagerBase)value).DataTable;

			if (FieldType.IsSerializedAsBinary)
			{
				base.SetValue(elementID, DataLibrary.SerializeCollectionValue(dataTable));
				SupportElementManagerDataBroker.SetValue(elementID, CountFieldTypeId, dataTable.Rows.Count);
				return;
			}

			SupportElementManagerDataBroker.SetCollectionValue(elementID, Id, dataTable);
		}

		/// <summary>
		/// Only binary-serialized collections can be read for all elements at once.
		/// </summary>
		public override IDictionary GetValues()
		{
			if (!FieldType.IsSerializedAsBinary)
				throw new NotSupportedException();

			IHmIDToObjectDictionary sourceValues = (IHmIDToObjectDictionary)base.GetValues();
			IHmIDToObjectDictionary values = DictionaryLibrary.NewHmIDToObjectDictionary(sourceValues.Count);
			IHmIDToObjectDictionaryEnumerator enumerator = sourceValues.GetEnumerator();
			while (enumerator.MoveNext())
			{
				values[enumerator.Int32Key] = NewCollectionFieldListManager(
					DataLibrary.DeserializeCollectionValue(
						(byte[])enumerator.Value,
						SupportElementManagerDataBroker.GetEmptyCollectionTable(Id)));
			}
			return values;
		}

		/// <summary>
		/// Collections are set one element at a time.
		/// </summary>
		protected override void SetValuesImpl(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			throw new NotSupportedException();
		}

		public override object DefaultValue
		{
			get { return GetEmptyCollectionFieldListManager(); }
		}

		#endregion

		#region ICollectionField Members

		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			return NewCollectionFieldListManager(SupportElementManagerDataBroker.GetEmptyCollectionTable(Id));
		}

		#endregion

		protected virtual ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
		{
			return new ModelingElementCollectionFieldListManager(DomainDataSet, FieldType, dataTable);
		}

		/// <summary>
		/// The companion row-count field, looked up by name until found.
		/// </summary>
		protected int CountFieldTypeId
		{
			get
			{
				if (countFieldTypeId == 0)
				{
					countFieldTypeId = SupportElementManagerDataBroker.Connection.SupportElementFieldTypeDataBroker
						.GetId(Name + "Count", SupportElementType.Id);
				}
				return countFieldTypeId;
			}
		}
	}

	#endregion
}
