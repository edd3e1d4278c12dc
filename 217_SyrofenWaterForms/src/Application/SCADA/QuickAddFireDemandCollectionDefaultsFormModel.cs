/*
 * Backs a defaults form for quick-adding fire demands. Construction writes every supplied default
 * into the matching field of the quick-add editor's element, skipping names the editor does not
 * have. The form then builds a date and time control whose dynamic flag follows the active
 * scenario's SCADA simulation mode. SetStartDateTime stores the chosen start date and time on that
 * same element.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
  /// <summary>
  /// The <b>QuickAddFireDemandCollectionDefaultsFormModel</b> class, which is a model for a <b>QuickAddFireDemandCollectionDefaults</b> form.
  /// </summary>
  public class QuickAddFireDemandCollectionDefaultsFormModel : SyrofenFormModel
  {
    #region Constructors

    /// <summary>
    /// Initializes a new <b>QuickAddFireDemandCollectionDefaultsFormModel</b> object.
    /// </summary>
    /// <param name="applicationModel"> Application model associated with this form model.</param>
    public QuickAddFireDemandCollectionDefaultsFormModel(IApplicationModel applicationModel, IDomainElementEditorModel quickAddEditorModel, IDictionary<string, object> defaults)
      : base("QuickAddFireDemandCollectionDefaultsFormModel", applicationModel)
    {
      QuickAddEditorModel = quickAddEditorModel;
      Defaults = defaults;
      // Runs during construction, so the element already holds the defaults when the form shows.
      // QuickAddEditorModel and Defaults must be assigned before this call because SetDefaults
      // reads both.
      SetDefaults();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Builds quick add date time user control model
    /// </summary>
    public QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
    {
      IDomainProject project = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
      IScenario scenario = (project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario);
      // The scenario gives the options record id for the named engine, and that engine's options
      // manager gives the field holding the simulation mode.
      int autoSettingID = scenario.CalculationOptionsID("EpaNetEngine");
      ICalculationOptionsManager calcOptionsManager = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
      IField simfield = calcOptionsManager.CalculationOptionsField("SCADASimulationMode");
      int simMode = (int)simfield.GetValue(autoSettingID);
      // Only mode values 2 and 3 make the control dynamic; any other value leaves it static.
      bool isDynamic = (simMode == 2 || simMode == 3);

      return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, isDynamic, true);
    }

    public void SetStartDateTime(DateTime startDate, DateTime startTime)
    {

      // Writes only when both the date field and the time field exist as domain fields. If either
      // is missing, neither value is stored, so a half-set start is never left behind.
      if (QuickAddEditorModel.FieldDefinitionNamed("QuickAddFireDemandCollection_StartDate") as IDomainFieldDefinition != null &&
        QuickAddEditorModel.FieldDefinitionNamed("QuickAddFireDemandCollection_StartTime") as IDomainFieldDefinition != null)
      {
        (QuickAddEditorModel.FieldDefinitionNamed("QuickAddFireDemandCollection_StartDate") as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, startDate);
        (QuickAddEditorModel.FieldDefinitionNamed("QuickAddFireDemandCollection_StartTime") as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, startTime);
      }
    }

    #endregion

    #region Properties

    public IDomainElementEditorModel QuickAddEditorModel { get; private set; }

    #endregion

    #region Private Methods

    private void SetDefaults()
    {
      // Each key is a field name, and a key with no matching domain field is skipped. For example,
      // defaults {A: 5, Missing: 1} set only A to 5 on the editor's element.
      foreach (var def in Defaults)
      {
        if (QuickAddEditorModel.FieldDefinitionNamed(def.Key) as IDomainFieldDefinition != null)
        {
          (QuickAddEditorModel.FieldDefinitionNamed(def.Key) as IDomainFieldDefinition).SetValue(QuickAddEditorModel.ElementId, def.Value);
        }
      }
    }

    #endregion

    #region Private Properties

    private IDictionary<string, object> Defaults { get; set; }

    #endregion
  }

}
