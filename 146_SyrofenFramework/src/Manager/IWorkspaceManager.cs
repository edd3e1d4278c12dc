/*
 * A stored tree of workspaces and folders. Add returns an int ID and takes a type and label, the
 * same with a parent ID, or a ready workspace element. The manager tracks the active workspace ID
 * and manager type. It also hands out the next element ID, and can be cleared or updated from a
 * domain data set.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{
    public interface IWorkspaceManager : ITreeElementManager, IListManager, IStorageElement
    {
        WorkspaceManagerType WorkspaceManagerType { get;}
        bool Expanded { get; set; }

        int Add( WorkspaceType workspaceType, string label );
        int Add( int parentID, WorkspaceType workspaceType, string label );
        int Add( IWorkspaceElement workspace );

        int ActiveWorkspaceID { get; set; }

        WorkspaceManagerType ActiveWorkspaceManagerType { get; set; }

        void Clear();

        int GetNextElementID();

        void UpdateWorkspace(IWorkspaceElement workspace);

        bool IsEditable { get; }

        void Update(IDomainDataSet domainDataSet);
    }
}
