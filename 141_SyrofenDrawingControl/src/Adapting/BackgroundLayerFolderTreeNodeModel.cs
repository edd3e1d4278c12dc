/*
 * Builds the children of a folder node in the background-layer tree by matching each folder and
 * each layer definition whose ParentID equals this folder's FolderID. Child folders get the same
 * two managers, so expanding them repeats the same lookup one level down. When the folder data is
 * flagged as corrupted, the children get fresh Index values on the way through and the flag is
 * then cleared. The children are returned in descending Index order. The check state, expanded
 * state and label are all read from and written to the folder data object.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using System.Collections;


namespace Syrofen.Drawing.Control.Adapting
{
  //---[ Background Layer Folder Tree Node Model ]---------------------------------
  public class BackgroundLayerFolderTreeNodeModel : BackgroundLayerTreeNodeModel
  {
    /// <summary>
    /// Lists every layer definition, whatever its folder; children are picked out by ParentID, not
    /// by ownership.
    /// </summary>
    private BackgroundLayerDefinitionManager m_backgroundLayerDefinitionManager;
    /// <summary>
    /// Lists every folder, whatever its parent; also handed on to each child folder node.
    /// </summary>
    private BackgroundLayerFolderDefinitionManager m_backgroundLayerFolderDefinitionManager;

    #region Tree Node Model Overrides

    public override ITreeNodeModel[] GetChildren()
    {
        ArrayList children = new ArrayList();
        IList backgroundLayerFolders;

        // Every entry must be a BackgroundLayerFolderData, and every definition must be a
        // BackgroundLayerFileDefinitionData, or the casts below throw.
        backgroundLayerFolders = m_backgroundLayerFolderDefinitionManager.Elements();
        BackgroundLayerTreeNodeModel backgroundLayerChildNodeModel = null;
        BackgroundLayerFolderData foldereEle = null;

        for (int i = 0; i < backgroundLayerFolders.Count; i++)
        {
                foldereEle = (BackgroundLayerFolderData)backgroundLayerFolders[i];
                // The parent link is by ID value, so a folder whose ParentID equals its own
                // FolderID would be listed as its own child.
                if (((BackgroundLayerFolderData)Identifier).FolderID == foldereEle.ParentID)
                {
                    backgroundLayerChildNodeModel = new BackgroundLayerFolderTreeNodeModel(foldereEle, this, foldereEle.Label, m_backgroundLayerFolderDefinitionManager, m_backgroundLayerDefinitionManager);
                    children.Add(backgroundLayerChildNodeModel);

                    // Repair path: each matched child takes the folder's running ElementCount as
                    // its Index, and the counter then goes up by one. For example, with
                    // ElementCount 0, two sub-folders and one file get Index 0, 1 and 2 in the
                    // order they are found.
                    if (((BackgroundLayerFolderData)Identifier).IsPersistedDataCorrupted)
                    {
                        foldereEle.Index = ((BackgroundLayerFolderData)Identifier).ElementCount;
                        ((BackgroundLayerFolderData)Identifier).ElementCount = ((BackgroundLayerFolderData)Identifier).ElementCount + 1;
                    }
                }
        }

        // Files are collected after folders, so after a repair folders take the lower indexes.
        IList backgroundLayerDefinitions = m_backgroundLayerDefinitionManager.Elements();
        BackgroundLayerFileDefinitionData backgroundLayerDefinition = null;

        for (int i = 0; i < backgroundLayerDefinitions.Count; i++)
        {
            backgroundLayerDefinition = (BackgroundLayerFileDefinitionData)backgroundLayerDefinitions[i];
            if (((BackgroundLayerFolderData)Identifier).FolderID == backgroundLayerDefinition.ParentID)
            {

                // File children are given the definition manager only; they hold no folder list.
                backgroundLayerChildNodeModel = new BackgroundLayerFileTreeNodeModel(backgroundLayerDefinition, this, backgroundLayerDefinition.Label,
                  m_backgroundLayerDefinitionManager);
                children.Add(backgroundLayerChildNodeModel);

                if (((BackgroundLayerFolderData)Identifier).IsPersistedDataCorrupted)
                {
                    backgroundLayerDefinition.Index = ((BackgroundLayerFolderData)Identifier).ElementCount;
                    ((BackgroundLayerFolderData)Identifier).ElementCount = ((BackgroundLayerFolderData)Identifier).ElementCount + 1;
                }
            }
        }
        ((BackgroundLayerFolderData)Identifier).IsPersistedDataCorrupted = false;
        
        // The repair flag is already cleared by this point, so a later call keeps the indexes just
        // assigned. The loop below orders the children by counting reverseIndex down from Count-1
        // to 0 and picking the child with that Index. A child whose Index is outside 0..Count-1
        // never matches and is left out of the result.
        ArrayList sortedList = new ArrayList();

        // For example, with three children holding Index 0, 2 and 1, the result is the children
        // with Index 2, 1 and 0 in that order.
        int reverseIndex  = children.Count - 1;
        for (int i = 0; i < children.Count; i++, reverseIndex--)
        {
            for (int j = 0; j < children.Count; j ++)
            {
                if (((ITreeNodeModel)children[j]).Type == (int)BackgroundLayerTreeNodeType.File)
                {
                    if (((BackgroundLayerFileDefinitionData)((ITreeNodeModel)children[j]).Identifier).Index == reverseIndex)
                    {
                        sortedList.Add(children[j]);
                        // Only the first file with a given Index is taken. If two files share an
                        // Index, the second is dropped.
                        break;
                    }
                }
                else if (((ITreeNodeModel)children[j]).Type == (int)BackgroundLayerTreeNodeType.Folder)
                {
                    // There is no break here, so every folder with this Index is added and the
                    // scan goes on to the files.
                    if (((BackgroundLayerFolderData)((ITreeNodeModel)children[j]).Identifier).Index == reverseIndex)
                        sortedList.Add(children[j]); 
                }
            }
        }


        // The typed ToArray call is needed so the ArrayList's contents can be cast to
        // ITreeNodeModel[].
        return (ITreeNodeModel[])sortedList.ToArray(typeof(ITreeNodeModel));
    
    }

    public override int ImageIndex
    {
        get { return 0; }
    }
    public override bool AllowLabelEdit
    {
      get { return true; }
    }



    /// <summary>
    /// Uses the same ParentID match as GetChildren but returns at the first hit without building
    /// nodes or repairing indexes.
    /// </summary>
    public override bool HasChildren
    {
        get
        {

            IList backgroundLayerFolders = m_backgroundLayerFolderDefinitionManager.Elements();
            BackgroundLayerFolderData folderData = null;

            for (int i = 0; i < backgroundLayerFolders.Count; i++)
            {
                folderData = (BackgroundLayerFolderData)backgroundLayerFolders[i];
                if (((BackgroundLayerFolderData)Identifier).FolderID == folderData.ParentID)
                {
                    return true;
                }
            }


            IList backgroundLayerDefinitions = m_backgroundLayerDefinitionManager.Elements();
            BackgroundLayerFileDefinitionData backgroundLayerDefinition = null;

            for (int i = 0; i < backgroundLayerDefinitions.Count; i++)
            {
                backgroundLayerDefinition = (BackgroundLayerFileDefinitionData)backgroundLayerDefinitions[i];
                if (((BackgroundLayerFolderData)Identifier).FolderID == backgroundLayerDefinition.ParentID)
                {
                    return true;
                }
            }

            return false;
        }

    }

    public override bool Checked
    {
      get { return ((BackgroundLayerFolderData)this.Identifier).Visible; }
      set { ((BackgroundLayerFolderData)Identifier).Visible = value; }
    }

    /// <summary>
    /// The expanded state is stored on the folder data, so it lasts beyond this node instance.
    /// </summary>
    public override bool Expanded
    {
      get { return ((BackgroundLayerFolderData)this.Identifier).Expanded; }
      set { ((BackgroundLayerFolderData)Identifier).Expanded = value; }
    }

    public override string Label
    {
      get { return ((BackgroundLayerFolderData)Identifier).Label; }
      set { ((BackgroundLayerFolderData)Identifier).Label = value; }
    }

    #endregion

    //---[ BackgroundLayerFolderTreeNodeModel ]-------------------------------
    public BackgroundLayerFolderTreeNodeModel(
      BackgroundLayerFolderData              aelement,
      BackgroundLayerTreeNodeModel aparentNodelModel,
      string alabel,
      BackgroundLayerFolderDefinitionManager abackgroundLayerFolderElementManager,
      BackgroundLayerDefinitionManager       abackgroundLayerDefinitionManager)
      : base((int)BackgroundLayerTreeNodeType.Folder, aelement, aparentNodelModel, alabel)
    {
      // The managers are kept so GetChildren can pass them on to each child folder node.
      m_backgroundLayerDefinitionManager = abackgroundLayerDefinitionManager;
      m_backgroundLayerFolderDefinitionManager = abackgroundLayerFolderElementManager;
    }

  }
}
