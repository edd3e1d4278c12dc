/*
 * Describes a fixed field type for geometry reference nodes. Each getter returns a constant or an
 * empty value: not read-only, one-to-one cardinality, LongBinary data, no unit, zero text length,
 * the Id int.MaxValue and a fixed Name. Every setter and definition change throws. Only
 * AlternativeType, SupportedDomainElementTypeIDs and TableName use state, all from the alternative
 * type and domain element type broker given to the constructor.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;

using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GeometryReferenceNodeFieldType : IDomainElementFieldType
    {
        private IAlternativeType alternativeType;
        private IDomainElementTypeDataBroker domainElementTypeDataBroker;

        public GeometryReferenceNodeFieldType(IAlternativeType alternativeType, IDomainElementTypeDataBroker domainElementTypeDataBroker)
        {
            this.alternativeType = alternativeType;
            this.domainElementTypeDataBroker = domainElementTypeDataBroker;
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public IFieldType AddCollectionFieldType(string name, FieldDataType type)
        {
            throw new NotSupportedException();
        }

        public bool IsSharedEnumeratedMemberField
        {
            get { return false; }
        }

        public bool EnumeratedTypeMemberExists(int value)
        {
            return false;
        }

        /// <summary>
        /// Returns a new empty collection rather than null, so callers can enumerate it without a
        /// null check. The enumerated-member getters below do the same with zero-length arrays.
        /// </summary>
        public FieldTypeCollection CollectionFieldTypes()
        {
            return new FieldTypeCollection();
        }

        /// <summary>
        /// OneToOne is fixed, and SetReferenceCardinality throws.
        /// </summary>
        public ReferenceCardinality GetReferenceCardinality()
        {
            return ReferenceCardinality.OneToOne;
        }

        public void SetReferenceElementType(IElementType elementType)
        {
            throw new NotSupportedException();
        }

        public string NumericFormatterName
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This setter and the explicit IFieldType.StorageUnit() getter share a name. Only the
        /// getter works, returning UnitIndex.None, and it can be reached only through the
        /// interface. TextLength, DefaultValue and Type follow the same pattern.
        /// </summary>
        public void StorageUnit(UnitIndex unit)
        {
            throw new NotSupportedException();
        }

        UnitIndex IFieldType.StorageUnit()
        {
            return UnitIndex.None;
        }

        public void SetNumericalRange(double minValue, double maxValue)
        {
            throw new NotSupportedException();
        }

        public IEnumeratedTypeMember[] GetSharedEnumeratedMembers()
        {
            return new IEnumeratedTypeMember[0];
        }

        public bool IsEnumeratedMemberField
        {
            get { return false; }
        }

        public IEnumeratedTypeMember[] GetEnumeratedTypeMembers()
        {
            return new IEnumeratedTypeMember[0];
        }

        public bool CollectionFieldTypeExists(string name)
        {
            return false;
        }

        public int OrderIndex
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public IEnumeratedTypeMember ParentEnumeratedTypeMember
        {
            get { return null; }
        }

        public void TextLength(int length)
        {
            throw new NotSupportedException();
        }

        int IFieldType.TextLength()
        {
            return 0;
        }

        /// <summary>
        /// Reading the range throws NotSupportedException just as setting it does, so no range can
        /// be read from this type.
        /// </summary>
        public void GetNumericalRange(out double minValue, out double maxValue)
        {
            throw new NotSupportedException();
        }

        public bool IsCollectionMemberField
        {
            get { return false; }
        }

        public IFieldType ParentCollectionFieldType
        {
            get { return null; }
        }

        public bool IsSerializedAsBinary
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void DefaultValue(object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each call builds a new GeometryReferenceNode, so changing one default does not affect
        /// later calls.
        /// </summary>
        object IFieldType.DefaultValue()
        {
            return new GeometryReferenceNode(0, 0, true, true);
        }

        public IEnumeratedTypeMember[] SetEnumeratedTypeMembers(string[] names, int[] values)
        {
            throw new NotSupportedException();
        }

        public IFieldType CollectionFieldType(string name)
        {
            throw new NotSupportedException();
        }

        IFieldType IFieldType.CollectionFieldType(int fieldTypeId)
        {
            throw new NotSupportedException();
        }

        public void Type(Type type)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both the getter and the setter throw, so this type reports no CLR type.
        /// </summary>
        Type IFieldType.Type()
        {
            throw new NotSupportedException();
        }

        public void FieldDataType(FieldDataType type)
        {
            throw new NotSupportedException();
        }

        public FieldDataType FieldDataType()
        {
            // The data type is LongBinary even though IsSerializedAsBinary reports false.
            return Syrofen.Support.Support.FieldDataType.LongBinary;
        }

        public IElementType GetReferenceElementType()
        {
            throw new NotSupportedException();
        }

        public void SetReferenceCardinality(ReferenceCardinality cardinality)
        {
            throw new NotSupportedException();
        }

        public string Category
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void SetIsReadOnly(bool value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must check for null.
        /// </summary>
        public IList<string> GetFilteringByProduct()
        {
            return null;
        }

        /// <summary>
        /// Throws InvalidOperationException instead of the NotSupportedException the other setters
        /// use, so a handler for NotSupportedException alone won't catch it.
        /// </summary>
        public void SetFilteringByProduct(IList<string> products)
        {
            throw new InvalidOperationException();
        }

        public Guid GetUniqueId()
        {
            return Guid.Empty;
        }

        public void SetUniqueId(Guid uuid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// All three outputs are set to null, which means no action is associated.
        /// </summary>
        public void GetAssociatedAction(out string factoryClassName, out string methodName, out IDictionary<string, string> parameters)
        {
            factoryClassName = methodName = null;
            parameters = null;
        }

        public void SetAssociatedAction(string factoryClassName, string methodName, IDictionary<string, string> parameters)
        {
            throw new NotSupportedException();
        }

        public IAlternativeType AlternativeType
        {
            get { return alternativeType; }
        }

        /// <summary>
        /// Returns the broker's full set of domain element type ids, with no filtering by
        /// alternative type here.
        /// </summary>
        public HmIDCollection SupportedDomainElementTypeIDs()
        {
            return domainElementTypeDataBroker.DomainElementTypeIDs();

        }

        /// <summary>
        /// Resolves the base parent type that supports this alternative type for the given element
        /// type, takes that parent's name and combines it with the alternative type's name. Derived
        /// element types that resolve to the same parent therefore share one alternative record
        /// table.
        /// </summary>
        public string TableName(int domainElementTypeID)
        {
            return DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(domainElementTypeDataBroker.GetName(domainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, this.AlternativeType.Id)), alternativeType.Name);
        }

        #region IElementType Members

        /// <summary>
        /// Every instance reports the same Id, Name and IsStandardType values.
        /// </summary>
        public int Id { get { return int.MaxValue; } }

        public string Notes
        {
            get { return string.Empty; }
            // The Notes and Label setters throw ApplicationException, unlike the
            // NotSupportedException used elsewhere in this type.
            set { throw new ApplicationException(); }
        }

        public string Name
        {
            get { return "HMIGeometryReferenceNode"; }
        }

        public bool IsStandardType
        {
            get { return true; }
        }

        public string Label
        {
            get { return ""; }
            set { throw new ApplicationException(); }
        }
        #endregion
    }
}
