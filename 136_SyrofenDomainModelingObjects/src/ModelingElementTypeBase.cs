/*
 * Resolves the field types of one modeling element type by id or by name, and keeps each built
 * IFieldType in a hashtable keyed by id, so later lookups return the same instance. Name lookups,
 * existence checks and listings go through a field-type data broker. That broker is fetched on
 * first use from the type broker's connection and chosen by this object's ModelingElementType.
 * FieldTypeImpl builds a field type only after building the field whose enumerated member it hangs
 * under and its parent collection field. It then passes both to the abstract factory
 * NewModelingElementFieldType. GetSharedEnumMemberIDs turns member names of an enumerated field
 * type into member ids.
 */
#region Using directives

using System;
using System.Collections;
using System.Diagnostics;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class ModelingElementTypeBase : ElementTypeUpdatableBase, IModelingElementType
    {
        /// <summary>
        /// Subclasses build the concrete field type here; FieldTypeImpl passes a null member when
        /// the field hangs under no enumerated member, and a null collection when the parent
        /// collection id is 0.
        /// </summary>
        protected abstract IFieldType NewModelingElementFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember , IFieldType parentCollectionFieldType);

        /// <summary>
        /// Cache of built field types keyed by field type id, created on first access through
        /// ModelingElementFieldTypes.
        /// </summary>
        IDictionary modelingElementFieldTypes;

        IDomainDataSetType domainDataSetType;
        public IDomainDataSetType DomainDataSetType
        {
            get { return domainDataSetType; }
        }

        /// <summary>
        /// The result is cached, so repeated calls with the same id return the same instance.
        /// </summary>
        public virtual IFieldType FieldType(int fieldTypeId)
        {
            return FieldTypeImpl(fieldTypeId);
        }

        public virtual IFieldType FieldType(string name)
        {
            // The name is resolved to an id within this type's Id and ModelingElementType, and the
            // id then goes through the cache.
            return FieldType(ModelingElementFieldTypeDataBroker.GetId(name, Id, ModelingElementType));
        }

        public virtual bool FieldTypeExists(string name)
        {
            return ModelingElementFieldTypeDataBroker.Exists(name, ModelingElementType, Id);
        }

        public virtual FieldTypeCollection FieldTypes()
        {
            // The id list is read from the broker on each call, while each field type in it comes
            // from the cache.
            HmIDCollection fieldTypeIDs = ModelingElementFieldTypeDataBroker.FieldTypeIDs(ModelingElementType, Id);

            FieldTypeCollection collection = new FieldTypeCollection( fieldTypeIDs.Count );
            for( int fieldTypeRow = 0; fieldTypeRow < fieldTypeIDs.Count; fieldTypeRow++ )
            {
                collection.Add(FieldType(fieldTypeIDs[fieldTypeRow]));
            }
            return collection;
        }

        ModelingElementType modelingElementType;

        /// <summary>
        /// The base keeps id and type broker; the data set type and modeling element type are kept
        /// here for result-record and field-type lookups.
        /// </summary>
        public ModelingElementTypeBase(int id, ITypeDataBroker dataBroker, IDomainDataSetType domainDataSetType, ModelingElementType modelingElementType) : base(id, dataBroker)
        {
            this.domainDataSetType = domainDataSetType;
            this.modelingElementType = modelingElementType;
        }

        protected virtual IDataConnection DataConnection
        {
            [DebuggerHidden]
            get { return ModelingElementFieldTypeDataBroker.Connection; }
        }


        IModelingElementFieldTypeDataBroker modelingElementFieldTypeDataBroker;
        protected IModelingElementFieldTypeDataBroker ModelingElementFieldTypeDataBroker
        {
            get
            {
                // The broker is created once and reused; TypeDataBroker's connection must be
                // usable on first access.
                if (modelingElementFieldTypeDataBroker == null)
                {
                    modelingElementFieldTypeDataBroker = TypeDataBroker.Connection.ModelingElementFieldTypeDataBroker(ModelingElementType);
                }
                return modelingElementFieldTypeDataBroker;
            }
        }

        protected ModelingElementType ModelingElementType
        {
            get { return modelingElementType; }
        }

        protected HmIDCollection GetSharedEnumMemberIDs(int enumFieldTypeID , string[] sharedEnumMemberNames)
        {
            // Capacity is the number of names, which is also the count the result must reach at
            // 108.
            HmIDCollection sharedEnumMemberIDs = new HmIDCollection(sharedEnumMemberNames.Length);

            //The check for 0 was put in this circumstance since the DWF file does
            // not support fields that are enumerations and not point to any enumerated
            // field types or members. If this is not included then an exception is thrown
            if ( enumFieldTypeID != 0 )
            {
                // Each member is compared with every name by exact, case-sensitive string
                // equality. Ids are added in member order, not name order: names {"B","A"} over
                // members A(5), B(7) give {5,7}.
                IEnumeratedTypeMember[] members = FieldType(enumFieldTypeID).GetEnumeratedTypeMembers();
                for ( int sharedTypeMemberRow = 0; sharedTypeMemberRow < members.Length; sharedTypeMemberRow++ )
                {
                    for ( int sharedEnumMemberRow = 0; sharedEnumMemberRow < sharedEnumMemberNames.Length; sharedEnumMemberRow++ )
                    {
                        if ( members[sharedTypeMemberRow].Name == sharedEnumMemberNames[sharedEnumMemberRow] )
                        {
                            sharedEnumMemberIDs.Add(members[sharedTypeMemberRow].Id);
                        }
                    }
                }
            }

            // With 3 names and only 2 matches this throws. With enumFieldTypeID 0, nothing is
            // added, so any non-empty name list throws, and an empty list returns an empty
            // collection.
            if ( sharedEnumMemberIDs.Count != sharedEnumMemberNames.Length )
            {
                throw new IndexOutOfRangeException();
            }
            return sharedEnumMemberIDs;
        }

        /// <summary>
        ///  The following tree traversal defintion terminology was taken from
        ///  COMPUTER ALGORITHMS: INTRODUCTION TO DESIGN AND ANALYSIS
        ///  Second Edition by SARA BASSE
        ///  Addison-Wesley Publishing Company
        ///  Isbn 0,-201-50441-3
        ///  
        ///  Inorder traversal :
        ///  
        ///  o  Traverse the left subtree .
        ///  o  Visit the root of the tree .
        ///  o  Traverse the right subtree .
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private IFieldType FieldTypeImpl(int id)
        {
            // Hashtable's indexer returns null for a missing key, so null means not yet built.
            // Parents go through this same method, so a parent shared by many fields is built
            // once.
            if (ModelingElementFieldTypes[ id ] == null)
            {
                IEnumeratedTypeMember enumeratedTypeMember = null;

                // First, traverse the left subtree to ensure the field(s)
                // this field is dependent upon have been instantiated
                int enumTypeMemberParentId =
                    ModelingElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(id);

                // A parent collection id of 0 means the field is not nested in a collection.
                int collectionFieldTypeParentId = ModelingElementFieldTypeDataBroker.GetCollectionFieldTypeParentID(id);

                if ( 0 != enumTypeMemberParentId)
                {
                    // The member's owning field type is found through the enumerated-member broker
                    // and built first, so its members exist before the search below.
                    int enumTypeAssociatedFieldTypeId =
                            ModelingElementFieldTypeDataBroker.Connection.ModelingElementEnumeratedTypeMemberDataBroker(ModelingElementType).GetFieldTypeID(enumTypeMemberParentId);


                    // Next, get the enum type member instance
                    IFieldType parentField = FieldTypeImpl(enumTypeAssociatedFieldTypeId);

                    IEnumeratedTypeMember[] members = parentField.GetEnumeratedTypeMembers();
                    // Linear search by member Id; if no member matches, enumeratedTypeMember stays
                    // null and is passed on as null.
                    for (int memberRow = 0; memberRow < members.Length; memberRow++ )
                    {
                        if (members[memberRow].Id == enumTypeMemberParentId)
                        {
                            enumeratedTypeMember = members[memberRow];
                            break;
                        }
                    }
                }

                // Visit the root node - the current field

                ModelingElementFieldTypes[id] = NewModelingElementFieldType(id, enumeratedTypeMember ,
                    collectionFieldTypeParentId == 0 ? null : FieldTypeImpl(collectionFieldTypeParentId));         
            }
            // The dictionary stores objects, so the cached entry is cast back.
            return (IFieldType)ModelingElementFieldTypes[id];
        }

        /// <summary>
        /// Created on first use so that types never asked for a field allocate no table.
        /// </summary>
        private IDictionary ModelingElementFieldTypes
        {
            get
            {
                if ( modelingElementFieldTypes == null )
                {
                    modelingElementFieldTypes = new Hashtable();
                }
                return modelingElementFieldTypes;
            }
        }
    }

}
