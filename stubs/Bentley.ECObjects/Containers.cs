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
    /// <summary>Something that holds property values (an instance, a struct value or an array value).</summary>
    public interface IECValueContainer : IEnumerable<IECPropertyValue>
    {
        /// <summary>The value of that property; made (null) on first use.</summary>
        IECPropertyValue this[string accessString] { get; }

        /// <summary>The values held; with includeAll, also those not yet set.</summary>
        IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll);
    }

    /// <summary>Something that holds property values by access string (an instance or a struct value).</summary>
    public interface IECNamedValueContainer : IECValueContainer
    {
        /// <summary>The value of that property, or null when the container has none.</summary>
        IECPropertyValue GetPropertyValue(string accessString);

        /// <summary>The value of that property; made when it is missing and the flags allow it, else null.</summary>
        IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound);

        void SetAsString(string accessString, string value);

        /// <summary>The class of the instance or struct.</summary>
        IECClass ClassDefinition { get; }
    }

    /// <summary>The shorter forms of the container calls.</summary>
    public static class ECNamedValueContainerExtensions
    {
        /// <summary>The value of that property, made neither when missing (null then).</summary>
        public static IECPropertyValue FindPropertyValue(this IECNamedValueContainer container, string accessString)
        {
            return container.FindPropertyValue(accessString, false, false, false);
        }

        /// <summary>Removes the value from the container: it is null afterwards.</summary>
        public static void RemoveValue(this IECNamedValueContainer container, IECPropertyValue value)
        {
            if (null != value)
                value.SetToNull();
        }
    }

    /// <summary>A struct-valued property: its members are values by access string.</summary>
    public interface IECStructValue : IECPropertyValue, IECNamedValueContainer
    {
    }

    /// <summary>A struct value that is stored and compared as one primitive value.</summary>
    public interface IECPrimitiveStructValue : IECStructValue
    {
    }

    /// <summary>An array-valued property: its members are values by index.</summary>
    public interface IECArrayValue : IECPropertyValue, IECValueContainer
    {
        int Count { get; }
        IECPropertyValue this[int index] { get; }

        void RemoveAt(int index);

        /// <summary>Adds a member (null, or an empty struct) at the end and gives it.</summary>
        IECPropertyValue Add();

        void RemoveValue(IECPropertyValue value);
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
        internal void Add(IECPropertyValue value)
        {
            m_values.Add(value);
        }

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

        /// <summary>Raised with the changed value as sender.</summary>
        public event ECPropertyValueChangedHandler ECPropertyValueChanged;

        public void OnECPropertyValueChanged(IECPropertyValue propertyValue)
        {
            ECPropertyValueChangedHandler handler = ECPropertyValueChanged;
            if (handler != null)
                handler(propertyValue, new ECPropertyValueChangedEventArgs(propertyValue));
        }
    }

    public partial class ECPropertyValue
    {
        /// <summary>A value of the property inside its container (an instance, a struct or an array: index -1 for none).</summary>
        protected ECPropertyValue(IECProperty property, IECValueContainer container, int arrayIndex)
        {
            m_property = property;
            m_container = container;
            ArrayIndex = arrayIndex;
            AccessString = property == null ? null
                : arrayIndex < 0 ? property.Name : property.Name + "[" + arrayIndex.ToString(CultureInfo.InvariantCulture) + "]";
        }

        public virtual IECValueContainer Container
        {
            get { return m_container; }
        }

        public int ArrayIndex { get; private set; } = -1;

        public void SetArrayIndex(int arrayIndex)
        {
            ArrayIndex = arrayIndex;
        }

        /// <summary>The property's type; null for a value of no property.</summary>
        public IECType Type
        {
            get { return Property == null ? null : Property.Type; }
        }

        public virtual bool IsReadOnly
        {
            get { return Property != null && Property.IsReadOnly; }
        }

        /// <summary>The values inside this one (a struct's or an array's members); null for a primitive value.</summary>
        public virtual IECValueContainer ContainedValues
        {
            get { return null; }
        }

        /// <summary>The value as written in instance XML.</summary>
        public virtual string XmlStringValue
        {
            get { return IsNull ? null : Convert.ToString(NativeValue, CultureInfo.InvariantCulture); }
            set { StringValue = value; }
        }

        /// <summary>A copy of the value in another container (a struct's or an array's members copied too).</summary>
        public virtual IECPropertyValue Clone(IECValueContainer container)
        {
            ECPropertyValue clone = (ECPropertyValue)MemberwiseClone();
            clone.m_container = container;
            return clone;
        }

        /// <summary>Writes "prefix AccessString = value" lines for debugging.</summary>
        public virtual void Dump(System.IO.TextWriter writer, string prefix)
        {
            writer.WriteLine("{0}{1} = {2}", prefix, AccessString, IsNull ? "(null)" : StringValue);
        }

        /// <summary>A value of the property's kind: a struct value for a struct class, an array value for an array type.</summary>
        internal static IECPropertyValue Create(string accessString, IECProperty property, IECInstance instance)
        {
            IECType type = property == null ? null : property.Type;
            IECPropertyValue made;
            if (type != null)
                made = type.CreateValue(property, instance);
            else
                made = new ECPropertyValue(accessString, null);
            ECPropertyValue value = made as ECPropertyValue;
            if (value != null)
            {
                value.Property = property;
                value.Instance = instance;
            }
            return made;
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

        public virtual void SetToNull()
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

        /// <summary>False for a null value or one that is no number.</summary>
        public bool TryGetDoubleValue(out double value)
        {
            value = 0;
            object native = NativeValue;
            if (native == null)
                return false;
            if (native is string)
                return double.TryParse((string)native, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            try
            {
                value = Convert.ToDouble(native, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>A struct value: an instance of the struct class inside its owner.</summary>
    public class ECStructValue : ECPropertyValue, IECStructValue
    {
        private StandaloneECInstance m_members;

        internal ECStructValue(string accessString, IECClass structClass)
            : base(accessString, null)
        {
            m_members = new StandaloneECInstance(structClass);
        }

        public override bool IsPrimitive { get { return false; } }
        public override bool IsStruct { get { return true; } }
        public override bool IsNull { get { return false; } }
        public override IECValueContainer ContainedValues { get { return this; } }
        public IECClass ClassDefinition { get { return m_members.ClassDefinition; } }

        public override IECPropertyValue Clone(IECValueContainer container)
        {
            ECStructValue clone = (ECStructValue)base.Clone(container);
            clone.m_members = new StandaloneECInstance(ClassDefinition);
            foreach (IECPropertyValue member in m_members)
                clone.m_members.Add(member.Clone(clone));
            return clone;
        }

        public IECPropertyValue GetPropertyValue(string accessString) { return m_members.GetPropertyValue(accessString); }

        public IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            return m_members.FindPropertyValue(accessString, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
        }

        public void SetAsString(string accessString, string value) { m_members[accessString].StringValue = value; }
        public IECPropertyValue this[string accessString] { get { return m_members[accessString]; } }
        public IEnumerator<IECPropertyValue> GetEnumerator() { return m_members.GetEnumerator(); }
        public IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll) { return m_members.GetEnumerator(includeAll); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>An array value: its members are kept in order.</summary>
    public class ECArrayValue : ECPropertyValue, IECStructArrayValue, ICollection
    {
        void ICollection.CopyTo(Array array, int index) { ((ICollection)m_members).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return m_members; } }

        private List<IECPropertyValue> m_members = new List<IECPropertyValue>();
        private readonly IECType m_memberType;

        internal ECArrayValue(string accessString, IECType memberType)
            : base(accessString, null)
        {
            m_memberType = memberType;
        }

        public override bool IsPrimitive { get { return false; } }
        public override bool IsArray { get { return true; } }
        public override bool IsNull { get { return false; } }

        public override IECValueContainer ContainedValues { get { return this; } }
        public int Count { get { return m_members.Count; } }

        public override IECPropertyValue Clone(IECValueContainer container)
        {
            ECArrayValue clone = (ECArrayValue)base.Clone(container);
            clone.m_members = m_members.ConvertAll(member => member.Clone(clone));
            return clone;
        }
        public IECPropertyValue this[int index] { get { return m_members[index]; } }

        public IECPropertyValue Add()
        {
            IECPropertyValue member = m_memberType.CreateArrayMember(this, m_members.Count);
            m_members.Add(member);
            return member;
        }

        public void RemoveValue(IECPropertyValue value) { m_members.Remove(value); }
        public void RemoveAt(int index) { m_members.RemoveAt(index); }
        public void Clear() { m_members.Clear(); }
        public IEnumerator<IECPropertyValue> GetEnumerator() { return m_members.GetEnumerator(); }
        public IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll) { return GetEnumerator(); }

        /// <summary>The member of that access string ("Name[2]"), or null.</summary>
        public IECPropertyValue this[string accessString] { get { return m_members.Find(m => m.AccessString == accessString); } }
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

        /// <summary>False for a null value or one that is no number.</summary>
        public bool TryGetDoubleValue(out double value)
        {
            value = 0;
            object native = NativeValue;
            if (native == null)
                return false;
            if (native is string)
                return double.TryParse((string)native, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            try
            {
                value = Convert.ToDouble(native, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IECProperty Property { get { return m_property; } }
        public IECType Type { get { return m_property.Type; } }

        /// <summary>A lightweight value reads its object directly: it belongs to no EC instance.</summary>
        public IECInstance Instance { get { return null; } }

        public void SetArrayIndex(int arrayIndex)
        {
            throw new InvalidOperationException("A lightweight value is in no array.");
        }

        /// <summary>A lightweight value stands for its object's member: a copy is another view of it.</summary>
        public IECPropertyValue Clone(IECValueContainer container)
        {
            return new LightweightPropertyValue(m_instanceData, m_property);
        }

        public void Dump(System.IO.TextWriter writer, string prefix)
        {
            writer.WriteLine("{0}{1} = {2}", prefix, AccessString, StringValue);
        }
    }

    internal partial class LightweightInstance
    {
        public string GetAsString(string accessString)
        {
            IECPropertyValue value = GetPropertyValue(accessString);
            return value == null ? null : value.StringValue;
        }

        public event ECPropertyValueChangedHandler ECPropertyValueChanged;

        public void OnECPropertyValueChanged(IECPropertyValue propertyValue)
        {
            ECPropertyValueChangedHandler handler = ECPropertyValueChanged;
            if (handler != null)
                handler(propertyValue, new ECPropertyValueChangedEventArgs(propertyValue));
        }
    }

    public abstract partial class LightweightType
    {
        public void Dump(System.IO.TextWriter writer, string prefix)
        {
            writer.WriteLine("{0}{1}", prefix, Name);
        }

        public bool IsPrimitive { get { return true; } }
        public bool IsArray { get { return false; } }

        public IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECPropertyValue(property == null ? Name : property.Name, null);
        }

        public IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            return new ECPropertyValue(owningArray.AccessString + "[" + arrayIndex.ToString(CultureInfo.InvariantCulture) + "]", null);
        }
    }
}

namespace Bentley.ECObjects.Schema
{
    /// <summary>Schema metadata that carries custom attributes (a schema, a class, a property).</summary>
    public interface IExtensibleMetadata : IECCustomAttributeContainer
    {
    }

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
        string Name { get; set; }
        string DisplayLabel { get; set; }
    }

    public partial class ECPrimitiveType
    {
        public void Dump(System.IO.TextWriter writer, string prefix)
        {
            writer.WriteLine("{0}{1}", prefix, Name);
        }

        /// <summary>For a type that an installed type derives from.</summary>
        protected ECPrimitiveType(string name)
            : this(name, typeof(object))
        {
        }

        /// <summary>The value of a property of this type.</summary>
        public virtual IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECPropertyValue(property == null ? Name : property.Name, null) { Property = property, m_container = container };
        }

        /// <summary>A member of an array of this type.</summary>
        public virtual IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            return new ECPropertyValue(owningArray.AccessString + "[" + arrayIndex.ToString(CultureInfo.InvariantCulture) + "]", null);
        }
    }

    public interface IECArrayType : IECType
    {
        IECType ElementType { get; }
    }

    /// <summary>An array of a primitive type or of a struct class, with its bounds.</summary>
    public class ECArrayType : IECArrayType, IECNamed
    {
        public ECArrayType(IECType elementType)
            : this(elementType, 0, uint.MaxValue)
        {
        }

        public ECArrayType(IECType memberType, uint minOccurs, uint maxOccurs)
        {
            ElementType = memberType;
            MinOccurs = minOccurs;
            MaxOccurs = maxOccurs;
        }

        public IECType ElementType { get; private set; }
        public uint MinOccurs { get; private set; }
        public uint MaxOccurs { get; private set; }
        /// <summary>Follows the element type's name; it cannot be set apart from it.</summary>
        public string Name
        {
            get { return ElementType.Name + "[]"; }
            set { throw new NotSupportedException("An array type is named after its element type."); }
        }
        public string DisplayLabel { get; set; }
        public bool IsPrimitive { get { return false; } }
        public bool IsArray { get { return true; } }

        public IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECArrayValue(property == null ? Name : property.Name, ElementType) { Property = property };
        }

        public IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            throw new NotSupportedException("An array holds no arrays.");
        }

        public void Dump(System.IO.TextWriter writer, string prefix)
        {
            writer.WriteLine("{0}{1}", prefix, Name);
        }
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

        public IECClass GetClass(string name, SchemaReferenceSearchType searchType)
        {
            IECClass ecClass = GetClass(name);
            if (ecClass != null && searchType == SchemaReferenceSearchType.CustomAttribute && !ecClass.IsCustomAttribute)
                return null;
            return ecClass;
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

        public void AddBaseClass(IECClass baseClass)
        {
            BaseClass = baseClass;
        }

        /// <summary>Whether this class is that class or derives from it.</summary>
        public bool Is(IECClass ecClass)
        {
            for (IECClass c = this; c != null; c = c is ECClass ? ((ECClass)c).BaseClass : null)
                if (c == ecClass || (ecClass != null && c.Name == ecClass.Name && c.Schema == ecClass.Schema))
                    return true;
            return false;
        }

        /// <summary>The class's custom attributes.</summary>
        public IList<IECInstance> GetCustomAttributes()
        {
            return GetCustomAttributeList();
        }

        /// <summary>Writes the class and its properties for debugging.</summary>
        public virtual void Dump(System.IO.TextWriter writer, string prefix)
        {
            writer.WriteLine("{0}{1}", prefix, Name);
            foreach (IECProperty property in m_properties)
                writer.WriteLine("{0}    {1} : {2}", prefix, property.Name, property.Type == null ? "?" : property.Type.Name);
        }

        /// <summary>The value of a property of this (struct) class: a struct value.</summary>
        public virtual IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECStructValue(property == null ? Name : property.Name, this) { Property = property, m_container = container };
        }

        /// <summary>A member of an array of this (struct) class.</summary>
        public virtual IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            return new ECStructValue(owningArray.AccessString + "[" + arrayIndex.ToString(CultureInfo.InvariantCulture) + "]", this);
        }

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
        protected bool m_isStruct;
        protected bool m_isCustomAttribute;
        protected bool m_isDomainClass = true;

        public bool IsStruct { get { return m_isStruct; } set { m_isStruct = value; } }
        public bool IsCustomAttribute { get { return m_isCustomAttribute; } set { m_isCustomAttribute = value; } }
        public bool IsDomainClass { get { return m_isDomainClass; } set { m_isDomainClass = value; } }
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

        public IECPropertyValue CreateValue(IECValueContainer container)
        {
            return Type.CreateValue(this, container);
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
}
