/*
 * Describes a result field type whose settings live in the numerical engine field type data
 * broker, keyed by this type's Id. Its properties read and write through the broker on every
 * access and keep no local copy. Nested field types and collection field list managers are
 * resolved through the owning result record type.
 */
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ResultFieldTypeBase : FieldTypeBase, IResultFieldType
	{
		private IResultRecordType resultRecordType;

		#region IResultFieldType members
		public IResultRecordType ResultRecordType
		{
			get
			{
				return resultRecordType;
			}
		}
		/// <summary>
		/// Nothing is cached here: each get and set is a broker call for this Id, as with
		/// Expression and ExpressionType below.
		/// </summary>
		public bool IsTimeVariant
		{
			get
			{
				return NumericalEngineFieldTypeDataBroker.GetIsTimeVariant(Id);
			}
			set
			{
				NumericalEngineFieldTypeDataBroker.SetIsTimeVariant(Id,value);
			}
		}
		public string Expression
		{
			get
			{
				return NumericalEngineFieldTypeDataBroker.GetExpression(Id);
			}
			set
			{
				NumericalEngineFieldTypeDataBroker.SetExpression(Id,value);
			}
		}
		public ExpressionType ExpressionType
		{
			get
			{
				return NumericalEngineFieldTypeDataBroker.GetExpressionType(Id);
			}
			set
			{
				NumericalEngineFieldTypeDataBroker.SetExpressionType(Id,value);
			}
		}
		public HmIDCollection SupportedDomainElementTypeIDs()
		{
			return NumericalEngineFieldTypeDataBroker.SupportedDomainElementTypeIDs(Id);
		}
		#endregion

		public ICollectionFieldListManager NewEmptyCollectionFieldListManager(int itemID,out DataTable dataTable)
		{
			// The out table is fetched for this field type within its record type. The manager
			// gets a null domain data set and this type as its collection field type.
			dataTable  = NumericalEngineFieldTypeDataBroker.GetCollectionDataTable(Id,ResultRecordType.Id);
			return new GenericResultCollectionFieldListManager(null,this,dataTable,NumericalEngineFieldTypeDataBroker,ResultRecordType,itemID);
		}

		public ResultFieldTypeBase(int id,INumericalEngineFieldTypeDataBroker dataBroker,IResultRecordType resultRecordType,IEnumeratedTypeMember parentEnumeratedTypeMember,IFieldType parentCollectionFieldType) : base(id,dataBroker,parentEnumeratedTypeMember,parentCollectionFieldType)
		{
			this.resultRecordType = resultRecordType;
		}

		protected override IFieldType NewFieldType(int fieldTypeId)
		{
			// Member field types of a collection are resolved by id through the owning record
			// type.
			return ResultRecordType.FieldType(fieldTypeId);
		}

		protected override int NewFieldTypeForCollection(string name, FieldDataType type, int id)
		{
			// New collection members are registered under the owning record type's id, and the id
			// the broker returns is passed back to the base.
			return NumericalEngineFieldTypeDataBroker.AddFieldTypeForCollection(name,ResultRecordType.Id,type,id);
		}

		#region properties
		//used to simplify casting.
		protected INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
		{
			get
			{
				// Casts the base's broker, so this throws InvalidCastException if that broker is
				// not a numerical engine field type broker.
				return (INumericalEngineFieldTypeDataBroker)FieldTypeDataBroker;
			}
		}

		protected override IDomainDataSetType DomainDataSetType
		{
			get
			{
				return ResultRecordType.DomainDataSetType;
			}
		}

		protected override IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
		{
			get
			{
				return FieldTypeDataBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker;
			}
		}
		#endregion

	}
}
