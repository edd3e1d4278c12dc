/*
 * Creates, finds and refactors field types that belong to one enumerated type member, scoping
 * every name to this member's alternative type id. Storage goes through the domain element field
 * type broker, which is reached through the type broker's connection. Each broker result is an id
 * that NewFieldType wraps as a GenericDomainElementFieldType. That wrapper carries the parent
 * field type's alternative type, this member and the parent's collection field type. Parent
 * collection membership decides which collection id a new field type is filed under.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GenericDomainElementEnumeratedTypeMember : EnumeratedTypeMemberBase
		, IEnumeratedTypeMemberUpdatable
	{
		public override IFieldType AddFieldType(
			string name, FieldDataType type)
		{
			// The name is checked before anything is written. A rejected name throws
			// ArgumentException with a localized message that includes the name.
			if (!DomainElementFieldTypeDataBroker.IsValidName(name))
			{
				throw new ArgumentException(TextManager.Current[
					"ex_InvalidDomainElementFieldTypeName", name]);
			}

			// When the parent field type is itself a collection member, the new field type is
			// filed under that collection's id; 0 stands for no collection parent.
			int parentCollectionFieldTypeID =
				ParentFieldType.IsCollectionMemberField
					? ParentFieldType.ParentCollectionFieldType.Id
					: 0;

			// Binary serialization is inherited from the parent collection. For example, a parent
			// collection id of 12 that the broker reports as binary passes true. An id of 0
			// short-circuits to false without asking the broker.
			return NewFieldType(DomainElementFieldTypeDataBroker.AddEnumeratedMemberFieldType(
				name, AlternativeTypeId, type, Id, parentCollectionFieldTypeID,
				parentCollectionFieldTypeID != 0 
					&& DomainElementFieldTypeDataBroker.GetIsSerializedAsBinary(parentCollectionFieldTypeID)));
		}

		public override IFieldType AddCollectionFieldType(
			string name, bool serializeAsBinary)
		{
			// Unlike AddFieldType, this passes the caller's serializeAsBinary through instead of
			// inheriting it from the parent collection.
			return NewFieldType(DomainElementFieldTypeDataBroker.AddEnumeratedMemberFieldType(
				name, AlternativeTypeId, FieldDataType.Collection, Id,
				ParentFieldType.IsCollectionMemberField
					? ParentFieldType.ParentCollectionFieldType.Id
					: 0, serializeAsBinary));
		}

		public override IFieldType GetFieldTypeNamed(string name)
		{
			// The name is resolved to an id within this alternative type only, so the same name
			// under another alternative type is not found here.
			return NewFieldType(DomainElementFieldTypeDataBroker.GetId(
				name, AlternativeTypeId));
		}

		public void RefactorSubEnumFieldTypeToNonEnumerated(
			string name)
		{
			// The name is first resolved to an id within this alternative type, and then the
			// broker converts that field type.
			DomainElementFieldTypeDataBroker.RefactorSubEnumFieldTypeToNonEnumerated(
				DomainElementFieldTypeDataBroker.GetId(name, AlternativeTypeId), AlternativeTypeId);
		}

		#region Constructors

		//----------------------------------------------------------------------------
		//  Constructors
		//----------------------------------------------------------------------------

		public GenericDomainElementEnumeratedTypeMember(int id,
		   IEnumeratedTypeMemberDataBroker attributeSubTypeMemberDataBroker,
		   IFieldType attributeType, int alternativeTypeId)
			: base(id, attributeSubTypeMemberDataBroker, attributeType)
		{
			_alternativeTypeId = alternativeTypeId;
		}

		#endregion

		#region Non Public Interface

		//----------------------------------------------------------------------------
		//  Non Public Interface
		//----------------------------------------------------------------------------

		protected override IFieldType NewFieldType(int id)
		{
			// ParentFieldType must be an IDomainElementFieldType, or the cast throws
			// InvalidCastException.
			return new GenericDomainElementFieldType(id,
				DomainElementFieldTypeDataBroker,
				((IDomainElementFieldType)ParentFieldType).AlternativeType,
				this,
				ParentFieldType.ParentCollectionFieldType);
		}

		#endregion

		#region Local Private Helpers

		//----------------------------------------------------------------------------
		//  Local Private Helpers
		//----------------------------------------------------------------------------

		private IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker
		{
			// The broker is fetched from the connection on each access rather than stored.
			get { return TypeDataBroker.Connection.DomainElementFieldTypeDataBroker; }
		}

		#endregion

		#region Fields

		//----------------------------------------------------------------------------
		//  Fields
		//----------------------------------------------------------------------------

		private int _alternativeTypeId;

		#endregion

		private int AlternativeTypeId
		{
			get { return _alternativeTypeId; }
		}
	}
}
