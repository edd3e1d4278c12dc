// Stand-in for the maker's EC object model, continued: named-value containers (instances and
// struct values), array values, custom attributes on schemas, classes and properties, and the
// lookups by name that the EC storage parts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    /// <summary>Something that holds property values by access string (an instance or a struct value).</summary>
    public interface IECNamedValueContainer : IEnumerable<IECPropertyValue>
    {
        /// <summary>The value of that property, or null when the container has none.</summary>
        IECPropertyValue GetPropertyValue(string accessString);

        /// <summary>The value of that property; made when it is missing and the flags allow it, else null.</summary>
        IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound);

        void SetAsString(string accessString, string value);

        /// <summary>The value of that property; made (null) on first use.</summary>
        IECPropertyValue this[string accessString] { get; }
    }

    /// <summary>A struct-valued property: its members are values by access string.</summary>
    public interface IECStructValue : IECPropertyValue, IECNamedValueContainer
    {
    }

    /// <summary>An array-valued property: its members are values by index.</summary>
    public interface IECArrayValue : IECPropertyValue, IEnumerable<IECPropertyValue>
    {
        int Count { get; }
        IECPropertyValue this[int index] { get; }

        /// <summary>Adds a member (null, or an empty struct) at the end and gives it.</summary>
        IECPropertyValue Add();

        bool RemoveValue(IECPropertyValue value);
        void Clear();
    }

    /// <summary>An array whose members are struct values.</summary>
    public interface IECStructArrayValue : IECArrayValue
    {
    }

    /// <summary>An instance of a class, for a class that makes its own kind of instance.</summary>
    public class ECInstance : StandaloneECInstance
    {
        public ECInstance(IECClass classDefinition)
            : base(classDefinition)
        {
        }
    }

    public partial class StandaloneECInstance
    {
        public IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            IECPropertyValue value = GetPropertyValue(accessString);
            if (value == null && (createPropertyIfNotFound || createStructIfNotFound || createArrayIfNotFound))
                value = this[accessString];
            return value;
        }

        /// <summary>The property's value as text; null when it is null or missing.</summary>
        public string GetAsString(string accessString)
        {
            IECPropertyValue value = GetPropertyValue(accessString);
            return value == null ? null : value.StringValue;
        }
    }

    internal partial class ECPropertyValue
    {
        /// <summary>A value of the property's kind: a struct value for a struct class, an array value for an array type.</summary>
        internal static ECPropertyValue Create(string accessString, IECProperty property, IECInstance instance)
        {
            IECType type = property == null ? null : property.Type;
            ECPropertyValue value;
            if (type is IECClass)
                value = new ECStructValue(accessString, (IECClass)type);
            else if (type is ECArrayType)
                value = new ECArrayValue(accessString, ((ECArrayType)type).ElementType);
            else
                value = new ECPropertyValue(accessString, null);
            value.Property = property;
            value.Instance = instance;
            return value;
        }

        public virtual bool IsPrimitive
        {
            get { return true; }
        }

        public virtual bool IsStruct
        {
            get { return false; }
        }

        public virtual bool IsArray
        {
            get { return false; }
        }

        public void SetToNull()
        {
            m_value = null;
        }

        public bool TryGetNativeValue(out object value)
        {
            value = NativeValue;
            return value != null;
        }

        public bool TryGetStringValue(out string value)
        {
            value = StringValue;
            return value != null;
        }
    }

    /// <summary>A struct value: an instance of the struct class inside its owner.</summary>
    internal class ECStructValue : ECPropertyValue, IECStructValue
    {
        private readonly StandaloneECInstance m_members;

        internal ECStructValue(string accessString, IECClass structClass)
            : base(accessString, null)
        {
            m_members = new StandaloneECInstance(structClass);
        }

        public override bool IsPrimitive { get { return false; } }
        public override bool IsStruct { get { return true; } }
        public override bool IsNull { get { return false; } }

        public IECPropertyValue GetPropertyValue(string accessString) { return m_members.GetPropertyValue(accessString); }

        public IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            return m_members.FindPropertyValue(accessString, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
        }

        public void SetAsString(string accessString, string value) { m_members[accessString].StringValue = value; }
        public IECPropertyValue this[string accessString] { get { return m_members[accessString]; } }
        public IEnumerator<IECPropertyValue> GetEnumerator() { return m_members.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>An array value: its members are kept in order.</summary>
    internal class ECArrayValue : ECPropertyValue, IECStructArrayValue
    {
        private readonly List<ECPropertyValue> m_members = new List<ECPropertyValue>();
        private readonly IECType m_memberType;

        internal ECArrayValue(string accessString, IECType memberType)
            : base(accessString, null)
        {
            m_memberType = memberType;
        }

        public override bool IsPrimitive { get { return false; } }
        public override bool IsArray { get { return true; } }
        public override bool IsNull { get { return false; } }

        public int Count { get { return m_members.Count; } }
        public IECPropertyValue this[int index] { get { return m_members[index]; } }

        public IECPropertyValue Add()
        {
            string accessString = AccessString + "[" + m_members.Count.ToString(CultureInfo.InvariantCulture) + "]";
            ECPropertyValue member = m_memberType is IECClass
                ? new ECStructValue(accessString, (IECClass)m_memberType)
                : new ECPropertyValue(accessString, null);
            m_members.Add(member);
            return member;
        }

        public bool RemoveValue(IECPropertyValue value) { return m_members.Remove(value as ECPropertyValue); }
        public void Clear() { m_members.Clear(); }
        public IEnumerator<IECPropertyValue> GetEnumerator() { foreach (ECPropertyValue member in m_members) yield return member; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Bentley.ECObjects.Lightweight
{
    using Bentley.ECObjects.Schema;

    internal partial class LightweightInstance
    {
        public IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            return GetPropertyValue(accessString);
        }
    }

    internal partial class LightweightPropertyValue
    {
        public bool IsPrimitive { get { return true; } }
        public bool IsStruct { get { return false; } }
        public bool IsArray { get { return false; } }

        public void SetToNull()
        {
            NativeValue = null;
        }

        public bool TryGetNativeValue(out object value)
        {
            value = NativeValue;
            return value != null;
        }

        public bool TryGetStringValue(out string value)
        {
            value = StringValue;
            return value != null;
        }
    }

    internal partial class LightweightInstance
    {
        public string GetAsString(string accessString)
        {
            IECPropertyValue value = GetPropertyValue(accessString);
            return value == null ? null : value.StringValue;
        }
    }

    public abstract partial class LightweightType
    {
        public bool IsPrimitive { get { return true; } }
        public bool IsArray { get { return false; } }
    }
}

namespace Bentley.ECObjects.Schema
{
    /// <summary>Holds custom attributes: instances of custom-attribute classes.</summary>
    public interface IECCustomAttributeContainer
    {
        /// <summary>The container's custom attributes (never null).</summary>
        IList<IECInstance> GetCustomAttributeList();

        /// <summary>The custom attribute of that class name, or null.</summary>
        IECInstance GetCustomAttributes(string customAttributeClassName);

        /// <summary>Sets the custom attribute, in place of one of the same class.</summary>
        void SetCustomAttribute(IECInstance customAttribute);

        bool RemoveCustomAttribute(string customAttributeClassName);

        /// <summary>The custom attribute of that class, or null.</summary>
        IECInstance GetCustomAttributes(IECClass customAttributeClass);

        /// <summary>The container's own custom attribute of that class name (none inherited), or null.</summary>
        IECInstance GetPrimaryCustomAttributes(string customAttributeClassName);

        IECInstance GetPrimaryCustomAttributes(IECClass customAttributeClass);
        bool RemoveCustomAttribute(IECClass customAttributeClass);

        /// <summary>Whether the container has a custom attribute of that class name.</summary>
        bool IsDefined(string customAttributeClassName);
    }

    /// <summary>A named part of a schema, with a label to show.</summary>
    public interface IECNamed
    {
        string Name { get; }
        string DisplayLabel { get; set; }
    }

    public interface IECArrayType : IECType
    {
        IECType ElementType { get; }
    }

    /// <summary>An array of a primitive type or of a struct class, with its bounds.</summary>
    public class ECArrayType : IECArrayType, IECNamed
    {
        public ECArrayType(IECType memberType, uint minOccurs, uint maxOccurs)
        {
            ElementType = memberType;
            MinOccurs = minOccurs;
            MaxOccurs = maxOccurs;
        }

        public IECType ElementType { get; private set; }
        public uint MinOccurs { get; private set; }
        public uint MaxOccurs { get; private set; }
        public string Name { get { return ElementType.Name + "[]"; } }
        public string DisplayLabel { get; set; }
        public bool IsPrimitive { get { return false; } }
        public bool IsArray { get { return true; } }
    }

    /// <summary>The custom attributes of one container.</summary>
    [Serializable]
    public class ECCustomAttributeList : IECCustomAttributeContainer
    {
        private readonly List<IECInstance> m_attributes = new List<IECInstance>();

        public IList<IECInstance> GetCustomAttributeList()
        {
            return m_attributes;
        }

        public IECInstance GetCustomAttributes(string customAttributeClassName)
        {
            return m_attributes.Find(a => a.ClassDefinition.Name == customAttributeClassName);
        }

        public void SetCustomAttribute(IECInstance customAttribute)
        {
            RemoveCustomAttribute(customAttribute.ClassDefinition.Name);
            m_attributes.Add(customAttribute);
        }

        public bool RemoveCustomAttribute(string customAttributeClassName)
        {
            return m_attributes.RemoveAll(a => a.ClassDefinition.Name == customAttributeClassName) > 0;
        }

        public IECInstance GetCustomAttributes(IECClass customAttributeClass)
        {
            return GetCustomAttributes(customAttributeClass.Name);
        }

        public IECInstance GetPrimaryCustomAttributes(string customAttributeClassName)
        {
            return GetCustomAttributes(customAttributeClassName);
        }

        public IECInstance GetPrimaryCustomAttributes(IECClass customAttributeClass)
        {
            return GetCustomAttributes(customAttributeClass.Name);
        }

        public bool RemoveCustomAttribute(IECClass customAttributeClass)
        {
            return RemoveCustomAttribute(customAttributeClass.Name);
        }

        public bool IsDefined(string customAttributeClassName)
        {
            return GetCustomAttributes(customAttributeClassName) != null;
        }
    }

    public partial class ECSchema
    {
        private readonly ECCustomAttributeList m_customAttributes = new ECCustomAttributeList();

        public int VersionMajor { get; private set; }
        public int VersionMinor { get; private set; }
        public string NamespacePrefix { get; set; }

        /// <summary>The name with its version, e.g. "Name.01.00".</summary>
        public string FullName
        {
            get { return ECObjects.FormatFullSchemaName(Name, VersionMajor, VersionMinor); }
        }

        public IECClass this[string className]
        {
            get { return GetClass(className); }
        }

        public IECClass[] GetClasses()
        {
            return m_classes.ToArray();
        }

        /// <summary>The classes that are neither structs nor custom attributes.</summary>
        public IECClass[] GetDomainClasses()
        {
            return m_classes.FindAll(c => c.IsDomainClass).ToArray();
        }

        public bool RemoveClass(IECClass ecClass)
        {
            return m_classes.Remove(ecClass);
        }

        public IList<IECInstance> GetCustomAttributeList() { return m_customAttributes.GetCustomAttributeList(); }
        public IECInstance GetCustomAttributes(string name) { return m_customAttributes.GetCustomAttributes(name); }
        public void SetCustomAttribute(IECInstance customAttribute) { m_customAttributes.SetCustomAttribute(customAttribute); }
        public bool RemoveCustomAttribute(string name) { return m_customAttributes.RemoveCustomAttribute(name); }
        public IECInstance GetCustomAttributes(IECClass customAttributeClass) { return m_customAttributes.GetCustomAttributes(customAttributeClass); }
        public IECInstance GetPrimaryCustomAttributes(string name) { return m_customAttributes.GetPrimaryCustomAttributes(name); }
        public IECInstance GetPrimaryCustomAttributes(IECClass customAttributeClass) { return m_customAttributes.GetPrimaryCustomAttributes(customAttributeClass); }
        public bool RemoveCustomAttribute(IECClass customAttributeClass) { return m_customAttributes.RemoveCustomAttribute(customAttributeClass); }
        public bool IsDefined(string name) { return m_customAttributes.IsDefined(name); }
    }

    public partial class ECClass
    {
        private readonly ECCustomAttributeList m_customAttributes = new ECCustomAttributeList();

        public ECClass(string name, bool isStruct)
            : this(name)
        {
            IsStruct = isStruct;
        }

        /// <summary>A class that inherits the base class's properties.</summary>
        public ECClass(string name, IECClass baseClass)
            : this(name)
        {
            BaseClass = baseClass;
        }

        public ECClass(string name, IECClass baseClass, bool isStruct)
            : this(name, baseClass)
        {
            IsStruct = isStruct;
        }

        public IECClass BaseClass { get; private set; }

        /// <summary>Removes the class's own properties.</summary>
        public virtual void Clear()
        {
            m_properties.Clear();
        }

        public IECProperty this[string propertyName]
        {
            get { return GetProperty(propertyName); }
        }

        public IECProperty FindLocalProperty(string propertyName)
        {
            return GetProperty(propertyName);
        }

        public bool Remove(string propertyName)
        {
            return m_properties.RemoveAll(p => p.Name == propertyName) > 0;
        }

        public IEnumerable<IECProperty> Properties(bool includeInherited)
        {
            return m_properties.ToArray();
        }

        public bool Contains(string propertyName)
        {
            return GetProperty(propertyName) != null;
        }

        public string DisplayLabel { get; set; }
        public bool IsStruct { get; set; }
        public bool IsCustomAttribute { get; set; }
        public bool IsDomainClass { get; set; } = true;
        public bool IsPrimitive { get { return false; } }
        public bool IsArray { get { return false; } }

        public IEnumerator<IECProperty> GetEnumerator()
        {
            return ((IEnumerable<IECProperty>)m_properties.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IList<IECInstance> GetCustomAttributeList() { return m_customAttributes.GetCustomAttributeList(); }
        public IECInstance GetCustomAttributes(string name) { return m_customAttributes.GetCustomAttributes(name); }
        public void SetCustomAttribute(IECInstance customAttribute) { m_customAttributes.SetCustomAttribute(customAttribute); }
        public bool RemoveCustomAttribute(string name) { return m_customAttributes.RemoveCustomAttribute(name); }
        public IECInstance GetCustomAttributes(IECClass customAttributeClass) { return m_customAttributes.GetCustomAttributes(customAttributeClass); }
        public IECInstance GetPrimaryCustomAttributes(string name) { return m_customAttributes.GetPrimaryCustomAttributes(name); }
        public IECInstance GetPrimaryCustomAttributes(IECClass customAttributeClass) { return m_customAttributes.GetPrimaryCustomAttributes(customAttributeClass); }
        public bool RemoveCustomAttribute(IECClass customAttributeClass) { return m_customAttributes.RemoveCustomAttribute(customAttributeClass); }
        public bool IsDefined(string name) { return m_customAttributes.IsDefined(name); }
    }

    public partial class ECProperty
    {
        private readonly ECCustomAttributeList m_customAttributes = new ECCustomAttributeList();

        /// <summary>Set when the property is added to a class.</summary>
        public IECClass ClassDefinition { get; internal set; }

        public string DisplayLabel { get; set; }
        public string Description { get; set; }
        public bool IsReadOnly { get; set; }

        public IList<IECInstance> GetCustomAttributeList() { return m_customAttributes.GetCustomAttributeList(); }
        public IECInstance GetCustomAttributes(string name) { return m_customAttributes.GetCustomAttributes(name); }
        public void SetCustomAttribute(IECInstance customAttribute) { m_customAttributes.SetCustomAttribute(customAttribute); }
        public bool RemoveCustomAttribute(string name) { return m_customAttributes.RemoveCustomAttribute(name); }
        public IECInstance GetCustomAttributes(IECClass customAttributeClass) { return m_customAttributes.GetCustomAttributes(customAttributeClass); }
        public IECInstance GetPrimaryCustomAttributes(string name) { return m_customAttributes.GetPrimaryCustomAttributes(name); }
        public IECInstance GetPrimaryCustomAttributes(IECClass customAttributeClass) { return m_customAttributes.GetPrimaryCustomAttributes(customAttributeClass); }
        public bool RemoveCustomAttribute(IECClass customAttributeClass) { return m_customAttributes.RemoveCustomAttribute(customAttributeClass); }
        public bool IsDefined(string name) { return m_customAttributes.IsDefined(name); }
    }
}
