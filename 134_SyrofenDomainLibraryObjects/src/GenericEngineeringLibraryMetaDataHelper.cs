/*
 * Resolves engineering library fields from the schema version's MetaDataCache and treats the first
 * SupportElementType row as the element whose fields are supported. A name leads to a field type
 * row, the row to a cached IFieldType built by GetFieldTypeForID, and the field type to an IField
 * wrapper chosen by data type; every wrapper reads through the source data broker. Field types are
 * cached per id in a Hashtable created on first use, so each id yields one shared instance for the
 * helper's life. Fields themselves are new objects on each call.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.LibraryObjects
{
    public class GenericEngineeringLibraryMetaDataHelper
    {
        private MetaDataCache MetaDataCache
        {
            get
            {
                // Read through the version on every access, so the helper always uses whatever
                // cache the version currently holds.
                return _Version.MetaDataCache;
            }
        } // end MetaDataCache
        private IEngineeringLibraryDataBroker _SourceBroker;
        private IDictionary _EngineeringLibraryFieldTypes;
        private SchemaVersion _Version;

        private IDictionary EngineeringLibraryFieldTypes
        {
            get
            {
                if (_EngineeringLibraryFieldTypes == null)
                {
                    _EngineeringLibraryFieldTypes = new Hashtable();
                } // end if
                return _EngineeringLibraryFieldTypes;
            }
        } // end EngineeringLibraryFieldTypes



        public GenericEngineeringLibraryMetaDataHelper( SchemaVersion version, IEngineeringLibraryDataBroker dataBroker)
        {
            _SourceBroker = dataBroker;
            _Version = version;
        }

        public IField Field( string name )
        {
            // Looks the name up among the field types of the first support element type; the
            // composite find returns the link row, and its parent FieldTypeRow supplies the id.
            MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.SupportElementFieldType.FindBySupportElementTypeIDName(MetaDataCache.SupportElementType[0].SupportElementTypeID, name).FieldTypeRow;
            return GetEngineeringLibraryFieldFromFieldTypeRow( fieldTypeRow );
        } // end Field

        public FieldCollection SupportedFields()
        {
            MetaDataCache.SupportElementFieldTypeRow[] rows = MetaDataCache.SupportElementType[0].GetSupportElementFieldTypeRows();

            IField[] fields = new IField[ rows.Length ];
            int[] ids = new int[ rows.Length ];

            for( int i = 0; i < rows.Length; i++ )
            {
                MetaDataCache.FieldTypeRow fieldTypeRow = rows[i].FieldTypeRow;
                ids[i] = fieldTypeRow.FieldTypeID;
                fields[i] = GetEngineeringLibraryFieldFromFieldTypeRow(fieldTypeRow);
            } // next i

            // Orders fields by field type id instead of row order; for example, rows with ids 7, 3
            // and 5 give fields in the order 3, 5, 7.
            Array.Sort( ids, fields );

            return new FieldCollection( fields );
        } // end SupportedFields

        public IField NewEngineeringLibraryField(IFieldType fieldType)
        {
            // Real fields get the unitized wrapper, Collection and Enumerated fields their own
            // types, and every other data type the plain field.
            switch( fieldType.FieldDataType() )
            {
                case FieldDataType.Collection:
                    return new GenericEngineeringLibraryCollectionField( _SourceBroker, fieldType );
                case FieldDataType.Enumerated:
                    return new GenericEngineeringLibraryEnumeratedField( _SourceBroker, fieldType );
                case FieldDataType.Real:
                    return new GenericEngineeringLibraryUnitizedField( _SourceBroker, fieldType );
                default:
                    return new GenericEngineeringLibraryField( _SourceBroker, fieldType );
            } // end switch
        } // end NewEngineeringLibraryField

        public IDictionary GetNewValueDictionaryForField(string fieldName, int size)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.SupportElementFieldType.FindBySupportElementTypeIDName(MetaDataCache.SupportElementType[0].SupportElementTypeID, fieldName).FieldTypeRow;
            // Returns an empty dictionary typed for the field's data type, sized by the given
            // count.
            return TypeLibrary.NewTypedDictionaryFor((FieldDataType)fieldTypeRow.FieldDataType, size);
        } // end GetNewValueDictionaryForField

        protected IFieldType NewEngineeringLibraryFieldType(int fieldTypeId,
                                                        IEnumeratedTypeMember parentEnumeratedTypeMember,
                                                        IFieldType parentCollectionFieldType)
        {
            // Uses the source broker's field type data broker, not one from
            // NewFieldTypeDataBroker, so every cached type goes through the same broker.
            return new GenericEngineeringLibraryFieldType(fieldTypeId, _SourceBroker.FieldTypeDataBroker, parentEnumeratedTypeMember, parentCollectionFieldType);
        } // end NewEngineeringLibraryFieldType

        protected IFieldTypeDataBroker NewFieldTypeDataBroker()
        {
            return new GenericEngineeringLibraryFieldTypeDataBroker( MetaDataCache );
        } // end NewFieldTypeDataBroker

        public IFieldType GetFieldTypeForID(int fieldID)
        {
            // A Hashtable indexer returns null for a missing key, so this one check both tests
            // whether the id is cached and triggers construction.
            if (EngineeringLibraryFieldTypes[fieldID] == null)
            {
                IEnumeratedTypeMember parentEnumeratedTypeMember = null;
                MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID(fieldID);
                int enumeratedTypeMemberParentID = fieldTypeRow.EnumeratedTypeMemberParentID;
                int collectionFieldTypeID = fieldTypeRow.CollectionFieldTypeID;
                IFieldType collectionFieldType;
                IEnumeratedTypeMember[] enums;

                // Zero means there is no enumerated parent. Otherwise the owning enumerated field
                // type is resolved recursively, which also caches it, and its members are scanned
                // for the matching id; if none matches, the parent stays null.
                if (0 != enumeratedTypeMemberParentID)
                {
                    int enumerationFieldId = MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(enumeratedTypeMemberParentID).FieldTypeID;
                    IFieldType tempFieldType = GetFieldTypeForID(enumerationFieldId);

                    enums = tempFieldType.GetEnumeratedTypeMembers();
                    for (int i = 0; i < enums.Length; i++)
                    {
                        if (enums[i].Id == enumeratedTypeMemberParentID)
                        {
                            parentEnumeratedTypeMember = enums[i];
                            break;
                        } // end if
                    } // next i
                } // end if

                // Zero again means there is no collection parent; otherwise the parent is resolved
                // first. A type is cached only after its parents, so the recursion fills ancestors
                // before descendants.
                if (collectionFieldTypeID != 0)
                {
                    collectionFieldType = GetFieldTypeForID(collectionFieldTypeID);
                }
                else
                {
                    collectionFieldType = null;
                } // end if
                EngineeringLibraryFieldTypes[fieldID] = NewEngineeringLibraryFieldType(fieldID, parentEnumeratedTypeMember, collectionFieldType);
            } // end if
            return (IFieldType)EngineeringLibraryFieldTypes[fieldID];
        } // end GetFieldTypeForID

        public string GetFieldName(MetaDataCache.FieldTypeRow fieldTypeRow)
        {
            MetaDataCache.SupportElementFieldTypeRow[] rows = fieldTypeRow.GetSupportElementFieldTypeRows();

            if (rows.Length == 0)
            {
                return fieldTypeRow.GetCollectionFieldTypeRows()[0].Name;
            } // end if
            return rows[0].Name;
        } // end GetFieldName

        public IField GetEngineeringLibraryFieldFromFieldTypeRow(MetaDataCache.FieldTypeRow fieldTypeRow)
        {
            // Goes through the id cache, so fields built from the same row share one field type
            // instance.
            return NewEngineeringLibraryField( GetFieldTypeForID( fieldTypeRow.FieldTypeID ) );
        } // end GetEngineeringLibraryFieldFromFieldTypeRow

    } // end GenericEngineeringLibraryMetaDataHelper
} // end Namespace
