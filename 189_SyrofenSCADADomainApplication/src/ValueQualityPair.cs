namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Represents a value qualifier and value quality pair.
    /// </summary>
    public class ValueQualityPair
    {
        /// <summary>
        /// Initalize a value qualifier and value quality pair.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="quality"></param>
        public ValueQualityPair(double value, SignalValueQuality quality)
        {
            Value = value;
            Quality = quality;
        }

        public static ValueQualityPair None
        {
            // A new instance is built on every call because the pair is mutable.
            get { return new ValueQualityPair(double.NaN, SignalValueQuality.none); }
        }

        /// <summary>
        /// Gets or sets the value of the pair.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the quality of the pair.
        /// </summary>
        public SignalValueQuality Quality { get; set; }
    }
}
