// Stand-in for the maker's EC instances: an instance of a class with an id and named property
// values, held as text or as native values; a calculated property's value is its expression,
// evaluated over the instance's other properties when it is read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    public interface IECPropertyValue : IECDump
    {
        /// <summary>The property the value is of; null for a value of none.</summary>
        IECProperty Property { get; }

        /// <summary>The property's type; null for a value of none.</summary>
        IECType Type { get; }

        /// <summary>The instance the value belongs to; null for a value of none.</summary>
        IECInstance Instance { get; }

        /// <summary>Sets the value's index in its array.</summary>
        void SetArrayIndex(int arrayIndex);

        /// <summary>A copy of the value, in the container given (none: null).</summary>
        IECPropertyValue Clone(IECValueContainer container);

        bool IsPrimitive { get; }
        bool IsStruct { get; }
        bool IsArray { get; }
        void SetToNull();
        bool TryGetNativeValue(out object value);
        bool TryGetStringValue(out string value);
        bool TryGetDoubleValue(out double value);

        string AccessString { get; }
        bool IsNull { get; }
        string StringValue { get; set; }

        /// <summary>The value as an integer; throws when it is none.</summary>
        int IntValue { get; set; }

        double DoubleValue { get; set; }
        object NativeValue { get; set; }

        bool TryGetIntValue(out int value);

        /// <summary>The instance, struct or array that holds the value.</summary>
        IECValueContainer Container { get; }

        /// <summary>The values inside a struct or array value; null for a primitive one.</summary>
        IECValueContainer ContainedValues { get; }

        /// <summary>The value's index in its array; -1 outside an array.</summary>
        int ArrayIndex { get; }
    }

    /// <summary>An instance enumerates its property values.</summary>
    public interface IECInstance : IECNamedValueContainer, Bentley.Collections.IExtendable, ICloneable
    {
        string InstanceId { get; set; }
        bool IsReadOnly { get; set; }
        void RemoveValue(IECPropertyValue propertyValue);

        /// <summary>The property's value as text; null when it is null or missing.</summary>
        string GetAsString(string accessString);

        /// <summary>Tells the instance's listeners that one of its values changed.</summary>
        void OnECPropertyValueChanged(IECPropertyValue propertyValue);

        event ECPropertyValueChangedHandler ECPropertyValueChanged;
    }

    public delegate void ECPropertyValueChangedHandler(object sender, ECPropertyValueChangedEventArgs args);

    public delegate void ECArrayCountChangedHandler(object sender, EventArgs args);

    public delegate void ECReferenceObjectChangedHandler(object sender, EventArgs args);

    /// <summary>Tells which value of an instance changed.</summary>
    public class ECPropertyValueChangedEventArgs : EventArgs
    {
        public ECPropertyValueChangedEventArgs(IECPropertyValue propertyValue)
        {
            PropertyValue = propertyValue;
        }

        public IECPropertyValue PropertyValue { get; private set; }
    }

    /// <summary>The relationship instances an instance takes part in.</summary>
    public interface IECRelationshipInstanceCollection : IEnumerable<IECInstance>
    {
    }

    public partial class StandaloneECInstance : IECInstance
    {
        private List<IECPropertyValue> m_values = new List<IECPropertyValue>();

        public StandaloneECInstance(IECClass classDefinition)
        {
            ClassDefinition = classDefinition;
            InstanceId = string.Empty;
        }

        public string InstanceId { get; set; }
        public IECClass ClassDefinition { get; private set; }
        public bool IsReadOnly { get; set; }

        private Bentley.Collections.OptimizedDictionary<object> m_extendedData;

        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }

        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
        }

        public void RemoveValue(IECPropertyValue propertyValue)
        {
            m_values.Remove(propertyValue);
        }

        /// <summary>A copy of the instance with copies of its values (its extended data is not copied).</summary>
        public virtual object Clone()
        {
            StandaloneECInstance clone = (StandaloneECInstance)MemberwiseClone();
            clone.m_values = new List<IECPropertyValue>();
            clone.m_extendedData = null;
            foreach (IECPropertyValue value in m_values)
                clone.m_values.Add(value.Clone(clone));
            return clone;
        }

        public IECPropertyValue GetPropertyValue(string accessString)
        {
            int dot = accessString.IndexOf('.');
            if (dot > 0)
            {
                IECStructValue structValue = GetPropertyValue(accessString.Substring(0, dot)) as IECStructValue;
                return structValue == null ? null : structValue.GetPropertyValue(accessString.Substring(dot + 1));
            }
            return m_values.Find(v => v.AccessString == accessString);
        }

        public void SetAsString(string accessString, string value)
        {
            IECPropertyValue propertyValue = m_values.Find(v => v.AccessString == accessString);
            if (propertyValue == null)
                m_values.Add(new ECPropertyValue(accessString, value));
            else
                propertyValue.StringValue = value;
        }

        public IECPropertyValue this[string accessString]
        {
            get
            {
                int dot = accessString.IndexOf('.');
                if (dot > 0)
                {
                    IECStructValue structValue = this[accessString.Substring(0, dot)] as IECStructValue;
                    return structValue == null ? null : structValue[accessString.Substring(dot + 1)];
                }
                IECPropertyValue propertyValue = m_values.Find(v => v.AccessString == accessString);
                if (propertyValue == null)
                {
                    ECClass ecClass = ClassDefinition as ECClass;
                    IECProperty property = ecClass == null ? null : ecClass.GetProperty(accessString);
                    propertyValue = ECPropertyValue.Create(accessString, property, this);
                    m_values.Add(propertyValue);
                }
                return propertyValue;
            }
        }

        public IEnumerator<IECPropertyValue> GetEnumerator()
        {
            foreach (IECPropertyValue value in m_values)
                yield return value;
        }

        /// <summary>With includeAll, a value for every property of the class (made when missing).</summary>
        public IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
        {
            if (includeAll && ClassDefinition != null)
                foreach (IECProperty property in ClassDefinition.Properties(true))
                    if (GetPropertyValue(property.Name) == null)
                        m_values.Add(ECPropertyValue.Create(property.Name, property, this));
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class ECPropertyValue : IECPropertyValue
    {
        protected object m_value;

        public ECPropertyValue(string accessString, string value)
        {
            AccessString = accessString;
            StringValue = value;
        }

        public string AccessString { get; private set; }

        protected IECProperty m_property;
        protected internal IECValueContainer m_container;
        private IECInstance m_instance;

        /// <summary>The class's property, when the instance's class has one of this name.</summary>
        public IECProperty Property
        {
            get { return m_property; }
            internal set { m_property = value; }
        }

        /// <summary>The instance the value belongs to, through its containers; null for a value of none.</summary>
        public virtual IECInstance Instance
        {
            get
            {
                if (m_instance != null)
                    return m_instance;
                if (m_container is IECInstance)
                    return (IECInstance)m_container;
                IECPropertyValue owner = m_container as IECPropertyValue;
                return owner == null ? null : owner.Instance;
            }
            internal set { m_instance = value; }
        }

        /// <summary>
        /// A calculated property gives its expression's value over the instance, or null when the
        /// expression cannot be evaluated; any other gives what was set.
        /// </summary>
        public virtual object NativeValue
        {
            get
            {
                if (Property != null && Property.CalculatedSpecification != null)
                    return Property.CalculatedSpecification.Evaluate(Instance);
                return m_value;
            }
            set { m_value = value; }
        }

        /// <summary>Numbers are written in the current culture.</summary>
        public virtual string StringValue
        {
            get
            {
                object value = NativeValue;
                if (value == null || value is string)
                    return (string)value;
                if (value is double)
                    return ((double)value).ToString("R", CultureInfo.CurrentCulture);
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            }
            set { m_value = value; }
        }

        public virtual bool IsNull
        {
            get { return NativeValue == null; }
        }

        public virtual int IntValue
        {
            get
            {
                object value = NativeValue;
                if (value == null || value is string)
                    return int.Parse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            set { m_value = value; }
        }

        public virtual double DoubleValue
        {
            get
            {
                object value = NativeValue;
                if (value == null || value is string)
                    return double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture);
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            set { m_value = value; }
        }

        public bool TryGetIntValue(out int value)
        {
            object native = NativeValue;
            if (native != null && !(native is string))
            {
                try
                {
                    value = Convert.ToInt32(native, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    value = 0;
                    return false;
                }
            }
            return int.TryParse((string)native, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}

namespace Bentley.ECObjects
{
    /// <summary>Writes itself for debugging.</summary>
    public interface IECDump
    {
        void Dump(System.IO.TextWriter writer, string prefix);
    }
}

namespace Bentley.ECObjects.Instance
{
    public class ECInstanceList : System.Collections.Generic.List<IECInstance>
    {
    }

    /// <summary>The instance lists a property pane shows together.</summary>
    public class ECInstanceListSet : System.Collections.Generic.List<ECInstanceList>
    {
    }
}
