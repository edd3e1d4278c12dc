/*
 * Walks a TreeViewControl's nodes depth first with an explicit stack, handing each node and the
 * control's tree model to a visitor. Root nodes start at depth 1, and a node's children are pushed
 * before the node itself is visited. Children whose Tag is null are skipped, together with
 * everything below them. Because a stack pops the last entry pushed, siblings are visited in
 * reverse order.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class TreeViewNodeTraverser
  {
    #region Constructors
    public TreeViewNodeTraverser()
    {
    }
    #endregion

    #region Public Members
    public void Traverse(TreeViewControl treeViewControl, ITreeNodeVisitor visitor)
    {
      Traverse(treeViewControl, visitor, -1);
    }


    /// <summary>
    /// A maxNodeDepth of -1 means no limit; otherwise nodes deeper than the limit are not visited.
    /// For example, with 2, roots and their children are visited but grandchildren are not. Root
    /// nodes are visited whatever their Tag.
    /// </summary>
    public void Traverse(TreeViewControl treeViewControl, ITreeNodeVisitor visitor, int maxNodeDepth)
    {
      Stack<TraverserStackEntry> stack = new Stack<TraverserStackEntry>();

      foreach (TreeNode node in treeViewControl.TreeView.Nodes)
      {
        stack.Push(new TraverserStackEntry(node, 1));
      }

      // An empty tree returns here, since the do-while below would otherwise pop from an empty
      // stack.
      if (stack.Count == 0)
      {
        return;
      }

      do
      {
        TraverserStackEntry stackentry = stack.Pop();
        TreeNode treenode = stackentry.TreeNode;

        PushNonDummyChildNodes(stackentry, stack, maxNodeDepth);

        visitor.VisitNode(treenode, treeViewControl.TreeModel);
      } while (stack.Count > 0);
    }
    #endregion

    #region Private

    private void PushNonDummyChildNodes(TraverserStackEntry stackentry, Stack<TraverserStackEntry> stack, int maxDepth)
    {
      int idepth = stackentry.Depth;

      if (maxDepth != -1 && idepth >= maxDepth)
      {
        return;
      }

      if (stackentry.TreeNode.Nodes == null)
      {
        return;
      }

      foreach (TreeNode nodeChild in stackentry.TreeNode.Nodes)
      {
        // skip "dummy" nodes
        if (nodeChild.Tag != null)
        {
          stack.Push(new TraverserStackEntry(nodeChild, idepth + 1));
        }
      }
    }
    #endregion
  }

  public class TraverserStackEntry
  {
    #region Constructors

    public TraverserStackEntry(TreeNode treenode, int depth)
    {
      m_treenode = treenode;
      m_depth = depth;
    }
    #endregion

    #region Properties


    public TreeNode TreeNode
    {
      get { return m_treenode; }
    }


    public int Depth
    {
      get { return m_depth; }
    }
    #endregion

    #region Private

    private TreeNode m_treenode;
    private int m_depth;
    #endregion
  }
}
