/*
 * Supplies two engineering library versions of domain base classes: a unitized collection field
 * and an enumerated type member. When its field type is standard, the field shows text looked up
 * in the current text manager. The member builds GenericEngineeringLibraryFieldType children
 * through a field type data broker that it keeps. The member cannot add field types, so its
 * children come only from ids already stored: GetFieldTypeNamed turns a name into an id through
 * the member data broker, and NewFieldType wraps that id.
 */
using System;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.LibraryObjects
{
    //----------------------------------------------------------------------
    // class GenericEngineeringLibraryCollectionUnitizedField
    internal sealed class GenericEngineeringLibraryCollectionUnitizedField : CollectionUnitizedFieldBase
    {
        public GenericEngineeringLibraryCollectionUnitizedField( IFieldType fieldType,
                                                                 DataColumn dataColumn,
                                                                 DataView mainDataView,
                                                                 ICollectionFieldListManager collectionFieldListManager ) : base( null,
                                                                                                               fieldType,
                                                                                                               dataColumn,
                                                                                                               mainDataView,
                                                                                                               collectionFieldListManager )
        { } // gec

        public override string Label
        {
            get
            {
                // For standard field types the stored label is a key into TextManager.Current,
                // with no format arguments, so the text shown follows the current language. Other
                // labels are returned as stored. The setter writes the raw value, so a read can
                // differ from what was written.
                return ( FieldType.IsStandardType ) ? TextManager.Current[ base.Label, new string[0] ] : base.Label;
            }
            set
            {
                base.Label = value;
            }
        } // end Label
    } // end GenericEngineeringLibraryCollectionUnitizedField

    //----------------------------------------------------------------------
    // class GenericEngineeringLibraryEnumeratedTypeMember
    internal sealed class GenericEngineeringLibraryEnumeratedTypeMember : EnumeratedTypeMemberBase
    {
        /// <summary>
        /// Both Add methods refuse changes, so the stored metadata fixes the set of child field
        /// types.
        /// </summary>
        public override IFieldType AddFieldType( string name,
                                                 FieldDataType type )
        {
            throw new NotSupportedException();
        }

        public override IFieldType AddCollectionFieldType( string name,
                                                           bool serializeAsBinary )
        {
            throw new NotSupportedException();
        }

        public override IFieldType GetFieldTypeNamed( string name )
        {
            return NewFieldType( EnumeratedTypeMemberDataBroker.GetId( name ) );
        }

        public GenericEngineeringLibraryEnumeratedTypeMember( int id,
                                                              IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDataBroker,
                                                              IFieldType fieldType,
                                                              IFieldTypeDataBroker fieldTypeDataBroker )
            : base( id, enumeratedTypeMemberDataBroker, fieldType )
        {
            this.fieldTypeDataBroker = fieldTypeDataBroker;
        } // gec

        protected override IFieldType NewFieldType( int id )
        {
            // The new field type shares this member's field type data broker and names this member
            // as its enumerated parent. It also takes the collection parent of the field type that
            // owns this member.
            return new GenericEngineeringLibraryFieldType( id,
                                                           FieldTypeDataBroker,
                                                           this,
                                                           ParentFieldType.ParentCollectionFieldType );
        } // end NewFieldType

        private IFieldTypeDataBroker FieldTypeDataBroker
        {
            get
            {
                return fieldTypeDataBroker;
            }
        } // end FieldTypeDataBroker

        private IFieldTypeDataBroker fieldTypeDataBroker;
    } // end GenericEngineeringLibraryEnumeratedTypeMember
} // end Syrofen.Domain.LibraryObjects
