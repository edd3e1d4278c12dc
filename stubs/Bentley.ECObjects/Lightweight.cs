// Stand-in for the maker's lightweight EC classes: a class whose properties read and write the
// fields of a plain CLR object through the caller's delegates, and the instance made over one such
// object. Only string and integer property types are provided.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
    public enum LWIsNullReturnValue
    {
        Value,
        NoOpinion
    }

    public delegate LWIsNullReturnValue IsNullDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

    public abstract partial class LightweightType : IECType
    {
        public abstract string Name { get; }
        internal abstract object GetValue(object instanceData, object propertyData, IECPropertyValue propVal);
        internal abstract void SetValue(object instanceData, object propertyData, IECPropertyValue propVal, object value);
    }

    public class LightweightStringType : LightweightType
    {
        public delegate string ValueDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
        public delegate void SetDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value);

        private readonly ValueDelegate m_get;
        private readonly SetDelegate m_set;

        public LightweightStringType(ValueDelegate getValue, SetDelegate setValue)
        {
            m_get = getValue;
            m_set = setValue;
        }

        public override string Name { get { return "string"; } }

        internal override object GetValue(object instanceData, object propertyData, IECPropertyValue propVal)
        {
            return m_get(instanceData, propertyData, 0, propVal);
        }

        internal override void SetValue(object instanceData, object propertyData, IECPropertyValue propVal, object value)
        {
            m_set(instanceData, propertyData, 0, propVal, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    public class LightweightInt32Type : LightweightType
    {
        public delegate int ValueDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
        public delegate void SetDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value);

        private readonly ValueDelegate m_get;
        private readonly SetDelegate m_set;

        public LightweightInt32Type(ValueDelegate getValue, SetDelegate setValue)
        {
            m_get = getValue;
            m_set = setValue;
        }

        public override string Name { get { return "int"; } }

        internal override object GetValue(object instanceData, object propertyData, IECPropertyValue propVal)
        {
            return m_get(instanceData, propertyData, 0, propVal);
        }

        internal override void SetValue(object instanceData, object propertyData, IECPropertyValue propVal, object value)
        {
            m_set(instanceData, propertyData, 0, propVal, Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }
    }

    public class LightweightProperty : ECProperty
    {
        public LightweightProperty(string name, LightweightType type, object propertyData)
            : base(name, type)
        {
            LightweightType = type;
            PropertyData = propertyData;
        }

        internal LightweightType LightweightType { get; private set; }
        internal object PropertyData { get; private set; }
    }

    public class LightweightClass : ECClass
    {
        private readonly List<LightweightProperty> m_properties = new List<LightweightProperty>();

        public LightweightClass(string name)
            : base(name)
        {
        }

        public void Add(LightweightProperty property)
        {
            base.Add(property);
            m_properties.Add(property);
        }

        public IECInstance CreateInstance(object instanceData)
        {
            return new LightweightInstance(this, instanceData);
        }

        internal LightweightProperty Find(string name)
        {
            return m_properties.Find(p => p.Name == name);
        }

        internal IEnumerable<LightweightProperty> Properties
        {
            get { return m_properties; }
        }
    }

    internal partial class LightweightInstance : IECInstance
    {
        private readonly LightweightClass m_class;
        private readonly object m_instanceData;

        internal LightweightInstance(LightweightClass lwClass, object instanceData)
        {
            m_class = lwClass;
            m_instanceData = instanceData;
        }

        public string InstanceId { get; set; }
        public IECClass ClassDefinition { get { return m_class; } }

        /// <summary>Null when the class has no property of that name.</summary>
        public IECPropertyValue GetPropertyValue(string accessString)
        {
            LightweightProperty property = m_class.Find(accessString);
            return property == null ? null : new LightweightPropertyValue(m_instanceData, property);
        }

        public void SetAsString(string accessString, string value)
        {
            this[accessString].StringValue = value;
        }

        public IECPropertyValue this[string accessString]
        {
            get { return GetPropertyValue(accessString); }
        }

        public IEnumerator<IECPropertyValue> GetEnumerator()
        {
            foreach (LightweightProperty property in m_class.Properties)
                yield return new LightweightPropertyValue(m_instanceData, property);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
        {
            return GetEnumerator();
        }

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

        /// <summary>The values are the CLR object's properties: removing one sets it to null.</summary>
        public void RemoveValue(IECPropertyValue propertyValue)
        {
            propertyValue.SetToNull();
        }

        /// <summary>Another instance over the same CLR object.</summary>
        public object Clone()
        {
            return new LightweightInstance(m_class, m_instanceData) { InstanceId = InstanceId };
        }
    }

    internal partial class LightweightPropertyValue : IECPropertyValue
    {
        private readonly object m_instanceData;
        private readonly LightweightProperty m_property;

        internal LightweightPropertyValue(object instanceData, LightweightProperty property)
        {
            m_instanceData = instanceData;
            m_property = property;
        }

        public string AccessString { get { return m_property.Name; } }
        public IECValueContainer Container { get { return null; } }
        public IECValueContainer ContainedValues { get { return null; } }
        public int ArrayIndex { get { return -1; } }
        public bool IsNull { get { return NativeValue == null; } }

        public object NativeValue
        {
            get { return m_property.LightweightType.GetValue(m_instanceData, m_property.PropertyData, this); }
            set { m_property.LightweightType.SetValue(m_instanceData, m_property.PropertyData, this, value); }
        }

        public string StringValue
        {
            get { return Convert.ToString(NativeValue, CultureInfo.InvariantCulture); }
            set { NativeValue = value; }
        }

        public int IntValue
        {
            get { return Convert.ToInt32(NativeValue, CultureInfo.InvariantCulture); }
            set { NativeValue = value; }
        }

        public double DoubleValue
        {
            get { return Convert.ToDouble(NativeValue, CultureInfo.InvariantCulture); }
            set { NativeValue = value; }
        }

        public bool TryGetIntValue(out int value)
        {
            return int.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}
