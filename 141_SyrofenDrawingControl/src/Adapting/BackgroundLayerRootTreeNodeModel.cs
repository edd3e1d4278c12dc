/*
 * Builds the top level of the background-layer tree: every folder and layer definition whose
 * ParentID is -1. The folder manager's element at position 0 is the root record. It carries the
 * corruption flag and the ElementCount counter used to renumber top-level items, and it is the
 * identifier behind the root's check and expanded state. Children come back in descending Index
 * order. The root cannot be renamed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.Adapting
{
  //---[ Background Layer Root Tree Node Model ]-----------------------------------
  public class BackgroundLayerRootTreeNodeModel : BackgroundLayerTreeNodeModel
  {
    /// <summary>
    /// Must hold the root folder at position 0, since GetChildren reads ElementAt(0) as the root
    /// record.
    /// </summary>
    private BackgroundLayerFolderDefinitionManager m_backgroundLayerFolderDefinitionManager;
    private BackgroundLayerDefinitionManager m_backgroundLayerDefinitionManager;
      
    #region Tree Node Overrides

    /// <summary>
    /// The early return covers only the case where both managers are null.
    /// </summary>
    public override ITreeNodeModel[] GetChildren()
    {
        if (m_backgroundLayerDefinitionManager == null && m_backgroundLayerFolderDefinitionManager == null)
        {
            return new ITreeNodeModel[0];
        }

        BackgroundLayerTreeNodeModel backgroundLayerModel = null;
        ArrayList retlist = new ArrayList();
        // Read before the null checks below. Its flag and counter govern renumbering of every
        // top-level item, folders and files alike.
        BackgroundLayerFolderData rootEle = m_backgroundLayerFolderDefinitionManager.ElementAt(0);
        
        if (m_backgroundLayerFolderDefinitionManager != null)
        {
            for (int i = 0; i < m_backgroundLayerFolderDefinitionManager.Count; i++)
            {
                BackgroundLayerFolderData ele = m_backgroundLayerFolderDefinitionManager.ElementAt(i);

                // A ParentID of -1 marks an item that hangs directly under the root.
                if (ele.ParentID == -1)
                {
                    backgroundLayerModel = new BackgroundLayerFolderTreeNodeModel(ele, this, ele.Label,
                      m_backgroundLayerFolderDefinitionManager, m_backgroundLayerDefinitionManager);
                    retlist.Add(backgroundLayerModel);

                    // Repair path: items take the root's running ElementCount as their Index in
                    // the order found, folders first and then definitions.
                    if (rootEle.IsPersistedDataCorrupted)
                    {
                        ele.Index = rootEle.ElementCount;
                        rootEle.ElementCount = rootEle.ElementCount + 1;
                    }
                }
            }
        }
        if (m_backgroundLayerDefinitionManager != null)
        {
            for (int i = 0; i < m_backgroundLayerDefinitionManager.Count; i++)
            {
                IBackgroundLayerDefinitionData ele = m_backgroundLayerDefinitionManager.ElementAt(i);

                if (ele.ParentID == -1)
                {
                    // Only definitions of type File get a new node built here.
                    if (ele.LayerDefinitionDataType == EnumBackgoundLayerDefinitionDataType.File)
                        backgroundLayerModel = new BackgroundLayerFileTreeNodeModel(ele, this, ele.Label,
                          m_backgroundLayerDefinitionManager);
 
                    retlist.Add(backgroundLayerModel);

                    if (rootEle.IsPersistedDataCorrupted)
                    {
                        ele.Index = rootEle.ElementCount;
                        rootEle.ElementCount = rootEle.ElementCount + 1;
                    }
                }
            }
        }


        // The flag is cleared after one pass, so later calls keep the repaired indexes.
        rootEle.IsPersistedDataCorrupted = false;
        ArrayList sortedList = new ArrayList();

        // Counts down from Count-1 to 0, picking the item whose Index matches. For example,
        // top-level items with Index 1, 0 and 2 come out as 2, 1, 0. Items whose Index falls
        // outside that range are left out.
        int reverseIndex = retlist.Count - 1;
        for (int i = 0; i < retlist.Count; i++, reverseIndex--)
        {
            for (int j = 0; j < retlist.Count; j ++)
            {
                
                // File and VirtualMaps nodes both hold IBackgroundLayerDefinitionData, so one cast
                // covers both. Only the first one with a matching Index is taken.
                if (((ITreeNodeModel)retlist[j]).Type == (int)BackgroundLayerTreeNodeType.File || ((ITreeNodeModel)retlist[j]).Type == (int)BackgroundLayerTreeNodeType.VirtualMaps)
                {
                    if (((IBackgroundLayerDefinitionData)((ITreeNodeModel)retlist[j]).Identifier).Index == reverseIndex)
                    {
                        sortedList.Add(retlist[j]);
                        break;
                    }
                }
                else if (((ITreeNodeModel)retlist[j]).Type == (int)BackgroundLayerTreeNodeType.Folder)
                {
                    // There is no break for folders, so several folders with the same Index all
                    // get in.
                    if (((BackgroundLayerFolderData)((ITreeNodeModel)retlist[j]).Identifier).Index == reverseIndex)
                        sortedList.Add(retlist[j]);
                }
            
            }
        }


        return (ITreeNodeModel[])sortedList.ToArray(typeof(ITreeNodeModel));
    }

    public override int ImageIndex
    {
      get { return 0;}
    }
    public override bool Checked
    {
      get { return ((BackgroundLayerFolderData)this.Identifier).Visible; }
      set { ((BackgroundLayerFolderData)Identifier).Visible = value; }
    }

    public override bool Expanded
    {
        get { return ((BackgroundLayerFolderData)this.Identifier).Expanded; }
        set { ((BackgroundLayerFolderData)Identifier).Expanded = value; }
    }

    public override bool AllowLabelEdit
    {
      // The root label is fixed and cannot be edited in the tree.
      get { return false; }
    }
    /// <summary>
    /// Uses the same ParentID == -1 test as GetChildren and stops at the first hit. Unlike
    /// GetChildren, it does not guard against null managers.
    /// </summary>
    public override bool HasChildren
    {
        get
        {

            IList backgroundLayerFolderList = m_backgroundLayerFolderDefinitionManager.Elements();
            BackgroundLayerFolderData folderData = null;

            for (int i = 0; i < backgroundLayerFolderList.Count; i++)
            {
                folderData = (BackgroundLayerFolderData)backgroundLayerFolderList[i];
                if (folderData.ParentID == -1)
                {
                    return true;
                }
            }


            IList backgroundLayerDefinitionList = m_backgroundLayerDefinitionManager.Elements();
            IBackgroundLayerDefinitionData backgroundLayerDefinition = null;


            for (int i = 0; i < backgroundLayerDefinitionList.Count; i++)
            {
                backgroundLayerDefinition = (IBackgroundLayerDefinitionData)backgroundLayerDefinitionList[i];
                if (backgroundLayerDefinition.ParentID == -1)
                {
                    return true;
                }


            } 

            return false;

        }
      
    }

    #endregion

    //---[ Background Layer Root Tree Node Model ]--------------------------
    public BackgroundLayerRootTreeNodeModel(
      BackgroundLayerFolderData       arootElement,
      string                          alabel,
      BackgroundLayerFolderDefinitionManager abackgroundLayerFolderElementManager,
      BackgroundLayerDefinitionManager       abackgroundLayerDefinitionManager)
      : base((int)BackgroundLayerTreeNodeType.Root, arootElement, null, alabel)
    {
      // The root is built with node type Root and no parent, so it is the top of the Parent chain.
      m_backgroundLayerDefinitionManager = abackgroundLayerDefinitionManager;
      m_backgroundLayerFolderDefinitionManager = abackgroundLayerFolderElementManager;

    }
  }
}
