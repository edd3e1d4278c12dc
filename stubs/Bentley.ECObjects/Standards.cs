// Stand-in for the maker's calculated-property specification: an expression, with the symbol sets
// it may use, that gives a property's value from the other properties of its instance.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
{
    public class CalculatedECPropertySpecification
    {
        [ThreadStatic]
        private static List<CalculatedECPropertySpecification> t_evaluating;

        private readonly string m_expression;
        private readonly string m_failureValue;
        private readonly string[] m_symbolSets;

        /// <param name="expression">The expression, naming the instance's properties without a prefix.</param>
        /// <param name="failureValue">The value when the expression fails (null: none).</param>
        /// <param name="parserRegularExpression">Not used here.</param>
        /// <param name="symbolSets">The symbol sets, e.g. "System.Math".</param>
        public CalculatedECPropertySpecification(string expression, string failureValue, string parserRegularExpression, string[] symbolSets)
        {
            m_expression = expression;
            m_failureValue = failureValue;
            m_symbolSets = symbolSets ?? new string[0];
        }

        public string Expression
        {
            get { return m_expression; }
        }

        public void ApplyTo(IECProperty property)
        {
            property.CalculatedSpecification = this;
        }

        /// <summary>
        /// The expression's value over the instance; the failure value when it cannot be evaluated
        /// or refers back to itself.
        /// </summary>
        internal object Evaluate(IECInstance instance)
        {
            if (t_evaluating == null)
                t_evaluating = new List<CalculatedECPropertySpecification>();
            if (t_evaluating.Contains(this))
                return m_failureValue;

            t_evaluating.Add(this);
            try
            {
                ECContext context = new ECContext(ECContext.Globals);
                foreach (string symbolSet in m_symbolSets)
                    ECGlobalSymbolProvider.Publish(context, symbolSet);
                context.Instance = new InstanceSymbol(instance);
                return new ECEvaluator(context).EvaluateValueExpression(m_expression).Value;
            }
            catch (Exception)
            {
                return m_failureValue;
            }
            finally
            {
                t_evaluating.Remove(this);
            }
        }
    }
}
