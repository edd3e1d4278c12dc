// Stand-in for the maker's EC values, continued: primitive values of a property inside their
// container, one kind per primitive type, for types that make their own values.
using System;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    public class ECPrimitiveValue : ECPropertyValue
    {
        public ECPrimitiveValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base(property, container, arrayIndex)
        {
        }

    }

    public class ECStringValue : ECPrimitiveValue
    {
        public ECStringValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base(property, container, arrayIndex)
        {
        }
    }

    public class ECDoubleValue : ECPrimitiveValue
    {
        public ECDoubleValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base(property, container, arrayIndex)
        {
        }
    }

    public class ECIntegerValue : ECPrimitiveValue
    {
        public ECIntegerValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base(property, container, arrayIndex)
        {
        }
    }

    public class ECDateTimeValue : ECPrimitiveValue
    {
        public ECDateTimeValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base(property, container, arrayIndex)
        {
        }

        public DateTime DateTimeValue
        {
            get { return (DateTime)NativeValue; }
            set { NativeValue = value; }
        }

        public bool TryGetDateTimeValue(out DateTime value)
        {
            object native = NativeValue;
            value = native is DateTime ? (DateTime)native : default(DateTime);
            return native is DateTime;
        }
    }
}

namespace Bentley.ECObjects.Schema
{
    public static class ECTypeHelper
    {
        /// <summary>Whether the two properties are of the same type (by kind and name).</summary>
        public static bool AreEqual(IECProperty first, IECProperty second)
        {
            IECType a = first.Type, b = second.Type;
            if (a == null || b == null)
                return a == b;
            return a.GetType() == b.GetType() && a.Name == b.Name && a.IsArray == b.IsArray;
        }

        /// <summary>Whether the type is the primitive string type.</summary>
        public static bool IsString(IECType type)
        {
            return IsPrimitiveNamed(type, "string");
        }

        /// <summary>Whether the type is a primitive integer type (int or long).</summary>
        public static bool IsInteger(IECType type)
        {
            return IsPrimitiveNamed(type, "int") || IsPrimitiveNamed(type, "long");
        }

        /// <summary>Whether the type is the primitive double type.</summary>
        public static bool IsDouble(IECType type)
        {
            return IsPrimitiveNamed(type, "double");
        }

        private static bool IsPrimitiveNamed(IECType type, string name)
        {
            return null != type && type.IsPrimitive && !type.IsArray && type.Name == name;
        }
    }
}
