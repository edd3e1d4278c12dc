/*
 * Stores a map from field names to shapefile field names as a storage element: Read replaces the
 * map with the entries given by a Count attribute and that many content nodes, and Write emits the
 * count and one Mapping element per entry. Both methods cast the stream to its XML form, so a
 * stream of another kind throws at the cast.
 */
using System.Collections;
using System.Collections.Specialized;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// The user's settings element that maps field names to the short names written to shapefiles;
    /// the mappings read from the settings file are written back as they were.
    /// </summary>
    public class ShapefileFieldNameMapper : IStorageElement
    {
        #region IStorageElement Members

        public int Id
        {
            get { return 0; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get { return 1; }
        }

        public string Name
        {
            get { return "ShapefileFieldNameMapper"; }
        }

        public void PostRead()
        {
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;
            // Clearing first makes a read replace the whole map rather than merge into it.
            m_mappings.Clear();

            int iCount = xmlReadStream.ReadIntAttribute("Count", 0);
            for (int i = 0; i < iCount; ++i)
            {
                xmlReadStream.NextContentNode();
                // A repeated field name overwrites the earlier entry, so Count may exceed the
                // entries kept; a missing attribute reads as the empty string.
                m_mappings[xmlReadStream.ReadStringAttribute("FieldName", "")] = xmlReadStream.ReadStringAttribute("ShapefileFieldName", "");
            }
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;

            xmlWriteStream.WriteAttribute("Count", m_mappings.Count);
            foreach (DictionaryEntry entry in m_mappings)
            {
                xmlWriteStream.WriteStartElement("Mapping");
                xmlWriteStream.WriteAttribute("FieldName", (string)entry.Key);
                xmlWriteStream.WriteAttribute("ShapefileFieldName", (string)entry.Value);
                xmlWriteStream.WriteEndElement();
            }
        }

        #endregion

        private IDictionary m_mappings = new ListDictionary();
    }
}
