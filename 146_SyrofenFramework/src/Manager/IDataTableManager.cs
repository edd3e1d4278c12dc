using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// A list manager that exposes its rows as a DataTable.
    /// </summary>
    public interface IDataTableManager : IDisconnectedElementManager, IListManager
    {
        /// <summary>
        /// The live table. Edits stay uncommitted until Commit on the disconnected manager.
        /// </summary>
        DataTable DataTable { get; }

        /// <summary>
        /// Forces a re-query of the data table.  If the table is already in a
        /// dirty non-committed state (from modifications) or is for a disconnected
        /// element manager an exception will be thrown.
        /// </summary>
        ///
        /// <remarks>
        /// This method is used primarilly to as an optimization to partly recover
        /// the performance detriment created by calling some of the format setting
        /// methods like SetFormatSubFormat... that intrinsically call NPM.RefreshUnits()
        /// causing a WTUnits.SetUnitTypes(...) inside, creating additinal re-query
        /// of the table.  It is necessary because the WTUnits.SetUnitTypes() can also
        /// be called from other places outside the scope of those same method calls.
        /// Its call to RefreshUnits() then triggers a re-query of the data table
        /// itself.
        /// </remarks>///
        void ReQuery();
    }
}
