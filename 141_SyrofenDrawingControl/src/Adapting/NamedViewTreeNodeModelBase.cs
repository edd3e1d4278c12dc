/*
 * Models one node in a tree of named views and folders, wrapping a NamedViewElement from a
 * NamedViewsElementManager together with a link to its parent node. GetChildrenNodes asks the
 * manager for the elements whose parent id equals this node's Identifier and wraps each of them as
 * a view node or a folder node whose parent is this node. The tree is therefore built one level
 * per call. A static IsOpen flag is shared by every node: while it is false, no children are
 * returned. NewElementLabel makes a label for a new element from a localized template, numbered 1,
 * 2, 3 and so on until no element label matches.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.GraphicsLibrary;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Adapting
{
	public abstract class NamedViewTreeNodeModelBase : TreeNodeModelBase
	{
		/// <summary>
		/// Null for a node built without a parent; it can be set later through Parent.
		/// </summary>
		private NamedViewTreeNodeModelBase m_nodeParent = null;
		private NamedViewsElementManager m_managerNamedView = null;
		private NamedViewElement m_elementNamedView = null;

	  #region ITreeNodeModel Members

    /// <summary>
    /// The node type goes to the base class as its integer value, along with aintId.
    /// aelementNamedView may be null, in which case Expanded reads false and ignores writes.
    /// </summary>
    public NamedViewTreeNodeModelBase(NamedViewsElementManager amanagerNamedView,
                          NamedViewNodeType atypeNamedViewNode, 
                          int aintId,
                          NamedViewTreeNodeModelBase anodeParent,
                          NamedViewElement aelementNamedView)
      : base((int)atypeNamedViewNode, aintId)
		{
      m_managerNamedView = amanagerNamedView;
      m_elementNamedView = aelementNamedView;
      m_nodeParent = anodeParent;

		}

		public NamedViewTreeNodeModelBase Parent
		{
			get
			{
				return m_nodeParent;
			}
			set
			{
				m_nodeParent = value;
			}
		}

		public NamedViewsElementManager NamedViewElementManager
		{
			get
			{
				return m_managerNamedView;
			}
		}
		public NamedViewElement NamedViewElement
		{
			get
			{
				return m_elementNamedView;
			}
		}

    /// <summary>
    /// The expanded state lives on the wrapped element, not on the node, so node objects that
    /// GetChildrenNodes creates afresh for the same element see the same state.
    /// </summary>
    public virtual bool Expanded
    {
      get
      {
        if (NamedViewElement != null)
        {
          return NamedViewElement.Expanded;
        }
        else
        {
          return false;
        }
      }
      set
      {
        if (NamedViewElement != null)
        {
          NamedViewElement.Expanded = value;
        }
      }

    }


    /// <summary>
    /// Gets or sets the open state for all NamedViewTreeNodeModel
    /// </summary>
    public static bool IsOpen
    {
      get { return m_boolIsOpen; }
      set { m_boolIsOpen = value; }
    }


    /// <summary>
    /// Gets elements for call 'GetChildTreeNodeModels'.
    /// </summary>
    protected ITreeNodeModel[] GetChildrenNodes()
    {
      // Children are the manager's elements whose parent id equals this node's Identifier.
      IList nodes = NamedViewElementManager.NodesWithParentId((int)Identifier);
      
      // Returns an empty array, never null, when there are no children or when the shared IsOpen
      // flag is false.
      if (nodes.Count == 0 || (!IsOpen))
      {
        return new ITreeNodeModel[0];
      }

      IList listChildren = new ArrayList(nodes.Count);
      for (int iNode = 0; iNode < nodes.Count; iNode++)
        {
        NamedViewElement element = (NamedViewElement)nodes[iNode];

        // Each child is wrapped by its element type and given this node as its parent. Any type
        // other than View or Folder throws NotSupportedException, so a new node type needs its own
        // case here.
        switch (element.NamedViewNodeType)
        {
          case NamedViewNodeType.View:
            {
              listChildren.Add(new NamedViewTreeNodeModel(NamedViewElementManager,
                                  NamedViewNodeType.View,
                                  element.Id,
                                  this,
                                  element));
              break;
            }
          case NamedViewNodeType.Folder:
            {
              listChildren.Add(new NamedViewFolderTreeNodeModel(NamedViewElementManager,
                                  NamedViewNodeType.Folder,
                                  element.Id,
                                  this,
                                  element));
              break;
            }
          default:
            {
              throw new NotSupportedException("Invalid node type.");
            }
        }
      }

      // Copies the list into a typed ITreeNodeModel array, keeping the order the manager returned.
      return (ITreeNodeModel[])new ArrayList(listChildren).ToArray(typeof(ITreeNodeModel));
    }



    protected string NewElementLabel(string astringLabel)
    {
		// The localized template is filled with astringLabel and then numbered. For example, if
		// the template yields T and an element already has the label T1, the result is T2.
		return CalcNextUntitledName(Syrofen.Support.Support.TextManager.Current["hdca.NamedViewTreeNodeModelBaseNewElementLabelNextUntitledNameWithTrailingSpace", astringLabel]);
    }


    /// <summary>
    /// Labels are compared with ==, which is ordinal and case-sensitive. The loop does not stop at
    /// a match, but the result is unchanged: true when any scanned element carries aName.
    /// </summary>
    private bool DoesNameExist(string aName, IList aelements)
    {
      int iIndex = 0;
      bool boolNameExist = false;

      int count = NamedViewElementManager.Count;
      while (iIndex < count)
      {
        if (((NamedViewElement)aelements[iIndex]).Label == aName)
        {
          boolNameExist = true;
        }

        iIndex++;
      }
      return boolNameExist;
    }

    /// <summary>
    /// Numbering starts at 1, so the bare start name is never returned. The element list is fetched
    /// once and reused for every candidate, and digits use the invariant culture so they don't vary
    /// with the user's locale.
    /// </summary>
    private string CalcNextUntitledName(string astringStartName)
    {
      int iAppendedNumber = 1;
      string strReturn = astringStartName + iAppendedNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);

      IList elements = NamedViewElementManager.Elements();
      while (DoesNameExist(strReturn, elements))
      {
        iAppendedNumber = iAppendedNumber + 1;
        strReturn = astringStartName + iAppendedNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
      return strReturn;
    }

    #region Delegated Methods (ITreeNodeModel)

    /// <summary>
    /// Subclasses supply their children and the Allow queries; GetChildrenNodes is the shared
    /// helper for building those children.
    /// </summary>
    public abstract bool GetHasChildren();
    public abstract ITreeNodeModel[] GetChildTreeNodeModels();

    #region Method Queries (Delegated)

    public abstract bool AllowExecute();
		public abstract bool AllowLabelEdit();
		public abstract bool AllowNew();
		public abstract bool AllowRemove();
		public abstract bool AllowShiftUp();
		public abstract bool AllowShiftDown();
		public abstract bool AllowExpandAll();
		public abstract bool AllowCollapseAll();

    #endregion

    #region Public Properties (Delegated)

    public abstract string Label
    {
      get;
      set;
    }
    
    public abstract int ImageIndex
    {
      get;
    }

    #endregion

    #endregion 

		#endregion


    #region Private/Protected Fields

    /// <summary>
    /// Static, so one flag gates child creation for every node at once. It starts false, so no
    /// children appear until IsOpen is set.
    /// </summary>
    private static bool m_boolIsOpen = false;

    #endregion


	}
}
