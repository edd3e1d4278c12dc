/*
 * Finds nodes in a Windows Forms TreeView by a path of node models, building nodes lazily from an
 * ITreeEditorModel as the search goes down. Each TreeNode carries its model in Tag. A node whose
 * children are not yet loaded holds one Tag-less placeholder child. When a search passes through
 * such a node, EnsureGetChildNodes asks the model for the real children, creates them through
 * GetNodes, NewTreeNode and InitializeTreeNode, and swaps them in. Node creation may itself
 * recurse, eagerly building children that the model marks as initially expanded.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Library
{
    /// <exclude/>
    public class TreeViewLibrary
    {
        #region Construction and Destruction

        /// <summary>
        /// Stores the model and the control; the searches and node building read both, so each must
        /// be set before a search runs.
        /// </summary>
        public TreeViewLibrary(ITreeEditorModel treeModel, TreeView treeView)
        {
            TreeView = treeView;
            TreeModel = treeModel;
        }

        #endregion Construction and Destruction

        #region Public Methods

        //Takes an array of ITreeNodeModels which represents a path (node path) and finds the correct TreeNode based upon the provided path.
        public TreeNode FindNode(ITreeNodeModel[] anodeModels)
        {
            // Matching starts at the root level. Each later path element must be found among the
            // children of the node matched for the element before it.
            TreeNodeCollection nodes = TreeView.Nodes;

            if (anodeModels.Length > 0)
            {
                object treeDataModel = anodeModels[anodeModels.Length - 1];

                for (int i = 0; i < anodeModels.Length; i++)
                {
                    ITreeNodeModel nodeModelFromTree = anodeModels[i];

                    foreach (TreeNode child in nodes)
                    {
                        // A node matches when CompareTo between the path model and the node's Tag
                        // model returns 0. For a path [A, B, C], A is sought among the roots, B
                        // among A's children, and the node holding C is returned.
                        if (nodeModelFromTree.CompareTo(GetTreeNodeModel(child)) == 0)
                        {
                            if (i == anodeModels.Length - 1)
                            {
                                return child;
                            }

                            // Real children replace a placeholder before descending; otherwise the
                            // next level would hold only the Tag-less placeholder.
                            EnsureGetChildNodes(child);

                            nodes = child.Nodes; // Going down a level 
                            break;  // Break out of the current foreach loop so that we can loop through the next level down.
                        }

                        // Reaching the last child of a level without a match ends the search with
                        // null.
                        if (child == nodes[nodes.Count - 1])
                        {
                            return null;
                        }
                    }
                }
            }

            return null;
        }

        //Takes an array of ITreeNodeModels which represents a path (node path) and finds the correct Data Model is something necessary.
        public ITreeNodeModel FindNodeModel(ITreeNodeModel[] anodeModels)
        {
            // Same walk as FindNode, but the result is the matched node's Tag model rather than
            // the TreeNode.
            TreeNodeCollection nodes = TreeView.Nodes;

            if (anodeModels.Length > 0)
            {
                object treeDataModel = anodeModels[anodeModels.Length - 1];

                for (int i = 0; i < anodeModels.Length; i++)
                {
                    ITreeNodeModel nodeModelFromTree = anodeModels[i];

                    foreach (TreeNode child in nodes)
                    {
                        if (nodeModelFromTree.CompareTo(GetTreeNodeModel(child)) == 0)
                        {
                            if (i == anodeModels.Length - 1)
                            {
                                return GetTreeNodeModel(child);
                            }

                            EnsureGetChildNodes(child);

                            nodes = child.Nodes; // Going down a level 
                            break;  // Break out of the current foreach loop so that we can loop through the next level down.
                        }

                        if (child == nodes[nodes.Count - 1])
                        {
                            return null;
                        }
                    }
                }
            }

            return null;
        }

        #endregion Public Methods

        #region Private Methods

        private ITreeNodeModel GetTreeNodeModel(TreeNode anode)
        {
            if (anode == null)
            {
                return null;
            }

            // The Tag is cast directly, so a Tag holding anything other than an ITreeNodeModel
            // throws here. A placeholder's null Tag comes back as null.
            return (ITreeNodeModel)anode.Tag;
        }

        void EnsureGetChildNodes(TreeNode anode)
        {
            // Re-entry guard: while one load is running, nested calls return without loading
            // anything.
            if (IsInEnsureGetChildNodes)
            {
                return;
            }

            IsInEnsureGetChildNodes = true;

            try
            {
                if (anode != null && anode.Nodes != null && anode.Nodes.Count > 0)
                {
                    // Only a first child with a null Tag, the placeholder added by
                    // InitializeTreeNode, triggers loading. Already loaded children are left
                    // untouched, so repeated calls cost nothing.
                    if (anode.Nodes[0].Tag == null) //We are a dummy node
                    {
                        // Get all the children from the provider
                        TreeNode[] newNodes = GetNodes(TreeModel.GetChildTreeNodeModels(GetTreeNodeModel(anode)));

                        // Clear out the nodes to be replaces with the new list of nodes
                        anode.Nodes.Clear();
                        try
                        {
                            // IsAddingNode is true only while the new nodes are added, and the
                            // finally block resets it even if adding throws.
                            IsAddingNode = true;
                            anode.Nodes.AddRange(newNodes);
                        }
                        finally
                        {
                            IsAddingNode = false;
                        }
                    }
                }
            }
            finally
            {
                // Resetting in finally keeps a failed load from blocking every later load.
                IsInEnsureGetChildNodes = false;
            }
        }

        private TreeNode[] GetNodes(ITreeNodeModel[] anodeModels)
        {
            // Builds one fully initialised TreeNode per model, keeping the models' order.
            TreeNode[] nodes = new TreeNode[anodeModels.Length];

            for (int i = 0; i < anodeModels.Length; i++) 
            {
                nodes[i] = NewTreeNode(anodeModels[i]);
            }

            return nodes;
        }

        private TreeNode NewTreeNode(ITreeNodeModel atreeNodeModel)
        {
            TreeNode newNode = new TreeNode();
            InitializeTreeNode(newNode, atreeNodeModel);
            return newNode;
        }

        private void InitializeTreeNode(TreeNode atreenode, ITreeNodeModel atreeNodeModel)
        {
            // A reused node loses its old children first, with Clearing raised only around the
            // clear.
            if (atreenode.Nodes.Count > 0)
            {
                Clearing = true; // HACK
                atreenode.Nodes.Clear();
                Clearing = false;
            }

            atreenode.Tag = atreeNodeModel;
            atreenode.Text = TreeModel.GetLabel(atreeNodeModel);

            // The colour is read from the node model itself when it implements ITreeEditorModelEx;
            // otherwise the node keeps its default colour.
            if (atreeNodeModel is ITreeEditorModelEx)
            {
                atreenode.ForeColor = ((ITreeEditorModelEx)atreeNodeModel).GetForeColor(atreeNodeModel);
            }

            atreenode.ImageIndex = TreeModel.GetIndexOfImage(atreeNodeModel);
            atreenode.SelectedImageIndex = TreeModel.GetIndexOfSelectedImage(atreeNodeModel);
            // Check state is set only when the model reports check box support.
            if (TreeModel.SupportsCheckBoxes)
            {
                atreenode.Checked = TreeModel.GetChecked(atreeNodeModel);
            }

            if (TreeModel.GetHasChildren(atreeNodeModel) == true)
            {
                // An initially expanded node gets its children built now. Each child passes
                // through NewTreeNode again, so a chain of initially expanded descendants is built
                // recursively in one go.
                if (TreeModel.GetInitiallyExpanded(atreeNodeModel)) //##Warning populate all the nodes.
                {
                    TreeNode[] newNodes = GetNodes(TreeModel.GetChildTreeNodeModels(atreeNodeModel));

                    try
                    {
                        IsAddingNode = true;
                        atreenode.Nodes.AddRange(newNodes);
                    }
                    finally
                    {
                        IsAddingNode = false;
                    }

                    atreenode.Expand();
                }
                else
                {
                    // A collapsed node with children gets a single Tag-less placeholder, so the
                    // TreeView shows an expand glyph. EnsureGetChildNodes later recognises it by
                    // its null Tag and replaces it.
                    TreeNode virtualNode = new TreeNode();
                    atreenode.Nodes.Add(virtualNode);
                    atreenode.Collapse();
                }
            }

        }

        #endregion Private Methods

        #region Properties

        /// <summary>
        /// Supplies the label, images, colour source, check state and child models for every node
        /// built here.
        /// </summary>
        private ITreeEditorModel TreeModel { get; set; }
        private bool IsInEnsureGetChildNodes { get; set; }
        private bool IsAddingNode { get; set; }
        private bool Clearing { get; set; }
        private TreeView TreeView { get; set; }

        #endregion Properties
    }


}
