/*
 * Describes one field that an annotation table can show: the field's kind, its name, two
 * descriptor strings, the domain element types it applies to and its horizontal justification. The
 * values are set only through the constructor, and every property returns what the constructor
 * stored.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasAnnotationTableFieldDescriptorElement : ICanvasAnnotationTableFieldDescriptorElement
    {
        /// <summary>
        /// Fields keep their type defaults when the object is built this way: the strings and the
        /// array are null, and each enum holds its zero value.
        /// </summary>
        public CanvasAnnotationTableFieldDescriptorElement()
            : base()
        {
        }

        public CanvasAnnotationTableFieldDescriptorElement(DomainElementType[] supportedDomainElements, AnnotationTableFieldType fieldType, string fieldName, string descriptor1, string descriptor2, HorizontalJustification horizontalJustification)
        {
            // The caller's array is kept as is, not copied, so later changes to its elements show
            // through SupportedDomainElements.
            m_supportedDomainElements = supportedDomainElements;
            m_fieldType = fieldType;
            m_fieldName = fieldName;
            m_descriptor1 = descriptor1;
            m_descriptor2 = descriptor2;
            m_horizontalJustificaiton = horizontalJustification;
        }

        #region ICanvasAnnotationTableFieldDescriptorElement Members

        public AnnotationTableFieldType FieldType { get { return m_fieldType; } }
        public string FieldName { get { return m_fieldName; } }
        public string Descriptor1 { get { return m_descriptor1; } }
        public string Descriptor2 { get { return m_descriptor2; } }
        public DomainElementType[] SupportedDomainElements { get { return m_supportedDomainElements; } }
        public HorizontalJustification HorizontalJustification { get { return m_horizontalJustificaiton; } }

        #endregion

        #region INamable Members

        /// <summary>
        /// Returns the same constant text for every instance, whatever FieldName holds.
        /// </summary>
        public string Name { get { return "Field"; } }

        #endregion

        #region Fields
        AnnotationTableFieldType m_fieldType;
        string m_fieldName;
        string m_descriptor1;
        string m_descriptor2;
        HorizontalJustification m_horizontalJustificaiton;
        DomainElementType[] m_supportedDomainElements;

        private const string DEFAULT_FIELDNAME = "";
        private const AnnotationTableFieldType DEFAULT_DOMAINFIELDTYPE = AnnotationTableFieldType.DomainElementField;
        private const string DEFAULT_DESCRIPTOR1 = "";
        private const string DEFAULT_DESCRIPTOR2 = "";
        private const HorizontalJustification DEFAULT_HORIZONTALJUSTIFICATION = HorizontalJustification.Left;
        #endregion
    }
}
