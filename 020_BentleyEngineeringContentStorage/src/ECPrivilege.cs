namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;

    /// <summary>
    /// Privileges on a table.
    /// </summary>
    [Flags]
    public enum ECPrivilege
    {
        /// <summary>
        /// No privilege
        /// </summary>
        RELPRIVILEGE_None = 0,

        /// <summary>
        /// Select privilege
        /// </summary>
        RELPRIVILEGE_Select = 1,

        /// <summary>
        /// Insert privilege
        /// </summary>
        RELPRIVILEGE_Insert = 2,

        /// <summary>
        /// Update privilege
        /// </summary>
        RELPRIVILEGE_Update = 4,

        /// <summary>
        /// Delete privilege
        /// </summary>
        RELPRIVILEGE_Delete = 8,

        /// <summary>
        /// All privileges
        /// </summary>
        RELPRIVILEGE_All = -1,
    }
}
