namespace Syrofen.Water.DataExchange.Controls
{
    /// <summary>
    /// The whole-number time factors the controls file's times are read and written with.
    /// </summary>
    internal static class StandardConversionFactor
    {
        public const int SecondsPerMinute = 60;
        public const int SecondsPerHour = 3600;
    }
}
