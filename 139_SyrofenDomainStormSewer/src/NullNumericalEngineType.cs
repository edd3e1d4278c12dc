/*
 * Numerical engine type that carries only a name and a label and has no fields, results or
 * calculation class. Lookups return null or false, adds return null, and drops and deletes do
 * nothing. The product filter is a new empty list on each call, and setting it has no effect.
 * MakeComposite does nothing, so IsComposite stays false.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class NullNumericalEngineType : INumericalEngineType
    {
        /// <summary>
        /// Name and label are fixed at construction and are the only state this type holds.
        /// </summary>
        private string m_stringName;
        private string m_stringLabel;

        public NullNumericalEngineType(string name, string label)
        {
            m_stringName = name;
            m_stringLabel = label;
        }

        /// <summary>
        /// A new empty list on each call. Changes to it are not kept, and a later call returns
        /// empty again.
        /// </summary>
        public System.Collections.Generic.IList<string> GetFilteringByProduct()
        {
            return new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Discards the list, so a following GetFilteringByProduct still returns empty.
        /// </summary>
        public void SetFilteringByProduct(System.Collections.Generic.IList<string> products)
        {
        }

        /// <summary>
        /// Nothing is created. A caller that adds and then uses the result gets null.
        /// </summary>
        public IFieldType AddCalculationOptionsCollectionFieldType(string name, bool serializeAsBinary)
        {
            return null;
        }

        public void DeleteCalculationOptionsFieldType(string name)
        {
        }

        /// <summary>
        /// Returns null rather than an empty collection.
        /// </summary>
        public FieldTypeCollection CalculationOptionsFieldTypes()
        {
            return null;
        }

        /// <summary>
        /// Always false, so no field type is supported.
        /// </summary>
        public bool SupportsFieldType(int fieldTypeID)
        {
            return false;
        }

        public IFieldType AddCalculationOptionsFieldType(string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers)
        {
            return null;
        }

        public IFieldType AddCalculationOptionsFieldType(string name, FieldDataType type)
        {
            return null;
        }

        /// <summary>
        /// Null for both scenario and per-element result field types.
        /// </summary>
        public FieldTypeCollection ScenarioResultFieldTypes()
        {
            return null;
        }

        public FieldTypeCollection ResultFieldTypes(string resultRecordTypeName, int domainElementTypeID)
        {
            return null;
        }

        public void AddResultFieldType(int resultFieldTypeID)
        {
        }

        /// <summary>
        /// Null whatever the name or record type name.
        /// </summary>
        public IResultFieldType ResultFieldType(string name, string resultRecordTypeName)
        {
            return null;
        }

        /// <summary>
        /// Returns null here, unlike the null domain element type, which returns an empty
        /// collection.
        /// </summary>
        public System.Collections.Specialized.StringCollection SupportedResultRecordTypeNames()
        {
            return null;
        }

        public IFieldType CalculationOptionsFieldType(string name)
        {
            return null;
        }

        #region IModelingElementType Members

        /// <summary>
        /// Both FieldType overloads return null.
        /// </summary>
        public IFieldType FieldType(string name)
        {
            return null;
        }

        public IFieldType FieldType(int fieldTypeId)
        {
            return null;
        }

        public bool FieldTypeExists(string name)
        {
            return false;
        }

        /// <summary>
        /// Always false, so existence checks never find an options field type.
        /// </summary>
        public bool CalculationOptionsFieldTypeExists(string name)
        {
            return false;
        }

        /// <summary>
        /// Ignores both arguments, so the engine does not become composite.
        /// </summary>
        public void MakeComposite(INumericalEngineType[] engines, INumericalEngineType engine)
        {
        }

        public void DropResultFieldType(int resultFieldId)
        {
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

        #region INumericalEngineType Members

        /// <summary>
        /// No calculation class: reads empty, and the setter discards any value.
        /// </summary>
        public string CalculationClassName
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
        /// No calculation assembly: reads empty, and the setter discards any value.
        /// </summary>
        public string CalculationAssemblyName
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }
        #endregion

        #region IDomainElementType Members

        /// <summary>
        /// Returns null rather than an empty collection.
        /// </summary>
        public FieldTypeCollection FieldTypes()
        {
            return null;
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

        #region INumericalEngineType Members


        /// <summary>
        /// Always false, because MakeComposite records nothing.
        /// </summary>
        public bool IsComposite
        {
            get { return false; }
        }
        #endregion
    }
}
