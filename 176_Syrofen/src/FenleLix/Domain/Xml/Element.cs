// The base of the MDX XML element model, which Syrofen.FenleLix.Domain.MDX uses. Only the members
// its callers use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.FenleLix.Domain.Xml
{
    /// <summary>
    /// One XML element of an MDX file: its registered, typed attributes and its child elements.
    /// A subclass registers its attributes and fixed children in the two Initialize methods, which
    /// the constructor calls.
    /// </summary>
    public abstract class Element : ISchemaElement
    {
        private readonly string _Name;
        private readonly Dictionary<string, AttributeDefinition> _AttributeDefinitions = new Dictionary<string, AttributeDefinition>();
        private readonly List<string> _AttributeOrder = new List<string>();
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();
        private readonly List<Element> _Children = new List<Element>();

        protected Element(string name)
        {
            _Name = name;
            InitializeAttributeDefinitions();
            InitializeChildElements();
        }

        protected abstract void InitializeAttributeDefinitions();
        protected abstract void InitializeChildElements();

        /// <summary>The XML element name.</summary>
        public string Name
        {
            get { return _Name; }
        }

        public virtual string Label { get; set; }

        public virtual string ItemType
        {
            get { return _Name; }
        }

        public object this[string attributeName]
        {
            get { return GetValue(attributeName); }
            set { SetElementValue(attributeName, value); }
        }

        #region Attributes

        /// <summary>
        /// The value set (or read from the file), else the registered default; null for a name that
        /// is neither registered nor set.
        /// </summary>
        public object GetValue(string fieldName)
        {
            object value;
            if (_Values.TryGetValue(fieldName, out value))
                return value;

            AttributeDefinition definition;
            if (_AttributeDefinitions.TryGetValue(fieldName, out definition))
                return definition.DefaultValue;

            return null;
        }

        /// <summary>
        /// Stores the value converted to the attribute's registered type; a name that is not
        /// registered keeps the value as given.
        /// </summary>
        public void SetElementValue(string fieldName, object value)
        {
            AttributeDefinition definition;
            if (_AttributeDefinitions.TryGetValue(fieldName, out definition))
                _Values[fieldName] = definition.Convert(value);
            else
            {
                if (!_AttributeOrder.Contains(fieldName))
                    _AttributeOrder.Add(fieldName);
                _Values[fieldName] = value;
            }
        }

        internal AttributeDefinition GetAttributeDefinition(string name)
        {
            AttributeDefinition definition;
            _AttributeDefinitions.TryGetValue(name, out definition);
            return definition;
        }

        /// <summary>The attributes to write: those set, and the required ones, in registration order.</summary>
        internal IEnumerable<KeyValuePair<string, object>> GetAttributesToWrite()
        {
            foreach (string name in _AttributeOrder)
            {
                AttributeDefinition definition = GetAttributeDefinition(name);
                if (_Values.ContainsKey(name) || (definition != null && definition.Required))
                    yield return new KeyValuePair<string, object>(name, GetValue(name));
            }
        }

        private void AddAttribute(string name, Type type, object defaultValue, bool required)
        {
            _AttributeDefinitions[name] = new AttributeDefinition(type, defaultValue, required);
            if (!_AttributeOrder.Contains(name))
                _AttributeOrder.Add(name);
        }

        protected void AddIntAttribute(string name, int defaultValue = 0, bool required = false)
        {
            AddAttribute(name, typeof(int), defaultValue, required);
        }

        protected void AddDoubleAttribute(string name, double defaultValue = 0.0, bool required = false)
        {
            AddAttribute(name, typeof(double), defaultValue, required);
        }

        protected void AddStringAttribute(string name, string defaultValue, bool required = false)
        {
            AddAttribute(name, typeof(string), defaultValue, required);
        }

        protected void AddBoolAttribute(string name, bool defaultValue, bool required = false)
        {
            AddAttribute(name, typeof(bool), defaultValue, required);
        }

        /// <summary>The default is the enumeration's member of value 0.</summary>
        protected void AddEnumAttribute(string name, Type enumType, bool required = false)
        {
            AddAttribute(name, enumType, Enum.ToObject(enumType, 0), required);
        }

        #endregion

        #region Children

        protected void AddChildElement(Element child)
        {
            _Children.Add(child);
        }

        protected void RemoveChildElements()
        {
            _Children.Clear();
        }

        /// <summary>The first child of that element name, or null.</summary>
        public Element GetChild(string name)
        {
            return _Children.FirstOrDefault(child => child.Name == name);
        }

        public IEnumerable<Element> GetChildren()
        {
            return _Children.ToList();
        }

        public int ChildCount
        {
            get { return _Children.Count; }
        }

        public bool ContainsChildOfType(string name)
        {
            return GetChild(name) != null;
        }

        /// <summary>
        /// The element for a child name met while reading a file that is not one of the fixed
        /// children; null (the child is skipped) unless a subclass knows the name.
        /// </summary>
        protected virtual Element CreateOptionalElementForName(string elementName)
        {
            return null;
        }

        /// <summary>
        /// The child that a file's child element of that name is read into: the fixed child of
        /// that name, else a new optional child, else null.
        /// </summary>
        internal virtual Element GetOrCreateChildForXml(string elementName)
        {
            Element child = GetChild(elementName);
            if (child == null)
            {
                child = CreateOptionalElementForName(elementName);
                if (child != null)
                    AddChildElement(child);
            }
            return child;
        }

        #endregion

        public override string ToString()
        {
            return Label ?? Name;
        }
    }

    /// <summary>The registered type, default and written-always flag of one attribute.</summary>
    internal class AttributeDefinition
    {
        public AttributeDefinition(Type type, object defaultValue, bool required)
        {
            Type = type;
            DefaultValue = defaultValue;
            Required = required;
        }

        public Type Type { get; private set; }
        public object DefaultValue { get; private set; }
        public bool Required { get; private set; }

        public object Convert(object value)
        {
            if (value == null || Type.IsInstanceOfType(value))
                return value;

            if (Type.IsEnum)
                return value is string ? Enum.Parse(Type, (string)value) : Enum.ToObject(Type, System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));

            return System.Convert.ChangeType(value, Type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
