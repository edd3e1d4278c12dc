namespace Syrofen.Framework.Application
{
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Framework.Adapting;

    /// <summary>
    /// Fills a context menu for selection sets.
    /// </summary>
    public interface ISelectionSetContextMenu
    {
        /// <summary>
        /// Loads the context menu.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="tableModel">The table model.</param>
        /// <param name="selectionSetInteraction">The selection set interaction.</param>
        void LoadContextMenu(IDomainProject project, ITableEditorModel tableModel, ISelectionSetInteraction selectionSetInteraction);
    }
}
