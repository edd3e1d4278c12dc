namespace Bentley.Collaboration.UI.UIControls
{
    /// <summary>
    /// Class providing event arguments for Rating changed callback
    /// </summary>
    public class RatingChangedEventArgs
    {
        /// <summary>
        /// Property of the rating value
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">Rating Value</param>
        public RatingChangedEventArgs(int value)
        {
            // Stored as given with no range check; only this class can change it afterwards.
            Value = value;
        }
    }
}
