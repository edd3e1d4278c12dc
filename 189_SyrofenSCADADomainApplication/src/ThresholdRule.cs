using System;
using Syrofen.SCADA.Domain.Application.Resources;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Holds the result a rule yields when it matches.
    /// </summary>
    public abstract class TransformationRuleBase
    {
        public TransformationRuleBase(double value)
        {
            ResultValue = value;
        }

        public double ResultValue
        {
            get; protected set;
        }
    }

    /// <summary>
    /// Represents the result of the threshold rule.
    /// </summary>
    public class ThresholdRule : TransformationRuleBase, ISignalRule
    {
        public ThresholdRule(RelationalOperator relationalOperator, double threshold, double result)
            : base(result)
        {
            Threshold = threshold;

            // Only listed operators are accepted; any other throws at construction, not when a
            // value is checked.
            switch (relationalOperator)
            {
                case RelationalOperator.Default:
            {
                        // A Default rule matches every value, so it acts as a catch-all and
                        // belongs last in a rule list.
                        CompareThreshold = IsDefault;
                break;
            }
                case RelationalOperator.Equal:
            {
                        CompareThreshold = IsEqual;
                break;
            }
                case RelationalOperator.NotEqual:
            {
                        CompareThreshold = IsNotEqual;
                break;
            }
                case RelationalOperator.Greater:
            {
                        CompareThreshold = IsGreater;
                break;
            }
                case RelationalOperator.GreaterOrEqual:
            {
                        CompareThreshold = IsGreaterOrEqual;
                break;
            }
                case RelationalOperator.Less:
            {
                        CompareThreshold = IsLess;
                break;
            }
                case RelationalOperator.LessOrEqual:
            {
                        CompareThreshold = IsLessOrEqual;
                break;
            }
                default:
            {
                    throw new InvalidOperationException(SyrofenStrings.OperatorNotHandledException);
            }
            }
        }

        /// <summary>
        /// Builds a catch-all rule that always yields result; the zero threshold is never compared.
        /// </summary>
        public ThresholdRule(double result) 
            :this(RelationalOperator.Default, 0.0, result)
        {
        }

        public bool ApplyTransform(ISignalValue signalValue)
        {
            // Compares the numeric value; a NaN value matches no operator except NotEqual and
            // Default.
            return CompareThreshold(signalValue.Value);
        }

        #region Properties
        /// <summary>
        /// Gets and sets the predicate for how the threshold should be compared.
        /// </summary>
        private Predicate<double> CompareThreshold
        { get; set; }

        private double Threshold { get; set; }
        #endregion


        #region Comparison Methods

        /// <summary>
        /// Returns true if the passed value is less than the threshold.
        /// </summary>
        private bool IsLess(double value)
        {
            return value < Threshold;
        }

        /// <summary>
        /// Returns true if the passed value is less than or equal to the threshold.
        /// </summary>
        private bool IsLessOrEqual(double value)
        {
            return value <= Threshold;
        }

        /// <summary>
        /// Returns true if the passed value is greater than the threshold.
        /// </summary>
        private bool IsGreater(double value)
        {
            return value > Threshold;
        }

        /// <summary>
        /// Returns true if the passed value is greater than or equal to the threshold.
        /// </summary>
        private bool IsGreaterOrEqual(double value)
        {
            return value >= Threshold;
        }

        /// <summary>
        /// Returns true if the passed value is equal to the threshold.
        /// </summary>
        private bool IsEqual(double value)
        {
            // Exact double equality, so 0.1 + 0.2 does not equal a threshold of 0.3.
            return value == Threshold;
        }

        private bool IsNotEqual(double value)
        {
            return !IsEqual(value);
        }

        /// <summary>
        /// By default always return true so that we continue on to the next rule.
        /// </summary>
        private bool IsDefault(double value)
        {
            return true;
        }

        #endregion
    }
}
