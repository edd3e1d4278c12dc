// Stand-in for the maker's EC expressions, continued: symbols that a caller publishes by hand (a
// namespace of symbols, a named value, a static method of a CLR type), contexts made over a list
// of instances, and the number functions that take any numeric argument.
using System;
using System.Globalization;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Expressions
{
    /// <summary>Names a CLR type whose static methods a symbol calls.</summary>
    public class TypeIdentifier
    {
        public TypeIdentifier(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }

    /// <summary>Name.Member gives the member symbol of its own context.</summary>
    public class NamespaceSymbol : Symbol
    {
        private readonly ECContext m_context;

        public NamespaceSymbol(string name, ECContext context)
            : base(name)
        {
            m_context = context;
        }

        internal override object GetMember(string member, object[] arguments)
        {
            Symbol symbol = member == null ? null : m_context.Find(member);
            if (symbol == null)
                throw new ECExpressionException(Name + "." + member + " is not known.");
            return symbol.GetMember(null, arguments);
        }
    }

    public class ValueSymbol : Symbol
    {
        private readonly object m_value;

        public ValueSymbol(string name, object value)
            : base(name)
        {
            m_value = value;
        }

        internal override object GetMember(string member, object[] arguments)
        {
            if (member != null || arguments != null)
                throw new ECExpressionException(Name + " is a value.");
            return m_value;
        }
    }

    /// <summary>Calls a public static method of the type, by its own name.</summary>
    public class StaticMethodSymbol : Symbol
    {
        private readonly TypeSymbol m_type;
        private readonly string m_methodName;

        public StaticMethodSymbol(string name, TypeIdentifier type, string methodName)
            : base(name)
        {
            m_type = new TypeSymbol(name, type.Type);
            m_methodName = methodName;
        }

        internal override object GetMember(string member, object[] arguments)
        {
            if (member != null)
                throw new ECExpressionException(Name + " is a method.");
            return m_type.GetMember(m_methodName, arguments ?? new object[0]);
        }
    }

    public partial class ECContext
    {
        public ECContext()
            : this(null)
        {
        }

        /// <summary>A context over the instances; the first one's properties are named without a prefix.</summary>
        public ECContext(ECContext parent, ECInstanceList instances)
            : this(parent)
        {
            if (instances != null && instances.Count > 0)
                Instance = new InstanceSymbol(instances[0]);
        }
    }

    public partial class ECEvaluationResult
    {
        /// <summary>The value as text in the current culture; null for a null value.</summary>
        public string StringValue
        {
            get { return Value == null ? null : Convert.ToString(Value, CultureInfo.CurrentCulture); }
        }
    }

    public partial class ECGlobalSymbolProvider
    {
        public static object _Abs(object value) { return Math.Abs(ToDouble(value)); }
        public static object _Ceiling(object value) { return Math.Ceiling(ToDouble(value)); }
        public static object _Floor(object value) { return Math.Floor(ToDouble(value)); }
        public static object _Log(object value) { return Math.Log(ToDouble(value)); }
        public static object _Max(object a, object b) { return Math.Max(ToDouble(a), ToDouble(b)); }
        public static object _Min(object a, object b) { return Math.Min(ToDouble(a), ToDouble(b)); }
        public static object _Round(object value) { return Math.Round(ToDouble(value)); }

        private static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
