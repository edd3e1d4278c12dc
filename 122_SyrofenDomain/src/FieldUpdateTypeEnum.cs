namespace Syrofen.Domain
{
    /// <summary>
    /// All the types that can be passed to a delegate/callback to tell how a given field was updated.
    /// </summary>
    public enum FieldUpdateTypeEnum
    {
        /// <summary>
        /// No data was changed on this field, no action is needed by the delegate
        /// </summary>
        NoChange = 0,
        /// <summary>
        /// The data in the field was changed.
        /// </summary>
        Change = 1,
        /// <summary>
        /// The associated GISIds were changed and the elements linked to the Ids where eliminated.
        /// </summary>
        Eliminated = 2,

        // Other names the mapping part's Support folder (173) uses; a change of data type is a kind of its own.
        DataTypeChange = 3,
    }
}
