/*
 * Builds every related object as another engineering library type that shares the same field type
 * data broker. Child field types keep this type's enumerated parent, and they take this type as
 * their collection parent only when it is itself a collection. The enumerated member data broker
 * comes from casting the field type data broker to IEngineeringLibraryFieldTypeDataBroker, so the
 * broker passed in must implement that interface. Creating field types for collections is not
 * supported, and there is no domain data set type.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.LibraryObjects
{
	//----------------------------------------------------------------------
	// class GenericEngineeringLibraryFieldType
	public sealed class GenericEngineeringLibraryFieldType : FieldTypeBase
    {
		public GenericEngineeringLibraryFieldType( System.Int32 id,
			IFieldTypeDataBroker dataBroker,
			IEnumeratedTypeMember parentEnumeratedTypeMember,
			IFieldType parentCollectionFieldType )
			: base( id, dataBroker, parentEnumeratedTypeMember, parentCollectionFieldType)
		{
		} // gec

		protected override IFieldType NewFieldType( int attributeTypeId )
		{
			return new GenericEngineeringLibraryFieldType( attributeTypeId,
				FieldTypeDataBroker,
				ParentEnumeratedTypeMember,
				( FieldDataType() == Syrofen.Support.Support.FieldDataType.Collection ) ? this : null);
		} // end NewFieldType

		protected override IEnumeratedTypeMember NewEnumeratedTypeMember( int id, IFieldType parentFieldType )
		{
			return new GenericEngineeringLibraryEnumeratedTypeMember(id, EnumeratedTypeMemberDataBroker, parentFieldType, FieldTypeDataBroker);
		} // end NewEnumeratedTypeMember

		protected override int NewFieldTypeForCollection( string name, FieldDataType type, int id )
		{
			throw new NotSupportedException();
		} // end NewFieldTypeForCollection

		protected override IFieldType NewCollectionFieldType(int fieldTypeId, 
			IEnumeratedTypeMember parentEnumeratedTypeMember, 
			IFieldType collectionFieldTypeParent)
		{
			return new GenericEngineeringLibraryFieldType(fieldTypeId, FieldTypeDataBroker, parentEnumeratedTypeMember, collectionFieldTypeParent);
		} // end NewCollectionFieldType

		protected override IDomainDataSetType DomainDataSetType
		{
			get
			{
				return null;
			} // end get
		} // end DomainDataSetType

		protected override IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
		{
			get
			{
				return ( ( IEngineeringLibraryFieldTypeDataBroker )FieldTypeDataBroker ).EnumeratedTypeMemberDataBroker;
			} // end get
		} // end EnumeratedTypeMemberDataBroker
	} // end GenericEngineeringLibraryFieldType
} // end Syrofen.Domain.LibraryObjects
