/*
 * Reads and edits field type rows in the shared MetaDataCache. A field type's name comes from its
 * first support element field type row, or from its first collection field type row when it has no
 * support element row. The enumerated type member broker is created on first use, and the same
 * instance is exposed through IEngineeringLibraryFieldTypeDataBroker, which
 * GenericEngineeringLibraryFieldType casts to. Default values are stored as strings serialized
 * according to the row's data type.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.SQLite;
using Syrofen.Support.User;

namespace Syrofen.Domain.LibraryObjects
{
	//----------------------------------------------------------------------
	// class GenericEngineeringLibraryFieldTypeDataBroker
	public sealed class GenericEngineeringLibraryFieldTypeDataBroker : 
		DaoFieldTypeDataBrokerBase, IEngineeringLibraryFieldTypeDataBroker
    {
		public override string GetName( int id )
		{
            MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID(id);

            MetaDataCache.SupportElementFieldTypeRow[] rows = fieldTypeRow.GetSupportElementFieldTypeRows();

            if (rows.Length == 0)
            {
                return fieldTypeRow.GetCollectionFieldTypeRows()[0].Name;
            } // end if

            return rows[0].Name;
		} // end GetName

		IEnumeratedTypeMemberDataBroker IEngineeringLibraryFieldTypeDataBroker.EnumeratedTypeMemberDataBroker
		{
			get
			{
				return EnumeratedTypeMemberDataBroker;
			} // end get
		} // end IEngineeringLibraryFieldTypeDataBroker.EnumeratedTypeMemberDataBroker

		protected override IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
		{
			get
			{
                // Built once and cached, so repeated reads through either property return the same
                // broker over the same cache.
                if (enumeratedTypeMemberDataBroker == null)
                {
                    enumeratedTypeMemberDataBroker = new GenericEngineeringLibraryEnumeratedTypeMemberDataBroker(MetaDataCache);
                }

                return enumeratedTypeMemberDataBroker;
			} // end get
		} // end EnumeratedTypeMemberDataBroker
        private IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDataBroker;

		public GenericEngineeringLibraryFieldTypeDataBroker( MetaDataCache metaDataCache )
            : base( metaDataCache )
		{ } // gec

		protected override void ChangeDefaultValue( int id, object value )
		{
			MetaDataCache.FieldTypeRow row = FieldTypeRowFor( id );
            // Serialization uses the row's current data type, so a type change made afterwards
            // leaves the stored string in the old type's format.
            row.DefaultValue = Syrofen.Support.Library.TypeLibrary.SerializeToString( ( FieldDataType )row.FieldDataType, value );
		} // end ChangeDefaultValue

		protected override void ChangeFieldDataType( int id, FieldDataType type )
		{
            FieldTypeRowFor(id).FieldDataType = (int)type;
		} // end ChangeFieldDataType

		protected override void UpdateCollectionFieldTypeIntoBinary( int id )
		{
            throw new NotSupportedException();
		} // end UpdateCollectionFieldTypeIntoBinary
	} // end GenericEngineeringLibraryFieldTypeDataBroker
}
