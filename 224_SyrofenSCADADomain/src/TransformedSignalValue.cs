/*
 * Wraps an existing signal value and pairs it with a separately computed transformed number; every
 * ISignalValue member forwards to the wrapped value, so only TransformedValue is added.
 */
using System;

namespace Syrofen.SCADA.Domain
{
    public sealed class TransformedSignalValue : ITransformedSignalValue
    {
        public TransformedSignalValue(ISignalValue signalValue, double transformedValue)
        {
            SignalValue = signalValue;
            TransformedValue = transformedValue;
        }

        /// <summary>
        /// Returns the wrapped reading's own Value, not TransformedValue; callers wanting the
        /// transformed number must read TransformedValue.
        /// </summary>
        public double Value
        {
            get
            {
                return SignalValue.Value;
            }
        }

        public object RawValue
        {
            get
            {
                return SignalValue.RawValue;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return SignalValue.TimeStamp;
            }
        }

        public SignalValueQuality Quality
        {
            get
            {
                return SignalValue.Quality;
            }
        }

        /// <summary>
        /// Delegates, so a wrapped value's override of quality decides this result.
        /// </summary>
        public bool GetIsGoodQuality()
        {
            return SignalValue.GetIsGoodQuality();
        }

        public double TransformedValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only in the constructor and never exposed, so the wrapped value can be reached only
        /// through the forwarding members.
        /// </summary>
        private ISignalValue SignalValue { get; set; }
    }
}
