/*
 * Read-only editor model that shows a single global storm summary element: the rainfall-runoff
 * alternative's label, the chosen system storm event and its return period. The constructor
 * records the one element id, fixes the position and then builds three read-only field definitions
 * from the active scenario's rainfall-runoff alternative, which is resolved once and cached. The
 * report members reuse those same definitions to build a one-section report for a given element
 * id.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
  /// <summary>
  /// Editor model for the "Melrevik Global Storm Event Summary" table.
  /// </summary>
  // Shown in the executive summary's property grids, which show an editor model through this converter.
  [System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
  public class ConvexGlobalStormEventsCalcExecSummaryEditorModel : DomainElementEditorModelBase, IReportEditorModelEx
  {
    #region constructor

    /// <summary>
    /// Constructor - The manager passed in should be the connected storm system.
    /// </summary>
    /// <param name="id">The id of this "global" element, which should be the SystemStorm id of the connected storm system.</param>
    public ConvexGlobalStormEventsCalcExecSummaryEditorModel(int id, IModelingElementManager manager, 
      NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
      : base("MelrevikGlobalStormEventsCalcExecSummaryEditorModel", 2, manager, npm, channel, aundoManager, project)
    {
      // The id passed in becomes the only element id, and it is the one that ElementLabel and the
      // report section read.
      base.ElementIds.Add(id);
      // Must run before InitializeFieldDefinitions, because that method adds no fields while
      // Position is -1 or less.
      base.InitializePosition();
      InitializeFieldDefinitions();
    }

    #endregion

    #region IReportEditorModelEx members

    public System.Collections.IList ReportFieldDefinitions()
    {
      // The three names must match the field names used in InitializeFieldDefinitions, and they
      // set the report's column order.
      IList list = new ArrayList();
      list.Add(FieldDefinitionNamed("Label"));
      list.Add(FieldDefinitionNamed("SystemStormEventID"));
      list.Add(FieldDefinitionNamed("StormEventsCollection_ReturnEvent"));
      return list;
    }

    /// <summary>
    /// Delegate that allows the report generator to obtain a report specific to the element id.
    /// </summary>
    public Syrofen.Framework.Support.IReportGenerator NewReportGenerator(int elementId)
    {
      IReportGenerator generator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(this.Name, string.Empty, 0, elementId);
      IReportSection section = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(this.Name, this.Label, generator);
      ((ArrayList)section.FieldDefinitions).AddRange(ReportFieldDefinitions());
      // The section reports on the elementId given to the generator rather than on its own id
      // list.
      section.UseGeneratorElementId = true;
      generator.ReportSections.Add(section);
      return generator;
    }

    /// <summary>
    /// Delegate that allows the report generator add additional sections for specific elements.
    /// </summary>
    public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
    {
      // No extra per-element sections are added, so the report holds only the section built in
      // NewReportGenerator.
      return new ReportSectionCollection();
    }

    #endregion

    #region base class overrides

    public override bool AllowNew
    {
      get { return false; }
    }

    public override bool AllowEdit
    {
      get { return false; }
    }

    public override bool AllowRemove
    {
      get { return false; }
    }

    #endregion

    #region IReportEditorModel members

    public string ReportTypeKey { get { return this.Name; } }

    #endregion

    public string ElementLabel
    {
      get
      {
        // The value is read from the alternative's Label field for this model's single element id.
        IDomainFieldDefinition fieldDefinition = (IDomainFieldDefinition)FieldDefinitionNamed("Label");
        return (string)fieldDefinition.GetValue(base.ElementId);
      }
    }

    #region base class overrides

    /// <summary>
    /// Starts with an empty collection, so the only id is the one the constructor adds.
    /// </summary>
    protected override void InitializeElementIds()
    {
      // Null out the base ElementIds because we already have an elementId (SystemStormId).
      base.ElementIds = new HmIDCollection();
    }

    protected override void InitializeFieldDefinitions()
    {
      // With no valid position, FieldDefinitions stays empty and the named lookups elsewhere in
      // this class find nothing.
      if (Position > -1)
      {
        IField field = null;

        // The Label comes from the alternative's own manager, and its caption is replaced with the
        // localized "RainfallAlternativeLabel" text.
        field = RainfallRunoffActiveAlternative.Manager.ModelingElementField("Label");
        FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["RainfallAlternativeLabel"];

        // A pick-only choice column: each choice shows its Key and stores its Value, and
        // HandleStormEventList supplies the choices.
        field = RainfallRunoffActiveAlternative.SystemRecordField("SystemStormEventID");
        FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, 0));
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleStormEventList;

        // The return period uses the design storm magnitude formatter, so it is shown in that
        // formatter's units.
        field = new StormEventReturnPeriodField(base.Manager.DomainDataSet);
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DesignStormMagnitude)]));

        // Every definition is marked read-only, which matches the false AllowEdit.
        SetReadOnly(FieldDefinitions);
      }
    }

    #endregion

    #region private methods

    private IResultField ResultField(string resultFieldName)
    {
      return (IResultField)ScenarioManager.ResultField(resultFieldName, "HmiScenarioResultRecord");
    }

    private void SetReadOnly(IList alistFieldDefinitions)
    {
      foreach (FieldDefinitionBase fd in alistFieldDefinitions)
      {
        fd.ReadOnly = true;
      }
    }

    private IScenarioManager ScenarioManager
    {
      get { return base.Manager.DomainDataSet.ScenarioManager; }
    }

    private IAlternative RainfallRunoffActiveAlternative
    {
      get
      {
        // The alternative is looked up once, from the scenario that is active at first use;
        // nothing here resets the cache, so a later change of active scenario is not picked up.
        if (m_alternativeRainfallRunoff == null)
        {
          int intScenarioID = base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
          IScenario scenario = (IScenario)ScenarioManager.Element(intScenarioID);
          IAlternativeManager alternativeManager = ScenarioManager.DomainDataSet.AlternativeManager("RainfallRunoff");
          m_alternativeRainfallRunoff = (IAlternative)alternativeManager.Element(scenario.AlternativeID("RainfallRunoff"));
        }

        return m_alternativeRainfallRunoff;
      }
    }

    #endregion

    private IList HandleStormEventList(IFieldDefinition fd, int id)
    {
      // Both arguments are ignored, so every row gets the same list of storm events from the
      // domain data set.
      return StormEventLibrary.AvailableStormEvents(base.Manager.DomainDataSet);
    }

    private IAlternative m_alternativeRainfallRunoff;
  }
}
