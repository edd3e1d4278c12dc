using System;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections.Generic;

namespace Syrofen.Framework.EditorModel
{
  /// <summary>
  /// A tree model that contains Prototype(Default) elements of all the DomainElementTypes in the project.
  /// The TreeNodeModels of this model will be multi valued model of type PrototypeFolderTreeNodeModel for
  /// DomainElementTypes and number of PrototypeElementTreeNodeModels for Default Elements of each type.
  /// F denotes the PrototypeFolderTreeNodeModel and E denotes the PrototypeElementTreeNodeModel.
  /// Below is the sample tree for this model.
  //  <para>
  //  F BasinElementType
  //      E PrototypeBasin
  //      E Basin 2
  //      E Basin 3
  //  F PumpElementType
  //      E Pump 1
  //      E Pump 2
  //      E Pump 3
  // </para>
  /// Here, .The elements "Pump 1", "Pump 2" and "Pump 3" are of type PrototypeTreeNodeModel.
  /// </summary>
  public class PrototypeTreeEditorModel : TreeEditorModelBase
  {

    #region private variable declarations

    private IDomainApplicationModel m_DomainApplicationModel;

    /// <summary>
    /// A dictionary of rootNode saved against element Type.
    /// </summary>
    private IHmIDToObjectDictionary m_DomainElementTypeIdToRootNodeModelDictionary;

    /// <summary>
    /// A dictionary to map the DomainElementTypeId (key) to an Image (value) 
    /// </summary>
    private IHmIDToObjectDictionary m_DomainElementTypeIdToImageIndexDictionary;

    /// <summary>
    /// A TreeExpandedStateManager to control the expand and collapse state of the TreeNodeModels.
    /// </summary>
    private TreeExpandedStateManager m_treeExpandedStateManager;

    #endregion

    #region construction and finalization

    /// <summary>
    /// Constructs an instance of PrototypeTreeEditorModel with the given user interface handle.
    /// </summary>
    public PrototypeTreeEditorModel(IMessageHandler amessageHandler, IDomainApplicationModel adomainApplicationModel) : this(amessageHandler, adomainApplicationModel, new HmIDCollection())
    {

    }

    public PrototypeTreeEditorModel(IMessageHandler amessageHandler, IDomainApplicationModel adomainApplicationModel, HmIDCollection aelementIds)
      : base(amessageHandler)
    {
      m_DomainApplicationModel = adomainApplicationModel;

      // A null collection is stored as an empty one, which GetRootTreeNodeModels treats as "all
      // element types".
      if (aelementIds != null)
      {
        m_elementIds = aelementIds;
      }
      else
      {
        m_elementIds = new HmIDCollection();
      }

      InitializeEvents();      
    }


    /// <summary>
    /// Resets the whole tree.
    /// </summary>
    public void FullRefresh()
    {
      // An empty path with Reset asks the view to rebuild the whole tree from
      // GetRootTreeNodeModels.
      OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
    }

    /// <summary>
    /// Clears the caches and releases the resources of this object.
    /// </summary>
    public override void Dispose()
    {
      // The project and manager caches are dropped before the base class releases its resources.
      ProjectCache.Clear();
      PrototypeManagerCache = null;
      base.Dispose();
    }

    #endregion


    #region Treeview control support

    /// <summary>
    /// This tree does not support Dragging dropping.
    /// </summary>
    public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
    {
      return false;
    }

    /// <summary>
    /// Determines whether an object allows editing.
    /// </summary>
    public override bool AllowEdit(ITreeNodeModel anodeModel)
    {
      if (anodeModel.Type == (int)PrototypeTreeNodeType.Element)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Determines whether an object allows label editing.
    /// </summary>
    public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
    {
      if (anodeModel.Type == (int)PrototypeTreeNodeType.Element)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Determines whether the object allows Add operation.
    /// </summary>
    public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
    {
      if (aparentNodeModelOrNull.Type == (int)PrototypeTreeNodeType.Element)
      {
        return true;
      }
      else
      {
        return false;
      }
    }


    /// <summary>
    /// Determines whether the object allows remove.
    /// </summary>
    public override bool AllowRemove(ITreeNodeModel anodeModel)
    {
      if (anodeModel.Type == (int)PrototypeTreeNodeType.Element)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Determines whether the object allows copy.
    /// </summary>
    public bool AllowCopy(ITreeNodeModel anodeModel)
    {
      return anodeModel.Type == (int)PrototypeTreeNodeType.Element;
    }

    public override int Commit()
    {
      return 0;
    }

    /// <summary>
    /// Gets a composite CommandItem that contains CommandItems for adding new tree element.
    /// Note: For this tree editor model only applies to PrototypeElements its parent TreeNodeModel must be a 
    /// FolderTreeNodeModel.  
    /// </summary>
    public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
    {

      ICompositeCommandItem compositeCommandItem = new CompositeCommandItem(TextManager.Current["hfe.menu.CompositeCommandItemCommandItemForAddAdd"]);

      // The Add item is labelled for the opposite node type: a folder gets the element add, and an
      // element gets the folder add. Any other type leaves the composite empty.
      switch (GetTreeNodeModelType(aparentNodeModelOrNull))
      {
        case PrototypeTreeNodeType.Folder:
          compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["hfe.menu.CompositeCommandItemCommandItemForAddFolder"], new SimpleCommand(AddPrototypeElement)));
          break;
        case PrototypeTreeNodeType.Element:
          compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["hfe.menu.CompositeCommandItemCommandItemForAddElement"], new SimpleCommand(AddPrototypeFolder)));
          break;
      }
      return compositeCommandItem;
    }

    /// <summary>
    /// This model does not support checkboxes.
    /// </summary>
    public override bool GetChecked(ITreeNodeModel anodeModel)
    {
      return false;
    }

    /// <summary>
    /// Gets an array of child objects of this object as PrototypeElementTreeNodes for this model. 
    /// </summary>
    public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
    {
      if (aparentNodeModel.Type == (int)PrototypeTreeNodeType.Folder)
      {
        int domainElementTypeId = ((PrototypeFolderTreeNodeModel)aparentNodeModel).DomainElementTypeId;

        IPrototypeDomainElementManager prototypeManager = GetPrototypeDomainElementManager(domainElementTypeId);
        // When no prototype of this type is active yet, the first existing one is made active
        // while listing children. Reading the tree can therefore change ActivePrototypeID.
        if (prototypeManager.ActivePrototypeID == 0 && prototypeManager.Count > 0)
          prototypeManager.ActivePrototypeID = prototypeManager.ElementIDs()[0];

        return NewTreeNodeModels(prototypeManager.Elements(), domainElementTypeId);
      }
      else
      {
        return new ITreeNodeModel[0];
      }
    }

    /// <summary>
    /// This table maps each project object to its own table of managers by type id.
    /// </summary>
    private IDictionary m_projectCache = new Hashtable(5);

    /// <summary>
    /// Gets the path to the node models of the specified tree node model. 
    /// </summary>
    public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
    {
      return GetPrototypeNodeModelPath(anodeModel);
    }

    /// <summary>
    /// Gets the top level tree node object of this object.
    /// </summary>
    public override ITreeNodeModel[] GetRootTreeNodeModels()
    {
      // With no current project or data set, or a closed project, the tree is empty.
      if (DomainProject == null || DomainDataSet == null)
        return new ITreeNodeModel[0];

      if (DomainProject != null && !DomainProject.IsOpen)
      {
        return new ITreeNodeModel[0];
      }

      DomainElementTypeCollection domainElementTypes = DomainElementTypeLibrary.GetOrderedDomainElementTypes(this.DomainDataSet);
      // The folder lookup is rebuilt on every call. Methods that read
      // DomainElementTypeIdToRootNodeDictionary rely on the roots having been fetched for the
      // current project first.
      m_DomainElementTypeIdToRootNodeModelDictionary = new HmIDToObjectHashtable(domainElementTypes.Count);
            
      ArrayList controlsArrayList = new ArrayList();
      PrototypeFolderTreeNodeModel ptreeNodeModel = null;

      // An empty type id collection means every element type in the data set gets a folder, in
      // library order.
      if (DomainElementTypeIds.Count == 0)
      {
        for (int i = 0; i < domainElementTypes.Count; i++)
        {
          ptreeNodeModel = (PrototypeFolderTreeNodeModel)NewPrototypeFolderTreeNodeModel(domainElementTypes[i].Label, domainElementTypes[i].Id);
          controlsArrayList.Add(ptreeNodeModel);

          m_DomainElementTypeIdToRootNodeModelDictionary.Add(domainElementTypes[i].Id, ptreeNodeModel);
        }   
      }
      else
      {
        // Only the requested types are shown, reordered to the library's type order rather than
        // the order they were given in.
        HmIDCollection orderedDomainElementTypeIDs = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(this.DomainDataSet.DomainDataSetType(), DomainElementTypeIds);

        for (int i = 0; i < orderedDomainElementTypeIDs.Count; ++i)
        {
          IDomainElementType domainElementType = this.DomainDataSet.DomainDataSetType().DomainElementType(orderedDomainElementTypeIDs[i]);

          ptreeNodeModel = (PrototypeFolderTreeNodeModel)NewPrototypeFolderTreeNodeModel(domainElementType.Label, domainElementType.Id);
          controlsArrayList.Add(ptreeNodeModel);

          m_DomainElementTypeIdToRootNodeModelDictionary.Add(domainElementType.Id, ptreeNodeModel);
        }
      }
      
      return (ITreeNodeModel[])controlsArrayList.ToArray(typeof(ITreeNodeModel));      
    }

    /// <summary>
    /// Gets a collection of root node object of this object.
    /// </summary>
    public IHmIDToObjectDictionary DomainElementTypeIdToRootNodeDictionary
    {
      get
      {
        return m_DomainElementTypeIdToRootNodeModelDictionary;
      }

    }

    /// <summary>
    /// Gets a dictionary of image index mapped to element type
    /// </summary>
    public IHmIDToObjectDictionary DomainElementTypeIdToImageIndexDictionary
    {
      get
      {        
        if (m_DomainElementTypeIdToImageIndexDictionary == null)
        {
          // The capacity is the number of element types plus UnavailableImageIndex, which is 2.
          m_DomainElementTypeIdToImageIndexDictionary = new HmIDToObjectHashtable(this.DomainDataSet.DomainDataSetType().DomainElementTypes(false).Count +  UnavailableImageIndex);
        }

        return m_DomainElementTypeIdToImageIndexDictionary;
      }
    }

    /// <summary>
    /// Gets a value indicating the object has children.
    /// </summary>
    public override bool GetHasChildren(ITreeNodeModel anodeModel)
    {
      if (anodeModel.Type == (int)PrototypeTreeNodeType.Folder)
      {
        int elementCount = GetPrototypeDomainElementManager(((PrototypeFolderTreeNodeModel)anodeModel).DomainElementTypeId).Count;
        if (elementCount > 0)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Gets the image index for a TreeNodeModel 
    /// </summary>
    public override int GetIndexOfImage(ITreeNodeModel anodeModel)
    {
      if (anodeModel == null)
      {
        return 0;
      }
      else if (((PrototypeTreeNodeModel)anodeModel).PrototypeTreeNodeType == PrototypeTreeNodeType.Folder && DomainElementTypeIdToImageIndexDictionary.Count > 0)
      {
        // Element types reported as unavailable show the fixed unavailable image instead of their
        // own.
        if (DomainElementAvailabilityContext.IsDomainElementTypeAvailable(anodeModel as IDomainElementTypeIdentifiable))
        {
          return (int) DomainElementTypeIdToImageIndexDictionary[((PrototypeTreeNodeModel) anodeModel).DomainElementTypeId];
        }
        else
        {
          return UnavailableImageIndex;
        }
      }
      else
      {
        IPrototypeDomainElementManager manager = GetPrototypeDomainElementManager(((PrototypeTreeNodeModel)anodeModel).DomainElementTypeId);

        if (IsCurrentPrototype((PrototypeTreeNodeModel)anodeModel))
        {
          return ((PrototypeTreeNodeModel)anodeModel).SelectedImageIndex;
        }
        else
        {
          return ((PrototypeTreeNodeModel)anodeModel).ImageIndex;
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the TreeNodeModel is expanded or not.
    /// </summary>
    public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
    {
      // The expanded-state key is the node identifier multiplied by its element type id.
      // SetExpanded builds the key the same way, so both must change together or saved expand
      // states stop matching.
      return (TreeExpandedStateManager.GetExpanded((int)anodeModel.Identifier * ((PrototypeTreeNodeModel)anodeModel).DomainElementTypeId));
    }

    /// <summary>
    /// Gets the object's label.
    /// </summary>
    public override string GetLabel(ITreeNodeModel anodeModel)
    {
      return ((PrototypeTreeNodeModel)anodeModel).Label;
    }

    /// <summary>
    /// Sets a value indicating the specified object is expanded.
    /// </summary>
    public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
    {
      // The state manager is null after a project closes and before one opens, so setting
      // expansion is then skipped.
      if (this.TreeExpandedStateManager != null)
        TreeExpandedStateManager.SetExpanded((int)anodeModel.Identifier * ((PrototypeTreeNodeModel)anodeModel).DomainElementTypeId, aboolexpanded);
    }

    #endregion

    #region Command handling support

    /// <summary>
    /// Executes the add prototype element command.
    /// </summary>
    public void AddPrototypeElement()
    {
      int DomainElementTypeId = ((PrototypeTreeNodeModel)SelectedNodeModel).DomainElementTypeId;
      ITreeNodeModel rootTemp = (ITreeNodeModel)DomainElementTypeIdToRootNodeDictionary[DomainElementTypeId];

      // The count is read before adding, because AddElement changes it.
      int oldPrototypeCount = GetPrototypeDomainElementManager(DomainElementTypeId).Count;

      if (AddElement(rootTemp, (int)PrototypeTreeNodeType.Element))
        MakeDirty();

      // Adding the first prototype of a type makes it current straight away. This step is not
      // undoable.
      if (oldPrototypeCount == 0)
      {
        MakeCurrent (false);
      }
    }

    public void RemovePrototypeElement()
    {
      if (RemoveElement(SelectedNodeModel))
        MakeDirty();
    }

    public void CopyPrototypeElement()
    {
      PrototypeTreeNodeModel currNode = SelectedNodeModel as PrototypeTreeNodeModel ;
      PrototypeFolderTreeNodeModel rootNode = (PrototypeFolderTreeNodeModel)(DomainElementTypeIdToRootNodeDictionary[currNode.DomainElementTypeId]);

      if (CopyElementBasic(rootNode, currNode))
        MakeDirty();
    }

    public bool IsDefaultPrototype(PrototypeTreeNodeModel anodeModel)
    {
      if (anodeModel.PrototypeTreeNodeType == PrototypeTreeNodeType.Folder)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    public void MakeCurrent(bool isActionUndoable)
    {      
      IPrototypeDomainElementManager prototypeElementManager = GetPrototypeDomainElementManager(((PrototypeTreeNodeModel)SelectedNodeModel).DomainElementTypeId);
      PrototypeTreeNodeModel node;
      int prototypeId = prototypeElementManager.ActivePrototypeID;
      // An active id of 0, or one that no longer exists (for example after a remove), is replaced
      // by the first existing element id in manager order.
      if (prototypeId == 0 || !prototypeElementManager.Exists(prototypeId))
      {
        if (prototypeElementManager.Count > 0)
        {

          int i = -1;
          // The loop only runs when Count > 0. It stops at the first id that is non-zero and
          // exists.
          while (prototypeId == 0 || !prototypeElementManager.Exists(prototypeId))
          {
            prototypeId = prototypeElementManager.ElementIDs()[++i];
          }
          prototypeElementManager.ActivePrototypeID = prototypeId;
        }
        else
        {
          // With no elements, prototypeId keeps the manager's current value.
          prototypeId = prototypeElementManager.ActivePrototypeID;
        }
      }

      // prototypeId is the active prototype from before this call, so node describes the
      // previously current element.
      IModelingElement protoloteTypeElement = prototypeElementManager.Element(prototypeId);

      // This node is passed as the previous current node, and the selected node becomes the new
      // current one.
      node = (PrototypeTreeNodeModel)NewPrototypeElementTreeNodeModel(prototypeId, protoloteTypeElement.Label, ((PrototypeTreeNodeModel)SelectedNodeModel).DomainElementTypeId);

      if (isActionUndoable)
      {
        UndoablePrototypeElementMakeCurrentAction proAction = new UndoablePrototypeElementMakeCurrentAction(prototypeElementManager, this, node, (PrototypeTreeNodeModel)SelectedNodeModel);
        proAction.DoAction(DomainProject.UndoManager);
      }
      else
      {
        // The selected node becomes active. The node built above is refreshed too, so its image
        // switches back from the "current" image.
        prototypeElementManager.ActivePrototypeID = (int)SelectedNodeModel.Identifier;
        NotifyCurrentPrototypeChanged(node, SelectedNodeModel);
        MakeDirty();
      }
    }  

    public void MakeDirty()
    {
      ((ProjectBase) DomainProject).MakeDirty();
    }

    /// <summary>
    /// Informs the controller that an element tree node has been added.
    /// </summary>
    public void NotifyTreeNodeAdded(int aid, int adomainElementTypeId)
    {
      // Notifications build new node instances rather than reusing displayed ones. The view
      // matches them through the paths they produce.
      PrototypeFolderTreeNodeModel rootTreeNodeModel = (PrototypeFolderTreeNodeModel)DomainElementTypeIdToRootNodeDictionary[adomainElementTypeId];
      IModelingElement domainElement = GetPrototypeDomainElementManager(adomainElementTypeId).Element(aid);
      PrototypeElementTreeNodeModel ptreeNodeModel = new PrototypeElementTreeNodeModel(rootTreeNodeModel, (int)PrototypeTreeNodeType.Element, adomainElementTypeId, domainElement.Id, domainElement.Label);
      ITreeNodeModel[] ptreeNodeModelParentPath = this.GetParentNodeModelPath(ptreeNodeModel);
      OnTreeNodeAdded(ptreeNodeModelParentPath, ptreeNodeModel);
    }

    /// /// <summary>
    /// Informs the controller that an element tree node has been removed.
    /// </summary>
    public void NotifyTreeNodeRemoved(int aid, int adomainElementTypeId)
    {
      PrototypeFolderTreeNodeModel rootTreeNodeModel = (PrototypeFolderTreeNodeModel)DomainElementTypeIdToRootNodeDictionary[adomainElementTypeId];
      // The element must still exist in the manager when this is called, because its label is
      // read.
      IModelingElement domainElement = GetPrototypeDomainElementManager(adomainElementTypeId).Element(aid);
      PrototypeElementTreeNodeModel ptreeNodeModel = new PrototypeElementTreeNodeModel(rootTreeNodeModel, (int)PrototypeTreeNodeType.Element, adomainElementTypeId, domainElement.Id, domainElement.Label);
      ITreeNodeModel[] ptreeNodeModelParentPath = this.GetParentNodeModelPath(ptreeNodeModel);
      ITreeNodeModel[] ptreeNodeModelpath = this.GetPrototypeNodeModelPath(ptreeNodeModel);
      OnTreeNodeRemoved(ptreeNodeModelParentPath, ptreeNodeModelpath);
    }

    /// /// <summary>
    /// Informs the controller that an element tree node has been changed.
    /// </summary>
    public void NotifyTreeNodeChanged(int aid, int adomainElementTypeId)
    {
      PrototypeFolderTreeNodeModel rootTreeNodeModel = (PrototypeFolderTreeNodeModel)DomainElementTypeIdToRootNodeDictionary[adomainElementTypeId];
      IModelingElement domainElement = GetPrototypeDomainElementManager(adomainElementTypeId).Element(aid);
      PrototypeElementTreeNodeModel ptreeNodeModel = new PrototypeElementTreeNodeModel(rootTreeNodeModel, (int)PrototypeTreeNodeType.Element, adomainElementTypeId, domainElement.Id, domainElement.Label);
      // This is the full path down to the element, so the change applies to that element's node.
      ITreeNodeModel[] ptreeNodeModelParentPath = this.GetPrototypeNodeModelPath(ptreeNodeModel);
      OnTreeNodeChanged(ptreeNodeModelParentPath, TreeNodeChangedType.All);
    }

    public void NotifyCurrentPrototypeChanged(ITreeNodeModel apreviousCurrentNodeModel, ITreeNodeModel acurrentNodeModel)
    {
      ITreeNodeModel[] parentpath = GetNodeModelPath(apreviousCurrentNodeModel);
      // An identifier of 0 means there was no previous current element, so only the new one is
      // refreshed.
      if ((int)apreviousCurrentNodeModel.Identifier != 0 && parentpath.Length > 0)
      {
        OnTreeNodeChanged(parentpath, TreeNodeChangedType.ImageChanged);
      }

      OnTreeNodeChanged(GetNodeModelPath(acurrentNodeModel), TreeNodeChangedType.ImageChanged);
    }

    /// <summary>
    /// Gets the next default name of element
    /// </summary>
    public string NextElementLabel(IModelingElementManager amanager, int adomainElementType)
    {
      // The type label comes from the folder node, so GetRootTreeNodeModels must have built that
      // folder first.
      string domainElementTypeLabel = ((PrototypeTreeNodeModel) DomainElementTypeIdToRootNodeDictionary[adomainElementType]).Label;
      return UntitledNameLibrary.NewElementLabel(TextManager.Current["hfe.PrototypeTreeEditorModelNextElementLabelDomainElementTypePrototype", domainElementTypeLabel, TextManager.Current["Prototype"]], amanager);
    }

    /// <summary>
    /// Sets the MakeCurrent property to on, if any of the available options are selected.
    /// Lets user select the MakeCurrent option as soon as they select a prototype from available 
    /// prototypes.
    /// </summary>
    public void ResetMakeCurrent()
    {
      PrototypeTreeNodeModel treeNodeModel = (PrototypeTreeNodeModel)SelectedNodeModel;
      
      IPrototypeDomainElementManager prototypeManager = GetPrototypeDomainElementManager(treeNodeModel.DomainElementTypeId);

      // If the active prototype id is set and still exists, nothing changes.
      if (prototypeManager.ActivePrototypeID != 0 &&
        GetPrototypeDomainElementManager(treeNodeModel.DomainElementTypeId).Exists (GetPrototypeDomainElementManager ( treeNodeModel.DomainElementTypeId ).ActivePrototypeID ))
        return;

      // The selected node is expected to be a folder here. GetChildTreeNodeModels returns no
      // children for an element.
      ITreeNodeModel [] childElements = GetChildTreeNodeModels(SelectedNodeModel);
      ITreeNodeModel selectableElement = null;
      
      foreach (PrototypeTreeNodeModel node in childElements)
      {
        if (node.PrototypeTreeNodeType == PrototypeTreeNodeType.Element)
        {
          selectableElement = node;
          break;
        }
      }

      if (selectableElement != null)
      {
        // The selection is moved to the first element before MakeCurrent, because MakeCurrent
        // works on SelectedNodeModel.
        SelectedNodeModel = selectableElement;
        MakeCurrent(false);
      }
    }
    
    #endregion

    #region public properties


    /// <summary>
    /// This tree does not support check boxes.
    /// </summary>
    public override bool SupportsCheckBoxes
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// This tree does not support drag and drop.
    /// </summary>
    public override bool SupportsDragDrop
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name of this model. "PrototypeTreeEditorModel"
    /// </summary>
    public override string Label
    {
      get
      {
        return "PrototypeTreeEditorModel";
      }
    }

    /// <summary>
    /// Check for service which will identify any unsaved changes.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Returns an instance of the IProjectManager object from the DomainApplicationModel used to construct the PrototypeTreeEditorModel object.
    /// </summary>
    public IProjectManager ProjectManager
    {
      get
      {
        return this.DomainApplicationModel.ProjectManager;
      }
    }

    /// <summary>
    /// Gets/Sets a TreeExpandedStateManager for this model.
    /// </summary>
    public TreeExpandedStateManager TreeExpandedStateManager
    {
      get { return m_treeExpandedStateManager; }
      set { m_treeExpandedStateManager = value; }
    }

    #endregion

    #region Methods marked 'protected override'

    /// <summary>
    /// Add Prototype Element. This callback is called internally.
    /// </summary>
    protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
    {
      if (aparentNodeModel.Type == (int)PrototypeTreeNodeType.Folder)
      {
        IPrototypeManager prototypeDomainElementManager = GetPrototypeDomainElementManager(((PrototypeTreeNodeModel)aparentNodeModel).DomainElementTypeId);  
        UndoablePrototypeElementAddAction addPrototypeElementAction = new UndoablePrototypeElementAddAction(((PrototypeTreeNodeModel)aparentNodeModel).DomainElementTypeId, prototypeDomainElementManager, this, string.Empty);
        addPrototypeElementAction.DoAction(DomainProject.UndoManager);

        // The new tree node is built from the element the add action created, so ElementId must be
        // read after DoAction.
        return NewPrototypeElementTreeNodeModel(prototypeDomainElementManager.Element(addPrototypeElementAction.ElementId), ((PrototypeTreeNodeModel)aparentNodeModel).DomainElementTypeId);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Copy Prototype Element
    /// </summary>
    private bool CopyElementBasic(PrototypeFolderTreeNodeModel arootNodeModel, PrototypeTreeNodeModel node)
    {
      IPrototypeManager prototypeDomainElementManager = GetPrototypeDomainElementManager(
        arootNodeModel.DomainElementTypeId);
      UndoablePrototypeElementCopyAction actionCopyEle = 
        new UndoablePrototypeElementCopyAction(arootNodeModel.DomainElementTypeId, 
        GetPrototypeDomainElementManager(arootNodeModel.DomainElementTypeId), this, 
        node.Id, node.Label);

      bool result = actionCopyEle.DoAction(DomainProject.UndoManager);
      // The tree is reset before selecting the copy, so the new element's node exists when it is
      // selected.
      this.FullRefresh();
      // ElementId is read after DoAction, which is when the copy action has produced the new
      // element.
      SelectedNodeModel = NewPrototypeElementTreeNodeModel(prototypeDomainElementManager.Element(actionCopyEle.ElementId), arootNodeModel.DomainElementTypeId);
      return result;
    }

    /// <summary>
    /// Drop Prototype Element
    /// </summary>
    protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
    {

    }

    /// <summary>
    /// Gets the top level path of tree node model of this object.
    /// </summary>
    protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
    {
      return GetPrototypeNodeModelPath(anodeModel);
    }

    /// <summary>
    /// Remove Prototype Element.
    /// </summary>
    protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
    {
      if (anodeModel.Type == (int)PrototypeTreeNodeType.Element && AllowRemove(anodeModel))
      {
        IPrototypeManager prototypeDomainElementManager = GetPrototypeDomainElementManager(((PrototypeElementTreeNodeModel)anodeModel).DomainElementTypeId);
        // The active id is cleared before removal so it never names a removed element. MakeCurrent
        // and ResetMakeCurrent later pick the first remaining element instead.
        if ((int)anodeModel.Identifier == prototypeDomainElementManager.ActivePrototypeID)
        {
          prototypeDomainElementManager.ActivePrototypeID = 0;
        }
        UndoablePrototypeElementRemoveAction actionRemoveEle = new UndoablePrototypeElementRemoveAction((int)anodeModel.Identifier, ((PrototypeElementTreeNodeModel)anodeModel).DomainElementTypeId, prototypeDomainElementManager, this);
        actionRemoveEle.DoAction(DomainProject.UndoManager);
        // The project is marked dirty here, and RemovePrototypeElement marks it again when this
        // returns true.
        MakeDirty();
        return true;
      }
      return false;
    }

    /// <summary>
    /// This tree does not support CheckBoxes.
    /// </summary>
    protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
    {

    }

    /// <summary>
    /// Sets the element label.
    /// </summary>
    protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
    {
      if (anodeModel.Type == (int)PrototypeTreeNodeType.Element)
      {
        IPrototypeManager prototypeDomainElementManager = GetPrototypeDomainElementManager(((PrototypeElementTreeNodeModel)anodeModel).DomainElementTypeId);
        UndoablePrototypeElementRenameAction actionRenam = new UndoablePrototypeElementRenameAction((PrototypeElementTreeNodeModel)anodeModel, prototypeDomainElementManager, this, alabel);
        actionRenam.DoAction(DomainProject.UndoManager);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Validate the label before setting. Any non-empty label is valid.
    /// </summary>
    protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
    {
      // Null and zero-length labels are rejected. Whitespace-only labels pass.
      if (alabel != null && alabel.Length > 0)
      {
        return true;
      }
      return false;
    }

    #endregion

    #region Methods marked 'protected'

    /// <summary>
    /// Determines whether the tree node model is of type folder or element.
    /// </summary>
    protected PrototypeTreeNodeType GetTreeNodeModelType(ITreeNodeModel anodemodel)
    {
      return (PrototypeTreeNodeType)anodemodel.Type;
    }

    protected int GetParentID(int achildId, int adomainElementTypeId)
    {
      return -1;
    }

    #endregion

    #region Methods marked 'private'

    private void InitializeEvents()
    {
      DomainApplicationModel.ProjectManager.ProjectOpened += new ProjectEventHandler(this.ProjectManager_ProjectOpened);
      DomainApplicationModel.ProjectManager.ProjectChanged += new ProjectEventHandler(this.ProjectManager_ProjectChanged);
      DomainApplicationModel.ProjectManager.ProjectClosed += new ProjectEventHandler(this.ProjectManager_ProjectClosed);
    }
    ///<summary>
    ///Creates a new Prototype Folder tree node.
    ///</summary>
    /// 
    void AddPrototypeFolder()
    { }

    private IPrototypeDomainElementManager GetPrototypeDomainElementManager(int domainElementTypeId)
    {

      // Manager lookups are cached per project, then per element type id. The outer key is the
      // current project object itself, so a different project never reuses another project's
      // managers.
      if (!ProjectCache.Contains(DomainProject))
      {
        // The first request for a project creates its inner cache with an initial capacity of 15.
        ProjectCache[DomainProject] = new HmIDToObjectHashtable(15);
      }
      // PrototypeManagerCache is re-pointed at the current project's inner table on every call.
      // Code that reads PrototypeManagerCache directly only sees the last project used here.
      PrototypeManagerCache = (IHmIDToObjectDictionary)ProjectCache[DomainProject];


      if (!PrototypeManagerCache.Contains(domainElementTypeId))
      {
        // A manager is fetched from the data set only once per type id. Later calls return the
        // cached instance until the project caches are cleared.
        IPrototypeManager manager = DomainDataSet.PrototypeDomainElementManager(domainElementTypeId);
        PrototypeManagerCache[domainElementTypeId] = manager;
      }

      return (IPrototypeDomainElementManager)PrototypeManagerCache[domainElementTypeId];
    }

    /// <summary>
    /// Gets an array where at index 0 is the folder tree
    /// node model and index 1 is the tree node model of this element. 
    /// </summary>
    private ITreeNodeModel[] GetPrototypeNodeModelPath(ITreeNodeModel anodeModel)
    {
      if (anodeModel.Type == (int)PrototypeTreeNodeType.Element)
      {
        ArrayList pathArrayList = new ArrayList();

        int domainElementId = (int)anodeModel.Identifier;
        int domainElementTypeId = ((PrototypeTreeNodeModel)anodeModel).DomainElementTypeId;

        IPrototypeDomainElementManager prototypeManager = GetPrototypeDomainElementManager(domainElementTypeId);
        IModelingElement domainElement = prototypeManager.Element(domainElementId);

        // GetParentID always returns -1, so this runs once. The path is therefore [folder,
        // element].
        while (domainElementId != -1)
        {
          pathArrayList.Insert(0, NewPrototypeElementTreeNodeModel(domainElement.Id, domainElement.Label, domainElementTypeId));
          domainElementId = GetParentID(domainElementId, domainElementTypeId);
        }

        PrototypeFolderTreeNodeModel ptreeNodeModel = (PrototypeFolderTreeNodeModel)DomainElementTypeIdToRootNodeDictionary[domainElementTypeId];

        // A fresh folder node is built with the stored folder's label rather than reusing the
        // stored instance.
        pathArrayList.Insert(0, NewPrototypeFolderTreeNodeModel(ptreeNodeModel.Label, domainElementTypeId));

        return (ITreeNodeModel[])pathArrayList.ToArray(typeof(ITreeNodeModel));
      }
      else
      {
        return new ITreeNodeModel[] { anodeModel };
      }
    }

    private ITreeNodeModel NewPrototypeFolderTreeNodeModel(string alabel, int adomainElementTypeId)
    {
      return new PrototypeFolderTreeNodeModel((int)PrototypeTreeNodeType.Folder, adomainElementTypeId, -1, alabel);
    }

    /// <summary>
    /// Create new Prototype Element tree node model.
    /// </summary>
    private ITreeNodeModel NewPrototypeElementTreeNodeModel(IModelingElement amodelingElement, int adomainElementType)
    {
      IPrototypeManager prototypeDomainElementManager = GetPrototypeDomainElementManager(adomainElementType);
      return NewPrototypeElementTreeNodeModel(amodelingElement.Id, amodelingElement.Label, adomainElementType);
    }

    private ITreeNodeModel NewPrototypeElementTreeNodeModel(int aid, string alabel, int adomainElementTypeId)
    {
      PrototypeFolderTreeNodeModel rootNode = (PrototypeFolderTreeNodeModel)DomainElementTypeIdToRootNodeDictionary[adomainElementTypeId];
      PrototypeElementTreeNodeModel node;
      node = new PrototypeElementTreeNodeModel(rootNode, (int)PrototypeTreeNodeType.Element, adomainElementTypeId, aid, alabel);
      return node;
    }

    /// <summary>
    /// Creates a node model for the collection of child element given.
    /// </summary>
    private ITreeNodeModel[] NewTreeNodeModels(ModelingElementCollection atreeElements, int adomainElentTypeId)
    {
      ArrayList MNodeList = new ArrayList();

      for (int i = 0; i < atreeElements.Count; i++)
      {
        MNodeList.Add(NewPrototypeElementTreeNodeModel(atreeElements[i].Id, atreeElements[i].Label, adomainElentTypeId));
      }
      return (ITreeNodeModel[])MNodeList.ToArray(typeof(ITreeNodeModel));
    }

    /// <summary>
    /// Creates a TreeNodeModel for the collection of child elements with the given parent TreeNodeModel.
    /// </summary>
    private ITreeNodeModel[] NewPrototypeFolderTreeNodeModels(ModelingElementCollection atreeElements, ITreeNodeModel aparentNodeModel, int adomainElentTypeId)
    {
      ArrayList MNodeList = new ArrayList();


      for (int i = 0; i < atreeElements.Count; i++)
      {
        MNodeList.Add(NewPrototypeFolderTreeNodeModel(atreeElements[i].Label, adomainElentTypeId));
      }
      return (ITreeNodeModel[])MNodeList.ToArray(typeof(ITreeNodeModel));
    }

    private bool IsCurrentPrototype(PrototypeTreeNodeModel anodeModel)
    {
      IPrototypeDomainElementManager prototypeElementManager = GetPrototypeDomainElementManager(anodeModel.DomainElementTypeId);

      // With no active prototype, every element counts as current and draws its selected image.
      if (prototypeElementManager.ActivePrototypeID == 0)
      {
        return true;
      }
      if (anodeModel.Id == prototypeElementManager.ActivePrototypeID)
      {
        return true;
      }
      return false;
    }


    private void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
    {
      // Only events for the current project reset the tree. Opening a project in the background
      // leaves the caches alone.
      if (apea.Project == apea.Project.ProjectManager.CurrentProject)
      {
        // a project is opened. Reset Everything, We really don't need full Refresh here.
        ProjectCache.Clear();
        PrototypeManagerCache = null;
        // Expand and collapse state lives on the project, so each project restores its own.
        m_treeExpandedStateManager = ((DomainProjectBase)apea.Project).PrototypeTreeExpandedState;
        OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
      }
    }

    private void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
    {
      // Any change to an open project drops all cached managers and resets the whole tree.
      if (apea.Project != null && apea.Project.IsOpen)
      {
        // a project is opened. Reset Everything, We really don't need full Refresh here.
        ProjectCache.Clear();
        PrototypeManagerCache = null;
        m_treeExpandedStateManager = ((DomainProjectBase)apea.Project).PrototypeTreeExpandedState;
        OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
      }
    }

    private void ProjectManager_ProjectClosed(object aobject, ProjectEventArgs apea)
    {
      // Close events for projects other than the current one are ignored.
      if (apea.Project == apea.Project.ProjectManager.CurrentProject)
      {
        if (apea.Project != null)
        {
          ProjectCache.Clear();
          PrototypeManagerCache = null;
          // Clearing the state manager makes SetExpanded a no-op until the next project opens.
          m_treeExpandedStateManager = null;
          OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }
      }
    }

    #endregion

    #region Private properties

    /// <summary>
    /// Gets the appropreate DomainDataSet from the current project of the ProjectManager.
    /// </summary>
    private IDomainDataSet DomainDataSet
    {
      get { return DomainProject.DomainDataSet; }
    }

    /// <summary>
    /// Gets the current IDomainProject from the ProjectManager.
    /// </summary>
    private IDomainProject DomainProject
    {
      get { return ((IDomainProject)(DomainApplicationModel.ProjectManager.CurrentProject)); }
    }

    private IDomainApplicationModel DomainApplicationModel
    {
      get { return m_DomainApplicationModel; }
    }


    private HmIDCollection m_elementIds;

    private HmIDCollection DomainElementTypeIds
    {
      get { return m_elementIds; }
    }

    private DomainElementAvailabilityContext m_domainElementAvailabilityContext;

    public DomainElementAvailabilityContext DomainElementAvailabilityContext
    {
      private get { return m_domainElementAvailabilityContext; }
      set { m_domainElementAvailabilityContext = value; }
    }

    /// <summary>
    /// This index is both the image returned for unavailable types and the extra capacity added to
    /// the image dictionary.
    /// </summary>
    private const int UnavailableImageIndex = 2;

    private IHmIDToObjectDictionary m_prototypeCache;

    private IHmIDToObjectDictionary PrototypeManagerCache
    {
      get 
      {
        if (m_prototypeCache == null)
        {
          // The table is created lazily. Setting it to null only drops the reference until the
          // next read or manager lookup.
          m_prototypeCache = new HmIDToObjectHashtable();
        }

        return m_prototypeCache; 
      }
      set { m_prototypeCache = value; }
    }

    private IDictionary ProjectCache
    {
      get { return m_projectCache; }
      set { m_projectCache = value; }
    }    
    #endregion
  }
}
