/*
 * Alternative type that carries only a name and a label and defines no fields. Every lookup
 * returns null or false. Every add returns null without creating anything. Deletes and drops do
 * nothing. Id is 0 and IsStandardType is true. Callers must therefore handle null collections and
 * null field types from it.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class NullAlternativeType : IAlternativeType
    {
        /// <summary>
        /// Name and label are fixed at construction and are the only state this type holds.
        /// </summary>
        private string m_stringName;
        private string m_stringLabel;

        public NullAlternativeType(string name, string label)
        {
            m_stringName = name;
            m_stringLabel = label;
        }

        /// <summary>
        /// Returns null rather than an empty collection, so callers that enumerate the result must
        /// check for null first.
        /// </summary>
        public FieldTypeCollection FieldTypes()
        {
            return null;
        }

        public IFieldType FieldType(string name)
        {
            return null;
        }

        public IFieldType FieldType(int fieldTypeId)
        {
            return null;
        }

        /// <summary>
        /// Nothing is created. A caller that adds and then uses the result gets null.
        /// </summary>
        public IDomainElementFieldType AddCollectionFieldType(string name, bool serializeAsBinary)
        {
            return null;
        }

        public ISystemRecordFieldType SystemRecordFieldType(string name)
        {
            return null;
        }

        public ISystemRecordFieldType SystemRecordFieldType(int fieldTypeId)
        {
            return null;
        }

        public ISystemRecordFieldType AddSystemRecordFieldType(string name, FieldDataType type)
        {
            return null;
        }

        public HmIDCollection SupportedDomainElementTypeIDs()
        {
            return null;
        }

        /// <summary>
        /// Always false, so existence checks never find a field type here.
        /// </summary>
        public bool SystemRecordFieldTypeExists(string name)
        {
            return false;
        }

        public IDomainElementFieldType AddFieldType(string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers)
        {
            return null;
        }

        public IDomainElementFieldType AddFieldType(string name, FieldDataType type)
        {
            return null;
        }

        public bool FieldTypeExists(string name)
        {
            return false;
        }

        public ISystemRecordFieldType AddSystemRecordCollectionFieldType(string name, bool serializeAsBinary)
        {
            return null;
        }

        /// <summary>
        /// Does nothing, whatever ID is passed.
        /// </summary>
        public void DeleteFieldType(int domainElementFieldTypeID)
        {
        }

        public FieldTypeCollection SystemRecordFieldTypes()
        {
            return null;
        }

        public FieldTypeCollection FieldTypes(int domainElementTypeID, bool excludeInherited)
        {
            return null;
        }

        public FieldTypeCollection FieldTypes(int domainElementTypeID)
        {
            return null;
        }

        /// <summary>
        /// This explicit interface version returns null just like the public overloads, so the
        /// result does not depend on how the object is typed.
        /// </summary>
        IDomainElementFieldType IAlternativeType.FieldType(int attributeTypeId)
        {
            return null;
        }

        IDomainElementFieldType IAlternativeType.FieldType(string name)
        {
            return null;
        }

        /// <summary>
        /// Does nothing, so deleting a system record field type leaves no change.
        /// </summary>
        void IAlternativeType.DeleteSystemRecordFieldType(int id)
        {
        }

        public void DropObsoleteObjects()
        {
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

        /// <summary>
        /// Reports itself as a standard type.
        /// </summary>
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
    }
}
