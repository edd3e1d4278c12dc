/*
 * The base node model for the background-layer tree. Its defaults describe a leaf: no children, no
 * drop target, no new items, and no label editing. Its check box always reads as checked and its
 * expanded state as collapsed, and both setters drop the value. The label and parent link are held
 * on the node itself. Derived folder, root and layer nodes override these to read their own data
 * objects.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.Control.Adapting
{
  //---[ Background Tree Node Model ]-----------------------------------------
  public class BackgroundLayerTreeNodeModel : TreeNodeModelBase
  {
    //---[ Children ]-------------------------------------------------------
    public virtual ITreeNodeModel[] GetChildren()
    {
        // An empty array instead of null, so callers can loop over the result with no null check.
        ITreeNodeModel[] emptyChildren = new BackgroundLayerTreeNodeModel[0];
          
        return emptyChildren;
    }

    //---[ Comparable Overrides ]-------------------------------------------
    public override int CompareTo(object aobject)
    {
      // Ordering is left entirely to TreeNodeModelBase.
      return base.CompareTo(aobject);
    }

    public virtual bool AllowDrop(BackgroundLayerTreeNodeModel aTreeNodeModel)
    {
      return false;
    }

    public virtual bool AllowNew
    {
      get { return false; }
    }
    public virtual bool AllowLabelEdit
    {
      get { return false; }
    }
    /// <summary>
    /// The setter drops the value, so a node that does not override this always reads as checked.
    /// </summary>
    public virtual bool Checked
    {
      get { return true; }
      set { }
    }
    public virtual bool Expanded
    {
      get { return false; }
      set { }
    }
    public virtual string Label
    {
      get { return m_stringLabel; }

      set { m_stringLabel = value; }
    }
    public virtual bool HasChildren
    {
      get { return false; }
    }
    /// <summary>
    /// Falls back to ImageIndex, so a subclass that overrides only ImageIndex gets the same icon
    /// whether open or closed.
    /// </summary>
    public virtual int ExpandedImageIndex
    {
      get { return ImageIndex; }
    }
    public virtual int ImageIndex
    {
      get { return 0; }
    }
    /// <summary>
    /// Root nodes pass null here. Child nodes set it to the node whose GetChildren built them.
    /// </summary>
    public BackgroundLayerTreeNodeModel Parent
    {
      get { return m_treenodeParent; }
      set { m_treenodeParent = value; }
    }

    #region Attributes
    private string                      m_stringLabel         = string.Empty;
    private BackgroundLayerTreeNodeModel m_treenodeParent     = null;

    #endregion

    //---[ BackgroundLayerTreeNodeModel ]-----------------------------------
    public BackgroundLayerTreeNodeModel(int atype, object aelement, BackgroundLayerTreeNodeModel aparentNodelModel, string alabel)
      : base(atype, aelement)
    {
      //---[ Set Model State ]---------------------------------
      m_treenodeParent = aparentNodelModel;

      // Kept here for nodes that do not override Label. Folder, root and layer nodes override it
      // to read their data object instead.
      m_stringLabel = alabel;
    }
  }
}
