using System;
using System.Globalization;
using Syrofen.SCADA.Domain.Application.Resources;

namespace Syrofen.SCADA.Domain.Application
{
    
    /// <summary>
    /// Results in a substitute value being provided.
    /// </summary>
    public class SubstituteRule : TransformationRuleBase, ISignalRule
    {
        /// <summary>
        /// Only Equal and Default are supported; any other operator throws here.
        /// </summary>
        public SubstituteRule(RelationalOperator relationalOperator, object sourceValue, double result)
            : base(result)
        {
            SourceValue = sourceValue;

            switch (relationalOperator)
            {
                case RelationalOperator.Equal:
                    {
                        CompareValue = IsEqual;
                        break;
                    }
                case RelationalOperator.Default:
                    {
                        CompareValue = IsDefault;
                        break;
                    }
                default:
                    {
                        throw new InvalidOperationException(SyrofenStrings.OperatorNotHandledException);
                    }
            }
        }

        public SubstituteRule(double result)
            : this(RelationalOperator.Default, null, result)
        {
        }

        public bool ApplyTransform(ISignalValue signalValue)
        {
            // Matches on the raw value, not the numeric value, so text values can be substituted.
            return CompareValue(signalValue.RawValue);
        }

        #region Compare methods

        private bool IsEqual(object value)
        {
            // Both sides are turned into invariant text and compared ignoring case, so "ON"
            // matches "on" and 1.5 matches "1.5".
            return String.Compare(Convert.ToString(SourceValue, CultureInfo.InvariantCulture),
                Convert.ToString(value, CultureInfo.InvariantCulture), true) == 0;
        }

        /// <summary>
        /// By default always return true so that we continue on to the next rule
        /// </summary>        
        private bool IsDefault(object value)
        {
            return true;
        }

        #endregion

        
        #region Properties

        /// <summary>
        /// Gets or sets the predicate to use for deciding whether to substitute or not.
        /// </summary>
        private Predicate<object> CompareValue
        { get; set; }

        ///<summary>
        /// The value looked for to substitute.
        ///</summary>
        private object SourceValue
        { get; set; }

        #endregion
    }
}
