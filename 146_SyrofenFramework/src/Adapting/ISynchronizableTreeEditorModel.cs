/*
 * Declares the tree-view form of the synchronizable editor, built on ITreeEditorModel, which
 * addresses elements by ISynchronizableTreeNodeModel nodes rather than integer IDs. It adds a
 * per-node IsSynchronizable check beside the connection test and the library operations.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public interface ISynchronizableTreeEditorModel : ITreeEditorModel
    {
        IListViewEditorModel SynchronizationDetails { get; }
        bool IsSynchronizing { get; }
        bool IsSynchronizable(ISynchronizableTreeNodeModel node);
        bool IsSupportElementConnected(ISynchronizableTreeNodeModel node);
        void SynchronizeFromLibrary(ISynchronizableTreeNodeModel node);
        void SynchronizeToLibrary(ISynchronizableTreeNodeModel node);
        void ImportFromLibrary(IEngineeringReference aengineeringreference);
        /// <summary>
        /// Unlike the ID-based ExportToLibrary on ISynchronizableEditorModel, which returns
        /// nothing, this overload hands the caller an array of Guids.
        /// </summary>
        Guid[] ExportToLibrary(ISynchronizableTreeNodeModel node, IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringLibraryReferenceName);
        void ConnectToLibrary(ISynchronizableTreeNodeModel node, IEngineeringReference aengineeringreference);
        HmiProductBeta Product { get; }

        void Refresh();
    }
}
