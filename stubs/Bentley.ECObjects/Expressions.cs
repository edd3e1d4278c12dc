// Stand-in for the maker's EC expressions: a context of symbols (published symbol sets that give
// the static members of a CLR type, lists of instances, the properties of one instance) and an
// evaluator of value expressions in a VB-like syntax: numbers, "strings", True/False/Null,
// + - * / ^ Mod & = == <> != < <= > >=, Not And AndAlso Or OrElse, IIf(c, a, b), parentheses,
// Symbol.Member and Symbol.Method(arguments).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Expressions
{
    public abstract class Symbol
    {
        protected Symbol(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The value of the member of this symbol (none: the symbol's own value).</summary>
        internal abstract object GetMember(string member, object[] arguments);
    }

    /// <summary>Name.Property gives the property of the list's first instance.</summary>
    public class InstanceListSymbol : Symbol
    {
        private readonly ECInstanceList m_instances;

        public InstanceListSymbol(string name, ECInstanceList instances)
            : base(name)
        {
            m_instances = instances;
        }

        internal override object GetMember(string member, object[] arguments)
        {
            if (member == null || arguments != null || m_instances.Count == 0)
                throw new ECExpressionException("Symbol " + Name + " needs one property of its instance.");
            return InstanceSymbol.ValueOf(m_instances[0], member);
        }
    }

    /// <summary>The properties of one instance, named without a prefix (a calculated property's scope).</summary>
    internal class InstanceSymbol : Symbol
    {
        private readonly IECInstance m_instance;

        internal InstanceSymbol(IECInstance instance)
            : base(string.Empty)
        {
            m_instance = instance;
        }

        internal bool Has(string name)
        {
            ECClass ecClass = m_instance.ClassDefinition as ECClass;
            return (ecClass != null && ecClass.GetProperty(name) != null) || m_instance.GetPropertyValue(name) != null;
        }

        internal override object GetMember(string member, object[] arguments)
        {
            return ValueOf(m_instance, member);
        }

        /// <summary>The native value, read as the property's type when it was set as text.</summary>
        internal static object ValueOf(IECInstance instance, string propertyName)
        {
            IECPropertyValue value = instance[propertyName];
            object native = value.NativeValue;
            ECClass ecClass = instance.ClassDefinition as ECClass;
            IECProperty property = ecClass == null ? null : ecClass.GetProperty(propertyName);
            if (native is string && property != null && property.Type is ECPrimitiveType)
            {
                Type nativeType = ((ECPrimitiveType)property.Type).NativeCLRType;
                if (nativeType != typeof(string))
                    native = Convert.ChangeType(native, nativeType, CultureInfo.InvariantCulture);
            }
            return native;
        }
    }

    /// <summary>A published symbol set: the public static members of one CLR type.</summary>
    internal class TypeSymbol : Symbol
    {
        private readonly Type m_type;

        internal TypeSymbol(string name, Type type)
            : base(name)
        {
            m_type = type;
        }

        internal override object GetMember(string member, object[] arguments)
        {
            if (member == null)
                throw new ECExpressionException(Name + " has no value of its own.");
            if (arguments == null)
            {
                PropertyInfo property = m_type.GetProperty(member, BindingFlags.Public | BindingFlags.Static);
                if (property != null)
                    return property.GetValue(null, null);
                FieldInfo field = m_type.GetField(member, BindingFlags.Public | BindingFlags.Static);
                if (field != null)
                    return field.GetValue(null);
                throw new ECExpressionException(Name + "." + member + " is not known.");
            }

            MethodInfo best = null;
            int bestScore = -1;
            foreach (MethodInfo method in m_type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (method.Name != member)
                    continue;
                int score = Score(method.GetParameters(), arguments);
                if (score > bestScore)
                {
                    best = method;
                    bestScore = score;
                }
            }
            if (best == null)
                throw new ECExpressionException(Name + "." + member + " takes no " + arguments.Length + " arguments.");

            ParameterInfo[] parameters = best.GetParameters();
            object[] converted = new object[arguments.Length];
            for (int i = 0; i < arguments.Length; i++)
                converted[i] = arguments[i] == null ? null : Convert.ChangeType(arguments[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
            try
            {
                return best.Invoke(null, converted);
            }
            catch (TargetInvocationException e)
            {
                throw new ECExpressionException(e.InnerException.Message);
            }
        }

        /// <summary>Exact types score 3 a parameter, a double for a number 2, another number 1; -1 when a parameter cannot take its argument.</summary>
        private static int Score(ParameterInfo[] parameters, object[] arguments)
        {
            if (parameters.Length != arguments.Length)
                return -1;
            int score = 0;
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                object argument = arguments[i];
                if (argument == null)
                {
                    if (type.IsValueType)
                        return -1;
                }
                else if (argument.GetType() == type)
                    score += 3;
                else if (Evaluator.IsNumber(argument) && type == typeof(double))
                    score += 2;
                else if (Evaluator.IsNumber(argument) && type.IsPrimitive && type != typeof(bool) && type != typeof(char))
                    score += 1;
                else if (type == typeof(object))
                    score += 1;
                else
                    return -1;
            }
            return score;
        }
    }

    public partial class ECContext
    {
        private static readonly ECContext s_globals = new ECContext(null);
        private readonly ECContext m_parent;
        private readonly Dictionary<string, Symbol> m_symbols = new Dictionary<string, Symbol>(StringComparer.OrdinalIgnoreCase);

        public ECContext(ECContext parent)
        {
            m_parent = parent;
        }

        /// <summary>The root context, shared by all.</summary>
        public static ECContext Globals
        {
            get { return s_globals; }
        }

        public void AddSymbol(Symbol symbol)
        {
            m_symbols[symbol.Name] = symbol;
        }

        /// <summary>The symbol of that name here or in a parent, or null.</summary>
        internal Symbol Find(string name)
        {
            Symbol symbol;
            if (m_symbols.TryGetValue(name, out symbol))
                return symbol;
            return m_parent == null ? null : m_parent.Find(name);
        }

        internal InstanceSymbol Instance { get; set; }
    }

    /// <summary>Publishes the symbol sets System.Math, System.String, System.Environment and System.Path.</summary>
    public partial class ECGlobalSymbolProvider
    {
        public void PublishSymbols(ref ECContext context, object requester, StringCollection symbolSets)
        {
            foreach (string symbolSet in symbolSets)
                Publish(context, symbolSet);
        }

        internal static void Publish(ECContext context, string symbolSet)
        {
            Type type;
            switch (symbolSet)
            {
                case "System.Math": type = typeof(Math); break;
                case "System.String": type = typeof(string); break;
                case "System.Environment": type = typeof(Environment); break;
                case "System.Path": type = typeof(System.IO.Path); break;
                default: throw new ArgumentException("Unknown symbol set " + symbolSet);
            }
            context.AddSymbol(new TypeSymbol(symbolSet, type));
        }
    }

    public partial class ECEvaluationResult
    {
        internal ECEvaluationResult(object value)
        {
            Value = value;
            ExpressionECType = ECObjects.TypeOf(value);
        }

        public object Value { get; private set; }

        /// <summary>The primitive type of the value; null for a null value.</summary>
        public IECType ExpressionECType { get; private set; }
    }

    public class ECExpressionException : ApplicationException
    {
        public ECExpressionException(string message)
            : base(message)
        {
        }
    }

    public class ECEvaluator
    {
        private readonly ECContext m_context;

        public ECEvaluator(ECContext context)
        {
            m_context = context;
        }

        public ECEvaluationResult EvaluateValueExpression(string expression)
        {
            return new ECEvaluationResult(new Evaluator(expression, m_context).Run());
        }
    }

    /// <summary>Recursive-descent evaluation of one expression.</summary>
    internal class Evaluator
    {
        private readonly List<string> m_tokens;
        private readonly ECContext m_context;
        private int m_position;

        internal Evaluator(string expression, ECContext context)
        {
            m_tokens = Tokenize(expression);
            m_context = context;
        }

        internal object Run()
        {
            object value = Or();
            if (m_position < m_tokens.Count)
                throw new ECExpressionException("Unexpected '" + m_tokens[m_position] + "'.");
            return value;
        }

        internal static bool IsNumber(object value)
        {
            return value is int || value is long || value is short || value is double || value is float || value is decimal;
        }

        private static bool IsIntegral(object value)
        {
            return value is int || value is long || value is short;
        }

        #region Tokens

        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    int start = i;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                        i++;
                    if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
                    {
                        i++;
                        if (i < text.Length && (text[i] == '+' || text[i] == '-'))
                            i++;
                        while (i < text.Length && char.IsDigit(text[i]))
                            i++;
                    }
                    tokens.Add(text.Substring(start, i - start));
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                        i++;
                    tokens.Add(text.Substring(start, i - start));
                }
                else if (c == '"')
                {
                    System.Text.StringBuilder value = new System.Text.StringBuilder("\"");
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw new ECExpressionException("Unclosed string.");
                        if (text[i] == '"')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '"')
                            {
                                value.Append('"');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        value.Append(text[i++]);
                    }
                    tokens.Add(value.ToString());
                }
                else
                {
                    string two = i + 1 < text.Length ? text.Substring(i, 2) : null;
                    if (two == "==" || two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "&&" || two == "||")
                    {
                        tokens.Add(two);
                        i += 2;
                    }
                    else if ("+-*/^&()=<>,.!%".IndexOf(c) >= 0)
                    {
                        tokens.Add(c.ToString());
                        i++;
                    }
                    else
                        throw new ECExpressionException("Unexpected character '" + c + "'.");
                }
            }
            return tokens;
        }

        private string Peek
        {
            get { return m_position < m_tokens.Count ? m_tokens[m_position] : null; }
        }

        private bool Accept(params string[] tokens)
        {
            string next = Peek;
            if (next == null)
                return false;
            foreach (string token in tokens)
            {
                if (string.Equals(next, token, StringComparison.OrdinalIgnoreCase))
                {
                    m_position++;
                    return true;
                }
            }
            return false;
        }

        private void Expect(string token)
        {
            if (!Accept(token))
                throw new ECExpressionException("'" + token + "' expected.");
        }

        #endregion

        #region Grammar

        private object Or()
        {
            object value = And();
            while (Accept("OrElse", "Or", "||"))
            {
                object right = And();
                value = ToBool(value) || ToBool(right);
            }
            return value;
        }

        private object And()
        {
            object value = Not();
            while (Accept("AndAlso", "And", "&&"))
            {
                object right = Not();
                value = ToBool(value) && ToBool(right);
            }
            return value;
        }

        private object Not()
        {
            if (Accept("Not", "!"))
                return !ToBool(Not());
            return Comparison();
        }

        private object Comparison()
        {
            object value = Concatenation();
            string op = Peek;
            if (Accept("=", "==", "<>", "!=", "<", "<=", ">", ">="))
            {
                object right = Concatenation();
                int order;
                if (value == null || right == null)
                    order = value == right ? 0 : 1;
                else if (IsNumber(value) && IsNumber(right))
                    order = Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
                else if (value is string || right is string)
                    order = string.CompareOrdinal(ToText(value), ToText(right));
                else if (value.GetType() == right.GetType() && value is IComparable)
                    order = ((IComparable)value).CompareTo(right);
                else
                    throw new ECExpressionException("Cannot compare " + value.GetType().Name + " with " + right.GetType().Name + ".");
                switch (op)
                {
                    case "=": case "==": return order == 0;
                    case "<>": case "!=": return order != 0;
                    case "<": return order < 0;
                    case "<=": return order <= 0;
                    case ">": return order > 0;
                    default: return order >= 0;
                }
            }
            return value;
        }

        private object Concatenation()
        {
            object value = Additive();
            while (Accept("&"))
                value = ToText(value) + ToText(Additive());
            return value;
        }

        private object Additive()
        {
            object value = Multiplicative();
            while (true)
            {
                string op = Peek;
                if (!Accept("+", "-"))
                    return value;
                object right = Multiplicative();
                if (op == "+" && (value is string || right is string))
                    value = ToText(value) + ToText(right);
                else
                    value = Arithmetic(op, value, right);
            }
        }

        private object Multiplicative()
        {
            object value = Power();
            while (true)
            {
                string op = Peek;
                if (!Accept("*", "/", "Mod", "%"))
                    return value;
                value = Arithmetic(op, value, Power());
            }
        }

        private object Power()
        {
            object value = Unary();
            if (Accept("^"))
            {
                object exponent = Power();
                value = Math.Pow(ToDouble(value), ToDouble(exponent));
            }
            return value;
        }

        private object Unary()
        {
            if (Accept("-"))
            {
                object value = Unary();
                return IsIntegral(value) ? (object)(-Convert.ToInt32(value, CultureInfo.InvariantCulture)) : -ToDouble(value);
            }
            if (Accept("+"))
                return Unary();
            return Primary();
        }

        private object Primary()
        {
            string token = Peek;
            if (token == null)
                throw new ECExpressionException("Unexpected end of expression.");

            if (Accept("("))
            {
                object value = Or();
                Expect(")");
                return value;
            }
            if (token[0] == '"')
            {
                m_position++;
                return token.Substring(1);
            }
            if (char.IsDigit(token[0]) || token[0] == '.')
            {
                m_position++;
                int integer;
                if (int.TryParse(token, NumberStyles.None, CultureInfo.InvariantCulture, out integer))
                    return integer;
                return double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            if (Accept("True"))
                return true;
            if (Accept("False"))
                return false;
            if (Accept("Null"))
                return null;
            if (char.IsLetter(token[0]) || token[0] == '_')
                return Name();
            throw new ECExpressionException("Unexpected '" + token + "'.");
        }

        /// <summary>
        /// A dotted name, and the argument list when one follows: the longest leading part that
        /// names a symbol picks the symbol, and the rest names its member.
        /// </summary>
        private object Name()
        {
            List<string> parts = new List<string>();
            parts.Add(m_tokens[m_position++]);
            while (Peek == "." && m_position + 1 < m_tokens.Count && char.IsLetter(m_tokens[m_position + 1][0]))
            {
                m_position++;
                parts.Add(m_tokens[m_position++]);
            }
            object[] arguments = null;
            if (Accept("("))
            {
                List<object> list = new List<object>();
                if (!Accept(")"))
                {
                    do
                        list.Add(Or());
                    while (Accept(","));
                    Expect(")");
                }
                arguments = list.ToArray();
            }

            if (parts.Count == 1 && arguments != null && string.Equals(parts[0], "IIf", StringComparison.OrdinalIgnoreCase))
            {
                if (arguments.Length != 3)
                    throw new ECExpressionException("IIf takes three arguments.");
                return ToBool(arguments[0]) ? arguments[1] : arguments[2];
            }

            for (int count = parts.Count; count > 0; count--)
            {
                Symbol symbol = m_context.Find(string.Join(".", parts.GetRange(0, count).ToArray()));
                if (symbol == null)
                    continue;
                if (parts.Count - count > 1)
                    throw new ECExpressionException(string.Join(".", parts.ToArray()) + " is not known.");
                return symbol.GetMember(count < parts.Count ? parts[count] : null, arguments);
            }

            InstanceSymbol instance = m_context.Instance;
            if (parts.Count == 1 && arguments == null && instance != null && instance.Has(parts[0]))
                return instance.GetMember(parts[0], null);

            throw new ECExpressionException(string.Join(".", parts.ToArray()) + " is not known.");
        }

        #endregion

        #region Values

        private static object Arithmetic(string op, object left, object right)
        {
            if (IsIntegral(left) && IsIntegral(right) && op != "/")
            {
                long a = Convert.ToInt64(left, CultureInfo.InvariantCulture);
                long b = Convert.ToInt64(right, CultureInfo.InvariantCulture);
                long result;
                switch (op)
                {
                    case "+": result = a + b; break;
                    case "-": result = a - b; break;
                    case "*": result = a * b; break;
                    default:
                        if (b == 0)
                            throw new ECExpressionException("Division by zero.");
                        result = a % b;
                        break;
                }
                if (result >= int.MinValue && result <= int.MaxValue)
                    return (int)result;
                return (double)result;
            }

            double x = ToDouble(left);
            double y = ToDouble(right);
            switch (op)
            {
                case "+": return x + y;
                case "-": return x - y;
                case "*": return x * y;
                case "/": return x / y;
                default: return x % y;
            }
        }

        private static double ToDouble(object value)
        {
            if (value == null)
                throw new ECExpressionException("Null is no number.");
            if (value is string)
                return double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (value is bool)
                throw new ECExpressionException("A boolean is no number.");
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private static bool ToBool(object value)
        {
            if (value is bool)
                return (bool)value;
            if (IsNumber(value))
                return ToDouble(value) != 0.0;
            if (value is string)
                return bool.Parse((string)value);
            throw new ECExpressionException("No boolean value.");
        }

        private static string ToText(object value)
        {
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
