// Stand-in for the maker's EC schema model: a schema is a named set of classes; a class holds
// typed properties and makes instances.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
{
    public interface IECSchema
    {
        string Name { get; }
        void AddClass(ECClass ecClass);
    }

    public interface IECClass
    {
        string Name { get; }
        IECSchema Schema { get; }
    }

    public class ECSchema : IECSchema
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
        }

        public string Name { get; private set; }

        public void AddClass(ECClass ecClass)
        {
            ecClass.Schema = this;
            m_classes.Add(ecClass);
        }

        /// <summary>The class of that name, or null.</summary>
        public IECClass GetClass(string name)
        {
            return m_classes.Find(c => c.Name == name);
        }
    }

    public class ECClass : IECClass
    {
        private readonly List<IECProperty> m_properties = new List<IECProperty>();

        public ECClass(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void Add(IECProperty property)
        {
            m_properties.Add(property);
        }

        /// <summary>The property of that name, or null.</summary>
        public IECProperty GetProperty(string name)
        {
            return m_properties.Find(p => p.Name == name);
        }

        public IECInstance CreateInstance()
        {
            return new StandaloneECInstance(this);
        }

        /// <summary>Set when the class is added to a schema.</summary>
        public IECSchema Schema { get; internal set; }
    }
}

namespace Bentley.ECObjects.Schema
{
    public interface IECType
    {
        string Name { get; }
    }

    /// <summary>A primitive type stands for one CLR type.</summary>
    public class ECPrimitiveType : IECType
    {
        internal ECPrimitiveType(string name, Type nativeType)
        {
            Name = name;
            NativeCLRType = nativeType;
        }

        public string Name { get; private set; }
        public Type NativeCLRType { get; private set; }
    }

    public interface IECProperty
    {
        string Name { get; }
        IECType Type { get; }

        /// <summary>Set for a calculated property: its value is the expression's.</summary>
        Standards.CalculatedECPropertySpecification CalculatedSpecification { get; set; }
    }

    public class ECProperty : IECProperty
    {
        public ECProperty(string name, IECType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public IECType Type { get; private set; }
        public Standards.CalculatedECPropertySpecification CalculatedSpecification { get; set; }
    }
}

namespace Bentley.ECObjects
{
    using Bentley.ECObjects.Schema;

    /// <summary>The primitive types.</summary>
    public static class ECObjects
    {
        public static readonly IECType StringType = new ECPrimitiveType("string", typeof(string));
        public static readonly IECType DoubleType = new ECPrimitiveType("double", typeof(double));
        public static readonly IECType IntegerType = new ECPrimitiveType("int", typeof(int));
        public static readonly IECType BooleanType = new ECPrimitiveType("boolean", typeof(bool));
        public static readonly IECType DateTimeType = new ECPrimitiveType("dateTime", typeof(DateTime));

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
