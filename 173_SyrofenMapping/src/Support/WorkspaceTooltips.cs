/*
 * Holds one tooltips workspace: identity, parent link, label, expanded flag and, for non-folder
 * workspaces, a set of tooltip definitions. Clone builds a copy with the same ID, re-adding each
 * tooltip definition into the copy's own definition manager. Clone(true) then gives the copy a
 * fresh ID, registers it with the manager and prefixes its label. PersistState keeps such a clone
 * so that RestoreState can hand it back to the manager, so PersistState must be called first. Read
 * and Write handle the same attributes in the same order, followed by the tooltip definitions for
 * non-folder types.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public class WorkspaceTooltips : IWorkspaceTooltipsElement
  {

    //members & fields

    private int m_intID;
    /// <summary>
    /// Starts at -1, the same default Read uses when the attribute is absent.
    /// </summary>
    private int m_intParentID = -1;
    private string m_stringName;
    private string m_stringLabel;
    public string m_strinNotes;
    private IWorkspaceTooltipsManager m_workspaceManagerTooltips;
    private WorkspaceType m_workspaceType;
    private bool m_boolExpanded;
    
    private IWorkspaceTooltipsDefinitionManager m_customizationsTooltips;

    private IWorkspaceTooltipsDefinitionManager m_persistedState;
    private IWorkspaceTooltipsElement m_persistedWorkspace;

    //constructors

    public WorkspaceTooltips(int id, string name, WorkspaceType worksaceType, IWorkspaceTooltipsManager workspaceManager)
    {
      m_intID = id;
      m_stringName = name;
      m_workspaceType = worksaceType;
      m_workspaceManagerTooltips = workspaceManager;
    }

    internal WorkspaceTooltips(IWorkspaceTooltipsManager workspaceManager)
    {
      m_workspaceManagerTooltips = workspaceManager;
    }

    //workspaceElement related methods

    public void PersistState()
    {
      // Takes a snapshot that RestoreState later passes to the manager.
      m_persistedWorkspace = (IWorkspaceTooltipsElement)this.Clone();
    }

    public void RestoreState()
    {
      ((IWorkspaceTooltipsManager)Manager).UpdateWorkspace(PersistedWorkspace);
      m_persistedWorkspace = null;
    }

    public int Commit()
    {
      m_persistedState = null;
      return 0;
    }

    public ModelingElementCollection Children()
    {
      return null;
    }

    public FieldCollection SupportedFields()
    {
      return new FieldCollection();
    }

    public object Clone()
    {
      //create a new workspace(clone) based on the values of an existing workspace
      IWorkspaceTooltipsElement clonedTooltipsWorkspaceElement = new WorkspaceTooltips(this.Id, this.Name, this.WorkspaceType, this.WorkspaceManager);
      

      //make its state equal to the original's
      clonedTooltipsWorkspaceElement.Expanded = this.Expanded;
      clonedTooltipsWorkspaceElement.ParentID = this.ParentID;
      clonedTooltipsWorkspaceElement.Label = this.Label;

      //clone all customizations


      HmIDCollection customizationIDs = this.TooltipsCustomizations.ElementIDs();
      // Each definition is added anew to the clone's manager, which is created lazily on first
      // access. The clone's definitions therefore get IDs from that manager and may differ from
      // the originals.
      for (int i = 0; i < customizationIDs.Count; i++)
      {
        IWorkspaceTooltipsDefinition customizationElement = (IWorkspaceTooltipsDefinition)this.TooltipsCustomizations.Element(customizationIDs[i]);
        int cloneID = clonedTooltipsWorkspaceElement.TooltipsCustomizations.AddTooltipsDefinition(customizationElement.ElementTypeID, customizationElement.TemplateText, customizationElement.IsActive);
        IWorkspaceTooltipsDefinition cloneCustomizationElement = (IWorkspaceTooltipsDefinition)clonedTooltipsWorkspaceElement.TooltipsCustomizations.Element(cloneID);
      }
     
      return clonedTooltipsWorkspaceElement;
    }
    
   
    public object Clone(bool useNewID)
    {     
      IWorkspaceTooltipsElement clonedTooltipsWorkspaceElement = (IWorkspaceTooltipsElement)this.Clone();
      if (useNewID == true)
      {
        //if newID is true then set not only the label to a new label,
        //but also set the id so that clone can be added to the manager
        ((WorkspaceTooltips)clonedTooltipsWorkspaceElement).SetNewID();
        (((TooltipsCustomizationManager)this.Manager)).AddToElementIdMap(clonedTooltipsWorkspaceElement.Id, clonedTooltipsWorkspaceElement);

        // The label is rebuilt from the localized "CopyOf" text with the old label as its
        // argument.
        clonedTooltipsWorkspaceElement.Label = TextManager.Current["CopyOf", clonedTooltipsWorkspaceElement.Label];
      }
      return clonedTooltipsWorkspaceElement;
    }
    
    public void ResetManager(IWorkspaceTooltipsManager manager)
    {
      m_workspaceManagerTooltips = manager;
    }

    public void SetNewID()
    {
      m_intID = ((TooltipsCustomizationManager)this.Manager).GetNextElementID();
    }

    public void Read(IStorageReadStream astream, int version)
    {
      IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

      // Missing attributes fall back to Folder, ID 0, ParentID -1, not expanded and an empty
      // label.
      m_workspaceType = (WorkspaceType) stream.ReadIntAttribute("WorkspaceType", (int)WorkspaceType.Folder);
      m_intID = stream.ReadIntAttribute("ID", 0);
      m_intParentID = stream.ReadIntAttribute("ParentID", -1);
      m_boolExpanded = stream.ReadBooleanAttribute("Expanded", false);
      m_stringLabel = stream.ReadStringAttribute("Label", string.Empty);

      // Only non-folder workspaces have definitions in the stream; Write below uses the same test,
      // so both sides stay aligned.
      if (this.WorkspaceType != WorkspaceType.Folder)
      {
        this.TooltipsCustomizations.Read(astream, version);
      }

    }

    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

      // Name and Notes are not stored.
      stream.WriteAttribute("WorkspaceType", (int)WorkspaceType);
      stream.WriteAttribute("ID", Id);
      stream.WriteAttribute("ParentID", ParentID);
      stream.WriteAttribute("Expanded", Expanded);
      stream.WriteAttribute("Label", Label);

      if (this.WorkspaceType != WorkspaceType.Folder)
      {
        this.TooltipsCustomizations.Write(astream);
      }
    }

    //properties

    public bool Expanded
    {
      get
      {
        return m_boolExpanded;
      }
      set
      {
        m_boolExpanded = value;
      }
    }

    public WorkspaceType WorkspaceType
    {
      get
      {
        return m_workspaceType;
      }
    }

    public IWorkspaceTooltipsDefinitionManager TooltipsCustomizations
    {
      get
      {
        // Created on first access and bound to the current workspace manager. A later ResetManager
        // does not rebind a manager that already exists.
        if (m_customizationsTooltips == null)
        {
          m_customizationsTooltips = new TooltipsDefinitionManager(WorkspaceManager);
        }
        return m_customizationsTooltips;
      }
    }

    public string Label
    {
      get
      {
        return m_stringLabel;
      }
      set
      {
        m_stringLabel = value;
      }
    }

    private IWorkspaceTooltipsManager WorkspaceManager
    {
      get
      {
        return m_workspaceManagerTooltips;
      }
    }

    private IWorkspaceTooltipsDefinitionManager PersistedCustomizations
    {
      get
      {
        return m_persistedState;
      }
    }

    private IWorkspaceTooltipsElement PersistedWorkspace
    {
      get
      {
        return m_persistedWorkspace;
      }
    }

    //ISupportsLabelingByDescriptiveStrings Members

    #region ISupportsLabelingByDescriptiveStrings Members

    public string Name
    {
      get
      {
        return m_stringName;
      }
      set
      {
        m_stringName = value;
      }
    }

    public int Id
    {
      get
      {
        return m_intID;
      }
    }

    public int ParentID
    {
      get
      {
        return m_intParentID;
      }
      set
      {
        m_intParentID = value;
      }
    }

    #endregion

    #region IModelingElement Members

    public ModelingElementType ModelingElementType
    {
      get
      {
        // Always returns the enum's default value.
        return default(ModelingElementType);
      }
    }

    public string Notes
    {
      get
      {
        return m_strinNotes;
      }
      set
      {
        m_strinNotes = value;
      }
    }

    public IModelingElementManager Manager
    {
      get { return WorkspaceManager; }
    }

    #endregion
  }
}
