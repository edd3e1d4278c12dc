/*
 * Represents a field type that belongs to one support element type and routes its storage work
 * through a support element field type broker. Renaming and the table name go to that broker by
 * this field type's Id. Nested field types, enumerated members and new collection field types are
 * resolved or created under the owning support element type, so the whole tree of nested types
 * stays within it.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region SupportElementFieldTypeBase

	/// <summary>
	/// Field type of a support element type. Its nested (collection and enumerated member) field
	/// types belong to the same support element type.
	/// </summary>
	public abstract class SupportElementFieldTypeBase : FieldTypeUpdatableBase, ISupportElementFieldType
	{
		/// <summary>
		/// Owning support element type; it is not checked for null, and every member that uses
		/// SupportElementType dereferences it.
		/// </summary>
		private readonly ISupportElementType supportElementType;

		protected SupportElementFieldTypeBase(int id, ISupportElementFieldTypeDataBroker dataBroker, ISupportElementType supportElementType,
			IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
			: base(id, dataBroker, parentEnumeratedTypeMember, parentCollectionFieldType)
		{
			this.supportElementType = supportElementType;
		}

		#region ISupportElementFieldType Members

		public ISupportElementType SupportElementType
		{
			get { return supportElementType; }
		}

		public string TableName
		{
			get { return SupportElementFieldTypeDataBroker.GetTableName(Id); }
		}

		#endregion

		public override void SetName(string newName)
		{
			SupportElementFieldTypeDataBroker.SetName(Id, newName);
		}

		#region FieldTypeBase Members

		/// <summary>
		/// Nested field types are not built here but looked up on the owning support element type,
		/// so a nested type resolves to the instance that type hands out.
		/// </summary>
		protected override IFieldType NewFieldType(int fieldTypeId)
		{
			return SupportElementType.FieldType(fieldTypeId);
		}

		protected override IEnumeratedTypeMember NewEnumeratedTypeMember(int id, IFieldType parentFieldType)
		{
			// The member carries the support element type's Id as well as its parent field type.
			return new GenericSupportElementEnumeratedTypeMember(id, EnumeratedTypeMemberDataBroker, parentFieldType, SupportElementType.Id);
		}

		protected override int NewFieldTypeForCollection(string name, FieldDataType type, int id)
		{
			return SupportElementFieldTypeDataBroker.AddFieldTypeForCollection(name, SupportElementType.Id, type, id);
		}

		protected override IDomainDataSetType DomainDataSetType
		{
			get { return SupportElementType.DomainDataSetType; }
		}

		protected override IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
		{
			get { return SupportElementFieldTypeDataBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker; }
		}

		#endregion

		/// <summary>
		/// Casts FieldTypeDataBroker to the support element broker; the constructor hands the base
		/// an ISupportElementFieldTypeDataBroker, and a broker of any other type would make this
		/// throw InvalidCastException.
		/// </summary>
		protected virtual ISupportElementFieldTypeDataBroker SupportElementFieldTypeDataBroker
		{
			get { return (ISupportElementFieldTypeDataBroker)FieldTypeDataBroker; }
		}
	}

	#endregion
}
