/*
 * Result record type that carries only a name and a label and defines no result fields. Adds and
 * lookups return null, existence checks return false, and deletes do nothing. Id is 0 and
 * IsStandardType is true.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class NullResultRecordType : IResultRecordType
    {
        /// <summary>
        /// Name and label are fixed at construction and are the only state this type holds.
        /// </summary>
        private string m_stringName;
        private string m_stringLabel;

        public NullResultRecordType(string name, string label)
        {
            m_stringName = name;
            m_stringLabel = label;
        }

        /// <summary>
        /// Nothing is created. A caller that adds and then uses the result gets null.
        /// </summary>
        public IFieldType AddFieldType(string name, FieldDataType type)
        {
            return null;
        }

        /// <summary>
        /// Always false, so existence checks never find a field type here.
        /// </summary>
        public bool FieldTypeExists(string name)
        {
            return false;
        }

        /// <summary>
        /// Does nothing, whatever ID is passed.
        /// </summary>
        public void DeleteFieldType(int resultFieldTypeId)
        {
        }

        /// <summary>
        /// Returns null rather than an empty collection, so callers must check before enumerating.
        /// </summary>
        public FieldTypeCollection FieldTypes()
        {
            return null;
        }

        /// <summary>
        /// Both FieldType overloads return null.
        /// </summary>
        public IFieldType FieldType(int fieldTypeId)
        {
            return null;
        }

        public IFieldType FieldType(string name)
        {
            return null;
        }

        #region IModelingElementType Members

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
        #endregion
    }
}
