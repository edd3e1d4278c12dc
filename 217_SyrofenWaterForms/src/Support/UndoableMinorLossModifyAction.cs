using System.Linq;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Water.Forms.Support
{
    /// <summary>
    /// When a coefficient EditorInstance changes, we must update every
    /// valve using that coefficient.  That is not a single update.
    /// Thus, create a new version of UndoableModifyAction.
    /// </summary>
    internal class UndoableMinorLossModifyAction : UndoableDomainElementModifyAction
    {
        /// <summary>
        /// Instantiate.
        /// </summary>
        /// <param name="aeditormodel">Instance of the editor to track.</param>
        /// <param name="aeditid">Identified of instance to edit.</param>
        /// <param name="manager">Manager to service the request.</param>
        /// <param name="channel">Event channel on which to broadcast.</param>
        /// <param name="project">Domain project from which to access lookups.</param>
        public UndoableMinorLossModifyAction(IDomainElementEditorModel aeditormodel,
            int aeditid, IModelingElementManager manager, DomainElementEventChannel channel,
            IDomainProject project)
            : base(aeditormodel, aeditid, manager, channel, project)
        {

        }
        /// <summary>
        /// Each of do, undo and redo first applies the base edit and only then refreshes the cached
        /// minor losses, so the caches are rebuilt from the values that edit just left.
        /// </summary>
        protected override void DoActionBasic()
        {
            // This must run before the refresh, or the caches would be rebuilt from the values
            // before the edit.
            base.DoActionBasic();
            ((IWaterDataSource)Project.DomainDataSet.DomainDataSetManager.DataSource).
                UpdateAllCachedMinorlosses();
        }
        /// <summary>
        /// Undo also refreshes the caches, or they would keep values from the edit being undone.
        /// </summary>
        protected override void UndoActionBasic()
        {
            // The base undo must restore the values first, so the caches are rebuilt from the
            // restored state.
            base.UndoActionBasic();
            ((IWaterDataSource)Project.DomainDataSet.DomainDataSetManager.DataSource).
                UpdateAllCachedMinorlosses();

        }
        /// <summary>
        /// Redo repeats the same order as Do, applying the edit before refreshing the caches.
        /// </summary>
        protected override void RedoActionBasic()
        {
            base.RedoActionBasic();
            ((IWaterDataSource)Project.DomainDataSet.DomainDataSetManager.DataSource).
                UpdateAllCachedMinorlosses();
        }


    }
}
