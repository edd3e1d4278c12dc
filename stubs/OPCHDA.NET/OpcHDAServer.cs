// Stand-in for the OPC HDA client of the SCADA forms (190): a historian server that cannot be
// reached, so its browser finds nothing and its browse tree stays empty.
using System.Windows.Forms;

namespace OPCHDA.NET
{
    public class OpcHDAServer
    {
        /// <summary>Opens a browser on the server's items (none); the state is 0, each age 0.</summary>
        public int CreateBrowse(object filters, out OPCHDABrowser browser, out int[] maxAge)
        {
            browser = new OPCHDABrowser();
            maxAge = new int[1];
            return 0;
        }
    }

    public class OPCHDABrowser
    {
    }

    public class ShowHDABrowseTree
    {
        private readonly TreeView m_treeView;

        public ShowHDABrowseTree(OPCHDABrowser browser, TreeView treeView)
        {
            m_treeView = treeView;
        }

        public bool BrowseModeOneLevel { get; set; }

        public int Show()
        {
            m_treeView.Nodes.Clear();
            return 0;
        }

        public bool isLeaf(TreeNode node) { return false; }

        public bool isBranch(TreeNode node) { return false; }

        public string ItemName(TreeNode node) { return node == null ? null : node.FullPath; }
    }
}
