// Stand-in for the maker's Bentley.Serialization library (outside code): an object that writes
// and reads itself as XML with a caller's context, and a serializer that records the object's
// type so that it can be rebuilt without the caller naming it.
using System;
using System.Xml;

namespace Bentley.Serialization
{
    public interface IXmlSerializableWithContext
    {
        void WriteXml(XmlWriter writer, object context);
        void ReadXml(XmlReader reader, object context);
    }

    public static class DynamicXmlSerializer
    {
        private const string ElementName = "DynamicXmlSerializable";
        private const string TypeAttribute = "type";

        /// <summary>An object can be written when it writes itself and can be built again (public parameterless constructor).</summary>
        public static bool IsSerializable(object value)
        {
            return value is IXmlSerializableWithContext && value.GetType().GetConstructor(Type.EmptyTypes) != null;
        }

        public static void Serialize(XmlWriter writer, object context, object value)
        {
            if (!IsSerializable(value))
                throw new ArgumentException("The object cannot be serialized: " + (value == null ? "null" : value.GetType().FullName));
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString(TypeAttribute, value.GetType().AssemblyQualifiedName);
            ((IXmlSerializableWithContext)value).WriteXml(writer, context);
            writer.WriteEndElement();
        }

        public static object Deserialize(XmlReader reader, object context)
        {
            reader.MoveToContent();
            if (reader.NodeType != XmlNodeType.Element || reader.LocalName != ElementName)
                throw new XmlException("Expected a " + ElementName + " element.");
            string typeName = reader.GetAttribute(TypeAttribute);
            Type type = Type.GetType(typeName, true);
            IXmlSerializableWithContext value = (IXmlSerializableWithContext)Activator.CreateInstance(type);
            value.ReadXml(reader, context);
            return value;
        }
    }
}
