/*
 * Holds one column choice for an annotation table: which field it shows, given by a field name
 * plus a descriptor type, and how the field is displayed (label, visibility, vertical text, row
 * height factor). The descriptor itself is not stored. It is looked up on each access through a
 * delegate that returns the current descriptor manager, so the owner can replace that manager
 * later. Read and Write store the settings as attributes of one XML element named by Name, and
 * Clone and CopyFrom carry over the same six values.
 */
using System;
using System.Xml;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasAnnotationTableFieldElement : ICanvasAnnotationTableFieldElement
    {
        /// <summary>
        /// The delegate is stored here, not called. FieldDescriptorType is not set and stays at the
        /// enum's zero value until it is assigned, copied or read.
        /// </summary>
        public CanvasAnnotationTableFieldElement(GetCanvasAnnotationTableFieldDescriptorManagerDelegate getfieldDescriptorManagerDelegate) : base()
        {
            m_getFieldDescriptorManagerDelegate = getfieldDescriptorManagerDelegate;
            m_fieldName = DEFAULT_FIELDNAME;
            m_label = DEFAULT_LABEL;
            m_isVisible = DEFAULT_IS_VISIBLE;
            m_isVertical = DEFAULT_IS_VERTICAL;
            m_rowHeightFactor = DEFAULT_ROW_HEIGHT_FACTOR;
        }
        #region ICanvasAnnotationTableFieldElement Members

        public string FieldName
        {
            get { return m_fieldName; }
            set { m_fieldName = value; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set { m_isVisible = value; }
        }

        public ICanvasAnnotationTableFieldDescriptor TableFieldDescriptors
        {
            // Each read invokes the delegate and searches by the current FieldDescriptorType and
            // FieldName, so changing either property changes which descriptor comes back.
            get { return FieldDescriptorManager.GetAnnotationTableFieldDescriptor(FieldDescriptorType, FieldName); ; }
            set 
            {
                // Only the name and type are taken from the given descriptor. The descriptor
                // object is not kept, and a later read of this property does a fresh lookup.
                FieldName = value.FieldName;
                FieldDescriptorType = value.FieldDescriptorType;
            }
        }

        public bool IsVertical
        {
            get { return m_isVertical; }
            set { m_isVertical = value; }
        }

        public double RowHeightFactor
        {
            get { return m_rowHeightFactor; }
            set { m_rowHeightFactor = value; }
        }

        public AnnotationTableFieldDescriptorType FieldDescriptorType
        {
            get { return m_fieldDescriptorType; }
            set { m_fieldDescriptorType = value; }
        }

        public string Name
        {
            get { return "CanvasAnnotationTableFieldElement"; }
        }

        public string AnnotationTableFieldDescriptorType
        {
            get
            {
                // The text key is "AnnotationTableFieldDescriptorType_" followed by the enum
                // member name of the looked-up descriptor's type, so this property depends on the
                // lookup above finding a descriptor.
                return TextManager.Current["AnnotationTableFieldDescriptorType_" + this.TableFieldDescriptors.FieldDescriptorType.ToString()];
            }
        }

        #endregion

        public void CopyFrom(object annotationTableOptions)
        {
            // The argument must be a CanvasAnnotationTableFieldElement; any other type makes this
            // cast throw InvalidCastException.
            CanvasAnnotationTableFieldElement option = (CanvasAnnotationTableFieldElement)annotationTableOptions;
            FieldName = option.FieldName;
            FieldDescriptorType = option.FieldDescriptorType;
            Label = option.Label;
            IsVisible = option.IsVisible;
            IsVertical = option.IsVertical;
            RowHeightFactor = option.RowHeightFactor;
        }

        #region IStorageAtom Members

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
            // Acts only when the stream is on an element named by Name. On any other node every
            // field keeps its value, and the stream is not advanced here.
            if (xmlStream.NodeType == XmlNodeType.Element && xmlStream.Name == this.Name)
            {
                m_fieldName = xmlStream.ReadStringAttribute("FieldName", DEFAULT_FIELDNAME);
                // Enum.Parse matches the attribute text against the enum's member names and throws
                // if it matches none.
                m_fieldDescriptorType = (AnnotationTableFieldDescriptorType)Enum.Parse(typeof(AnnotationTableFieldDescriptorType), xmlStream.ReadStringAttribute("FieldDescriptorType", DEFAULT_FIELDDESCRIPTORTYPE));
                m_label = xmlStream.ReadStringAttribute("Label", DEFAULT_LABEL);
                m_isVisible = xmlStream.ReadBooleanAttribute("IsVisible", DEFAULT_IS_VISIBLE);
                m_isVertical = xmlStream.ReadBooleanAttribute("IsVertical", DEFAULT_IS_VERTICAL);
                // Read as a double, so a fraction such as 1.5 written by Write comes back as written.
                m_rowHeightFactor = xmlStream.ReadDoubleAttribute("RowHeightFactor", DEFAULT_ROW_HEIGHT_FACTOR);
            }
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
            // The attribute names written here are the ones Read looks for, so renaming one needs
            // the same change in both methods.
            xmlStream.WriteStartElement(this.Name);
            xmlStream.WriteAttribute("FieldName", FieldName);
            xmlStream.WriteAttribute("FieldDescriptorType", FieldDescriptorType.ToString());
            xmlStream.WriteAttribute("Label", Label);
            xmlStream.WriteAttribute("IsVisible", IsVisible);
            xmlStream.WriteAttribute("IsVertical", IsVertical);
            xmlStream.WriteAttribute("RowHeightFactor", RowHeightFactor);
            xmlStream.WriteEndElement();
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The clone shares this instance's delegate, so both objects look up descriptors
            // through the same manager source.
            CanvasAnnotationTableFieldElement clonedOption = new CanvasAnnotationTableFieldElement(this.GetFieldDescriptorManagerDelegate);
            clonedOption.FieldName = this.FieldName;
            clonedOption.FieldDescriptorType = this.FieldDescriptorType;
            clonedOption.Label = this.Label;
            clonedOption.IsVisible = this.IsVisible;
            clonedOption.IsVertical = this.IsVertical;
            clonedOption.RowHeightFactor = this.RowHeightFactor;
            return clonedOption;
        }

        #endregion
        GetCanvasAnnotationTableFieldDescriptorManagerDelegate m_getFieldDescriptorManagerDelegate;
        private ICanvasAnnotationTableFieldDescriptorManager FieldDescriptorManager
        {
            // The delegate is invoked on every access; the manager it returns is never cached.
            get { return m_getFieldDescriptorManagerDelegate(); }
        }
        private GetCanvasAnnotationTableFieldDescriptorManagerDelegate GetFieldDescriptorManagerDelegate
        {
            get { return m_getFieldDescriptorManagerDelegate; }
        }
       
        #region Fields

        private readonly string DEFAULT_FIELDDESCRIPTORTYPE = "";
        private readonly string DEFAULT_FIELDNAME = "";
        private readonly string DEFAULT_LABEL = "";
        private readonly bool DEFAULT_IS_VISIBLE = true;
        private readonly bool DEFAULT_IS_VERTICAL = false;
        /// <summary>
        /// This is an int, widened to 2.0 when assigned to the double field or passed as the
        /// default to ReadDoubleAttribute. A stored element with no RowHeightFactor attribute reads
        /// back as 2.0.
        /// </summary>
        private readonly int DEFAULT_ROW_HEIGHT_FACTOR = 2;

        private string m_label;
        private bool m_isVisible;
        private bool m_isVertical;
        private double m_rowHeightFactor;
        private string m_fieldName;
        private AnnotationTableFieldDescriptorType m_fieldDescriptorType;
        #endregion
    }
}
