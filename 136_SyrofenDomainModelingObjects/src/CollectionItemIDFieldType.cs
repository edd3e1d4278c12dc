using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
    {
    /// <summary>
    /// A very simple implementation of IFieldType for the ItemID property of a collection.  
    /// This data type is read-only.  It is always an int32 and has no storage unit.
    /// </summary>
    internal sealed class CollectionItemIDFieldType : IFieldType, IElementType
        {
        #region Public Properties - ITypeInfo

        /// <summary>
        /// Returns 0.
        /// </summary>
        public int Id
            {
            // Every instance reports Id 0, so Id cannot tell two ItemID field types apart; use
            // ParentCollectionFieldType for that.
            get { return 0; }
            }

        /// <summary>
        /// Returns ItemID.
        /// </summary>
        public string Name
            {
            // This must match the "ItemID" key in CrossElementFieldListManagerBase.FieldType,
            // because lookups by name are routed there.
            get { return "ItemID"; }
            }

        /// <summary>
        /// Returns ItemID.
        /// </summary>
        public string Label
            {
            get
                {
                return "ItemID";
                }
            set
                {
                // Metadata is fixed: every setter on this type throws, so configuration code that
                // writes field types must skip it.
                throw new NotSupportedException();
                }
            }

        /// <summary>
        /// Returns ItemID.
        /// </summary>
        public string Notes
            {
            get
                {
                return "ItemID";
                }
            set
                {
                throw new NotSupportedException();
                }
            }

        /// <summary>
        /// Returns True.  This is a standard type.
        /// </summary>
        public bool IsStandardType
            {
            // Reported as a standard type, so it is treated like built-in fields and not as a
            // user-defined one.
            get { return true; }
            }

        /// <summary>
        /// Returns an empty string, representing no category.
        /// </summary>
        public string Category
            {
            get
                {
                // An empty category means no category.
                return string.Empty;
                }
            set
                {
                throw new NotSupportedException();
                }
            }

        #endregion

        #region Public Methods - ITypeInfo

        /// <summary>
        /// Returns FieldDataType.Integer.
        /// </summary>
        public FieldDataType FieldDataType()
            {
            // FieldDataType, Type and StorageUnit must agree; all three describe a plain int with
            // no unit, so no unit conversion is applied to item numbers.
            return Syrofen.Support.Support.FieldDataType.Integer;
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        /// <param name="type"></param>
        public void FieldDataType(FieldDataType type)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// Returns int32.
        /// </summary>
        public Type Type()
            {
            return typeof(int);
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void Type(Type type)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// Returns UnitIndex.None.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnit()
            {
            return UnitConversionManager.UnitIndex.None;
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void StorageUnit(UnitConversionManager.UnitIndex unit)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// Returns 0.
        /// </summary>
        public int TextLength()
            {
            // Zero because it is not a text field.
            return 0;
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void TextLength(int length)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IElementType GetReferenceElementType()
            {
            // It is not a reference field, so there is no referenced element type or cardinality
            // to return.
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void SetReferenceElementType(IElementType elementType)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// Returns True.
        /// </summary>
        public bool IsReadOnly
            {
            // Item numbers are position-derived and computed, so the grid must never let them be
            // edited.
            get { return true; }
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void SetIsReadOnly(bool value)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public ReferenceCardinality GetReferenceCardinality()
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void SetReferenceCardinality(ReferenceCardinality cardinality)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public object DefaultValue()
            {
            // There is no default value; code that fills defaults for new items must not ask this
            // field.
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void DefaultValue(object value)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// Returns False.
        /// </summary>
        public bool IsEnumeratedMemberField
            {
            // Not an enumerated field, so the members below that deal with enumerations throw
            // instead of returning empty arrays.
            get { return false; }
            }

        /// <summary>
        /// Returns False.
        /// </summary>
        public bool IsSharedEnumeratedMemberField
            {
            get { return false; }
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IEnumeratedTypeMember ParentEnumeratedTypeMember
            {
            get { throw new NotSupportedException(); }
            }

        /// <summary>
        /// Returns True.
        /// </summary>
        public bool IsCollectionMemberField
            {
            // True because the type stands for a column inside a collection;
            // ParentCollectionFieldType gives the owner.
            get { return true; }
            }

        /// <summary>
        /// Returns the collection field that owns this field.
        /// </summary>
        public IFieldType ParentCollectionFieldType
            {
            get
                {
                // Set once in the constructor and never changed afterward.
                return m_parentCollectionFieldType;
                }
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IFieldType AddCollectionFieldType(string name, FieldDataType type)
            {
            // It is a leaf column, so it has no child collection fields of its own.
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IFieldType CollectionFieldType(int fieldTypeId)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IFieldType CollectionFieldType(string name)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public bool CollectionFieldTypeExists(string name)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public FieldTypeCollection CollectionFieldTypes()
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public bool EnumeratedTypeMemberExists(int value)
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IEnumeratedTypeMember[] GetEnumeratedTypeMembers()
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IEnumeratedTypeMember[] SetEnumeratedTypeMembers(string[] names, int[] values)
            {
            throw new NotSupportedException();
            }

        #endregion

        #region Public Methods - IFieldType

        /// <summary>
        /// No implementation.
        /// </summary>
        public void GetNumericalRange(out double minValue, out double maxValue)
            {
            // There is no numerical range; range validation must not be asked of this field.
            throw new NotSupportedException();
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public void SetNumericalRange(double minValue, double maxValue)
            {
            throw new NotSupportedException();
            }


        /// <summary>
        /// No implementation.
        /// </summary>
        public bool IsSerializedAsBinary
            {
            // Serialization and ordering metadata are never requested for this field, so these
            // accessors throw rather than return a made-up value.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public int OrderIndex
            {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public string NumericFormatterName
            {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
            }

        /// <summary>
        /// No implementation.
        /// </summary>
        public IEnumeratedTypeMember[] GetSharedEnumeratedMembers()
            {
            throw new NotSupportedException();
            }

        /// <summary>
        /// Null means no product filter, unlike the throwing accessors around it, so callers that
        /// walk all field types still get an answer.
        /// </summary>
        public System.Collections.Generic.IList<string> GetFilteringByProduct()
            {
            return null;
            }

        public void SetFilteringByProduct(System.Collections.Generic.IList<string> products)
            {
            // This throws InvalidOperationException, not NotSupportedException, so handlers that
            // catch only one of the two will not catch this one.
            throw new InvalidOperationException();
            }

        public Guid GetUniqueId()
            {
            // Guid.Empty because the type has no stored identity of its own.
            return Guid.Empty;
            }

        public void SetUniqueId(Guid uuid)
            {
            throw new NotSupportedException();
            }


        public void GetAssociatedAction(out string factoryClassName, out string methodName, 
            out System.Collections.Generic.IDictionary<string, string> parameters)
            {
            // All three outputs are null, which means no associated action; callers must check for
            // null before using them.
            factoryClassName = methodName = null;
            parameters = null;
            }

        public void SetAssociatedAction(string factoryClassName, string methodName,
            System.Collections.Generic.IDictionary<string, string> parameters)
            {
            throw new NotSupportedException();
            }

        #endregion

        /// <summary>
        /// Internal, so only the manager in this assembly creates these; the parent is stored as
        /// given.
        /// </summary>
        internal CollectionItemIDFieldType( IFieldType parentCollectionFieldType )
            {
            m_parentCollectionFieldType = parentCollectionFieldType;
            }

        private IFieldType m_parentCollectionFieldType;
        }
    }
