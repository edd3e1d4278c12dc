// Stand-in for the maker's EC schema model: a schema is a named set of classes; a class holds
// typed properties and makes instances.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
{
    public interface IECSchema : IExtensibleMetadata, Bentley.Collections.IExtendable, IEnumerable<IECClass>
    {
        string Name { get; set; }
        string DisplayLabel { get; set; }
        string NamespacePrefix { get; set; }

        /// <summary>The schemas this one refers to (a schema here refers to none).</summary>
        IECSchema[] GetReferencedSchemas();
        void AddClass(IECClass ecClass);
        string FullName { get; }
        int VersionMajor { get; }
        int VersionMinor { get; }
        IECClass GetClass(string name);
        IECClass this[string className] { get; }
        IECClass[] GetClasses();
        IECClass[] GetDomainClasses();
        IECClass[] GetCustomAttributeClasses();
        bool RemoveClass(IECClass ecClass);

        /// <summary>The class of that name, looked up as the search type says; null when none.</summary>
        IECClass GetClass(string name, SchemaReferenceSearchType searchType);

        string Description { get; set; }
    }

    /// <summary>Where a class is looked up: a schema keeps no references here, so every kind looks in the schema itself.</summary>
    public enum SchemaReferenceSearchType
    {
        ThisSchemaAndAllReferences,
        IncludeReferences,
        Depth,
        CustomAttribute
    }

    /// <summary>A type whose values are one CLR type.</summary>
    public interface IECPrimitiveType : IECType
    {
        Type NativeCLRType { get; }
    }

    public interface IECClass : IExtensibleMetadata, IECType, IECNamed, IEnumerable<IECProperty>
    {
        new string Name { get; }
        bool IsStruct { get; set; }
        bool IsCustomAttribute { get; set; }
        bool IsDomainClass { get; set; }
        bool Contains(string propertyName);
        IECSchema Schema { get; }
        IECProperty this[string propertyName] { get; }
        IECProperty FindLocalProperty(string propertyName);
        void Add(IECProperty property);
        bool Remove(string propertyName);
        IEnumerable<IECProperty> Properties(bool includeInherited);
        IECInstance CreateInstance();

        /// <summary>Whether this class is that class or derives from it.</summary>
        bool Is(IECClass ecClass);

        /// <summary>The classes of the class's schema that name it as their base class.</summary>
        IECClass[] GetDerivedClasses();

        /// <summary>The class's custom attributes.</summary>
        IList<IECInstance> GetCustomAttributes();

        /// <summary>Whether the class derives from another.</summary>
        bool HasBaseClasses { get; }

        /// <summary>The class's properties, with those of its base classes when asked for.</summary>
        IEnumerator<IECProperty> GetEnumerator(bool includeInherited);
    }

    public partial class ECSchema : IECSchema
    {
        private readonly List<IECClass> m_classes = new List<IECClass>();

        public ECSchema(string name)
        {
            Name = name;
        }

        /// <summary>The version and namespace prefix are not kept.</summary>
        public ECSchema(string name, int versionMajor, int versionMinor, string namespacePrefix)
            : this(name)
        {
            VersionMajor = versionMajor;
            VersionMinor = versionMinor;
            NamespacePrefix = namespacePrefix;
        }

        public string Name { get; set; }

        public IECSchema[] GetReferencedSchemas()
        {
            return new IECSchema[0];
        }

        private Bentley.Collections.OptimizedDictionary<object> m_extendedData;

        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }

        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
        }

        public IEnumerator<IECClass> GetEnumerator()
        {
            return m_classes.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void AddClass(IECClass ecClass)
        {
            ((ECClass)ecClass).Schema = this;
            m_classes.Add(ecClass);
        }

        /// <summary>The class of that name, or null.</summary>
        public IECClass GetClass(string name)
        {
            return m_classes.Find(c => c.Name == name);
        }
    }

    public partial class ECClass : IECClass
    {
        private readonly List<IECProperty> m_properties = new List<IECProperty>();

        public ECClass(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public virtual void Add(IECProperty property)
        {
            m_properties.Add(property);
            ECProperty ecProperty = property as ECProperty;
            if (ecProperty != null)
                ecProperty.ClassDefinition = this;
        }

        /// <summary>The property of that name, or null.</summary>
        public IECProperty GetProperty(string name)
        {
            IECProperty property = m_properties.Find(p => p.Name == name);
            if (property == null && BaseClass is ECClass)
                property = ((ECClass)BaseClass).GetProperty(name);
            return property;
        }

        public virtual IECInstance CreateInstance()
        {
            return new StandaloneECInstance(this);
        }

        protected IECSchema m_schema;

        /// <summary>Set when the class is added to a schema.</summary>
        public IECSchema Schema
        {
            get { return m_schema; }
            internal set { m_schema = value; }
        }
    }
}

namespace Bentley.ECObjects.Schema
{
    public interface IECType : IECDump
    {
        string Name { get; }
        bool IsPrimitive { get; }
        bool IsArray { get; }

        /// <summary>The value of a property of this type inside its container.</summary>
        IECPropertyValue CreateValue(IECProperty property, IECValueContainer container);

        /// <summary>A member of an array of this type.</summary>
        IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex);
    }

    /// <summary>A primitive type stands for one CLR type.</summary>
    public partial class ECPrimitiveType : IECPrimitiveType, IECNamed
    {
        internal ECPrimitiveType(string name, Type nativeType)
        {
            Name = name;
            NativeCLRType = nativeType;
        }

        public string Name { get; set; }
        public virtual Type NativeCLRType { get; private set; }
        public bool IsPrimitive { get { return true; } }
        public bool IsArray { get { return false; } }
        public string DisplayLabel { get; set; }
    }

    public interface IECProperty : IExtensibleMetadata, IECNamed, Bentley.Collections.IExtendable
    {
        string Name { get; }
        IECClass ClassDefinition { get; }
        string Description { get; set; }
        bool IsReadOnly { get; set; }

        /// <summary>A value of this property inside the container, made by its type.</summary>
        IECPropertyValue CreateValue(IECValueContainer container);
        IECType Type { get; }

        /// <summary>Set for a calculated property: its value is the expression's.</summary>
        Standards.CalculatedECPropertySpecification CalculatedSpecification { get; set; }
    }

    public partial class ECProperty : IECProperty
    {
        public ECProperty(string name, IECType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }
        public IECType Type { get; private set; }
        public Standards.CalculatedECPropertySpecification CalculatedSpecification { get; set; }
    }
}

namespace Bentley.ECObjects
{
    using Bentley.ECObjects.Schema;

    /// <summary>The primitive types.</summary>
    public static partial class ECObjects
    {
        public static readonly IECPrimitiveType StringType = new ECPrimitiveType("string", typeof(string));
        public static readonly IECPrimitiveType DoubleType = new ECPrimitiveType("double", typeof(double));
        public static readonly IECPrimitiveType IntegerType = new ECPrimitiveType("int", typeof(int));
        public static readonly IECPrimitiveType BooleanType = new ECPrimitiveType("boolean", typeof(bool));
        public static readonly IECPrimitiveType DateTimeType = new ECPrimitiveType("dateTime", typeof(DateTime));
        public static readonly IECPrimitiveType BinaryType = new ECPrimitiveType("binary", typeof(byte[]));
        public static readonly IECPrimitiveType LongType = new ECPrimitiveType("long", typeof(long));

        /// <summary>The primitive type of a CLR value, or null for a type that has none.</summary>
        internal static IECType TypeOf(object value)
        {
            if (value is string) return StringType;
            if (value is double || value is float) return DoubleType;
            if (value is int || value is short || value is long) return IntegerType;
            if (value is bool) return BooleanType;
            if (value is DateTime) return DateTimeType;
            return null;
        }
    }
}

namespace Bentley.ECObjects.Schema
{
    /// <summary>Comparisons of classes.</summary>
    public static class ECClassHelper
    {
        /// <summary>Whether the two are the same class: the same name in schemas of the same name.</summary>
        public static bool AreEqual(IECClass first, IECClass second)
        {
            if (first == null || second == null)
                return first == second;
            string firstSchema = first.Schema == null ? null : first.Schema.Name;
            string secondSchema = second.Schema == null ? null : second.Schema.Name;
            return first.Name == second.Name && firstSchema == secondSchema;
        }
    }
}
