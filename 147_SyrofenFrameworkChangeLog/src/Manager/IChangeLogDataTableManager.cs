/*
 * Declares a data table manager contract that adds element IDs, an ID array exposed as a property,
 * and field lookup by name.
 */
namespace Syrofen.Framework.ChangeLog.Manager
{
    using Syrofen.Domain;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;

    /// <summary>
    /// Interface for <see cref="ChangeLogDataTableManager"/>.
    /// </summary>
    public interface IChangeLogDataTableManager : IDataTableManager
    {
        HmIDCollection ElementIDs();

        int[] OrderedIDs { get; }

        /// <summary>
        /// What happens for an unknown name depends on the implementation.
        /// </summary>
        IField Field(string name);
    }
}
