// Stand-in for the maker's EC instance XML: a struct value (or instance) is written as an element
// named by its class, in its schema's full name as namespace, holding one element per property
// that has a value (a struct's members nested, an array's members each in an element named by the
// member type); reading locates the schema, makes the class's value and sets the members back.
using System;
using System.Globalization;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
{
    public class ECInstanceXmlStringWriter
    {
        /// <summary>The instance as one XML element.</summary>
        public string Serialize(IECInstance instance)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                SerializeContainer(writer, instance);
            return text.ToString();
        }

        /// <summary>Writes the container (a struct value or an instance) as one element.</summary>
        public void SerializeContainer(XmlWriter writer, IECNamedValueContainer container)
        {
            IECClass ecClass = container is IECStructValue ? ((IECStructValue)container).ClassDefinition
                : container is IECInstance ? ((IECInstance)container).ClassDefinition : null;
            if (ecClass == null)
                throw new ArgumentException("The container has no class.", "container");
            writer.WriteStartElement(ecClass.Name, ecClass.Schema == null ? string.Empty : ecClass.Schema.FullName);
            WriteMembers(writer, container);
            writer.WriteEndElement();
            writer.Flush();
        }

        private static void WriteMembers(XmlWriter writer, System.Collections.Generic.IEnumerable<IECPropertyValue> members)
        {
            foreach (IECPropertyValue value in members)
            {
                if (value == null || value.Property == null || value.IsNull)
                    continue;
                writer.WriteStartElement(value.Property.Name);
                WriteValue(writer, value);
                writer.WriteEndElement();
            }
        }

        private static void WriteValue(XmlWriter writer, IECPropertyValue value)
        {
            if (value is IECArrayValue)
            {
                IECArrayType arrayType = value.Property.Type as IECArrayType;
                string memberName = arrayType == null ? "Member" : arrayType.ElementType.Name;
                foreach (IECPropertyValue member in (IECArrayValue)value)
                {
                    writer.WriteStartElement(memberName);
                    if (member != null && !member.IsNull)
                        WriteValue(writer, member);
                    writer.WriteEndElement();
                }
            }
            else if (value is IECStructValue)
                WriteMembers(writer, (IECStructValue)value);
            else
                writer.WriteString(Convert.ToString(value.NativeValue, CultureInfo.InvariantCulture));
        }
    }

    public class ECInstanceXmlReader
    {
        /// <summary>The struct value the XML describes; its class is located by the element's namespace (a schema's full name).</summary>
        public IECStructValue DeserializeStruct(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlElement root = document.DocumentElement;
            IECSchema schema = ECObjects.LocateSchema(root.NamespaceURI, SchemaMatchType.LatestCompatible, null, null);
            IECClass ecClass = schema == null ? null : schema.GetClass(root.LocalName);
            if (ecClass == null)
                throw new ECObjectsException.SchemaNotFound(root.NamespaceURI, "the located schemas");
            IECStructValue value = ecClass.CreateValue(new ECProperty(ecClass.Name, ecClass), null) as IECStructValue;
            ReadMembers(root, value);
            return value;
        }

        private static void ReadMembers(XmlElement element, IECNamedValueContainer container)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null)
                    ReadValue(child, container[child.LocalName]);
            }
        }

        private static void ReadValue(XmlElement element, IECPropertyValue value)
        {
            if (value == null)
                return;
            if (value is IECArrayValue)
            {
                foreach (XmlNode node in element.ChildNodes)
                {
                    XmlElement child = node as XmlElement;
                    if (child != null)
                        ReadValue(child, ((IECArrayValue)value).Add());
                }
            }
            else if (value is IECStructValue)
                ReadMembers(element, (IECStructValue)value);
            else
                SetPrimitive(value, element.InnerText);
        }

        /// <summary>Sets a number through its numeric setter, so that a value over a CLR property gets it.</summary>
        private static void SetPrimitive(IECPropertyValue value, string text)
        {
            IECPrimitiveType type = value.Type as IECPrimitiveType;
            Type nativeType = type == null ? typeof(string) : type.NativeCLRType;
            if (nativeType == typeof(double))
                value.DoubleValue = double.Parse(text, CultureInfo.InvariantCulture);
            else if (nativeType == typeof(int))
                value.IntValue = int.Parse(text, CultureInfo.InvariantCulture);
            else if (nativeType == typeof(bool))
                value.NativeValue = bool.Parse(text);
            else if (nativeType == typeof(DateTime))
                value.NativeValue = DateTime.Parse(text, CultureInfo.InvariantCulture);
            else
                value.StringValue = text;
        }
    }
}
