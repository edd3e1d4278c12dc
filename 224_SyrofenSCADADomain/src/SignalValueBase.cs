/*
 * Base for signal readings. It stores a typed raw value, a time stamp and a stored quality, and
 * leaves the numeric Value and the effective Quality to subclasses. Equality and the good-quality
 * test work through the abstract Quality, so a subclass's override of quality carries through to
 * both.
 */
using System;

namespace Syrofen.SCADA.Domain
{
    public abstract class SignalValueBase<T> : ISignalValue
    {
        protected T m_rawValue;
        protected readonly SignalValueQuality m_quality;
        private readonly DateTime m_timeStamp;

        public SignalValueBase(T rawValue, DateTime timeStamp)
        {
            m_rawValue = rawValue;
            m_timeStamp = timeStamp;
            // With no quality given, the reading is stored as good.
            m_quality = SignalValueQuality.good;
        }

        public SignalValueBase(T rawValue, DateTime timeStamp, SignalValueQuality quality)
        {
            m_rawValue = rawValue;
            m_timeStamp = timeStamp;
            m_quality = quality;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            ISignalValue other = (ISignalValue)obj;
            // RawValue is typed object, so object.Equals compares boxed contents, not references.
            if (!object.Equals(this.RawValue, other.RawValue)) { return false; }
            // Time stamps must match to the exact tick, not just to the second.
            if (this.TimeStamp.Ticks != other.TimeStamp.Ticks) { return false; }
            // Compares the effective Quality, so two null-valued SignalValues count as equal even
            // if different qualities were passed in.
            if (this.Quality != other.Quality) { return false; }

            return true;
        }

        public override int GetHashCode()
        {
            // Uses only the hour, minute and second plus the quality, so values that are equal
            // always hash equally. For example, 10:05:03 gives 10^5^3 = 12 before the quality is
            // XORed in.
            return TimeStamp.Hour ^ TimeStamp.Minute ^ TimeStamp.Second ^ (int)Quality;
        }

        public bool GetIsGoodQuality()
        {
            // A local override of a good reading still counts as good quality.
            return Quality == SignalValueQuality.good || Quality == SignalValueQuality.goodLocalOverride;
        }

        public DateTime TimeStamp
        {
            get
            {
                return m_timeStamp;
            }
        }

        public object RawValue
        {
            get
            {
                return m_rawValue;
            }
        }

        public abstract SignalValueQuality Quality
        {
            get;
        }

        public abstract double Value
        {
            get;
        }
    }
}
