/*
 * A string-keyed dictionary of PropertyValue that writes itself to XML as a series of Item
 * elements. Each Item holds a Key text element followed by XmlSerializer output for the value, for
 * example <Item><Key>k</Key><PropertyValue>…</PropertyValue></Item>. WriteXml writes only the
 * items and leaves the wrapper element to the caller. ReadXml reads the wrapper start tag, the
 * items and the wrapper end tag.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile
{
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;
    using ICollection = System.Collections.ICollection;
    using IEnumerable = System.Collections.IEnumerable;
    using IEnumerator = System.Collections.IEnumerator;
    using IDictionary = System.Collections.IDictionary;
    using IDictionaryEnumerator = System.Collections.IDictionaryEnumerator;

    [XmlRoot( "SerializablePropertyDictionary" )]
    public class SerializablePropertyDictionary : System.Collections.Generic.Dictionary<string, PropertyValue>, IXmlSerializable
    {
        private const string ITEM_TAG = "Item";
        private const string KEY_PROPERTY = "Key";

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // No schema is supplied.
            return null;
        }

        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();
            // An empty wrapper such as <SerializablePropertyDictionary/> has no end tag, so
            // reading stops after its start element rather than consuming the following content.
            bool wasEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if( wasEmpty == false )
            {
                reader.MoveToContent();

                while( reader.NodeType != XmlNodeType.EndElement )
                {
                    bool emptyItem = reader.IsEmptyElement;
                    reader.ReadStartElement( ITEM_TAG );
                    // An empty <Item/> adds no entry and has no end tag to read, so the loop moves
                    // straight on.
                    if( emptyItem == true)
                    {
                        reader.MoveToContent();
                        continue;
                    }
                    // Key must be a plain text element directly after the Item start tag;
                    // otherwise the reader throws XmlException.
                    string key = reader.ReadElementString( KEY_PROPERTY );
                    
                    XmlSerializer serializer = new XmlSerializer( typeof(PropertyValue) );
                    var value = (PropertyValue)serializer.Deserialize( reader );

                    reader.ReadEndElement();
                    reader.MoveToContent();

                    // Add throws ArgumentException on a repeated key, leaving the items read
                    // before it in the dictionary.
                    this.Add( key, value );
                }
                reader.ReadEndElement();
            }
        }

        public void WriteXml( XmlWriter writer )
        {
            foreach( var pair in this )
            {
                writer.WriteStartElement( ITEM_TAG );
                writer.WriteElementString( KEY_PROPERTY, pair.Key );
                XmlSerializer serializer = new XmlSerializer( typeof(PropertyValue) );                
                serializer.Serialize( writer, pair.Value );
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
