/*
 * Wraps one EC custom-attribute instance and gives subclasses typed string and double access to
 * its properties, plus evaluation of expressions to doubles. A subclass supplies ClassName and
 * ClassDefinition; the constructors then obtain m_instance by building a new instance, accepting a
 * caller's instance whose class name matches, or pulling one from a container. Every
 * instance-based accessor goes through GetPropertyValue, which caches non-null property values per
 * object, and setters turn empty strings and NaN into null. Expressions run in a per-call context
 * layered over one static context that is built on first use and shared by all subclasses.
 */
namespace Bentley.EngineeringContent.Utility
{
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System;
    using System.Reflection;
    using System.Globalization;
    using System.IO;

    using Bentley.ECObjects.Expressions;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;

    public abstract class ECExpressionCustomAttribute
    {
        /// <summary>
        /// Shared by every subclass; stays null until EvaluationContext is first read, then holds
        /// the built context for the rest of the process.
        /// </summary>
        protected static ECContext m_context;

        protected ECClass m_class;
        protected IECInstance m_instance;
        /// <summary>
        /// Stays null until the first successful lookup in GetPropertyValue; only non-null property
        /// values are ever stored.
        /// </summary>
        protected Dictionary<string, IECPropertyValue> m_propertyValues;

        protected abstract string ClassName { get; }
        protected abstract IECClass ClassDefinition { get; }


        public ECExpressionCustomAttribute()
        {
            // ClassDefinition is read here before any derived constructor body runs, so an
            // override must not rely on fields that the derived constructor sets.
            m_instance = ClassDefinition.CreateInstance();
        }

        public ECExpressionCustomAttribute(IECInstance instance)
        {
            // validation
            if ( null == instance )
            {
                throw new ArgumentNullException("instance parameter is null");
            }

            // Only the class name is compared, using case-sensitive ordinal equality; an instance
            // of a same-named class from another schema is also accepted.
            if ( ClassName == instance.ClassDefinition.Name )
            {
                m_instance = instance;
            }
            else
            {
                throw new ArgumentException(String.Format("Input instance is not an instance of the {0} custom attribute class", ClassName)); 
            }
        }

        public ECExpressionCustomAttribute(IECCustomAttributeContainer container)
        {
            // A null return means the container has no attribute of ClassName, which is reported
            // as a bad argument rather than leaving m_instance null.
            m_instance = container.GetCustomAttributes(ClassName);
            if ( null == m_instance )
            {
                throw new ArgumentException(String.Format("Input container does not have an instances of the {0} custom attribute class", ClassName)); 
            }
        }

        // static methods
        protected static bool ParseDouble(string input, out double doubleValue)
        {
            // Lists the styles for the last attempt; the first attempt uses the same set with
            // AllowThousands removed.
            NumberStyles styles = NumberStyles.AllowLeadingWhite 
                                  | NumberStyles.AllowTrailingWhite
                                  | NumberStyles.AllowLeadingSign
                                  | NumberStyles.AllowDecimalPoint
                                  | NumberStyles.AllowThousands
                                  | NumberStyles.AllowExponent;

            // Tries invariant culture without group separators first, so "1.5" in stored data is
            // read with a period decimal point on any system.
            if ( Double.TryParse(input, styles & ~NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue) )
            {
                return true;
            }

            // Then tries the current culture, so "1,5" still parses on a comma-decimal system.
            if ( Double.TryParse(input, out doubleValue) )
            {
                return true;
            }

            // Last resort accepts invariant group separators, so "1,234.5" yields 1234.5 when both
            // earlier attempts fail; a false result leaves doubleValue at 0.
            return Double.TryParse(input, styles, CultureInfo.InvariantCulture, out doubleValue);
        }

        /// <summary>
        /// Expressions reach these functions through a nested "Math" namespace, as in Math.Sqrt,
        /// instead of through global names.
        /// </summary>
        protected static void PublishMathSymbols(ECContext outerContext)
        {
            ECContext mathContext = new ECContext();
            NamespaceSymbol mathNamespaceSymbol = new NamespaceSymbol("Math", mathContext);
            outerContext.AddSymbol(mathNamespaceSymbol);

            // ReflectedMethods for .NET Math class methods
            TypeIdentifier doubleParameterIdentifier = new TypeIdentifier(typeof(Math));
            // Abs, Ceiling, Floor, Log, Max, Min and Round are bound to the provider's
            // underscore-prefixed methods; every other function binds to the method of the same
            // name on System.Math.
            TypeIdentifier objectParameterIdentifier = new TypeIdentifier(typeof(ECGlobalSymbolProvider));

            // E and PI are published as fixed values rather than methods, so expressions use them
            // without parentheses.
            mathContext.AddSymbol(new ValueSymbol("E", Math.E));
            mathContext.AddSymbol(new ValueSymbol("PI", Math.PI));
            mathContext.AddSymbol(new StaticMethodSymbol("Abs", objectParameterIdentifier, "_Abs"));
            mathContext.AddSymbol(new StaticMethodSymbol("Acos", doubleParameterIdentifier, "Acos"));
            mathContext.AddSymbol(new StaticMethodSymbol("Asin", doubleParameterIdentifier, "Asin"));
            mathContext.AddSymbol(new StaticMethodSymbol("Atan", doubleParameterIdentifier, "Atan"));
            mathContext.AddSymbol(new StaticMethodSymbol("Atan2", doubleParameterIdentifier, "Atan2"));
            mathContext.AddSymbol(new StaticMethodSymbol("BigMul", doubleParameterIdentifier, "BigMul"));
            mathContext.AddSymbol(new StaticMethodSymbol("Ceiling", objectParameterIdentifier, "_Ceiling"));
            mathContext.AddSymbol(new StaticMethodSymbol("Cos", doubleParameterIdentifier, "Cos"));
            mathContext.AddSymbol(new StaticMethodSymbol("Cosh", doubleParameterIdentifier, "Cosh"));
            mathContext.AddSymbol(new StaticMethodSymbol("Exp", doubleParameterIdentifier, "Exp"));
            mathContext.AddSymbol(new StaticMethodSymbol("Floor", objectParameterIdentifier, "_Floor"));
            mathContext.AddSymbol(new StaticMethodSymbol("IEEERemainder", doubleParameterIdentifier, "IEEERemainder"));
            mathContext.AddSymbol(new StaticMethodSymbol("Log", objectParameterIdentifier, "_Log"));
            mathContext.AddSymbol(new StaticMethodSymbol("Log10", doubleParameterIdentifier, "Log10"));
            mathContext.AddSymbol(new StaticMethodSymbol("Max", objectParameterIdentifier, "_Max"));
            mathContext.AddSymbol(new StaticMethodSymbol("Min", objectParameterIdentifier, "_Min"));
            mathContext.AddSymbol(new StaticMethodSymbol("Pow", doubleParameterIdentifier, "Pow"));
            mathContext.AddSymbol(new StaticMethodSymbol("Round", objectParameterIdentifier, "_Round"));
            mathContext.AddSymbol(new StaticMethodSymbol("Sin", doubleParameterIdentifier, "Sin"));
            mathContext.AddSymbol(new StaticMethodSymbol("Sinh", doubleParameterIdentifier, "Sinh"));
            mathContext.AddSymbol(new StaticMethodSymbol("Sqrt", doubleParameterIdentifier, "Sqrt"));
            mathContext.AddSymbol(new StaticMethodSymbol("Tan", doubleParameterIdentifier, "Tan"));
            mathContext.AddSymbol(new StaticMethodSymbol("Tanh", doubleParameterIdentifier, "Tanh"));
        }

        /// <summary>
        /// The context is built once and then reused for every evaluation in every subclass; each
        /// evaluation adds its own symbols to a child context so this one is not altered.
        /// </summary>
        public static ECContext EvaluationContext
        {
            get
            {
                if ( null == m_context )
                {
                    // Parented on ECContext.Globals so the built-in global symbols remain visible
                    // alongside the ones published below.
                    m_context = new ECContext(ECContext.Globals);

                    StringCollection globalClasses = new StringCollection();
                    globalClasses.Add("System.DateTime");
                    globalClasses.Add("System.Environment");
                    globalClasses.Add("System.Math");
                    globalClasses.Add("System.Path");
                    globalClasses.Add("System.String");

                    ECGlobalSymbolProvider globalSymbolProvider = new ECGlobalSymbolProvider();

                    // Passed by ref, so the provider may replace the context object it publishes
                    // into; m_context keeps whatever comes back.
                    globalSymbolProvider.PublishSymbols(ref m_context, null, globalClasses);

                    // Runs after the global classes are published, adding the Math namespace to
                    // the same context.
                    PublishMathSymbols(m_context);
                }

                return m_context;
            }
        }

        // protected methods
        protected bool GetEvaluatedValue(out double doubleValue, IECInstance instance, string expression)
        {
            if ( null == instance )
            {
                // Thrown without a parameter name, unlike the other argument checks in this class.
                throw new ArgumentNullException();
            }

            // Only the empty-expression path returns with NaN; a failed parse at the end
            // overwrites this with 0.
            doubleValue = Double.NaN;

            if (String.IsNullOrEmpty(expression))
            {
                return false;
            }

            // The instance is wrapped in a one-item list because both the context and the
            // instance-list symbol take a list.
            ECInstanceList instanceList = new ECInstanceList();
            instanceList.Add(instance);

            // A fresh child context per call keeps the instance symbol below from leaking into the
            // shared EvaluationContext.
            ECContext evaluationContext = new ECContext(EvaluationContext, instanceList);
            // Lets the expression name the instance by its class name to reach its properties.
            evaluationContext.AddSymbol(new InstanceListSymbol(instance.ClassDefinition.Name, instanceList));
 
            ECEvaluator evaluator = new ECEvaluator(evaluationContext);
            ECEvaluationResult result = evaluator.EvaluateValueExpression(expression);
            // The result is read as text and parsed with the current culture; ParseDouble's
            // invariant-first rules are not applied here.
            return Double.TryParse(result.StringValue, out doubleValue);
        }


        protected IECPropertyValue GetPropertyValue(string property)
        {
            // validation
            if ( String.IsNullOrEmpty(property) )
            {
                // Null or empty names return null before the instance is touched, so the getters
                // report no value and the setters do nothing.
                return null;
            }

            // retrieve propertyValue from dictionary
            IECPropertyValue propertyValue = null;
            if ( null != m_propertyValues )
            {
                m_propertyValues.TryGetValue(property, out propertyValue);
            }

            if ( null == propertyValue )
            {
                // Falls back to the instance indexer on a cache miss; a null result is not cached,
                // so an unknown name is looked up again on every call.
                propertyValue = m_instance[property];

                // only store if non-null
                if ( null != propertyValue )
                {
                    // create dictionary if needed
                    if ( null == m_propertyValues )
                    {
                        m_propertyValues = new Dictionary<string, IECPropertyValue>();
                    }

                    // stage this value for future use
                    m_propertyValues[property] = propertyValue;
                }
            }

            // For the same name, repeated calls return the same cached property value object, so
            // writes through it change m_instance.
            return propertyValue;
        }


        protected string GetStringPropertyValue(string property)
        {
            // Uses m_instance only for the null check inside the static overload.
            return GetStringPropertyValue(m_instance, GetPropertyValue(property));
        }

        protected static string GetStringPropertyValue(IECInstance customAttr, IECPropertyValue propVal)
        {
            // Validation
            if ( null == customAttr )
            {
                return null;
            }

            // return null if this is a null property
            if ( null == propVal || propVal.IsNull )
            {
                // A missing property and a property holding null both give null, so callers cannot
                // tell them apart.
                return null;
            }

            return propVal.StringValue;
        }


        protected void SetStringPropertyValue(string property, string stringValue)
        {
            SetStringPropertyValue (GetPropertyValue(property), stringValue);
        }

        protected static void SetStringPropertyValue(IECPropertyValue propVal, string stringValue)
        {
            // Validation
            if ( null == propVal )
            {
                // An unknown property name reaches here as null and the write is silently dropped.
                return;
            }

            if ( String.IsNullOrEmpty(stringValue) )
            {
                // Null and "" both clear the property, so a stored empty string cannot be set this
                // way.
                propVal.SetToNull();
                return;
            }

            propVal.StringValue = stringValue;
        }


        protected bool GetDoublePropertyValue(out double doubleValue, string property)
        {
            return GetDoublePropertyValue(out doubleValue, m_instance, GetPropertyValue(property));
        }

        protected static bool GetDoublePropertyValue(out double doubleValue, IECInstance customAttr, IECPropertyValue propVal)
        {
            // Set first so every false return leaves NaN in doubleValue.
            doubleValue = double.NaN;

            // validation
            if ( null == customAttr )
            {
                return false;
            }

            // test for null value
            if ( null == propVal || propVal.IsNull )
            {
                return false;
            }

            // The value is read as a double without checking the property's type.
            doubleValue = propVal.DoubleValue;
            return true;
        }


        protected void SetDoublePropertyValue(string property, double doubleValue)
        {
            SetDoublePropertyValue(GetPropertyValue(property), doubleValue);
        }

        protected static void SetDoublePropertyValue(IECPropertyValue propVal, double doubleValue)
        {
            // validation
            if ( null == propVal )
            {
                return;
            }

            // Mirrors the getter: NaN written here becomes a null property, which later reads back
            // as false with NaN.
            if ( double.IsNaN(doubleValue) )
            {
                propVal.SetToNull();
                return;
            }

            propVal.DoubleValue = doubleValue;
        }


        protected void SetPropertyToNull(string property)
        {
            SetPropertyToNull(GetPropertyValue(property));
        }

        protected static void SetPropertyToNull(IECPropertyValue propVal)
        {
            // Validation
            if ( null != propVal )
            {
                // A null property value, such as from an unknown name, is ignored without error.
                propVal.SetToNull();
            }
        }
    }
}
