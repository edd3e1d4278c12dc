/*
 * Describes a domain element field using only the values given to its constructor. The id, data
 * type, name and label are returned unchanged. Every value query returns null, and the Notes,
 * Label and Category setters throw away what they are given. The alternative type and the owning
 * domain element type are built on first access as null-object types, each from the stored type
 * name and its localized text from TextManager.Current, and then cached. No call order is
 * required, because nothing here reads stored field data.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer
{
    public class ComboDomainElementField : IDomainElementField
    {
        private FieldDataType m_fieldDataType;
        private string m_stringName;
        private string m_stringLabel;
        private string m_stringAlternativeTypeName;
        private string m_stringDomainElementTypeName;

        /// <summary>
        /// Both lazy caches start as null. m_domainElementType is shared by OwnerDomainElementType
        /// and DomainElementType.
        /// </summary>
        private IAlternativeType m_alternativeType;
        private IDomainElementType m_domainElementType;

        public ComboDomainElementField(int id,
                                       FieldDataType fieldDataType,
                                       string name,
                                       string label,
                                       string alternativeTypeName,
                                       string domainElementTypeName)
        {
            this.Id = id;
            m_fieldDataType = fieldDataType;
            m_stringName = name;
            m_stringLabel = label;
            m_stringAlternativeTypeName = alternativeTypeName;
            m_stringDomainElementTypeName = domainElementTypeName;
        }

        #region IField Members

        /// <summary>
        /// The field holds no data, so a lookup gives null whatever id is passed.
        /// </summary>
        public object GetValue(int id)
        {
            return null;
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        public System.Collections.IDictionary GetValues()
        {
            return null;
        }

        #endregion

        #region IAlternativeField Members

        public IAlternativeRecord AlternativeRecord()
        {
            return null;
        }

        #endregion

        #region IField Members

        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Notes always reads as null, and any value assigned to it is dropped.
        /// </summary>
        public string Notes
        {
            get
            {
                return null;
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

            // Assignments are ignored, so Label keeps returning the label passed to the
            // constructor.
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

        #region IFieldType Members

        public string TableName
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region IField Members

        public IAlternativeType AlternativeType
        {
            get
            {
                // The alternative type is created once, keyed by the constructor's alternative
                // type name. Later reads return the same instance.
                if (m_alternativeType == null)
                {
                    m_alternativeType = new NullAlternativeType(AlternativeTypeName,
                                                                TextManager.Current[AlternativeTypeName]);
                }

                return m_alternativeType;
            }
        }

        #endregion

        #region IFieldType Members

        public IDomainElementType OwnerDomainElementType
        {
            get
            {
                // OwnerDomainElementType and DomainElementType fill the same cache. Whichever is
                // read first creates the instance, and from then on both return that same object.
                if (m_domainElementType == null)
                {
                    m_domainElementType = new NullDomainElementType(DomainElementTypeName,
                                                                    TextManager.Current[DomainElementTypeName]);
                }

                return m_domainElementType;
            }
        }

        public IDomainElementType DomainElementType
        {
            get
            {
                if (m_domainElementType == null)
                {
                    m_domainElementType = new NullDomainElementType(DomainElementTypeName,
                                                                    TextManager.Current[DomainElementTypeName]);
                }

                return m_domainElementType;
            }
        }

        #endregion

        #region Non Interface Support

        private string AlternativeTypeName
        {
            get
            {
                return m_stringAlternativeTypeName;
            }
        }

        private string DomainElementTypeName
        {
            get
            {
                return m_stringDomainElementTypeName;
            }
        }

        #endregion
    }
}
