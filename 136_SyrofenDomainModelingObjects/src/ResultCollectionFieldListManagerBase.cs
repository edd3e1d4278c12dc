using System.Data;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Collection field list manager for result fields: field types are resolved through the result
	/// record type rather than the base lookup.
	/// </summary>
	public abstract class ResultCollectionFieldListManagerBase : InMemoryCollectionFieldListManagerBase
	{
		private IResultRecordType resultRecordType;
		private INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker;

		public ResultCollectionFieldListManagerBase(IDomainDataSet domainDataSet,IFieldType collectionFieldType,DataTable dataTable, INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker,IResultRecordType resultRecordType,int itemID) : base(domainDataSet, collectionFieldType, dataTable, itemID)
		{
			this.numericalEngineFieldTypeDataBroker = numericalEngineFieldTypeDataBroker;
			this.resultRecordType = resultRecordType;
		}

		#region Properties
		protected INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
		{
			get
			{
				return numericalEngineFieldTypeDataBroker;
			}
		}

		protected IResultRecordType ResultRecordType
		{
			get
			{
				return resultRecordType;
			}
		}
		#endregion

		/// <summary>
		/// A column of the collection is resolved through the result record type by the field type id
		/// that the column carries (cached under the column's name when the manager was built): the
		/// record's lookup by name holds only its own fields, not those of its collections.
		/// </summary>
		protected override IFieldType FieldType(string name)
		{
			return ResultRecordType.FieldType((int)FieldTypes[name]);
		}
	}
}
