/*
 * An abstract field type that reads and writes each of its settings through a broker cast to
 * IFieldTypeDataBroker, keyed by its own Id. Subclasses supply the domain data set type, the
 * enumerated member broker and the factories for field types, collection children and enumerated
 * members. Collection children are built once per ID and kept in a per-instance hashtable, and
 * their enumerated and collection parents are resolved recursively through the same cache.
 * Enumerated members, shared members and shared member field types are built anew on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// The debugger shows this object by its Name value, without quotes.
    /// </summary>
    [DebuggerDisplay("{Name,nq}")]
    public abstract class FieldTypeBase : ElementTypeBase, IFieldType, IFieldTypeUI, IFieldTypeEx, IFieldTypeInternal
    {
        #region Methods

        protected abstract IFieldType NewFieldType(int fieldTypeId);
        protected abstract IFieldType NewCollectionFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent);
        protected abstract IEnumeratedTypeMember NewEnumeratedTypeMember(int id, IFieldType parentFieldType);
        protected abstract int NewFieldTypeForCollection(string name, FieldDataType type, int id);

        #endregion

        #region Properties

        public virtual string Category
        {
            get { return FieldTypeDataBroker.GetCategory(Id); }
            set { FieldTypeDataBroker.SetCategory(Id, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both parents are kept exactly as given and returned by the parent properties. They are
        /// not checked against the parent IDs stored in the broker.
        /// </summary>
        public FieldTypeBase(int id, IFieldTypeDataBroker dataBroker, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
            : base(id, dataBroker)
        {
            this.parentEnumeratedTypeMember = parentEnumeratedTypeMember;
            this.parentCollectionFieldType = parentCollectionFieldType;
        }

        #endregion

        #region Members

        /// <summary>
        /// May be null
        /// </summary>
        private IEnumeratedTypeMember parentEnumeratedTypeMember;

        #endregion

        #region IFieldType Members

        /// <summary>
        /// Each setting is a pair of method overloads: the overload with no argument reads from the
        /// broker, and the one with an argument writes to it.
        /// </summary>
        public virtual FieldDataType FieldDataType()
        {
            return FieldTypeDataBroker.GetFieldDataType(Id);
        }

        public virtual void FieldDataType(FieldDataType type)
        {
            FieldTypeDataBroker.SetFieldDataType(Id, type);
        }

        /// <summary>
        /// Maps the stored data type to a CLR type. Integer, enumerated and referenced map to int. A
        /// long binary field stores a type name, and Type.GetType is called with throwOnError true
        /// and case-sensitive matching, so a name that cannot be resolved throws. With no stored
        /// name it returns null. Any data type not listed throws.
        /// </summary>
        public virtual Type Type()
        {
            FieldDataType fieldDataType = FieldTypeDataBroker.GetFieldDataType(Id);
            switch (fieldDataType)
            {
                case Syrofen.Support.Support.FieldDataType.Integer:
                case Syrofen.Support.Support.FieldDataType.Enumerated:
                case Syrofen.Support.Support.FieldDataType.Referenced:
                    return typeof(int);
                case Syrofen.Support.Support.FieldDataType.Real:
                    return typeof(double);
                case Syrofen.Support.Support.FieldDataType.Boolean:
                    return typeof(bool);
                case Syrofen.Support.Support.FieldDataType.DateTime:
                    return typeof(DateTime);
                case Syrofen.Support.Support.FieldDataType.Text:
                case Syrofen.Support.Support.FieldDataType.LongText:
                    return typeof(string);
                case Syrofen.Support.Support.FieldDataType.LongBinary:
                    string typeName = FieldTypeDataBroker.GetType(Id);
                    if (!(String.IsNullOrEmpty(typeName)))
                    {
                        return System.Type.GetType(typeName, true, false);
                    }
                    return null;
                // A collection field maps to the list manager interface, not to a concrete
                // collection type.
                case Syrofen.Support.Support.FieldDataType.Collection:
                    return typeof(ICollectionFieldListManager);
                default:
                    throw new Exception(TextManager.Current["ex_UnsupportedFieldDataType"]);
            }
        }

        /// <summary>
        /// Only long binary fields may store a CLR type, so any other data type throws
        /// NotSupportedException before the broker is called. The value stored is the
        /// assembly-qualified name, which Type() later resolves. A null type fails when its
        /// AssemblyQualifiedName is read.
        /// </summary>
        public virtual void Type(Type type)
        {
            if (FieldDataType() != Syrofen.Support.Support.FieldDataType.LongBinary)
            {
                throw new NotSupportedException(TextManager.Current["ex_CantSetSystemTypeForNonLongBinaryAttribute"]);
            }

            FieldTypeDataBroker.SetType(Id, type.AssemblyQualifiedName);
        }

        public virtual UnitConversionManager.UnitIndex StorageUnit()
        {
            return FieldTypeDataBroker.GetStorageUnit(Id);
        }

        public virtual void StorageUnit(UnitConversionManager.UnitIndex unit)
        {
            FieldTypeDataBroker.SetStorageUnit(Id, unit);
        }

        public virtual int TextLength()
        {
            return FieldTypeDataBroker.GetTextLength(Id);
        }

        public virtual void TextLength(int length)
        {
            FieldTypeDataBroker.SetTextLength(Id, length);
        }

        /// <summary>
        /// Maps the element type to a reference kind and stores it together with elementType.Id and
        /// the connection's active data set type ID. Support, domain and alternative interfaces are
        /// checked in that order, so a type that implements several of them takes the first match.
        /// Of the standard modeling kinds, only SelectionSet and Scenario are mapped; any other
        /// type keeps the kind None.
        /// </summary>
        public virtual void SetReferenceElementType(IElementType elementType)
        {
            ReferencedElementType referenceType = ReferencedElementType.None;
            int elementTypeID = 0;

            if (elementType is ISupportElementType)
            {
                referenceType = ReferencedElementType.SupportElement;
                elementTypeID = ((ISupportElementType)elementType).Id;
            }
            else if (elementType is IDomainElementType)
            {
                referenceType = ReferencedElementType.DomainElement;
                elementTypeID = ((IDomainElementType)elementType).Id;
            }
            else if (elementType is IAlternativeType)
            {
                referenceType = ReferencedElementType.Alternative;
                elementTypeID = ((IAlternativeType)elementType).Id;
            }
            else if (elementType is IStandardModelingElementType)
            {
                switch (((IStandardModelingElementType)elementType).ModelingElementType)
                {
                    case ModelingElementType.SelectionSet:
                        referenceType = ReferencedElementType.SelectionSet;
                        break;
                    case ModelingElementType.Scenario:
                        referenceType = ReferencedElementType.Scenario;
                        break;
                }
            }


            // In every branch the ID passed to the broker is elementType.Id.
            FieldTypeDataBroker.SetReferencedElementType(Id, elementType.Id, referenceType, FieldTypeDataBroker.Connection.ActiveDataSetTypeID);
        }

        public virtual void SetIsReadOnly(bool value)
        {
            FieldTypeDataBroker.SetIsReadOnly(Id, value);
        }

        /// <summary>
        /// Turns the stored reference kind back into an element type taken from the domain data set
        /// type. Support, domain and alternative kinds look up the stored referenced type ID, while
        /// selection sets and scenarios need no ID. None yields null, and an unlisted kind throws
        /// IndexOutOfRangeException.
        /// </summary>
        public virtual IElementType GetReferenceElementType()
        {
            ReferencedElementType elementType = FieldTypeDataBroker.GetReferencedElementType(Id);
            
            switch (elementType)
            {
                case ReferencedElementType.SupportElement:
                    return DomainDataSetType.SupportElementType(FieldTypeDataBroker.GetReferencedTypeId(Id));
                case ReferencedElementType.DomainElement:
                    int datasetTypeId = FieldTypeDataBroker.GetReferencedTypeId(Id);
                    // A stored ID of 0 for a domain element reference yields null instead of a
                    // lookup; the other ID-based kinds pass their ID on unchecked.
                    return datasetTypeId == 0 ? null : DomainDataSetType.DomainElementType(datasetTypeId);
                case ReferencedElementType.Alternative:
                    return DomainDataSetType.AlternativeType(FieldTypeDataBroker.GetReferencedTypeId(Id));
                case ReferencedElementType.SelectionSet:
                    return DomainDataSetType.ModelingElementType(ModelingElementType.SelectionSet);
                case ReferencedElementType.Scenario:
                    return DomainDataSetType.ModelingElementType(ModelingElementType.Scenario);
                case ReferencedElementType.None:
                    return null;
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        public virtual IEnumeratedTypeMember ParentEnumeratedTypeMember
        {
            get { return parentEnumeratedTypeMember; }
        }

        public object DefaultValue()
        {
            return FieldTypeDataBroker.GetDefaultValue(Id);
        }

        /// <summary>
        /// A non-null value must have exactly the CLR type that Type() returns; a subtype or a
        /// convertible type is rejected. For example, a boxed int 5 on a Real field compares Int32
        /// with Double and throws IndexOutOfRangeException. Null is always accepted. On a long
        /// binary field, the Type() call may itself throw if the stored name cannot be resolved.
        /// </summary>
        public void DefaultValue(object value)
        {
            if (value != null && value.GetType() != Type())
            {
                throw new IndexOutOfRangeException(TextManager.Current["ex_TypeMissmatch"]);
            }
            FieldTypeDataBroker.SetDefaultValue(Id, value);
        }

        /// <summary>
        /// Nested collections are rejected before anything is created. The subclass creates the
        /// stored child under this type's Id and returns the new ID. NewFieldType wraps that ID,
        /// not the collection factory, so the result is not placed in the collection cache.
        /// </summary>
        public virtual IFieldType AddCollectionFieldType(string name, FieldDataType type)
        {
            if (type == Syrofen.Support.Support.FieldDataType.Collection)
            {
                throw new ApplicationException(TextManager.Current["ex_NestedCollectionsNotSupported"]);
            }

            int fieldTypeId = NewFieldTypeForCollection(name, type, Id);

            return NewFieldType(fieldTypeId);
        }

        #endregion

        #region IFieldTypeUI Members

        public bool IsEnumeratedMemberField
        {
            get
            {
                // Without a member broker from the subclass this is false. Otherwise the stored
                // parent member ID is compared with the broker's null member ID, not with 0 as
                // CollectionFieldTypeImpl does.
                return (EnumeratedTypeMemberDataBroker != null) && (FieldTypeDataBroker.GetEnumeratedTypeMemberParentID(Id) != EnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID);
            }
        }

        public bool IsCollectionMemberField
        {
            get
            {
                // A stored collection parent ID of 0 means the field is not inside a collection.
                return (FieldTypeDataBroker.GetCollectionFieldTypeParentID(Id) != 0);
            }
        }

        #region Cache business

        /// <summary>
        /// Created on first use by CollectionFieldTypeCache, it maps a field type ID to the built
        /// IFieldType. Nothing in this class removes entries, so a child built once is reused for
        /// the life of this instance.
        /// </summary>
        IDictionary collectionFieldTypeCache;
        private IFieldType parentCollectionFieldType;

        private IDictionary CollectionFieldTypeCache
        {
            get
            {
                if (collectionFieldTypeCache == null)
                {
                    collectionFieldTypeCache = new Hashtable();
                }

                return collectionFieldTypeCache;
            }
        }

        #endregion

        public IFieldType ParentCollectionFieldType
        {
            get { return parentCollectionFieldType; }
        }

        public IFieldType CollectionFieldType(int fieldTypeId)
        {
            return CollectionFieldTypeImpl(fieldTypeId);
        }

        /// <summary>
        /// The name is looked up with a parent argument of 0 and the ID goes to the cache as it is.
        /// CollectionFieldTypeExists treats an ID of 0 from the same lookup as not found, so check
        /// that first.
        /// </summary>
        public IFieldType CollectionFieldType(string name)
        {
            return CollectionFieldType(FieldTypeDataBroker.GetCollectionFieldTypeID(name, 0));
        }

        public bool CollectionFieldTypeExists(string name)
        {
            return FieldTypeDataBroker.GetCollectionFieldTypeID(name, 0) != 0;
        }

        /// <summary>
        /// Children are listed by ID from the broker and each is taken from the cache, so repeated
        /// calls return the same objects for IDs already built.
        /// </summary>
        public FieldTypeCollection CollectionFieldTypes()
        {
            HmIDCollection fieldTypeIDs = FieldTypeDataBroker.FieldTypeIDsForCollectionFieldType(Id);
            FieldTypeCollection fieldTypes = new FieldTypeCollection(fieldTypeIDs.Count);
            for (int i = 0; i < fieldTypeIDs.Count; i++)
            {
                fieldTypes.Add(CollectionFieldType(fieldTypeIDs[i]));
            }
            return fieldTypes;
        }

        /// <summary>
        /// Builds each collection field type once per ID. If the field has an enumerated member
        /// parent, the field type that owns that member is resolved through this same method, and
        /// the member with the matching Id is picked from it; if none matches, the member stays
        /// null. A collection parent ID other than 0 is resolved recursively as well. The entry is
        /// written only after its parents are built, so parent chains are expected to end.
        /// </summary>
        private IFieldType CollectionFieldTypeImpl(int id)
        {
            // A Hashtable returns null for a missing key, so null marks an ID that has not been
            // built yet.
            if (CollectionFieldTypeCache[id] == null)
            {
                IEnumeratedTypeMember enumeratedMember = null;

                int enumeratedTypeMemberParentID = FieldTypeDataBroker.GetEnumeratedTypeMemberParentID(id);

                int collectionFieldTypeParentID = FieldTypeDataBroker.GetCollectionFieldTypeParentID(id);

                if (enumeratedTypeMemberParentID != 0)
                {
                    // The member broker maps the parent member ID to the ID of the field type that
                    // owns it.
                    int fieldTypeId = EnumeratedTypeMemberDataBroker.GetFieldTypeID(enumeratedTypeMemberParentID);
                    IFieldType fieldType = CollectionFieldTypeImpl(fieldTypeId);
                    IEnumeratedTypeMember[] modelingMembers = fieldType.GetEnumeratedTypeMembers();
                    for (int i = 0; i < modelingMembers.Length; i++)
                    {
                        if (modelingMembers[i].Id == enumeratedTypeMemberParentID)
                        {
                            enumeratedMember = modelingMembers[i];
                            break;
                        }
                    }
                }

                // The resolved member and collection parent go to the subclass factory; the
                // collection parent is null when its stored ID is 0.
                CollectionFieldTypeCache[id] = NewCollectionFieldType(id, 
                                                                      enumeratedMember, 
                                                                      (collectionFieldTypeParentID == 0) ? 
                                                                          null :
                                                                          CollectionFieldTypeImpl(collectionFieldTypeParentID));
            }

            return (IFieldType)CollectionFieldTypeCache[id];
        }

        public bool EnumeratedTypeMemberExists(int value)
        {
            return FieldTypeDataBroker.EnumeratedTypeMemberExists(Id, value);
        }

        /// <summary>
        /// Every call builds new member objects in the broker's ID order, each with this field type
        /// as its parent.
        /// </summary>
        public IEnumeratedTypeMember[] GetEnumeratedTypeMembers()
        {
            HmIDCollection enumeratedTypeMemberIds = FieldTypeDataBroker.GetEnumeratedTypeMemberIDs(Id);
            IEnumeratedTypeMember[] enumeratedMembers = new IEnumeratedTypeMember[enumeratedTypeMemberIds.Count];
            for (int i = 0; i < enumeratedTypeMemberIds.Count; i++)
            {
                enumeratedMembers[i] = NewEnumeratedTypeMember(enumeratedTypeMemberIds[i], this);
            }
            return enumeratedMembers;
        }

        /// <summary>
        /// After the broker write, the members are read back through GetEnumeratedTypeMembers, so
        /// the array returned shows what the broker holds, not the arguments.
        /// </summary>
        public IEnumeratedTypeMember[] SetEnumeratedTypeMembers(string[] names, int[] values)
        {
            FieldTypeDataBroker.SetEnumeratedTypeMembers(Id, names, values);
            return GetEnumeratedTypeMembers();
        }

        public bool IsReadOnly
        {
            get { return FieldTypeDataBroker.GetIsReadOnly(Id); }
        }

        public void GetNumericalRange(out double minValue, out double maxValue)
        {
            FieldTypeDataBroker.GetNumericalRange(Id, out minValue, out maxValue);
        }

        public void SetNumericalRange(double minValue, double maxValue)
        {
            FieldTypeDataBroker.SetNumericalRange(Id, minValue, maxValue);
        }

        public ReferenceCardinality GetReferenceCardinality()
        {
            return FieldTypeDataBroker.GetReferenceCardinality(Id);
        }

        public void SetReferenceCardinality(ReferenceCardinality cardinality)
        {
            FieldTypeDataBroker.SetReferenceCardinality(Id, cardinality);
        }

        public bool IsSharedEnumeratedMemberField
        {
            get
            {
                return FieldTypeDataBroker.IsSharedEnumeratedMemberField(Id);
            }
        }

        /// <summary>
        /// With no shared IDs, an empty array is returned and no field type is built. Otherwise the
        /// owning field type is found from the first ID only, through the connection's domain
        /// element member broker. That single field type becomes the parent of every returned
        /// member, so all IDs are expected to share one owner.
        /// </summary>
        public IEnumeratedTypeMember[] GetSharedEnumeratedMembers()
        {
            HmIDCollection enumeratedMemberIDs = FieldTypeDataBroker.GetSharedEnumeratedMemberIDs(Id);

            IEnumeratedTypeMember[] sharedTypeMembers = new IEnumeratedTypeMember[enumeratedMemberIDs.Count];

            if (sharedTypeMembers.Length > 0)
            {
                int fieldtypeID = FieldTypeDataBroker.Connection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(enumeratedMemberIDs[0]);
                IFieldType parentFieldType = NewFieldType(fieldtypeID);

                for (int i = 0; i < enumeratedMemberIDs.Count; i++)
                {
                    sharedTypeMembers[i] = NewEnumeratedTypeMember(enumeratedMemberIDs[i], parentFieldType);
                }
            }

            return sharedTypeMembers;
        }


        public bool IsSerializedAsBinary
        {
            get { return FieldTypeDataBroker.GetIsSerializedAsBinary(Id); }
            set { FieldTypeDataBroker.SetIsSerializedAsBinary(Id, value); }
        }

        public int OrderIndex
        {
            get { return FieldTypeDataBroker.GetOrderIndex(Id); }
            set { FieldTypeDataBroker.SetOrderIndex(Id, value); }
        }

        public string NumericFormatterName
        {
            get
            {
                int numericFormatterId = FieldTypeDataBroker.GetNumericFormatterId(Id);
                // A stored formatter ID of 0 reads as null. The setter turns the name into an ID
                // through the formatter broker before storing it.
                return numericFormatterId == 0 ? null : FieldTypeDataBroker.Connection.NumericFormatterDataBroker.GetName(numericFormatterId);
            }
            set { FieldTypeDataBroker.SetNumericFormatterId(Id, FieldTypeDataBroker.Connection.NumericFormatterDataBroker.GetId(value)); }
        }

        /// <summary>
        /// Null from the broker stays null, so callers get null rather than an empty list when no
        /// product filter is stored.
        /// </summary>
        public IList<string> GetFilteringByProduct()
        {
            string[] filter = FieldTypeDataBroker.GetFilteringByProduct(Id);
            if (filter == null) { return null; }
            return new List<string>(filter);
        }

        public void SetFilteringByProduct(IList<string> products)
        {
            // A null or empty list stores null; otherwise the items are copied in order into a new
            // array.
            string[] filter = ((products == null) || (products.Count == 0)) ? null : new string[products.Count];
            if (filter != null)
            {
                for (int i = 0; i < products.Count; i++)
                {
                    filter[i] = products[i];
                }
            }
            FieldTypeDataBroker.SetFilteringByProduct(Id, filter);
        }

        public IList<string> GetFilteringByNumericalEngineType()
        {
            string[] filter = FieldTypeDataBroker.GetFilteringByNumericalEngineType(Id);
            if (filter == null) { return null; }
            return new List<string>(filter);
        }
        public void SetFilteringByNumericalEngineType(IList<string> numericalEngineTypes)
        {
            // Same storage rule as the product filter: a null or empty list stores null, and
            // anything else is stored as an ordered copy.
            string[] filter = ((numericalEngineTypes == null) || (numericalEngineTypes.Count == 0)) ? null : new string[numericalEngineTypes.Count];
            if (filter != null)
            {
                for (int i = 0; i < numericalEngineTypes.Count; i++)
                {
                    filter[i] = numericalEngineTypes[i];
                }
            }
            FieldTypeDataBroker.SetFilteringByNumericalEngineType(Id, filter);
        }


        public bool GetHideInPrototypes()
        {
            return FieldTypeDataBroker.GetHideInPrototypes(Id);
        }

        public void SetHideInPrototypes(bool val)
        {
            FieldTypeDataBroker.SetHideInPrototypes(Id, val);
        }

        public Guid GetUniqueId()
        {
            return FieldTypeDataBroker.GetUniqueId(Id);
        }

        public void SetUniqueId(Guid uuid)
        {
            FieldTypeDataBroker.SetUniqueId(Id, uuid);
        }

        public void GetAssociatedAction(out string factoryClassName, out string methodName, out IDictionary<string, string> parameters)
        {
            FieldTypeDataBroker.GetAssociatedAction(Id, out factoryClassName, out methodName, out parameters);
        }

        public void SetAssociatedAction(string factoryClassName, string methodName, IDictionary<string, string> parameters)
        {
            FieldTypeDataBroker.SetAssociatedAction(Id, factoryClassName, methodName, parameters); 
        }

        public bool GetBlankIfReadOnly()
        {
            return FieldTypeDataBroker.GetBlankIfReadOnly(Id);
        }

        public void SetBlankIfReadOnly(bool val)
        {
            FieldTypeDataBroker.SetBlankIfReadOnly(Id, val);
        }

        public bool GetRefreshDependentsOnChange()
        {
            return FieldTypeDataBroker.GetRefreshDependendsOnChange(Id);
        }

        public void SetRefreshDependentsOnChange(bool val)
        {
            FieldTypeDataBroker.SetRefreshDependendsOnChange(Id, val);
        }

        /// <summary>
        /// Get the associated element types that are required to complete an associated action.
        /// </summary>
        /// <para>
        /// For example, an "Add Pipe" action requires a node element as its start node, and another node element as its
        /// end node.
        /// </para>
        public IList<IElementType> GetAssociatedElementTypes()
        {
            // Each pair holds a ModelingElementType as an int key and an element type ID as the
            // value. For example, the pair (DomainElement, 7) becomes
            // DomainDataSetType.DomainElementType(7). A null list yields an empty list, and any
            // key other than DomainElement or SupportElement throws NotSupportedException.
            IList<KeyValuePair<int, int>> elementTypes = FieldTypeDataBroker.GetAssociatedElementTypes(Id);

            if (elementTypes == null)
            {
                return new List<IElementType>();
            }
    
            IList<IElementType> associatedActionElementTypes = new List<IElementType>(elementTypes.Count);

            for (int i = 0; i < elementTypes.Count; i++)
            {
                switch ((ModelingElementType)elementTypes[i].Key)
                {
                    case ModelingElementType.DomainElement:
                        {
                            associatedActionElementTypes.Add(DomainDataSetType.DomainElementType(elementTypes[i].Value));
                            break;
                        }
                    case ModelingElementType.SupportElement:
                        {
                            associatedActionElementTypes.Add(DomainDataSetType.SupportElementType(elementTypes[i].Value));
                            break;
                        }
                    default:
                        {
                            throw new NotSupportedException();
                        }
                }
            }

            return associatedActionElementTypes;
        }

        /// <summary>
        /// Set the associated element types that are required to complete an associated action.
        /// </summary>
        /// <para>
        /// For example, an "Add Pipe" action requires a node element as its start node, and another node element as its
        /// end node.
        /// </para>
        public void SetAssociatedElementTypes(IList<IElementType> elementTypes)
        {
            List<KeyValuePair<int, int>> associatedActionElementTypes;
            
            // A null or empty list stores null, which the getter reads back as an empty list.
            if ((elementTypes == null) || (elementTypes.Count == 0))
            {
                associatedActionElementTypes = null;
            }
            else
            {
                associatedActionElementTypes = new List<KeyValuePair<int, int>>(elementTypes.Count);

                for (int i = 0; i < elementTypes.Count; i++)
                {
                    IElementType elementType = elementTypes[i];

                    ModelingElementType modelingElementType;
                    // Domain types are checked before support types. Any other type throws before
                    // the broker is called, so this method writes nothing when one item is
                    // unsupported.
                    if (elementType is IDomainElementType)
                    {
                        modelingElementType = ModelingElementType.DomainElement;
                    }
                    else if (elementType is ISupportElementType)
                    {
                        modelingElementType = ModelingElementType.SupportElement;
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }

                    associatedActionElementTypes.Add(new KeyValuePair<int, int>((int)modelingElementType, elementType.Id));
                }
            }

            FieldTypeDataBroker.SetAssociatedElementTypes(Id, associatedActionElementTypes);
        }

        /// <summary>
        /// Exposes the protected DomainDataSetType, which is also used to resolve referenced and
        /// associated element types.
        /// </summary>
        public IDomainDataSetType GetDomainDataSetType()
        {
            return DomainDataSetType;
        }

        /// <summary>
        /// Each shared field type ID is wrapped by NewFieldType, outside the collection cache, so
        /// every call returns new objects.
        /// </summary>
        public FieldTypeCollection GetSharedEnumeratedMemberFieldTypes()
        {
            HmIDCollection fieldTypeIDs = FieldTypeDataBroker.GetSharedEnumeratedMemberFieldTypeIDs(Id);

            FieldTypeCollection fieldTypeCollection = new FieldTypeCollection(fieldTypeIDs.Count);
            foreach (int fieldTypeId in fieldTypeIDs)
            {
                fieldTypeCollection.Add(NewFieldType(fieldTypeId));
            }

            return fieldTypeCollection;
        }

        #endregion

        #region IFieldTypeInternal Members

        IEnumeratedTypeMember IFieldTypeInternal.GetEnumeratedTypeMember(int enumeratedTypeMemberID)
        {
            // The owning field type is found through this field type's member broker. A member
            // that belongs to a different field type throws ArgumentException.
            int fieldTypeID = EnumeratedTypeMemberDataBroker.GetFieldTypeID(enumeratedTypeMemberID);
            if (fieldTypeID != this.Id)
            {
                throw new ArgumentException();
            }

            // The returned member is a new object whose parent is this field type.
            return NewEnumeratedTypeMember(enumeratedTypeMemberID, this);
        }

        #endregion //IFieldTypeInternal Members

        /// <summary>
        /// The cast is made on every access, so the type broker must implement IFieldTypeDataBroker
        /// or every member that uses it throws InvalidCastException.
        /// </summary>
        protected virtual IFieldTypeDataBroker FieldTypeDataBroker
        {
            get
            {
                return (IFieldTypeDataBroker)TypeDataBroker;
            }
        }

        protected abstract IDomainDataSetType DomainDataSetType { get; }
        /// <summary>
        /// IsEnumeratedMemberField treats a null value here as meaning the field has no member
        /// parent.
        /// </summary>
        protected abstract IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker { get; }
    }
}
