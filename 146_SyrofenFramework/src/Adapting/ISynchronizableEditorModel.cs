/*
 * Declares an editor model that links support elements, named by integer element ID, to an
 * engineering library. It can test whether an element is connected, synchronize in either
 * direction, import a library reference, export an element into a library folder under a reference
 * name, and connect an element to an existing reference.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public interface ISynchronizableEditorModel
    {
        IListViewEditorModel SynchronizationDetails { get; }
        bool IsSynchronizing { get; }

        bool IsSupportElementConnected(int aintElementId);
        void SynchronizeFromLibrary(int aintElementId);
        void SynchronizeToLibrary(int aintElementId);
        void ImportFromLibrary(IEngineeringReference aengineeringreference);
        void ExportToLibrary(int aintElementId, IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringLibraryReferenceName);
        void ConnectToLibrary(int aintElementId, IEngineeringReference aengineeringreference);
        HmiProductBeta Product { get; }

        void Refresh();
    }
}
