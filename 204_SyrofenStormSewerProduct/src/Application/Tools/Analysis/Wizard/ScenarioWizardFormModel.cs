/*
 * Backs the storm scenario wizard dialog. One ScenarioWizard, and one editor model that wraps it,
 * are built on first use and then shared. Each page model factory hands that same editor model to
 * the page it creates, so all pages work on one wizard state. Dispose releases and clears the
 * editor model but does not dispose the wizard object.
 */
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
  public class ScenarioWizardFormModel : SyrofenWizardFormModel
  {
    /// <summary>
    /// Built on the first read of ScenarioWizard from the current project's data set and numeric
    /// presentation manager.
    /// </summary>
    private ScenarioWizard m_scenarioWizard;
    private ScenarioWizardEditorModel m_scenarioWizardEditorModel;

    #region Constructors and Initialization

    public ScenarioWizardFormModel(IApplicationModel applicationmodel)
      : base("CriticalStormWizardFormModel", applicationmodel)
    {

    }

    #endregion
    #region Overridden public methods
    
    public override void Dispose()
    {
      if (m_scenarioWizardEditorModel != null)
      {
        m_scenarioWizardEditorModel.Dispose();
      }
      m_scenarioWizardEditorModel = null;
      base.Dispose();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Each call creates a new page model, but pages from different calls still share the single
    /// editor model.
    /// </summary>
    public ScenarioWizardPageModelBase NewCalculationOptionsPageModel()
    {
      return new ScenarioWizardCalculationOptionsPageModel(ApplicationModel, ScenarioWizardEditorModel);
    }

    public ScenarioWizardPageModelBase NewCreatorPreviewPageModel()
    {
      return new ScenarioWizardCreatorPreviewPageModel(ApplicationModel, ScenarioWizardEditorModel);
    }

    public ScenarioWizardPageModelBase NewProfileSetupPageModel()
    {
      return new ScenarioWizardProfileSetupPageModel(ApplicationModel, ScenarioWizardEditorModel);
    }

    public ScenarioWizardPageModelBase NewStormEventGroupPageModel()
    {
      return new ScenarioWizardStormEventGroupPageModel(ApplicationModel, ScenarioWizardEditorModel);
    }

    public ScenarioWizardPageModelBase NewAlternativeTypesPageModel()
    {
      return new ScenarioWizardAlternativeTypesPageModel(ApplicationModel, ScenarioWizardEditorModel);
    }

    #endregion

    #region Properties

    public ScenarioWizard ScenarioWizard
    {
      get 
      {
        if (m_scenarioWizard == null)
        {
          m_scenarioWizard = new ScenarioWizard(DomainDataSet, CurrentNumericPresentationManager);
        }
        return m_scenarioWizard; 
      }
    }

    private ScenarioWizardEditorModel ScenarioWizardEditorModel
    {
      get
      {
        if (m_scenarioWizardEditorModel == null)
        {
          // Wraps the same ScenarioWizard instance that the public property returns, so changes
          // made through pages show in it.
          m_scenarioWizardEditorModel = new ScenarioWizardEditorModel(ApplicationModel, CurrentNumericPresentationManager, ScenarioWizard);
        }

        return m_scenarioWizardEditorModel;
      }
    }

    IDomainProject DomainProject
    {
      get
      {
        // Looked up on each read, so it follows whichever project is current at that time.
        IDomainProject domainProject = ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject;

        return domainProject;
      }
    }

    IDomainDataSet DomainDataSet
    {
      get
      {
        return DomainProject.DomainDataSet;
      }
    }

    #endregion
  }
}
