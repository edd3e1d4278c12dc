using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{

    /// <summary>
    /// Describes a structure of a type of <see cref="IDomainDataSet"/> which will serve as the <see cref="IDomainAlternative">
    /// Alternative</see> type (e.g. <see cref="ISewerNetworkModelAlternative">Wastewater Model Alternative</see>) for a given 
    /// <see cref="IDomainDataSetType"/> (e.g. <see cref="ISewerNetworkModelAlternativeType">Wastewater Model 
    /// Alternative Type</see>).
    /// </summary>
    public abstract class AlternativeTypeBase : ModelingElementTypeBase, IAlternativeType, IAlternativeTypeUI
    {
        /// <summary>
        /// Factory for the field type objects this class caches; FieldTypeImpl calls it once per id
        /// until the cache is cleared, passing null for any parent that is absent.
        /// </summary>
        protected abstract IDomainElementFieldType NewDomainElementFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent);
        /// <summary>
        /// Factory for system record field types; unlike domain element field types, these are
        /// never cached, so each lookup builds a new object.
        /// </summary>
        protected abstract ISystemRecordFieldType NewSystemRecordFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent);

        /// <summary>
        /// Creates and adds a new <see cref="IDomainElementFieldType"/> to this Alternative Type.
        /// </summary>
        /// <param name="name">A new Field Type will be assign this name.</param>
        /// <param name="type">The <see cref="FieldDataType">data type</see> to assign to the new Field Type.</param>
        /// <returns>The created IDomainElementFieldType.</returns>
        public virtual IDomainElementFieldType AddFieldType(string name, FieldDataType type)
        {
            // A field type of 0 with an empty member list means the new field type is not built on
            // an enumerated type.
            return AddFieldType(name, type, 0, new string[0]);
        }

        /// <summary>
        /// Creates a new <see cref="IDomainElementFieldType"/> with the name, type, serializeAsBinary, enumFieldType, and sharedEnumMembers
        /// contained in the arguments provided paramters and adds them to the this Alternative Type.
        /// </summary>
        /// <param name="name">A new Field Type will be assign this name.</param>
        /// <param name="serializeAsBinary">Serialize the created collection field as binary</param>
        /// <returns>The created IDomainElementFieldType.</returns>
        public IDomainElementFieldType AddCollectionFieldType(string name, bool serializeAsBinary)
        {
            // Goes through the full overload so that collection field types pass the same name
            // check as other field types.
            return this.AddFieldType(name, FieldDataType.Collection, 0, new string[0], serializeAsBinary);
        }

        /// <summary>
        /// Creates a new <see cref="IDomainElementFieldType"/> with the name, type, enumFieldType, and sharedEnumMembers contained 
        /// in the arguments provided paramters and adds them to the this Alternative Type.
        /// </summary>
        /// <param name="name">A new Field Type will be assign this name.</param>
        /// <param name="type">The <see cref="FieldDataType">data type</see> to assign to the new Field Type.</param>
        /// <returns>The created IDomainElementFieldType.</returns>
        public IDomainElementFieldType AddFieldType(string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers)
        {
            return AddFieldType(name, type, enumFieldTypeID, sharedEnumMembers, false);
        }

        /// <summary>
        /// Creates and adds a new <see cref="IDomainElementFieldType"/> to the Alternative Type.
        /// </summary>
        /// <param name="name">A new Field Type will be assign this name.</param>
        /// <param name="type">The <see cref="FieldDataType">data type</see> to assign to the new Field Type.</param>
        /// <param name="enumFieldTypeID">The id of the enumerated type that this attribute type is built on top of.  
        /// Use 0 if the attribute is not built on an enumerated type.  If this parameter is not 0, the 
        /// created AttributeType must be of <see cref="FieldDataType">data type</see> <see cref="FieldDataType.Text"/>.</param>
        /// <param name="sharedEnumMembers">Optional, pass null if not applicable.  A string array containing names of enum members 
        /// that this attribute type will share with the base enumerated type.  The supported enum members 
        /// must contain every member name passed here.</param>
        /// <param name="serializeAsBinary">Should the attribute be serialized as binary information?</param>
        /// <returns>The created IDomainElementFieldType.</returns>
        public IDomainElementFieldType AddFieldType(string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers, bool serializeAsBinary)
        {
            //It is assumed that the method calling this (AddEditAttribute) has already verified that
            //the enum type and the enum members exist.  If it has not, odd errors
            //may arise in the model time when the FieldType.cs is attempting to
            //get the enumerated type or enumerated type member.
            if (!DomainElementFieldTypeDataBroker.IsValidName(name))
            {
                throw new ArgumentException(TextManager.Current["ex_InvalidDomainElementFieldTypeName", name]);
            }

            // The broker adds the row and returns its new id, and the object is then built and
            // cached through the id lookup, so the caller gets the same cached instance as later
            // lookups.
            return
                FieldType(
                    DomainElementFieldTypeDataBroker.Add(name, Id, type, serializeAsBinary, GetSharedEnumMemberIDs(enumFieldTypeID, sharedEnumMembers)));
        }

        /// <summary>
        /// Gets the AttributeType for the given name.
        /// </summary>
        /// <param name="name">The name of the Field Type to get.</param>
        /// <returns>The AttributeType for the given name.</returns>
        public IDomainElementFieldType FieldType(string name)
        {
            // The broker returns 0 when no field type of this name belongs to this alternative
            // type, and 0 is never treated as a real id here.
            int fieldTypeID = DomainElementFieldTypeDataBroker.GetId(name, Id);
            if (fieldTypeID == 0)
            {
                // A missing name gives null here rather than an exception, unlike the system
                // record lookup by name.
                return null;
            }
            return FieldType(fieldTypeID);
        }

        public override bool FieldTypeExists(string name)
        {
            return DomainElementFieldTypeDataBroker.GetId(name, Id) != 0;
        }

        /// <summary>
        /// Gets the <see cref="AttributeType"/> for the given ID.
        /// </summary>
        /// <param name="attributeTypeId">The id of the IDomainElementFieldType to get.</param>
        /// <returns>The IDomainElementFieldType for the given ID.</returns>
        public IDomainElementFieldType FieldType(int attributeTypeId)
        {
            // Repeated calls with the same id return the same cached instance until the schema
            // edit event clears the cache.
            return FieldTypeImpl(attributeTypeId);
        }

        /// <summary>
        /// Gets the Domain Element Type IDs of all the Domain Element Types supporting this Alternative Type.
        /// </summary>
        /// <returns>The Domain Element Type IDs of the Domain Element Types supporting this Alternative Type.</returns>
        public virtual HmIDCollection SupportedDomainElementTypeIDs()
        {
            return AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(Id);
        }

        /// <summary>
        /// Gets all of the IDomainElementFieldTypes for this Alternative Type.
        /// </summary>
        /// <returns>All of the IDomainElementFieldTypes for this Alternative Type</returns>
        public override FieldTypeCollection FieldTypes()
        {
            // Lists every domain element field type of this alternative type, whatever domain
            // element type it belongs to.
            HmIDCollection fieldTypeIDs = DomainElementFieldTypeDataBroker.FieldTypeIDs(Id);

            FieldTypeCollection fieldTypes = new FieldTypeCollection();
            foreach (int fieldTypeID in fieldTypeIDs)
            {
                fieldTypes.Add(FieldType(fieldTypeID));
            }

            return fieldTypes;
        }

        /// <summary>
        /// Returns the collection of <see cref="IDomainElementFieldType">IDomainElementFieldTypes</see> for this 
        /// Alternative supported by the Domain Element Type given, including inherited Domain Element Types.
        /// </summary>
        /// <param name="domainElementTypeID">The id of the Domain Element Type supported by this Alternative for which 
        /// to retrieve the Field Types.</param>
        /// <returns>The collection of <see cref="IDomainElementFieldType">IDomainElementFieldTypes</see> for this Alternative 
        /// supported by the Domain Element given, including inherited Domain Element Types.</returns>
        public virtual FieldTypeCollection FieldTypes(int domainElementTypeID)
        {
            return FieldTypes(domainElementTypeID, false);
        }

        /// <summary>
        /// Returns the collection of <see cref="IDomainElementFieldType">IDomainElementFieldTypes</see> for this 
        /// Alternative supported by the Domain Element Type given, including inherited Domain Element Types.
        /// </summary>
        /// <param name="domainElementTypeID">The id of the Domain Element Type supported by this Alternative for which 
        /// to retrieve the Field Types.</param>
        /// <param name="excludeInherited">Whether to exclude inherited Field Types from the results.</param>
        /// <returns>The collection of <see cref="IDomainElementFieldType">IDomainElementFieldTypes</see> for this Alternative 
        /// supported by the Domain Element given, including inherited Domain Element Types.</returns>
        public virtual FieldTypeCollection FieldTypes(int domainElementTypeID, bool excludeInherited)
        {
            HmIDCollection fieldTypeIDs = new HmIDCollection();
            fieldTypeIDs.AddRange(DomainElementFieldTypeDataBroker.FieldTypeIDs(Id, domainElementTypeID));
            // The cast assumes every domain element type of this data set type is a tree element
            // type; if it is not, an InvalidCastException is thrown.
            int parentDomainElementTypeID = DomainDataSetType.DomainElementType(domainElementTypeID).ParentID;

            // A ParentID of 0 marks the root of the type tree, so a root type or
            // excludeInherited=true gives only the type's own field types.
            if (!excludeInherited && parentDomainElementTypeID != 0)
            {
                // Walks up one level per pass until a type with ParentID 0 is reached, adding each
                // ancestor's field types after its child's. For example, with C under B under A,
                // the order is C's ids, then B's, then A's.
                do
                {
                    fieldTypeIDs.AddRange(DomainElementFieldTypeDataBroker.FieldTypeIDs(Id, parentDomainElementTypeID));
                    parentDomainElementTypeID = DomainDataSetType.DomainElementType(parentDomainElementTypeID).ParentID;
                } while (parentDomainElementTypeID != 0);
            }

            // The collection is sized from the full gathered id list, inherited ids included.
            FieldTypeCollection fieldTypes = new FieldTypeCollection(fieldTypeIDs.Count);
            foreach (int fieldTypeID in fieldTypeIDs)
            {
                fieldTypes.Add(FieldType(fieldTypeID));
            }

            return fieldTypes;
        }

        /// <summary>
        /// Deletes the <see cref="IDomainElementFieldType"/> with the given id.
        /// </summary>
        /// <param name="domainElementFieldTypeID">The IDomainElementFieldType to delete.</param>
        public virtual void DeleteFieldType(int domainElementFieldTypeID)
        {
            // Checks that the id belongs to this alternative type, so that a field type of another
            // alternative type cannot be deleted through this one.
            if (!DomainElementFieldTypeDataBroker.Exists(domainElementFieldTypeID, Id))
            {
                throw new ArgumentException(TextManager.Current["ex_AttributeNotPartOfAlternative",
                    domainElementFieldTypeID.ToString(CultureInfo.InvariantCulture)]);
            }

            // The cached instance for this id is not removed here; only the schema edit event
            // clears the cache.
            DomainElementFieldTypeDataBroker.Delete(domainElementFieldTypeID);
        }

        /// <summary>
        /// Creates and adds a new <see cref="ISystemRecordFieldType"/> to the Alternative Type.
        /// </summary>
        /// <param name="name">A new Field Type will be assign this name.</param>
        /// <param name="type">The <see cref="FieldDataType">data type</see> to assign to the new Field Type.</param>
        /// <returns>The created IDomainElementFieldType.</returns>
        public ISystemRecordFieldType AddSystemRecordFieldType(string name, FieldDataType type)
        {
            // The name is checked with the system record broker, but the error uses the same
            // message text as domain element field types.
            if (!SystemRecordFieldTypeDataBroker.IsValidName(name))
            {
                throw new ArgumentException(TextManager.Current["ex_InvalidDomainElementFieldTypeName", name]);
            }

            // The last argument is serializeAsBinary; plain system record field types are always
            // added as non-binary.
            int id = SystemRecordFieldTypeDataBroker.Add(name, Id, type, false);
            return SystemRecordFieldTypeImpl(id);
        }

        /// <summary>
        /// Returns whether an IDomainElementFieldType with the given name exists for this Alternative.
        /// </summary>
        /// <param name="name">The name of the IDomainElementFieldType for which to verify the existence.</param>
        /// <returns><c>true</c> if an IDomainElementFieldType with the specified name exists; <c>false</c> otherwise.</returns>
        public bool SystemRecordFieldTypeExists(string name)
        {
            return SystemRecordFieldTypeDataBroker.Exists(name, Id);
        }

        /// <overloads>
        /// Creates and adds a new <see cref="ISystemRecordFieldType"/> to the Alternative Type.
        /// </overloads>
        /// <summary>
        /// Creates a new <see cref="ISystemRecordFieldType"/> with the name, type, serializeAsBinary, enumFieldType, and sharedEnumMembers
        /// contained in the arguments provided paramters and adds them to the this Alternative Type.
        /// </summary>
        /// <param name="name">A new Field Type will be assign this name.</param>
        /// <param name="serializeAsBinary">Serialize the created collection field as binary</param>
        /// <returns>The created IDomainElementFieldType.</returns>
        public ISystemRecordFieldType AddSystemRecordCollectionFieldType(string name, bool serializeAsBinary)
        {
            // Unlike AddSystemRecordFieldType, this path does not check that the name is valid
            // before adding.
            return SystemRecordFieldTypeImpl(SystemRecordFieldTypeDataBroker.Add(name, Id, FieldDataType.Collection, serializeAsBinary));
        }

        /// <overloads>
        /// Gets the <see cref="ISystemRecordFieldType"/> for a given name or ID.
        /// </overloads>
        /// <summary>
        /// Gets the <see cref="ISystemRecordFieldType"/> for the given ID.
        /// </summary>
        /// <param name="fieldTypeId">The unique ID for the desired IDomainElementFieldType.</param>
        /// <returns>The IDomainElementFieldType for the given ID.</returns>
        public ISystemRecordFieldType SystemRecordFieldType(int fieldTypeId)
        {
            return SystemRecordFieldTypeImpl(fieldTypeId);
        }

        /// <summary>
        /// Gets the IDomainElementFieldType for the given name.
        /// </summary>
        /// <param name="name">The name of the Field Type to get.</param>
        /// <returns>The IDomainElementFieldType for the given name.</returns>
        public ISystemRecordFieldType SystemRecordFieldType(string name)
        {
            // When the name is not found, the id 0 is passed on unchecked to the id lookup.
            return SystemRecordFieldType(SystemRecordFieldTypeDataBroker.GetId(name, Id));
        }

        /// <summary>
        /// Gets all of the ISystemRecordFieldTypes for this Alternative Type.
        /// </summary>
        /// <returns>All of the ISystemRecordFieldTypes for this Alternative Type</returns>
        public FieldTypeCollection SystemRecordFieldTypes()
        {
            HmIDCollection attributeTypeIDs = SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(Id);

            FieldTypeCollection attributeTypes = new FieldTypeCollection(attributeTypeIDs.Count);

            // The result keeps the order of the ids that the broker returns.
            for (int i = 0; i < attributeTypeIDs.Count; i++)
            {
                attributeTypes.Add(SystemRecordFieldTypeImpl(attributeTypeIDs[i]));
            }

            return attributeTypes;
        }

        /// <summary>
        /// Deletes the <see cref="ISystemRecordFieldType"/> with the given id.
        /// </summary>
        /// <param name="systemRecordFieldTypeID">The ISystemRecordFieldType to delete.</param>
        public void DeleteSystemRecordFieldType(int systemRecordFieldTypeID)
        {
            if (!SystemRecordFieldTypeDataBroker.Exists(systemRecordFieldTypeID, Id))
            {
                throw new ArgumentException(TextManager.Current["ex_AttributeNotPartOfAlternative", systemRecordFieldTypeID.ToString(CultureInfo.InvariantCulture)]);
            }

            SystemRecordFieldTypeDataBroker.Delete(systemRecordFieldTypeID);
        }

        public void DropObsoleteObjects()
        {
            AlternativeTypeDataBroker.DropObsoleteObjects(Id);
        }

        public bool GetHideInUI()
        {
            return AlternativeTypeDataBroker.GetHideInUI(Id);
        }

        public void SetHideInUI(bool value)
        {
            AlternativeTypeDataBroker.SetHideInUI(Id, value);
        }

        public int OrderIndex
        {
            get { return AlternativeTypeDataBroker.GetOrderIndex(Id); }
            set { AlternativeTypeDataBroker.SetOrderIndex(Id, value); }
        }

        #region implementation details

        /// <summary>
        /// Subscribing through the data source ties the cache to schema edits, so objects built
        /// before an edit are not handed out after it. If the data source is not a DataSourceBase,
        /// the cache is never cleared this way.
        /// </summary>
        public AlternativeTypeBase(int id, IAlternativeTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType)
            : base(id, dataBroker, domainDataSetType, ModelingElementType.Alternative)
        {
            var dataSource = domainDataSetType.DataSource as DataSourceBase;

            if (dataSource != null)
                dataSource.SchemaEditChanged += (sender, e) => ClearDomainElementFieldTypeCache();
        }

        protected virtual IAlternativeTypeDataBroker AlternativeTypeDataBroker
        {
            [DebuggerStepThrough]
            get { return (IAlternativeTypeDataBroker)TypeDataBroker; }
        }

        protected virtual IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker
        {
            [DebuggerStepThrough]
            get { return TypeDataBroker.Connection.DomainElementFieldTypeDataBroker; }
        }

        protected virtual ISystemRecordFieldTypeDataBroker SystemRecordFieldTypeDataBroker
        {
            [DebuggerStepThrough]
            get { return TypeDataBroker.Connection.SystemRecordFieldTypeDataBroker; }
        }

        /// <summary>
        /// Cache of domain element field types by id; it is created when first used and cleared
        /// when the schema is edited.
        /// </summary>
        private IDictionary<int, IDomainElementFieldType> domainElementFieldTypes;
        private IDictionary<int, IDomainElementFieldType> DomainElementFieldTypes
        {
            get
            {
                if (domainElementFieldTypes == null)
                {
                    domainElementFieldTypes = new Dictionary<int, IDomainElementFieldType>();
                }
                return domainElementFieldTypes;
            }
        }

        /// <summary>
        /// Base class requests for a new field type produce domain element field types.
        /// </summary>
        protected override IFieldType NewModelingElementFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
        {
            return NewDomainElementFieldType(fieldTypeId, parentEnumeratedTypeMember, parentCollectionFieldType);
        }

        private IDomainElementFieldType FieldTypeImpl(int id)
        {
            IDomainElementFieldType fieldType;
            // The object is stored only after its parents are resolved, and the recursive calls
            // fill the cache for those parents first.
            if (!DomainElementFieldTypes.TryGetValue(id, out fieldType))
            {
                IEnumeratedTypeMember parentEnumeratedTypeMember = null;
                int parentEnumeratedTypeMemberId = DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(id);
                int parentCollectionFieldTypeId = DomainElementFieldTypeDataBroker.GetCollectionFieldTypeParentID(id);
                if (parentEnumeratedTypeMemberId != 0)
                {
                    // Gets the id of the field type that owns the parent enumerated member, so the
                    // member can be taken from that field type.
                    var parentEnumeratedType = DomainElementFieldTypeDataBroker.Connection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(parentEnumeratedTypeMemberId);
                    var parentEnumeratedTypeFieldType = FieldTypeImpl(parentEnumeratedType);
                    // If the field type exposes the internal interface, the member is fetched by
                    // id directly; otherwise the public member array is scanned.
                    var parentEnumeratedTypeFieldTypeInternal = parentEnumeratedTypeFieldType as IFieldTypeInternal;
                    if (parentEnumeratedTypeFieldTypeInternal != null)
                    {
                        parentEnumeratedTypeMember = parentEnumeratedTypeFieldTypeInternal.GetEnumeratedTypeMember(parentEnumeratedTypeMemberId);
                    }
                    else
                    {
                        var enumeratedTypeMembers = parentEnumeratedTypeFieldType.GetEnumeratedTypeMembers();
                        for (int i = 0; i < enumeratedTypeMembers.Length; i++)
                        {
                            if (enumeratedTypeMembers[i].Id == parentEnumeratedTypeMemberId)
                            {
                                parentEnumeratedTypeMember = enumeratedTypeMembers[i];
                                break;
                            }
                        }
                    }
                    // A member id that is not found in its owning field type's members is treated
                    // as a broken reference and fails here.
                    if (parentEnumeratedTypeMember == null)
                    {
                        throw new NullReferenceException();
                    }
                }
                // A parent collection id of 0 means the field type is not nested in a collection
                // field type.
                fieldType = NewDomainElementFieldType(id, parentEnumeratedTypeMember, (parentCollectionFieldTypeId == 0) ? null : FieldTypeImpl(parentCollectionFieldTypeId));
                // Add, not an indexer set, so an id cached twice through recursion would throw
                // instead of being silently overwritten.
                DomainElementFieldTypes.Add(id, fieldType);
            }

            return fieldType;
        }

        /// <summary>
        /// Same parent resolution as FieldTypeImpl, but with no cache, so each call rebuilds the
        /// parent chain.
        /// </summary>
        private ISystemRecordFieldType SystemRecordFieldTypeImpl(int id)
        {
            IEnumeratedTypeMember parentEnumeratedTypeMember = null;
            int parentEnumeratedTypeMemberId = SystemRecordFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(id);
            int parentCollectionFieldTypeId = SystemRecordFieldTypeDataBroker.GetCollectionFieldTypeParentID(id);
            if (parentEnumeratedTypeMemberId != 0)
            {
                var parentEnumeratedType = SystemRecordFieldTypeDataBroker.Connection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(parentEnumeratedTypeMemberId);
                var parentEnumeratedTypeFieldType = SystemRecordFieldTypeImpl(parentEnumeratedType);
                var parentEnumeratedTypeFieldTypeInternal = parentEnumeratedTypeFieldType as IFieldTypeInternal;
                if (parentEnumeratedTypeFieldTypeInternal != null)
                {
                    parentEnumeratedTypeMember = parentEnumeratedTypeFieldTypeInternal.GetEnumeratedTypeMember(parentEnumeratedTypeMemberId);
                }
                else
                {
                    var enumeratedTypeMembers = parentEnumeratedTypeFieldType.GetEnumeratedTypeMembers();
                    for (int i = 0; i < enumeratedTypeMembers.Length; i++)
                    {
                        if (enumeratedTypeMembers[i].Id == parentEnumeratedTypeMemberId)
                        {
                            parentEnumeratedTypeMember = enumeratedTypeMembers[i];
                            break;
                        }
                    }
                }
                if (parentEnumeratedTypeMember == null)
                {
                    throw new NullReferenceException();
                }
            }
            return NewSystemRecordFieldType(id, parentEnumeratedTypeMember, (parentCollectionFieldTypeId == 0) ? null : SystemRecordFieldTypeImpl(parentCollectionFieldTypeId));
        }

        private void ClearDomainElementFieldTypeCache()
        {
            // A null cache means nothing was looked up yet, so there is nothing to clear.
            if (domainElementFieldTypes != null)
                domainElementFieldTypes.Clear();
        }

        #endregion

    }

}
