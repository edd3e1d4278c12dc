namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Interface for supporting Sorting by native expressions for a given session.
    /// </summary>
    public interface IECSortableStorageSession : IECRelationalStorageSession
    {
        /// <summary>
        /// Returns the "ascending" sort by syntax for this implementation ("asc" for SQLServer)
        /// </summary>
        string AscendingExpression { get; }

        /// <summary>
        /// Returns the "descending" sort by syntax for this implementation ("desc" for SQLServer)
        /// </summary>
        string DescendingExpression { get; }
    }
}
