// Reads and writes the MDX XML element model (Element) from and to XML.
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace Syrofen.FenleLix.Domain.Xml
{
    public static class PersistenceHelpers
    {
        /// <summary>
        /// The element as XML: its element name, the attributes set (and the required ones), and
        /// its children in order.
        /// </summary>
        public static XElement ToXml(Element element)
        {
            XElement xElement = new XElement(element.Name);
            foreach (var attribute in element.GetAttributesToWrite())
            {
                if (attribute.Value != null)
                    xElement.SetAttributeValue(attribute.Key, FormatValue(attribute.Value));
            }

            foreach (Element child in element.GetChildren())
                xElement.Add(ToXml(child));

            return xElement;
        }

        /// <summary>
        /// Fills the element from XML: each attribute is read as its registered type (others as
        /// text), and each child element into the element's child of that name; children that
        /// the element does not know are skipped.
        /// </summary>
        public static void PopulateSchemaDefFromXml(Element element, XElement source)
        {
            foreach (XAttribute attribute in source.Attributes())
            {
                string name = attribute.Name.LocalName;
                AttributeDefinition definition = element.GetAttributeDefinition(name);
                element.SetElementValue(name, definition == null ? attribute.Value : ParseValue(attribute.Value, definition.Type));
            }

            foreach (XElement xChild in source.Elements())
            {
                Element child = element.GetOrCreateChildForXml(xChild.Name.LocalName);
                if (child != null)
                    PopulateSchemaDefFromXml(child, xChild);
            }
        }

        private static string FormatValue(object value)
        {
            if (value is bool)
                return XmlConvert.ToString((bool)value);
            if (value is Enum)
                return value.ToString();
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        private static object ParseValue(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(bool))
                return XmlConvert.ToBoolean(text.Trim().ToLowerInvariant());
            if (type.IsEnum)
                return Enum.Parse(type, text.Trim(), true);
            if (type == typeof(int))
                return (int)Math.Round(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
            return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
        }
    }
}
