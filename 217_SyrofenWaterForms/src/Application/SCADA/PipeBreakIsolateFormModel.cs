/*
 * Backs a form that sets when isolation of a pipe break starts. It builds the date and time
 * control model, with a dynamic flag taken from the active scenario's SCADA simulation mode.
 * Commit then writes the chosen date and time into the isolation start fields of the table model
 * supplied at construction.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
  /// <summary>
  /// The <b>PipeBreakIsolateFormModel</b> class, which is a model for a <b>PipeBreakIsolate</b> form.
  /// </summary>
  public class PipeBreakIsolateFormModel : SyrofenFormModel
  {
    #region Constructors

    /// <summary>
    /// Initializes a new <b>PipeBreakIsolateFormModel</b> object.
    /// </summary>
    /// <param name="applicationModel"> Application model associated with this form model.</param>
    /// <param name="tableModel"></param>
    public PipeBreakIsolateFormModel(IApplicationModel applicationModel, CollectionElementTableEditorModelBase tableModel)
      : base("PipeBreakIsolateFormModel", applicationModel)
    {
      TableModel = tableModel;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Builds quick add date time user control model
    /// </summary>
    public QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
    {
      // The active scenario supplies the id of its calculation options record for the named
      // engine. That engine's options manager supplies the field the simulation mode is read from.
      IDomainProject project = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
      IScenario scenario = (project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario);
      int autoSettingID = scenario.CalculationOptionsID("EpaNetEngine");
      ICalculationOptionsManager calcOptionsManager = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
      IField simfield = calcOptionsManager.CalculationOptionsField("SCADASimulationMode");
      int simMode = (int)simfield.GetValue(autoSettingID);
      // Only mode values 2 and 3 count as dynamic; any other value, such as 1, gives false.
      bool isDynamic = (simMode == 2 || simMode == 3);

      // The control's last flag is always true here, whatever the mode.
      return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, isDynamic, true);
    }

    public void Commit(DateTime startDate, DateTime startTime)
    {
      // Writes through the table model's binding fields, storing the date and the time unchanged
      // in two separate fields.
      var pipeBreakCollectionStartDate = TableModel.BindingFieldDefinitionNamed("PipeBreakCollection_IsolationStartDate");
      pipeBreakCollectionStartDate.Value = startDate;

      var pipeBreakCollectionStartTime = TableModel.BindingFieldDefinitionNamed("PipeBreakCollection_IsolationStartTime");
      pipeBreakCollectionStartTime.Value = startTime;
    }

    #endregion

    public CollectionElementTableEditorModelBase TableModel { get; private set; }

  }

}
