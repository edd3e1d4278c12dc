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
    }
}
