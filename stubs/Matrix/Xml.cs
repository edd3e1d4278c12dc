// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: the XML element base class
// that stanzas and the collaboration core's own elements derive from.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Matrix.Xml
{
    public class XmppXElement : XElement
    {
        public XmppXElement(string ns, string tagName) : base(XName.Get(tagName, ns ?? string.Empty))
        {
        }

        /// <summary>Reads an attribute as an enum: by the member's Name attribute, else by its name
        /// without regard to case; the default value when the attribute is missing or unknown.</summary>
        public T GetAttributeEnum<T>(string name) where T : struct
        {
            string value = (string)Attribute(name);
            if (value == null)
                return default(T);
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = field.GetCustomAttributes(typeof(Matrix.Attributes.NameAttribute), false).Cast<Matrix.Attributes.NameAttribute>().FirstOrDefault();
                if ((attribute != null && attribute.Name == value) || string.Equals(field.Name, value, StringComparison.OrdinalIgnoreCase))
                    return (T)field.GetValue(null);
            }
            return default(T);
        }

        public void SetAttribute(string name, string value)
        {
            SetAttributeValue(name, value);
        }

        public string GetAttribute(string name)
        {
            return (string)Attribute(name);
        }

        /// <summary>The text of the first child element with this local name, or null.</summary>
        public string GetTag(string tagName)
        {
            XElement tag = Elements().FirstOrDefault(e => e.Name.LocalName == tagName);
            return tag == null ? null : tag.Value;
        }

        /// <summary>Sets the text of the child element with this local name (in this element's
        /// namespace), adding it when missing.</summary>
        public void SetTag(string tagName, string value)
        {
            XElement tag = Elements().FirstOrDefault(e => e.Name.LocalName == tagName);
            if (tag == null)
            {
                tag = new XElement(Name.Namespace + tagName);
                Add(tag);
            }
            tag.Value = value ?? string.Empty;
        }

        /// <summary>The first child element of type T, or null.</summary>
        public T Element<T>() where T : XElement
        {
            return Elements().OfType<T>().FirstOrDefault();
        }

        public void Replace<T>(T element) where T : XElement
        {
            foreach (var old in Elements().OfType<T>().ToList())
                old.Remove();
            if (element != null)
                Add(element);
        }
    }
}
