/*
 * Edits the tooltip customizations of one workspace element inside a form that can be confirmed or
 * abandoned. The constructor stores the workspace and casts its TooltipsCustomizations to a
 * TooltipsDefinitionManager. That manager feeds the lazily built list view editor model, the
 * template text field definition and the quick attribute selection model. Begin snapshots the
 * workspace before editing. Ok commits and marks the project dirty. Cancel restores the snapshot,
 * re-reads the manager, and then also commits and marks the project dirty.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Application
{
  public class TooltipsCustomizationEditorFormModel : PreInitializedSyrofenFormModel
  {
    #region Private fields

    IWorkspaceTooltipsElement m_workspace;
    Support.TooltipsDefinitionManager m_definitionManager;
    TooltipsDefinitionListViewEditorModel m_listViewEditorModel;
    Framework.Adapting.IBindingFieldDefinition m_tooltipTextFieldDefinition;
    private QuickAttributeSelectionUserControlModel m_controlModelQuickAttributeSelection;

    #endregion

    #region Constructors

    public TooltipsCustomizationEditorFormModel(IWorkspaceTooltipsElement workspace)
      : base("TooltipCustomizationEditorFormModel")
    {
      m_workspace = workspace;
      // The cast throws InvalidCastException if the customizations object is of another type;
      // Cancel repeats this read after RestoreState so the field follows the restored workspace.
      m_definitionManager = (Support.TooltipsDefinitionManager)Workspace.TooltipsCustomizations;
    }

    #endregion

    #region methods

    /// <summary>
    /// Walks the IDs in ElementIDs order and stops at the first customization that is active but
    /// whose template text is empty or only whitespace; it then stores that index in aposition and
    /// returns false. Example: IDs [7, 9] where 9 is active with template "  " gives aposition = 1
    /// and false. When every active template has text, aposition is left unchanged and the result
    /// is true.
    /// </summary>
    public bool IsValid(ref int aposition)
    {
      HmIDCollection IDs = DefinitionManager.ElementIDs();
      for (int i = 0; i < IDs.Count; i++)
      {
        if (DefinitionManager.CustomizationFor(IDs[i]).IsActive && DefinitionManager.CustomizationFor(IDs[i]).TemplateText.Trim() == string.Empty)
        {
          aposition = i;
          return false;
        }
      }

      return true;

    }

    #endregion

    #region Properties

    public IDomainProject DomainProject
    {
      get
      {
        // A null current project gives null here; a project of another type throws on the cast.
        return (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The snapshot is taken before base.Begin, so it predates any edit made through the form.
    /// </summary>
    public override void Begin()
    {
      //Capture the state of the current definition manager in the super class 
      //so that "Cancel" can revert back to it.
      Workspace.PersistState();

      base.Begin();
    }

     public override void Ok()
     {
       // The commit happens before MakeDirty, so the project is flagged as changed only after the
       // customizations are written back.
       Workspace.Commit();

      ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();

       base.Ok();
     }

    public override void Cancel()
    {
      //Revert back the state of the current definition manager in the super class 
      //so that "Cancel" can revert back to it.
      Workspace.RestoreState();

      // Commit the state of the current definition manager in the definition manager 
      // so that the changes done before clicking the Customize tooltip button get saved.
      m_definitionManager = (Support.TooltipsDefinitionManager)Workspace.TooltipsCustomizations;

      // This commit runs on the restored snapshot, so edits made in this form are dropped and the
      // snapshot state is what gets written.
      Workspace.Commit();

      // Dirty the file
      ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();

      base.Cancel();
    }

    //- ISyrofenForm
    public override void Dispose()
    {
      base.Dispose();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns null when the application model is not a domain model or no project is open.
    /// Otherwise the workspace ID is looked up in the manager chosen by
    /// LocalActiveWorkspaceManagerType: Project uses the project's own tooltip manager, while
    /// Shared and FactoryDefined use the application-level shared and predefined managers. Any
    /// other type, or a project without a tooltip manager, leaves the result null. The cast to
    /// IMappingProject throws if the project is of another type.
    /// </summary>
    public IWorkspaceTooltipsElement GetActiveCustomization()
    {
      if (!(ApplicationModel is IDomainApplicationModel))
        return null;

      if (DomainApplicationModel.ProjectManager.CurrentProject == null)
        return null;

      IDomainProject domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

      IWorkspaceTooltipsManager workspaceTooltipsManager = ((Support.IMappingProject)(domainProject)).TooltipsProjectWorkspaceManager;

      IWorkspaceTooltipsElement workspace = null;
      if (workspaceTooltipsManager != null)
      {
        int workspaceID = workspaceTooltipsManager.LocalActiveWorkspaceID;
        switch (workspaceTooltipsManager.LocalActiveWorkspaceManagerType)
        {
          case Framework.Manager.WorkspaceManagerType.Project:
            workspace = (IWorkspaceTooltipsElement)workspaceTooltipsManager.Element(workspaceID);
            break;
          case Framework.Manager.WorkspaceManagerType.Shared:
            workspace = (IWorkspaceTooltipsElement)DomainApplicationModel.SharedWorkspaceManager.Element(workspaceID);
            break;
          case Framework.Manager.WorkspaceManagerType.FactoryDefined:
            workspace = (IWorkspaceTooltipsElement)DomainApplicationModel.PredefinedWorkspaceManager.Element(workspaceID);
            break;
        }
      }
      return workspace;
    }

    /// <summary>
    /// Returns false exactly when the ID exists in the predefined (factory) workspace manager; IDs
    /// found only in project or shared managers count as editable.
    /// </summary>
    public bool IsEditable(int customizationId)
    {
      //Get the workspace for active workspace
      return DomainApplicationModel.PredefinedWorkspaceManager.Exists(customizationId) ? false : true;
    }

    public IWorkspaceTooltipsElement Workspace
    {
      get
      {
        return m_workspace;
      }
    }

    /// <summary>
    /// Checks the model's type first, so callers get null instead of a cast failure when the
    /// application model is not a domain model.
    /// </summary>
    public IDomainApplicationModel ActiveApplicationModel
    {
      get
      {
        if (!(ApplicationModel is IDomainApplicationModel))
          return null;

        return DomainApplicationModel;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Builds a new model on every read, replacing the field, for the element ID at the list view's
    /// current Position. It is marked dirty before being returned, so each access starts as
    /// changed.
    /// </summary>
    public Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
    {
      get
      {
        m_controlModelQuickAttributeSelection = 
          new QuickAttributeSelectionUserControlModel(this.DomainApplicationModel, DefinitionManager.ElementIDs()[TooltipDefinitionListViewEditorModel.Position], false, true, true);

        m_controlModelQuickAttributeSelection.IsDirty = true;

        return m_controlModelQuickAttributeSelection;
      }
    }

    /// <summary>
    /// Looks up the "TemplateText" field on the first read and caches it; later reads reuse the
    /// same definition object.
    /// </summary>
    public Framework.Adapting.IBindingFieldDefinition TooltipTextFieldDefinition
    {
      get
      {
        if (m_tooltipTextFieldDefinition == null)
          m_tooltipTextFieldDefinition = (Framework.Adapting.IBindingFieldDefinition)TooltipDefinitionListViewEditorModel.FieldDefinitionNamed("TemplateText");

        return m_tooltipTextFieldDefinition;
      }
    }

    /// <summary>
    /// Created once on first access, over the definition manager held at that moment and the
    /// current project's numeric presentation manager. A later reassignment of m_definitionManager
    /// in Cancel does not reach an instance that already exists.
    /// </summary>
    public TooltipsDefinitionListViewEditorModel TooltipDefinitionListViewEditorModel
    {
      get
      {
        if (m_listViewEditorModel == null)
          m_listViewEditorModel =
            new TooltipsDefinitionListViewEditorModel(DefinitionManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);

        return m_listViewEditorModel;
      }
    }

    #endregion

    #region ISyrofenForm members
    public override string HelpId
    {
      get { return "75007"; }
    }
    #endregion

    public Support.TooltipsDefinitionManager DefinitionManager
    {
      get
      {
        return m_definitionManager;
      }
    }
  }
}
