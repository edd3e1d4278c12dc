namespace Syrofen.Framework.ChangeLog.Manager
{
    // This is a sequential list, so don't change the ordering
    /// <summary>
    /// The last date of the change log.
    /// </summary>
    public enum LastDateType
    {
        /// <summary>
        /// Denotes the last date in Minutes.
        /// </summary>
        Minutes,

        /// <summary>
        /// Denotes the last date in Hours.
        /// </summary>
        Hours,

        /// <summary>
        /// Denotes the last date in Days.
        /// </summary>
        Days,

        /// <summary>
        /// Denotes the last date in Weeks.
        /// </summary>
        Weeks,

        /// <summary>
        /// Denotes the last date in Months.
        /// </summary>
        Months,

        /// <summary>
        /// Denotes the last date in Years.
        /// </summary>
        Years
    }
}
