/*
 * Provides the docking panel model for the view associations table. It lazily creates the table
 * editor model and the ViewAssociationsController. HandleProjectOpened links the two, and that
 * first access creates the controller and so subscribes it to the scenario, symbology and view
 * events. Mode reads and changes go through the mode manager when the application model supplies
 * one. The Apply methods set multiple-view flags on the current project and broadcast them on the
 * matching channel. Dispose commits and releases the table and then releases the controller.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Application
{
  public class ViewAssociationsDockingUserControlModel : SyrofenDockingUserControlModel
  {
    #region Private fields

    ViewAssociationsTableEditorModel m_viewAssociationsEditorModel;

    ViewAssociationsController m_viewAssociationsControlller;

    #endregion

    #region Constructors

    //- Constructor
    public ViewAssociationsDockingUserControlModel(IDomainApplicationModel aapplicationModel) : base("ViewAssociationsDockingUserControlModel", aapplicationModel)
    {

    }
    #endregion

    #region Event Handlers

    //- ISyrofenForm
    public override void Dispose()
    {
      // Make sure the model has been commited
      if (m_viewAssociationsEditorModel != null)
      {
        // The field is already non-null here, so the property returns the existing table model
        // rather than building one.
        ViewAssociationsTableEditorModel.Commit();
        m_viewAssociationsEditorModel.Dispose();
      }

      m_viewAssociationsEditorModel = null;

      if (m_viewAssociationsControlller != null)
      {
        // Disposing the controller removes its event subscriptions, so the channels stop calling
        // into this panel's table after disposal.
        m_viewAssociationsControlller.Dispose();
        m_viewAssociationsControlller = null;
      }

      base.Dispose();
    }

    #endregion

    public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
    {
      return null;
    }

    #region Project manager event handlers

    public override void HandleProjectOpened(ProjectEventArgs e)
    {
      // Reading ViewAssociationsController creates the controller on the first project open; later
      // opens reuse the same controller and assign it again.
      ViewAssociationsTableEditorModel.ViewAssociationsController = ViewAssociationsController;
    }

    /// <summary>
    /// Handler for handling project manager project changed event.
    /// </summary>
    public override void HandleProjectChanged(ProjectEventArgs e)
    {
      // Do nothing for now
    }

    /// <summary>
    /// Handler for handling project manager project closed event.
    /// </summary>
    public override void HandleProjectClosed(ProjectEventArgs e)
    {
      // Do nothing for now
    }
    #endregion

    #region Properties

    /// <summary>
    /// Null unless the domain model is an IMappingApplicationModelCore. The getters then fall back
    /// to Single, and the Change methods do nothing.
    /// </summary>
    private IViewAssociationsModeManager ViewAssociationsModeManager
    {
      get
      {
        if (DomainApplicationModel is IMappingApplicationModelCore)
        {
          return ((IMappingApplicationModelCore)DomainApplicationModel).ViewAssociationsModeManager;
        }
        return null;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Without a mode manager the request is ignored silently.
    /// </summary>
    public void ChangeViewAssociationsScenarioMode(ViewAssociationsMode mode)
    {
      if (ViewAssociationsModeManager == null)
        return;

      ViewAssociationsModeManager.ChangeScenarioMode(mode);
    }

    public ViewAssociationsMode GetViewAssociationsScenarioMode()
    {
      // Synchronized is what is returned when there is no mode manager.
      if (ViewAssociationsModeManager == null)
        return ViewAssociationsMode.Synchronized;

      return ViewAssociationsModeManager.GetScenarioMode();
    }

    public void ChangeViewAssociationsSymbologyDefinitionMode(ViewAssociationsMode mode)
    {
      if (ViewAssociationsModeManager == null)
        return;

      ViewAssociationsModeManager.ChangeSymbologyDefinitionMode(mode);
    }

    public ViewAssociationsMode GetViewAssociationsSymbologyDefinitionMode()
    {
      if (ViewAssociationsModeManager == null)
        return ViewAssociationsMode.Synchronized;

      return ViewAssociationsModeManager.GetSymbologyDefinitionMode();
    }

    /// <summary>
    /// Gives null when no project is open; an open project that is not an IMappingProject throws on
    /// the cast.
    /// </summary>
    public ViewAssociationsManager ViewAssociationsManager
    {
      get
      {
        IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
        if (project == null)
        {
          return null;
        }
        return ((IMappingProject)(project)).ViewAssociationsManager;
      }
    }

    /// <summary>
    /// The flag is set before the notification, so listeners reading the project during the event
    /// see the new value.
    /// </summary>
    public void ApplyMultipleViewManagerScenarioToCurrentViewOnly(bool applyToCurrentViewOnly)
    {
      ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).MultipleViewManager.ApplyScenarioToCurrentViewOnly = applyToCurrentViewOnly;
      DomainApplicationModel.ScenarioEventChannel.NotifyMultipleViewOptionChanged(applyToCurrentViewOnly);
    }

    /// <summary>
    /// Same order as the scenario variant, but the notice goes on the symbology channel and carries
    /// the project along with the flag.
    /// </summary>
    public void ApplyMultipleViewManagerSymbologyDefinitionToCurrentViewOnly(bool applyToCurrentViewOnly)
    {
      IDomainProject project = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
      project.MultipleViewManager.ApplySymbologyDefinitionToCurrentViewOnly = applyToCurrentViewOnly;
      ((IMappingApplicationModel)DomainApplicationModel).SymbologyDefinitionEventChannel.NotifyMultipleViewModeChanged((IMappingProject)project, applyToCurrentViewOnly);
    }

    public ViewAssociationsTableEditorModel ViewAssociationsTableEditorModel
    {
      get
      {
        // Built once, with a null second argument, over the view associations channel and the
        // project manager; Dispose clears it.
        if (m_viewAssociationsEditorModel == null)
          m_viewAssociationsEditorModel = new ViewAssociationsTableEditorModel("ViewAssociationsTableEditorModel", null, ((IMappingApplicationModel)DomainApplicationModel).ViewAssociationsEventChannel, DomainApplicationModel.ProjectManager);

        return m_viewAssociationsEditorModel;
      }

    }

    public IMappingApplicationModel MappingApplicationModel
    {
      get
      {
        return (IMappingApplicationModel)ApplicationModel;
      }
    }

    private IMicroStationFeatureManager FeatureManager
    {
      get
      {
        // The as cast yields null for any other feature manager type, and the controller then
        // works without view index tracking.
        return ((IMappingApplicationModel)DomainApplicationModel).FeatureManager as IMicroStationFeatureManager;
      }
    }

    private ViewAssociationsController ViewAssociationsController
    {
      get
      {
        if (m_viewAssociationsControlller == null)
        {
          // The panel passes itself, so the controller's handlers refresh this panel's table
          // editor model.
          m_viewAssociationsControlller = new ViewAssociationsController(DomainApplicationModel.ProjectManager, 
                                                                         DomainApplicationModel.ScenarioEventChannel, 
                                                                         ((IMappingApplicationModel)DomainApplicationModel).SymbologyDefinitionEventChannel, 
                                                                         FeatureManager, this);
        }
        return m_viewAssociationsControlller;
      }
    }
    #endregion
  }
}
