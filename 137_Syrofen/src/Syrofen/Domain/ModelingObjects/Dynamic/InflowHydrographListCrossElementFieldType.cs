/*
 * Implements IFieldType and IElementType as a fixed descriptor for a cross-element inflow
 * hydrograph list field. Only the name and data type given to the constructor carry information.
 * Name and FieldDataType() return them, and Label looks up Name in TextManager.Current. Every
 * setter and mutating method discards its input. Queries answer with false, zero, an empty string,
 * ReferenceCardinality.None, UnitIndex.None or null. The collection, enumerated-member, type,
 * default-value and reference-element lookups all return null, so a caller of those members gets
 * nothing to iterate or dereference.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class InflowHydrographListCrossElementFieldType : IFieldType, IElementType
    {
        #region Private Class Members

        /// <summary>
        /// Set once by the constructor and returned unchanged by FieldDataType(). The
        /// FieldDataType(FieldDataType) overload does not write to it.
        /// </summary>
        private Syrofen.Support.Support.FieldDataType m_fieldDataType;

        /// <summary>
        /// Returned by Name and used as the TextManager key for Label. No setter replaces it.
        /// </summary>
        private string m_stringName;

        #endregion

        public InflowHydrographListCrossElementFieldType(string name, FieldDataType fieldDataType)
        {
            m_stringName = name;
            m_fieldDataType = fieldDataType;
        }

        #region IFieldType Members


        /// <summary>
        /// Creates nothing and returns null. A later CollectionFieldTypeExists or
        /// CollectionFieldType call for the same name still reports false or null.
        /// </summary>
        public IFieldType AddCollectionFieldType(string name, FieldDataType type)
        {
            return null;
        }

        public void SetIsReadOnly(bool value)
        {
            
        }

        /// <summary>
        /// Returns false for every value, consistent with GetEnumeratedTypeMembers returning null
        /// and IsEnumeratedMemberField being false.
        /// </summary>
        public bool EnumeratedTypeMemberExists(int value)
        {
            return false;
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsSharedEnumeratedMemberField
        {
            get { return false; }
        }

        /// <summary>
        /// Returns null rather than an empty FieldTypeCollection.
        /// </summary>
        public Syrofen.Domain.FieldTypeCollection CollectionFieldTypes()
        {
            return null;
        }

        public string NumericFormatterName
        {
            get
            {
                return string.Empty;
            }
            set
            {
                
            }
        }

        public ReferenceCardinality GetReferenceCardinality()
        {
            return ReferenceCardinality.None;
        }

        public void SetReferenceElementType(IElementType elementType)
        {
            
        }

        /// <summary>
        /// Discards the unit, so the StorageUnit() getter still reports UnitIndex.None.
        /// </summary>
        public void StorageUnit(Syrofen.Support.Units.UnitConversionManager.UnitIndex unit)
        {
            
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnit()
        {
            return Syrofen.Support.Units.UnitConversionManager.UnitIndex.None;
        }

        /// <summary>
        /// Ignores both bounds. GetNumericalRange afterwards still reports a range of 0 to 0.
        /// </summary>
        public void SetNumericalRange(double minValue, double maxValue)
        {
            
        }

        public bool IsEnumeratedMemberField
        {
            get { return false; }
        }


        public int OrderIndex
        {
            get
            {
                return 0;
            }
            set
            {
                
            }
        }

        public IEnumeratedTypeMember ParentEnumeratedTypeMember
        {
            get { return null; }
        }

        public bool IsCollectionMemberField
        {
            get { return false; }
        }

        public Syrofen.Domain.IFieldType ParentCollectionFieldType
        {
            get { return null; }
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

        public bool IsSerializedAsBinary
        {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        public void TextLength(int length)
        {
            
        }

        /// <summary>
        /// Returns 0 regardless of any earlier TextLength(int) call.
        /// </summary>
        public int TextLength()
        {
            return 0;
        }

        /// <summary>
        /// Both out values are 0, whatever was passed earlier to SetNumericalRange.
        /// </summary>
        public void GetNumericalRange(out double minValue, out double maxValue)
        {
            minValue = 0;
            maxValue = 0;
        }

        public void DefaultValue(object value)
        {
            
        }

        /// <summary>
        /// Returns null, and DefaultValue(object) does not store anything that would change this.
        /// </summary>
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

        public string Category
        {
            get
            {
                return string.Empty;
            }
            set
            {
                
            }
        }

        public void Type(Type type)
        {
            
        }

        public Type Type()
        {
            return null;
        }

        /// <summary>
        /// Discards the argument. The data type stays the one given to the constructor.
        /// </summary>
        public void FieldDataType(FieldDataType type)
        {
            
        }

        #endregion

        #region IField Members

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Returns the constructor's data type, for example FieldDataType.Collection if that was
        /// passed in.
        /// </summary>
        public FieldDataType FieldDataType()
        {
            return m_fieldDataType;
        }

        #endregion

        #region IDomainElementFieldType Members


        public string Name
        {
            get
            {
                return m_stringName;
            }
        }

        /// <summary>
        /// Reports true while every other descriptive flag here is false.
        /// </summary>
        public bool IsStandardType
        {
            get { return true; }
        }

        /// <summary>
        /// The label is the localized text keyed by Name. The setter is a no-op, so a label cannot
        /// be overridden here.
        /// </summary>
        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
            set
            {
                
            }
        }

        #endregion

        #region IElementType Members

        /// <summary>
        /// Returns null, and SetReferenceElementType does not store an element type.
        /// </summary>
        public IElementType GetReferenceElementType()
        {
            return null;
        }

        public void SetReferenceCardinality(ReferenceCardinality cardinality)
        {
            
        }

        #endregion

    }

}
