// Stand-in for the maker's EC schema XML: a schema written as
// <ECSchema schemaName="" version="MM.mm" nameSpacePrefix=""> with <ECClass typeName=""> elements
// holding <ECProperty propertyName="" typeName=""/> and <ECArrayProperty propertyName="" typeName=""/>
// elements (isStruct, isCustomAttributeClass and isDomainClass on a class), and read back.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
{
    /// <summary>Makes the properties of the schemas read; a subclass may give a property another type.</summary>
    public class ECSchemaDefaultFactory
    {
        public virtual IECProperty CreateProperty(IECClass ecClass, string propertyName, IECType propertyType)
        {
            return new ECProperty(propertyName, propertyType);
        }
    }

    public class ECSchemaXmlStreamReader : IDisposable
    {
        private readonly Stream m_stream;
        private readonly ECSchemaDefaultFactory m_factory;

        public ECSchemaXmlStreamReader(Stream stream)
            : this(stream, new ECSchemaDefaultFactory())
        {
        }

        public ECSchemaXmlStreamReader(Stream stream, ECSchemaDefaultFactory factory)
        {
            m_stream = stream;
            m_factory = factory;
        }

        /// <summary>The schema in the stream; null when the stream holds no ECSchema element.</summary>
        public IECSchema Deserialize()
        {
            XmlDocument document = new XmlDocument();
            document.Load(m_stream);
            XmlElement root = document.DocumentElement;
            if (root == null || root.LocalName != "ECSchema")
                return null;

            int versionMajor = 0, versionMinor = 0;
            string[] version = root.GetAttribute("version").Split('.');
            if (version.Length == 2)
            {
                int.TryParse(version[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out versionMajor);
                int.TryParse(version[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out versionMinor);
            }
            ECSchema schema = new ECSchema(root.GetAttribute("schemaName"), versionMajor, versionMinor, root.GetAttribute("nameSpacePrefix"));
            foreach (XmlNode classNode in root.ChildNodes)
            {
                XmlElement classElement = classNode as XmlElement;
                if (classElement == null || classElement.LocalName != "ECClass")
                    continue;
                ECClass ecClass = new ECClass(classElement.GetAttribute("typeName"));
                ecClass.IsStruct = classElement.GetAttribute("isStruct") == "True";
                ecClass.IsCustomAttribute = classElement.GetAttribute("isCustomAttributeClass") == "True";
                ecClass.IsDomainClass = classElement.GetAttribute("isDomainClass") != "False";
                schema.AddClass(ecClass);
                foreach (XmlNode propertyNode in classElement.ChildNodes)
                {
                    XmlElement propertyElement = propertyNode as XmlElement;
                    if (propertyElement == null || (propertyElement.LocalName != "ECProperty" && propertyElement.LocalName != "ECArrayProperty"))
                        continue;
                    IECType type = ECObjects.TypeOfName(propertyElement.GetAttribute("typeName"));
                    if (propertyElement.LocalName == "ECArrayProperty")
                        type = new ECArrayType(type, 0, uint.MaxValue);
                    ecClass.Add(m_factory.CreateProperty(ecClass, propertyElement.GetAttribute("propertyName"), type));
                }
            }
            return schema;
        }

        public void Dispose()
        {
        }
    }

    public class ECSchemaXmlStreamWriter : IDisposable
    {
        private readonly Stream m_stream;
        private readonly Encoding m_encoding;

        public ECSchemaXmlStreamWriter(Stream stream)
            : this(stream, Encoding.UTF8)
        {
        }

        public ECSchemaXmlStreamWriter(Stream stream, Encoding encoding)
        {
            m_stream = stream;
            m_encoding = encoding;
        }

        public void Serialize(IECSchema schema)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = m_encoding, Indent = true, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(m_stream, settings))
            {
                writer.WriteStartElement("ECSchema");
                writer.WriteAttributeString("schemaName", schema.Name);
                writer.WriteAttributeString("version", string.Format(CultureInfo.InvariantCulture, "{0:00}.{1:00}", schema.VersionMajor, schema.VersionMinor));
                foreach (IECClass ecClass in schema.GetClasses())
                {
                    writer.WriteStartElement("ECClass");
                    writer.WriteAttributeString("typeName", ecClass.Name);
                    writer.WriteAttributeString("isStruct", ecClass.IsStruct ? "True" : "False");
                    writer.WriteAttributeString("isCustomAttributeClass", ecClass.IsCustomAttribute ? "True" : "False");
                    writer.WriteAttributeString("isDomainClass", ecClass.IsDomainClass ? "True" : "False");
                    foreach (IECProperty property in ecClass.Properties(false))
                    {
                        IECArrayType arrayType = property.Type as IECArrayType;
                        IECType type = arrayType == null ? property.Type : arrayType.ElementType;
                        writer.WriteStartElement(arrayType == null ? "ECProperty" : "ECArrayProperty");
                        writer.WriteAttributeString("propertyName", property.Name);
                        writer.WriteAttributeString("typeName", type == null ? "string" : type.Name);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        public void Dispose()
        {
        }

        /// <summary>Ends the writing: what was serialized is flushed to the stream (which stays open).</summary>
        public void Close()
        {
            m_stream.Flush();
        }
    }
}

namespace Bentley.ECObjects
{
    using Bentley.ECObjects.Schema;

    public static partial class ECObjects
    {
        /// <summary>The primitive or installed type of that name; a string type for a name that none has.</summary>
        internal static IECType TypeOfName(string name)
        {
            foreach (IECType type in new[] { StringType, DoubleType, IntegerType, BooleanType, DateTimeType })
                if (type.Name == name)
                    return type;
            return GetInstalledType(name) ?? StringType;
        }
    }
}
