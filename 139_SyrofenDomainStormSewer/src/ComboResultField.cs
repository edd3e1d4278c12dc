/*
 * Describes a result field using only constructor values. The id, data type, name and label are
 * returned as given. Every value query returns null, HasResults and IsActive return false for any
 * scenario, and the Notes, Label and Category setters throw away their input. The numerical engine
 * type and the result record type are each created on first access as null-object types, built
 * from the stored type name and its localized text, and cached for later reads.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class ComboResultField : IResultField
    {
        private FieldDataType m_fieldDataType;
        private string m_stringName;
        private string m_stringLabel;
        private string m_stringNumericalEngineTypeName;
        private string m_stringResultRecordTypeName;

        private INumericalEngineType m_numericalEngineType;
        private IResultRecordType m_resultRecordType;

        public ComboResultField(int id,
                                FieldDataType fieldDataType,
                                string name,
                                string label,
                                string numericalEngineTypeName,
                                string resultRecordTypeName)
        {
            this.Id = id;
            m_fieldDataType = fieldDataType;
            m_stringName = name;
            m_stringLabel = label;
            m_stringNumericalEngineTypeName = numericalEngineTypeName;
            m_stringResultRecordTypeName = resultRecordTypeName;
        }

        #region IField Members

        public object GetValue(int id)
        {
            return null;
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        /// <summary>
        /// This is an explicit interface implementation. The parameterless GetValues can only be
        /// called through an IField reference, not through a ComboResultField variable.
        /// </summary>
        IDictionary IField.GetValues()
        {
            return null;
        }

        #endregion

        #region IResultField Members

        public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
        {
            return null;
        }

        /// <summary>
        /// Returns false for every scenario id, in line with the null returned by every value query
        /// on this field.
        /// </summary>
        public bool HasResults(int scenarioId)
        {
            return false;
        }

        public bool IsActive(int scenarioId)
        {
            return false;
        }

        #endregion

        #region IField Members

        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Notes reads as an empty string here, not null as on ComboDomainElementField. Assignments
        /// are dropped.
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

        public FieldDataType FieldDataType
        {
            get
            {
                return m_fieldDataType;
            }
        }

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

        #endregion

        #region IResultField Members

        public INumericalEngineType NumericalEngineType
        {
            get
            {
                // The engine type is created once from the engine type name passed to the
                // constructor. Later reads return the cached instance.
                if (m_numericalEngineType == null)
                {
                    m_numericalEngineType = new NullNumericalEngineType(NumericalEngineTypeName,
                                                                        TextManager.Current[NumericalEngineTypeName]);
                }

                return m_numericalEngineType;
            }
        }

        public IResultRecordType ResultRecordType
        {
            get
            {
                // The result record type is built on first read from the stored result record type
                // name and then reused.
                if (m_resultRecordType == null)
                {
                    m_resultRecordType = new NullResultRecordType(ResultRecordTypeName,
                                                                  TextManager.Current[ResultRecordTypeName]);
                }

                return m_resultRecordType;
            }
        }

        #endregion

        #region Non Interface Support

        private string NumericalEngineTypeName
        {
            get
            {
                return m_stringNumericalEngineTypeName;
            }
        }

        private string ResultRecordTypeName
        {
            get
            {
                return m_stringResultRecordTypeName;
            }
        }

        #endregion
    }
}
