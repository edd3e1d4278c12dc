// Stand-in for the OPC DA client of the SCADA forms (190): an OPC server that cannot be reached,
// so it holds no items; its browse trees stay empty and no tree node is an item or a branch.
using System.Windows.Forms;

namespace OPCDA
{
    public enum OPCBROWSETYPE
    {
        OPC_BRANCH = 1,
        OPC_LEAF = 2,
        OPC_FLAT = 3
    }

    public enum OPCACCESSRIGHTS
    {
        OPC_READABLE = 1,
        OPC_WRITEABLE = 2
    }
}

namespace OPCDA.NET
{
    public class OpcServer
    {
        /// <summary>Lists the server's item ids: none, as no server is reached (an HRESULT of 0).</summary>
        public int BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE browseType, string filter, object dataType, OPCDA.OPCACCESSRIGHTS accessRights, out string[] itemIds)
        {
            itemIds = new string[0];
            return 0;
        }

        public BrowseTree AddBrowseTree(TreeView treeView)
        {
            return new BrowseTree(treeView);
        }

        public ShowBrowseTree ShowBrowseTree(TreeView treeView)
        {
            return new ShowBrowseTree(treeView);
        }
    }

    public class BrowseTree
    {
        private readonly TreeView m_treeView;

        public BrowseTree(TreeView treeView)
        {
            m_treeView = treeView;
        }

        public int CreateTree()
        {
            m_treeView.Nodes.Clear();
            return 0;
        }
    }

    public class ShowBrowseTree
    {
        private readonly TreeView m_treeView;

        public ShowBrowseTree(TreeView treeView)
        {
            m_treeView = treeView;
        }

        public bool BrowseModeOneLevel { get; set; }

        public int Show()
        {
            m_treeView.Nodes.Clear();
            return 0;
        }

        public bool isItem(TreeNode node) { return false; }

        public bool isBranch(TreeNode node) { return false; }

        public string ItemName(TreeNode node) { return node == null ? null : node.FullPath; }
    }
}
