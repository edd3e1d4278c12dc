/*
 * Backs a defaults form for quick-adding pipe breaks. Construction writes the supplied defaults
 * into the matching fields of the quick-add editor's element. The two date and time control models
 * differ only in their last flag, and both take their first flag from the active scenario's SCADA
 * simulation mode. SetStartDateTime stores the leakage start and, when isolating, the same values
 * as the isolation start. End re-enables the owner window before the base end runs.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
  /// <summary>
  /// The <b>QuickAddPipeBreakCollectionDefaultsFormModel</b> class, which is a model for a <b>QuickAddPipeBreakCollectionDefaults</b> form.
  /// </summary>
  public class QuickAddPipeBreakCollectionDefaultsFormModel : SyrofenFormModel
  {
    #region Constructors

    /// <summary>
    /// Initializes a new <b>QuickAddPipeBreakCollectionDefaultsFormModel</b> object.
    /// </summary>
    /// <param name="applicationModel"> Application model associated with this form model.</param>
    public QuickAddPipeBreakCollectionDefaultsFormModel(IApplicationModel applicationModel, IDomainElementEditorModel quickAddEditorModel, IDictionary<string, object> defaults)
      : base("QuickAddPipeBreakCollectionDefaultsFormModel", applicationModel)
    {
      QuickAddEditorModel = quickAddEditorModel;
      Defaults = defaults;
      // Both properties that SetDefaults reads are assigned just above, so this call must stay
      // after them.
      SetDefaults();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Builds quick add date time user control model
    /// </summary>
    public QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
    {
      // The last flag is the opposite of the live flag: a dynamic scenario gives (true, false),
      // and any other mode gives (false, true).
      bool isLive = GetIsLive();
      return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, isLive, !isLive);
    }

    public QuickAddStartDateTimeUserControlModel NewIsolateQuickAddStartDateTimeUserControlModel()
    {
      bool isLive = GetIsLive();

      // Unlike the method above, the last flag stays true whatever the mode.
      return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, isLive, true);
    }


    public void SetStartDateTime(DateTime startDate, DateTime startTime, bool isIsolating)
    {
      // The leakage start is written, and the isolation start optionally copied, only when both
      // leakage fields exist; if either is missing, nothing is stored.
      if (QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_LeakageDate") as IDomainFieldDefinition != null &&
        QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_LeakageStartTime") as IDomainFieldDefinition != null)
      {
        (QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_LeakageDate") as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, startDate);
        (QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_LeakageStartTime") as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, startTime);

        // Isolation starts at the same date and time as the leakage.
        if (isIsolating)
        {
          SetIsolateStartDateTime(startDate, startTime);
        }

      }

    }
    /// <summary>
    /// Expects both isolation fields to exist on the editor, because it writes them without the
    /// existence check that SetStartDateTime performs.
    /// </summary>
    public void SetIsolateStartDateTime(DateTime startDate, DateTime startTime)
    {
      (QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_IsolationStartDate") as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, startDate);
      (QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_IsolationStartTime") as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, startTime);
    }


    #endregion

    public override void End()
    {
      // Re-enables the owner window only when a user interface exists and its owner window is
      // currently disabled, and does so before the base End runs.
      if (ApplicationModel.UserInterface != null && !FormLibrary.IsWindowEnabled(ApplicationModel.UserInterface.OwnerWindow))
      {
        FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
      }
      base.End();
    }

    #region Properties

    public IDomainElementEditorModel QuickAddEditorModel { get; private set; }

    #endregion

    #region Private Methods

    private void SetDefaults()
    {
      // Each key names a field, and keys with no matching domain field are skipped.
      foreach (var def in Defaults)
      {
        if (QuickAddEditorModel.FieldDefinitionNamed(def.Key) as IDomainFieldDefinition != null)
        {
          (QuickAddEditorModel.FieldDefinitionNamed(def.Key) as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, def.Value);
        }
      }
    }

    /// <summary>
    /// Reads the simulation mode from the active scenario's calculation options for the named
    /// engine and returns true only for mode values 2 and 3.
    /// </summary>
    private bool GetIsLive()
    {
      IDomainProject project = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);

      IScenario scenario = (project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario);
      int autoSettingID = scenario.CalculationOptionsID("EpaNetEngine");
      ICalculationOptionsManager calcOptionsManager = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
      IField simfield = calcOptionsManager.CalculationOptionsField("SCADASimulationMode");
      int simMode = (int)simfield.GetValue(autoSettingID);
      bool isDynamic = (simMode == 2 || simMode == 3);
      return isDynamic;
    }

    #endregion

    #region Private Properties

    private IDictionary<string, object> Defaults { get; set; }

    #endregion
  }

}
