/*
 * A string-keyed dictionary of PropertyValue that XmlSerializer reads and writes through
 * IXmlSerializable. Each entry becomes an Item element holding a Key element followed by the
 * PropertyValue written by its own XmlSerializer; ReadXml walks the same layout back and calls Add
 * for each entry.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    [XmlRoot("SerializablePropertyDictionary")]
    public class SerializablePropertyDictionary : Dictionary<string, PropertyValue>, IXmlSerializable
    {
        private const string ITEM_TAG = "Item";
        private const string KEY_PROPERTY = "Key";

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Move read head to first element from the IXmlSerializable object
            reader.MoveToContent();

            // Must be read before ReadStartElement consumes a self-closing element, because an
            // empty dictionary then has no end tag to read.
            bool wasEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();

            if (!wasEmpty)
            {
                reader.MoveToContent();

                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    wasEmpty = reader.IsEmptyElement;
                    reader.ReadStartElement(ITEM_TAG);

                    // A self-closing Item has no key or value, so it is skipped and nothing is
                    // added.
                    if (wasEmpty)
                    {
                        reader.MoveToContent();
                        continue;
                    }

                    // read key
                    string key = reader.ReadElementString(KEY_PROPERTY);

                    // read value
                    XmlSerializer vs = new XmlSerializer(typeof(PropertyValue));
                    PropertyValue value = (PropertyValue)vs.Deserialize(reader);

                    reader.ReadEndElement();

                    reader.MoveToContent();

                    // Dictionary.Add throws on a duplicate key, so XML with a repeated key fails
                    // to load.
                    Add(key, value);
                }

                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes no wrapper element; the caller writes the enclosing element, which ReadXml
        /// consumes with its first ReadStartElement.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<string, PropertyValue> pair in this)
            {
                writer.WriteStartElement(ITEM_TAG);

                writer.WriteElementString(KEY_PROPERTY, pair.Key);
                XmlSerializer kvs = new XmlSerializer(typeof(PropertyValue));
                kvs.Serialize(writer, pair.Value);

                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
