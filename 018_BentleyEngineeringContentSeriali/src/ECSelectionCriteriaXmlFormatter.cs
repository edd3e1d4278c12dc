/*
 * Turns a tree of selection criteria into indented XML under an ECSelectionCriteria root and
 * rebuilds the tree from such XML. Write and Read recurse in step: each criterion becomes one
 * element, and a compound criterion nests its members as child elements in list order. Read
 * dispatches on the element name to rebuild the matching criterion. Class criteria are stored by
 * name, and their schema is located again on reading. Comparison values are written as
 * invariant-culture text and converted back to the primitive type's CLR type. Unknown criteria,
 * element names or type names raise exceptions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Serialization.Xml
{
    /// <summary>
    /// Writes selection criteria as XML and reads them back: a class criterion names its class
    /// and its schema's full name (the schema is located on reading), a primitive property-value
    /// criterion its property, type, operator and value, and a compound criterion its operator
    /// around its members.
    /// </summary>
    public class ECSelectionCriteriaXmlFormatter : IECSelectionCriteriaXmlFormatter
    {
        /// <summary>
        /// Write and Read share these element names, so renaming one breaks reading of XML already
        /// written.
        /// </summary>
        private const string ROOT = "ECSelectionCriteria";
        private const string CLASS = "ClassCriteria";
        private const string PROPERTY = "PrimitivePropertyValueCriteria";
        private const string COMPOUND = "CompoundCriteria";

        /// <summary>
        /// These IFormatter members are only stored; neither serializing path here reads them.
        /// </summary>
        public SerializationBinder Binder { get; set; }
        public StreamingContext Context { get; set; }
        public ISurrogateSelector SurrogateSelector { get; set; }

        public void Serialize(Stream serializationStream, object graph)
        {
            // The cast throws InvalidCastException when the graph is not an IECCriteria.
            Serialize(serializationStream, (IECCriteria)graph);
        }

        object IFormatter.Deserialize(Stream serializationStream)
        {
            return Deserialize(serializationStream);
        }

        public void Serialize(Stream serializationStream, IECCriteria criteria)
        {
            // CloseOutput is false, so the caller's stream stays open after the using block
            // disposes the writer, which flushes the XML into it.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(serializationStream, settings))
            {
                writer.WriteStartElement(ROOT);
                Write(writer, criteria);
                writer.WriteEndElement();
            }
        }

        public IECCriteria Deserialize(Stream serializationStream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(serializationStream);
            // Only the root's first child is read, and any sibling criteria are ignored. With
            // default whitespace handling the indentation is not a node, but a leading comment
            // would be taken as the first child and rejected.
            XmlElement criteria = document.DocumentElement == null ? null : document.DocumentElement.FirstChild as XmlElement;
            if (criteria == null || document.DocumentElement.Name != ROOT)
                throw new SerializationException(Message("NoCriteria"));
            return Read(criteria);
        }

        private static string Message(string name)
        {
            return ECObjectsXmlSerialization.StringResourceManager.GetString(name);
        }

        private static void Write(XmlWriter writer, IECCriteria criteria)
        {
            IECClassCriteria classCriteria = criteria as IECClassCriteria;
            IECPrimitivePropertyValueCriteria propertyCriteria = criteria as IECPrimitivePropertyValueCriteria;
            IECCompoundCriteria compoundCriteria = criteria as IECCompoundCriteria;
            // The kinds are tested in this order, so an object implementing more than one of these
            // interfaces is written as the first one it matches.
            if (classCriteria != null)
            {
                writer.WriteStartElement(CLASS);
                writer.WriteAttributeString("class", classCriteria.ClassDefinition.Name);
                writer.WriteAttributeString("schema", classCriteria.ClassDefinition.Schema.FullName);
                writer.WriteEndElement();
            }
            else if (propertyCriteria != null)
            {
                writer.WriteStartElement(PROPERTY);
                writer.WriteAttributeString("property", propertyCriteria.PropertyName);
                writer.WriteAttributeString("type", propertyCriteria.PropertyType.Name);
                writer.WriteAttributeString("operator", propertyCriteria.ComparisonOperator.ToString());
                IECPropertyValue value = propertyCriteria.ComparisonValue;
                // A missing or null value writes no text, which leaves the element without
                // children; Read then leaves ComparisonValue unset. A double 2.5 is written as 2.5
                // whatever the current culture.
                if (value != null && !value.IsNull)
                    writer.WriteString(Convert.ToString(value.NativeValue, CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            else if (compoundCriteria != null)
            {
                writer.WriteStartElement(COMPOUND);
                writer.WriteAttributeString("operator", compoundCriteria.CombinationOperator.ToString());
                // Members are written recursively inside the compound element, so the nesting in
                // the XML follows the criteria tree.
                foreach (IECCriteria member in compoundCriteria.CriteriaList)
                    Write(writer, member);
                writer.WriteEndElement();
            }
            else
                throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, Message("UnsupportedCriteria"), criteria.GetType().Name));
        }

        private static IECCriteria Read(XmlElement element)
        {
            switch (element.Name)
            {
                case CLASS:
                    {
                    string schemaName = element.GetAttribute("schema");
                    // LatestCompatible may return a newer compatible schema than the one named
                    // when written. A missing schema and a missing class both end in the same
                    // SerializationException.
                    IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.LatestCompatible, null, null);
                    IECClass ecClass = schema == null ? null : schema.GetClass(element.GetAttribute("class"));
                    if (ecClass == null)
                        throw new SerializationException(string.Format(CultureInfo.CurrentCulture, Message("ClassNotFound"), element.GetAttribute("class"), schemaName));
                    return new ECClassCriteria(ecClass);
                    }
                case PROPERTY:
                    {
                    IECType type = PrimitiveType(element.GetAttribute("type"));
                    // Enum.Parse expects the name written by ToString, matched case-sensitively,
                    // and throws ArgumentException on an unknown name.
                    ECPropertyComparisonOperations comparison = (ECPropertyComparisonOperations)Enum.Parse(typeof(ECPropertyComparisonOperations), element.GetAttribute("operator"));
                    ECPrimitivePropertyValueCriteria criteria = new ECPrimitivePropertyValueCriteria(element.GetAttribute("property"), type, comparison);
                    if (element.HasChildNodes)
                    {
                        IECPropertyValue value = new ECProperty(criteria.PropertyName, type).CreateValue(null);
                        // The value is made from a throwaway ECProperty of the parsed type. The
                        // text is then converted with invariant culture to that type's CLR type,
                        // so "2.5" becomes the double 2.5. Text that does not convert makes
                        // Convert.ChangeType throw.
                        value.NativeValue = Convert.ChangeType(element.InnerText, ((IECPrimitiveType)type).NativeCLRType, CultureInfo.InvariantCulture);
                        criteria.ComparisonValue = value;
                    }
                    return criteria;
                    }
                case COMPOUND:
                    {
                    ECCompoundCriteria criteria = new ECCompoundCriteria((ECCombinationOperations)Enum.Parse(typeof(ECCombinationOperations), element.GetAttribute("operator")));
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        // Whitespace, comments and other non-element nodes are skipped. Members
                        // are added in document order, matching the order Write emitted them.
                        if (node is XmlElement)
                            criteria.CriteriaList.Add(Read((XmlElement)node));
                    }
                    return criteria;
                    }
                default:
                    throw new SerializationException(string.Format(CultureInfo.CurrentCulture, Message("UnsupportedCriteria"), element.Name));
            }
        }

        /// <summary>The primitive type of that name.</summary>
        private static IECType PrimitiveType(string name)
        {
            // Only these five primitive types are recognised, matched by exact name. A criterion
            // written with any other type name cannot be read back and raises
            // SerializationException below.
            foreach (IECType type in new[] { Bentley.ECObjects.ECObjects.StringType, Bentley.ECObjects.ECObjects.DoubleType, Bentley.ECObjects.ECObjects.IntegerType, Bentley.ECObjects.ECObjects.BooleanType, Bentley.ECObjects.ECObjects.DateTimeType })
            {
                if (type.Name == name)
                    return type;
            }
            throw new SerializationException(string.Format(CultureInfo.CurrentCulture, Message("UnsupportedCriteria"), name));
        }
    }
}
