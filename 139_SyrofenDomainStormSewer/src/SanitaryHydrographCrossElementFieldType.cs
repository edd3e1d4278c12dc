/*
 * Describes a field by a name and a data type given at construction, serving as both an IFieldType
 * and an IElementType while holding no other state. Almost every other member is inert: setters
 * ignore their argument, and getters return null, zero, false, an empty string, Guid.Empty or no
 * unit, so callers must expect null from the collection, enumeration, type and default-value
 * queries. The product filter, unique id and associated action setters throw NotSupportedException
 * instead of ignoring the value. The label is looked up through TextManager using the name.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	#region SanitaryHydrographCrossElementFieldType

    /// <summary>
    /// SanitaryHydrographCrossElementFieldType
    /// </summary>
    public class SanitaryHydrographCrossElementFieldType : IFieldType, IElementType
    {
        #region IFieldType Members

        /// <summary>
        /// Returns null rather than a new child type, so this type never holds collection member
        /// types; CollectionFieldTypes and both CollectionFieldType overloads also return null, and
        /// CollectionFieldTypeExists reports false.
        /// </summary>
        public IFieldType AddCollectionFieldType(string name, FieldDataType type)
        {
            return null;
        }

        public void SetIsReadOnly(bool value)
        {
        }

        public bool EnumeratedTypeMemberExists(int value)
        {
            return false;
        }

        public FieldTypeCollection CollectionFieldTypes()
        {
            return null;
        }

        /// <summary>
        /// Fixed at OneToOne; SetReferenceCardinality discards its argument, so this value never
        /// changes.
        /// </summary>
        public ReferenceCardinality GetReferenceCardinality()
        {
            return ReferenceCardinality.OneToOne;
        }

        public void SetReferenceElementType(IElementType elementType)
        {
        }

        public void StorageUnit(UnitConversionManager.UnitIndex unit)
        {
        }

        /// <summary>
        /// No storage unit is kept; the setter overload above ignores its argument, and this getter
        /// always returns UnitIndex.None.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnit()
        {
            return Syrofen.Support.Units.UnitConversionManager.UnitIndex.None;
        }

        public void SetNumericalRange(double minValue, double maxValue)
        {
        }

        public IEnumeratedTypeMember[] GetSharedEnumeratedMembers()
        {
            return null;
        }

        public IEnumeratedTypeMember[] GetEnumeratedTypeMembers()
        {
            return null;
        }

        public bool CollectionFieldTypeExists(string name)
        {
            return false;
        }

        public void TextLength(int length)
        {
        }

        public int TextLength()
        {
            return 0;
        }

        /// <summary>
        /// Both bounds come out as zero whatever SetNumericalRange was given, because that setter
        /// stores nothing.
        /// </summary>
        public void GetNumericalRange(out double minValue, out double maxValue)
        {
            minValue = 0;
            maxValue = 0;
        }

        public void DefaultValue(object value)
        {
        }

        public object DefaultValue()
        {
            return null;
        }

        public IEnumeratedTypeMember[] SetEnumeratedTypeMembers(string[] names, int[] values)
        {
            return null;
        }

        public IFieldType CollectionFieldType(string name)
        {
            return null;
        }

        public IFieldType CollectionFieldType(int fieldTypeId)
        {
            return null;
        }

        public void Type(System.Type type)
        {
        }

        public System.Type Type()
        {
            return null;
        }

        public void FieldDataType(FieldDataType type)
        {
        }

        /// <summary>
        /// The one getter backed by state: it returns the data type passed to the constructor,
        /// since the setter overload above ignores its argument.
        /// </summary>
        public FieldDataType FieldDataType()
        {
            return m_fieldDataType;
        }

        public IElementType GetReferenceElementType()
        {
            return null;
        }

        public void SetReferenceCardinality(ReferenceCardinality cardinality)
        {
        }

        /// <summary>
        /// A fresh empty list is returned on each call, so changes a caller makes to it are not
        /// kept.
        /// </summary>
        public IList<string> GetFilteringByProduct()
        {
            return new List<string>();
        }

        /// <summary>
        /// Unlike the other setters, which silently ignore values, this one throws
        /// NotSupportedException; SetUniqueId and SetAssociatedAction do the same.
        /// </summary>
        public void SetFilteringByProduct(IList<string> products)
        {
            throw new NotSupportedException();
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
        /// All three outputs are set to null, so callers must handle a null parameter dictionary.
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

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsSharedEnumeratedMemberField
        {
            get { return false; }
        }

        public string NumericFormatterName
        {
            get { return string.Empty; }
            set { }
        }

        public bool IsEnumeratedMemberField
        {
            get { return false; }
        }

        public int OrderIndex
        {
            get { return 0; }
            set { }
        }

        public IEnumeratedTypeMember ParentEnumeratedTypeMember
        {
            get { return null; }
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
            get { return false; }
            set { }
        }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="fieldDataType">Field data type.</param>
        public SanitaryHydrographCrossElementFieldType( string name, FieldDataType fieldDataType )
        {
            // The name is not checked; a null name passes through to Name and to the TextManager
            // lookup in Label.
            m_stringName = name;
            m_fieldDataType = fieldDataType;
        }

        #region IElementType Members

        public string Category
        {
            get { return string.Empty; }
            set { }
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { }
        }

        public string Name
        {
            get { return m_stringName;  }
        }

        public bool IsStandardType
        {
            // Reported as a standard type even though its Id is always 0.
            get { return true; }
        }

        public string Label
        {
            // The label is the TextManager text for the name given at construction; the setter
            // discards assigned values.
            get { return TextManager.Current[ this.Name ]; }
            set { }
        }

        #endregion

        #region Fields

        /// <summary>
        /// m_fieldDataType
        /// </summary>
        private FieldDataType m_fieldDataType;

        /// <summary>
        /// m_stringName.
        /// </summary>
        private string m_stringName;

        #endregion
    }
	#endregion
}
