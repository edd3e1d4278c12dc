/*
 * Backs a form that edits a start date and time held in two fields of a collection table model;
 * the field names are given at construction. NewQuickAddStartDateTimeUserControlModel seeds the
 * control with the current values of those fields and sets its dynamic flag from the active
 * scenario's SCADA simulation mode. Commit combines the chosen date and time into one value and
 * stores it in both fields.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
  /// <summary>
  /// The <b>QuickAddDateTimeEditorFormModel</b> class, which is a model for a <b>QuickAddDateTimeEditor</b> form.
  /// </summary>
  public class QuickAddDateTimeEditorFormModel : SyrofenFormModel
  {
    #region Constructors

    /// <summary>
    /// Initializes a new <b>QuickAddDateTimeEditorFormModel</b> object.
    /// </summary>
    /// <param name="applicationModel"> Application model associated with this form model.</param>
    /// <param name="tableModel"></param>
    /// <param name="startTimeFieldName"></param>
    /// <param name="startDatefieldName"></param>
    public QuickAddDateTimeEditorFormModel(IApplicationModel applicationModel, CollectionElementTableEditorModelBase tableModel, string startTimeFieldName, string startDatefieldName)
      : base("QuickAddDateTimeEditorFormModel", applicationModel)
    {
      TableModel = tableModel;
      StartDateFieldName = startTimeFieldName;
      StartTimeFieldName = startDatefieldName;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Builds quick add date time user control model
    /// </summary>
    public QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
    {
      var quickAddDateTimeEditorStartDate = TableModel.BindingFieldDefinitionNamed(StartDateFieldName);
      var quickAddDateTimeEditorStartTime = TableModel.BindingFieldDefinitionNamed(StartTimeFieldName);
      // Both casts throw when a field holds null or a non-DateTime value, so the fields must
      // already hold values before the control is built.
      System.DateTime date = (System.DateTime)quickAddDateTimeEditorStartDate.Value;
      System.DateTime time = (System.DateTime)quickAddDateTimeEditorStartTime.Value;

      IDomainProject project = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
      IScenario scenario = (project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario);
      // The scenario gives the options record id for the named engine, and the engine's options
      // manager gives the field holding the simulation mode.
      int autoSettingID = scenario.CalculationOptionsID("EpaNetEngine");
      ICalculationOptionsManager calcOptionsManager = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
      IField simfield = calcOptionsManager.CalculationOptionsField("SCADASimulationMode");
      int simMode = (int)simfield.GetValue(autoSettingID);
      // Only mode values 2 and 3 make the control dynamic; any other value leaves it static.
      bool isDynamic = (simMode == 2 || simMode == 3);

      // The date and time read above seed the control; the leading false and trailing true flags
      // are fixed.
      return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, false, date, time, isDynamic, true);
    }

    public void Commit(DateTime startDate, DateTime startTime)
    {
      var quickAddDateTimeEditorStartDate = TableModel.BindingFieldDefinitionNamed(StartDateFieldName);
      var quickAddDateTimeEditorStartTime = TableModel.BindingFieldDefinitionNamed(StartTimeFieldName);

      // Takes year, month and day from startDate and hour and minute from startTime, dropping
      // seconds and milliseconds. A startTime of 14:30:45 gives startDate's day at 14:30:00.
      DateTime justDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 0);

      // Both fields receive the same combined value, so each holds the full date and time.
      quickAddDateTimeEditorStartDate.Value = justDateTime;
      quickAddDateTimeEditorStartTime.Value = justDateTime;
    }
    #endregion

    #region Properties

    private CollectionElementTableEditorModelBase TableModel { get; set; }
    private string StartTimeFieldName { get; set; }
    private string StartDateFieldName { get; set; }

    #endregion

  }

}
