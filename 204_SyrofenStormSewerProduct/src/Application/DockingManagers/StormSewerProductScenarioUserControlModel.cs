/*
 * Provides the storm product's scenario manager panel model. It resolves property editors for the
 * selected scenario through the product editor-model factory and adds two custom "new" commands to
 * the scenario tree. It also builds a summary report from the scenario's label and the calculation
 * options it assigns to one engine key, merging in sections from the report of those options. The
 * parent form model kept at construction is passed to the product batch-run form.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Scenarios;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewerProduct.Application.Scenarios;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Support.Actions;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
 ///<summary>
 ///   A class for building an Storm specific scenario manager UI model.
 ///</summary>
 public class StormSewerProductScenarioUserControlModel : ScenarioManagerUserControlModel
 {
  /// <summary>
  /// Set once in the constructor and read only when the batch-run editor form model is created.
  /// </summary>
  StormSewerParentFormUIModelBase m_parentFormUIModel;

  #region Constructors

  public StormSewerProductScenarioUserControlModel (IDomainApplicationModel applicationmodel, IFeatureTransactionManager featureTransactionManager, StormSewerParentFormUIModelBase parentFormUIModel)
   : base (applicationmodel, featureTransactionManager)
  {    
   m_parentFormUIModel = parentFormUIModel;
   // This runs after the field assignment, so anything reached from GetCustomNewCommands can
   // already use the parent form model.
   NewScenarioTreeEditorModel().NewCustomAddCommands = GetCustomNewCommands();
  } // StormSewerProductScenarioUserControlModel

  #endregion

  #region IPropertyGridEditorModel implementation

  ///<summary>
  ///   Using the type to find the editor model
  ///</summary>
  public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
  {
   // With no selected node there is no scenario to edit, so null is returned and no editor is
   // shown.
   if (NewScenarioTreeEditorModel().SelectedNodeModel == null)
    return null;

   // The casts assume the application model is a DomainApplicationModel whose factory is the
   // product factory. The selected node's identifier is used as the scenario ID.
   return ((StormSewerProductEditorModelFactory)((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewScenarioPropertyEditorModel((int)NewScenarioTreeEditorModel().SelectedNodeModel.Identifier);
  } // GetActiveSelectionEditorModel

  #endregion

  /// <summary>
  /// Generates a report for scenario analyzed results and pops it up
  /// </summary>
  public override void ShowReport()
  {
   try
   {
    // The completed notification sits in the outer finally, so listeners receive it even when
    // building or running the report throws.
    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ReportGenerationStarted);
    int scenarioID = (int)NewScenarioTreeEditorModel().SelectedNodeModel.Identifier;
    // The scenario's display name is read from its "Label" modeling field and inserted into the
    // localized report title.
    IField scenarioNameField = DomainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0);
    string scenarioName = (string)scenarioNameField.GetValue(scenarioID);

    IScenario scenario = (IScenario)DomainProject.DomainDataSet.ScenarioManager.Element(scenarioID);
    // The report uses the calculation options the scenario assigns to the "IxsalioProductEngine"
    // engine.
    int calculationOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");

    ICalculationOptionsManager calcOptionsManager = DomainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");

    IReportGenerator reportGenerator = new XtraReportGenerator("ScenarioSummaryReport", TextManager.Current["ScenarioSummaryReport", scenarioName], scenarioID, calculationOptionsId);
    // The summary section comes from the report section factory, which is given the generator
    // itself as its only argument.
    reportGenerator.ScenarioSummarySection = ((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).ReportSectionFactory.NewScenarioSummarySection(new object[] { reportGenerator });
    ReportGeneratorCollection reports = new ReportGeneratorCollection();
    reports.Add(reportGenerator);

    StormSewerProductApplicationModel application = (StormSewerProductApplicationModel) DomainApplicationModel;
    IReportEditorModelEx editorEffective = (IReportEditorModelEx) ((StormSewerProductEditorModelFactory)application.EditorModelFactory).NewCalculationOptionsPropertyGridEditorModel(calculationOptionsId);
    IReportGenerator effectiveReport = editorEffective.NewReportGenerator(calculationOptionsId);
    // The loop starts at 1, so the first section of the options report is skipped and the rest are
    // appended with page breaks turned off. For example, a report with 4 sections contributes
    // sections 1 to 3, and one with 0 or 1 sections adds nothing.
    for (int i = 1; i < effectiveReport.ReportSections.Count; i++)
    {
     IReportSection item = effectiveReport.ReportSections[i];
     item.AddPageBreak = false;
     reportGenerator.ReportSections.Add(item);
    }

    // The using block disposes the report model after the run, and page breaks are turned off at
    // the model level too.
    using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainProject, reports))
    {
     reportModel.UsePageBreak = false;
     reportModel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;

     EyeCandyProgressForm eyeCandySimpleProgressForm = new EyeCandyProgressForm(reportModel);

     try
     {
      // The report opens only when RunReport returns true. The inner finally closes every form
      // FormManager tracks, whether the run succeeds, fails or throws.
      if (reportModel.RunReport())
      {
       reportModel.OpenReport();
      }
     }
     finally
     {
      FormManager.Current.CloseAll();
     }
    }
   }
   finally
   {
    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ReportGenerationCompleted);
   }
  }

  public override void HandleProjectChanged(ProjectEventArgs e)
  {
  }

  public override void HandleProjectClosed(ProjectEventArgs e)
  {
  }

  public override void HandleProjectOpened(ProjectEventArgs e)
  {
  }

  public override CommandItemCollection GetCustomNewCommands()
  {
   CommandItemCollection commandItems = new CommandItemCollection();
   // The menu has three entries: a wizard command, a "-" separator, and a storm-event command.
   // Both command labels come from TextManager keys.
   commandItems.Add(new CommandItem(TextManager.Current["ScenarioWizardAddLabel"],
    new SimpleCommand(new CommandDelegate(HandleNewPrePostScenarios))));

   commandItems.Add(new CommandItem("-"));

   commandItems.Add(new CommandItem(TextManager.Current["NewStormEventScenarios"],
    new SimpleCommand(new CommandDelegate(HandleNewStormEventScenarios))));

   return commandItems;
  }

  /// <summary>
  /// Opens the Scenario Wizard
  /// </summary>
  public void OpenScenarioWizard()
  {
   this.ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenScenarioCreatorAction(false).Execute();
  }

  #region Public Properties

  /// <summary>
  /// Indicates that batch runs are supported.
  /// </summary>
  public override bool SupportsBatchRun
  {
   get { return true; }
  }

  public override bool SupportsScenarioWizard
  {
   get 
   {
    // The wizard is offered only when the application description names one of these four product
    // values. Any other product returns false.
    return ApplicationModel.Description.HmiProduct == HmiProduct.StormCAD
     || ApplicationModel.Description.HmiProduct == HmiProduct.SewerGEMS
     || ApplicationModel.Description.HmiProduct == HmiProduct.DTM5Wizard
     || ApplicationModel.Description.HmiProduct == HmiProduct.StormCADIxsalio;
   }
  }

  #endregion

  #region Protected Methods

  protected override BatchRunEditorFormModel NewBatchRunEditorFormModel(BatchRunType atypeBatchRun, int aintSelectedId)
  {
   // Passes the batch run type, the selected ID and the stored parent form model to the product
   // batch-run form.
   return new StormSewerProductBatchRunEditorFormModel(ApplicationModel, atypeBatchRun, aintSelectedId, m_parentFormUIModel);
  }

  #endregion

  #region Private Properties

  IDomainProject DomainProject
  {
   // The cast assumes the current project implements IDomainProject. The project is read on every
   // access, so it always reflects the project currently open.
   get { return (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject; }
  }

  #endregion

  #region Private methods

  /// <summary>
  /// Opens the Scenario Wizard.
  /// </summary>
  private void HandleNewPrePostScenarios()
  {
   // The pre/post scenario command simply opens the same scenario wizard as OpenScenarioWizard.
   this.OpenScenarioWizard();
  }

  /// <summary>
  /// Displays a dialog that contains a multiple set of standard events analysis for the current scenario.
  /// </summary>
  private void HandleNewStormEventScenarios()
  {
   // The storm-event command runs the run-scenario-wizard action from the product action factory,
   // not the storm action factory used by OpenScenarioWizard.
   ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetRunScenarioWizardAction().Execute();
  }

  #endregion
} // StormSewerProductScenarioUserControlModel class
}
