namespace Syrofen.Domain
{
    /// <summary>
    /// Types that will be used to tell how to resolve a given external ID to a GISID.
    /// This has to be unique across the db, no enough to be unque in a given table.
    /// </summary>
    public enum ExternalIDType
    {
        /// <summary>
        /// Values must be unique across the whole database.
        /// </summary>
        PersistentElementPath = 1,
    }
}
