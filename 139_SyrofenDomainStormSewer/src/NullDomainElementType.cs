/*
 * Domain element type that carries only a name and a label and supports nothing. Lookups return
 * null or false, adds return null, and drops, deletes and refactors do nothing.
 * SupportedResultRecordTypeNames is the one member that returns an empty collection instead of
 * null. Id and ParentID are both 0. Several members are explicit interface implementations, and
 * they behave like the public ones.
 */
using Syrofen.Support.Support;
using System.Collections.Specialized;

namespace Syrofen.Domain.StormSewer
{
    public class NullDomainElementType : IDomainElementType
    {
        /// <summary>
        /// Name and label are fixed at construction and are the only state this type holds.
        /// </summary>
        private string m_stringName;
        private string m_stringLabel;

        public NullDomainElementType(string name, string label)
        {
            m_stringName = name;
            m_stringLabel = label;
        }

        /// <summary>
        /// Explicit implementation; returns null, so callers that enumerate the result must check
        /// for null first.
        /// </summary>
        FieldTypeCollection IModelingElementType.FieldTypes()
        {
            return null;
        }

        public IFieldType FieldType(string name)
        {
            return null;
        }

        IFieldType IModelingElementType.FieldType(int fieldTypeId)
        {
            return null;
        }

        /// <summary>
        /// Null rather than an empty collection, so callers must check before enumerating.
        /// </summary>
        public HmIDCollection SubElementTypes()
        {
            return null;
        }

        public void DropResultFieldType(int resultFieldTypeID)
        {
        }

        public HmIDCollection SupportedAlternativeTypeIDs()
        {
            return null;
        }

        /// <summary>
        /// Both overloads return false, whether or not parent types are included.
        /// </summary>
        public bool SupportsResultFieldType(int resultFieldTypeID)
        {
            return false;
        }

        public bool SupportsResultFieldType(int resultFieldTypeID, bool includeParentTypes)
        {
            return false;
        }

        /// <summary>
        /// Nothing is created. A caller that adds and then uses the result gets null.
        /// </summary>
        public IFieldType AddFieldType(string name, FieldDataType dataType)
        {
            return null;
        }

        /// <summary>
        /// Explicit implementation that registers nothing.
        /// </summary>
        void IDomainElementType.AddFieldType(int domainElementFieldTypeID)
        {
        }

        public bool SupportsFieldType(int domainElementFieldTypeID)
        {
            return false;
        }

        public bool SupportsFieldType(int domainElementFieldTypeID, bool includeParentTypes)
        {
            return false;
        }

        public bool FieldTypeExists(string name)
        {
            return false;
        }

        /// <summary>
        /// The enum's default value, that is whichever member equals zero.
        /// </summary>
        public Syrofen.Domain.DomainElementShapeType DomainElementShapeType()
        {
            return default(Syrofen.Domain.DomainElementShapeType);
        }

        public void AddResultFieldType(int resultFieldTypeID)
        {
        }

        public void DeleteFieldType(int fieldTypeId)
        {
        }

        /// <summary>
        /// Always false, so no alternative type applies to this element type.
        /// </summary>
        public bool SupportsAlternativeType(int alternativeTypeID, bool includeParentTypes)
        {
            return false;
        }

        public FieldTypeCollection FieldTypes(int alternativeTypeID, bool includeParentTypes)
        {
            return null;
        }

        /// <summary>
        /// Both explicit FieldTypes overloads return null, like the public one.
        /// </summary>
        FieldTypeCollection IDomainElementType.FieldTypes(int alternativeTypeID)
        {
            return null;
        }

        FieldTypeCollection IDomainElementType.FieldTypes(bool nonAlternativeFieldTypesOnly)
        {
            return null;
        }

        public void DropFieldType(int domainElementFieldTypeID)
        {
        }

        /// <summary>
        /// Refactoring up or down does nothing.
        /// </summary>
        public void RefactorFieldTypeUp(int domainElementFieldTypeID, int parentElementTypeID)
        {
        }

        public void RefactorFieldTypeDown(int domainElementFieldTypeID, int parentElementTyepID)
        {
        }

        /// <summary>
        /// A new empty collection on each call, so callers can enumerate it without a null check.
        /// </summary>
        public StringCollection SupportedResultRecordTypeNames()
        {
            return new StringCollection();
        }


        #region IModelingElementType Members

        /// <summary>
        /// Always 0, so this type cannot be told apart from other null types by Id alone.
        /// </summary>
        public int Id
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads as empty, and the setter discards any value.
        /// </summary>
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

        public string Name
        {
            get
            {
                return m_stringName;
            }
        }

        public bool IsStandardType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The setter ignores assignments, so Label keeps the constructor value.
        /// </summary>
        public string Label
        {
            get
            {
                return m_stringLabel;
            }
            set
            {
            }
        }

        /// <summary>
        /// Null, so callers cannot reach a data set type through it.
        /// </summary>
        public IDomainDataSetType DomainDataSetType
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ITreeElementType Members

        /// <summary>
        /// 0 for the tree parent.
        /// </summary>
        public int ParentID
        {
            get { return 0; }
        }


        #endregion
    }
}
