using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Converts the raw database value of a signal into the expected
    /// results determined by the defined rules.
    /// </summary>
    internal class SignalValueTransformer : ISignalValueTransformer
    {
        /// <summary>
        /// Construct a SignalValueTransformer
        /// </summary>
        public SignalValueTransformer(IList<ISignalRule> rules)
        {
            Rules = rules;
        }

        /// <summary>
        /// Implements ISignalValueTransformer interface.
        /// </summary>
        /// <param name="signalValue"></param>
        /// <returns></returns>
        public double GetValue(ISignalValue signalValue)
        {
            // Rules are checked in list order and the first match wins, so a catch-all placed
            // early hides all later rules.
            ISignalRule rule = Rules.FirstOrDefault(r => r.ApplyTransform(signalValue));

            // State is kept per call; the caller must read it straight after GetValue, before the
            // next value is transformed.
            IsTransformationError = rule == null;

            // With no match or an empty list the result is NaN and the error flag is set.
            return IsTransformationError ? Double.NaN : rule.ResultValue;
        }

        #region Properties

        /// <summary>
        /// Gets or sets state of the transformation - true if there was a signal transformation error.
        /// </summary>
        public bool IsTransformationError
        {
            get; private set;
        }

        internal IList<ISignalRule> Rules
        { get; private set; }
        #endregion
    }
}
