/*
 * Refreshes tree node icons after a domain element type's availability changes. For each visited
 * node whose model identifies a domain element type equal to the type in the event arguments, it
 * asks the tree editor model again for the normal and selected image indices. All other nodes are
 * left untouched.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class TreeNodeAvailabilityStatusVisitor : ITreeNodeVisitor
  {
    public TreeNodeAvailabilityStatusVisitor(DomainElementAvailabilityChangedEventArgs e)
    {
      m_domainElementAvailabilityChangedEventArgs = e;
    }

    #region ITreeNodeVisitor Members

    public void VisitNode(System.Windows.Forms.TreeNode treenode, ITreeEditorModel treeEditorModel)
    {
      // Every visited node's Tag must be an ITreeNodeModel or null, or the cast throws. A null tag
      // fails the check below and is skipped.
      ITreeNodeModel nodeTag = (ITreeNodeModel)treenode.Tag;

      if((nodeTag is IDomainElementTypeIdentifiable) &&
         ((IDomainElementTypeIdentifiable)nodeTag).DomainElementTypeId==m_domainElementAvailabilityChangedEventArgs.ElementTypeID)
      {
          treenode.ImageIndex = treeEditorModel.GetIndexOfImage(nodeTag);
          treenode.SelectedImageIndex = treeEditorModel.GetIndexOfSelectedImage(nodeTag);
      }
    }

    #endregion ITreeNodeVisitor Members

    private DomainElementAvailabilityChangedEventArgs m_domainElementAvailabilityChangedEventArgs;
  }
}
