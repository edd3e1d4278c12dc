/*
 * A concrete signal value over an untyped raw object, with one shared None instance (null value,
 * DateTime.MinValue, bad quality) that stands for a missing reading.
 */
using System;

namespace Syrofen.SCADA.Domain
{
    public sealed class SignalValue : SignalValueBase<object>
    {
        public static ISignalValue None
        {
            get
            {
                return s_noneSignalValueInstance;
            }
        }

        public SignalValue(object value, DateTime timeStamp)
            : base(value, timeStamp)
        {
        }

        public SignalValue(object value, DateTime timeStamp, SignalValueQuality quality)
            : base(value, timeStamp, quality)
        {
        }

        public override double Value
        {
            // Only a boolean raw value converts, true to 1.0 and false to 0.0; every other raw
            // value gives NaN.
            get { return RawValue is bool ? Convert.ToDouble(RawValue) : Double.NaN; }
        }

        public override SignalValueQuality Quality
        {
            // A null raw value always reports bad quality, whatever quality the constructor
            // received.
            get { return RawValue != null ? m_quality : SignalValueQuality.bad; }
        }

        /// <summary>
        /// The single None instance is shared by every caller, so data sources compare against it
        /// and cache it rather than creating new empty values.
        /// </summary>
        private static ISignalValue s_noneSignalValueInstance = new SignalValue(null, DateTime.MinValue, SignalValueQuality.bad);
    }
}
