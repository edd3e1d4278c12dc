/*
 * Holds one setting, whether the annotation table is visible, which defaults to false, and stores
 * it as an attribute of an XML element named by Name. Clone builds a fresh instance and fills it
 * through CopyFrom.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasAnnotationTableOptions : ICanvasAnnotationTableOptions
    {
        public CanvasAnnotationTableOptions() : base()
        {
        }

        #region ICloneable Members

        public object Clone()
        {
            CanvasAnnotationTableOptions clonedOption = new CanvasAnnotationTableOptions();
            clonedOption.CopyFrom(this);
            return clonedOption;
        }

        /// <summary>
        /// Copies the single flag. Clone relies on this method, so any new setting must be added
        /// here to survive cloning.
        /// </summary>
        public void CopyFrom(object canvasAnnotationTableOptions)
        {
            CanvasAnnotationTableOptions option = canvasAnnotationTableOptions as CanvasAnnotationTableOptions;
            this.IsAnnotationTableVisible = option.IsAnnotationTableVisible;
        }

        #endregion

        #region IStorageAtom Members

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
            // Read moves one content node forward before reading the attribute, so the stream must
            // sit just before the element that Write produced. A missing attribute gives false.
            xmlStream.NextContentNode();
            this.IsAnnotationTableVisible = xmlStream.ReadBooleanAttribute("IsAnnotationTableVisible", DEFAULT_IS_ANNOTATION_TABLE_VISIBLE);
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
            xmlStream.WriteStartElement(this.Name);
            xmlStream.WriteAttribute("IsAnnotationTableVisible", this.IsAnnotationTableVisible);
            xmlStream.WriteEndElement();
        }
        #region INamable Members

        public string Name { get { return "CanvasAnnotationTableOptions";}}

        #endregion
        #endregion

        #region ICanvasAnnotationTableOptions Members

        public bool IsAnnotationTableVisible
        {
            get{return m_isAnnotationTableVisible;}
            set{this.m_isAnnotationTableVisible = value;}
        }

        #endregion

        #region Fields
        bool m_isAnnotationTableVisible = false;
        private const bool DEFAULT_IS_ANNOTATION_TABLE_VISIBLE = false;
        #endregion
    }
}
