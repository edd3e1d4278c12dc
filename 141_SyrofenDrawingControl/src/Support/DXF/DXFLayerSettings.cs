/*
 * Stores the number of significant digits used for DXF export as a single XML element with one
 * attribute, written and read through the storage stream interfaces.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Support;

namespace Syrofen.Drawing.Control.Support.DXF
{
    public class DXFLayerSettings : IStorageElement
    {
        #region Private Member Variables

        private int m_intSignificantDigits;

        #endregion

        #region constructor

        public DXFLayerSettings()
        {
        }

        #endregion

        #region IStorageAtom Members

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;

            xmlStream.WriteStartElement("DXFLayerSettings");
            xmlStream.WriteAttribute("SignificantDigits", SignificantDigits);
            xmlStream.WriteEndElement();
        }

        /// <summary>
        /// Advances one content node and reads only if that node is named DXFLayerSettings;
        /// otherwise SignificantDigits keeps its current value, and a missing attribute reads as 0.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

            xmlStream.NextContentNode();

            if (xmlStream.Name == "DXFLayerSettings")
                SignificantDigits = xmlStream.ReadIntAttribute("SignificantDigits", 0);
        }

        public void PostRead()
        {
        }

        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// The storage Id is fixed at 8 for this element.
        /// </summary>
        public int Id
        {
            get { return 8; }
        }
        
        public string Name
        {
            get { return "DXFLayerSettings"; }
        }
        
        public bool LazyRead
        {
            get { return false; }
        }
        
        public int Version
        {
            get { return 1; }
        }

        #endregion

        public int SignificantDigits
        {
            get { return m_intSignificantDigits; }
            set { m_intSignificantDigits = value; }
        }
    }
}
