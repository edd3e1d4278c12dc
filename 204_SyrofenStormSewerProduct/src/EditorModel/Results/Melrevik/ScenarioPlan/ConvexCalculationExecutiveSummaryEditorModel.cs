/*
 * Shows one scenario's label, subnetwork results and engine summary status as read-only fields,
 * and builds a two-section report from them. The constructor stores the scenario id, sets the
 * position and then creates the field definitions, and that order matters because field
 * definitions are only created when Position is above -1. The report methods find those
 * definitions again by name, so renaming a field breaks the report sections that use it. New, edit
 * and remove are all turned off. The rainfall-runoff alternative of the scenario is loaded lazily
 * and cached in the two fields.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Results.Melrevik.ScenarioPlan
{
  using System.Collections;

  using Syrofen.Domain;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.Framework.Windows.Forms.XtraReports.Support;
  using Syrofen.StormSewer.Support.Results;
  using Syrofen.Support.Support;

  /// <summary>
  /// Displays Executive Summary of Melrevik Results.
  /// </summary>
  // Shown in the executive summary's property grids, which show an editor model through this converter.
  [System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
  public class ConvexCalculationExecutiveSummaryEditorModel : DomainElementEditorModelBase, IReportEditorModelEx
  {
    #region Fields

    /// <summary>
    /// Cache for the scenario's rainfall-runoff alternative, filled on the first read of
    /// RainfallRunoffActiveAlternative and never refreshed afterwards.
    /// </summary>
    private IAlternative m_alternativeRainfallRunoff;
    /// <summary>
    /// Set only as a side effect of that first lazy load, so it stays 0 until
    /// RainfallRunoffActiveAlternative has been read once.
    /// </summary>
    private int m_intAlternativeID;

    #endregion

    /// <summary>
    /// Creates a new instance of <see cref="ConvexCalculationExecutiveSummaryEditorModel"/>.
    /// </summary>
    public ConvexCalculationExecutiveSummaryEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm,
                                                        DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
      : base("MelrevikCalculationExecutiveSummaryEditorModel", (int)DomainElementType.Scenario, manager, npm, channel, aundoManager, project)
    {
      // The scenario id becomes an element of this model, and ElementLabel and the alternative
      // lookup read it back through ElementId.
      base.ElementIds.Add(id);
      // Must run before InitializeFieldDefinitions, which adds nothing while Position is -1 or
      // lower, leaving every by-name lookup without a match.
      base.InitializePosition();
      InitializeFieldDefinitions();
    }

    #region overrides

    /// <summary>
    /// Builds a new list holding the label definition, retitled with the scenario label text, and
    /// the subnetwork results definition, in that order.
    /// </summary>
    public IList ReportFieldDefinitions()
    {
      IList deFieldDefinitions = new ArrayList();

      deFieldDefinitions.Add(FieldDefinitionNamed("Label"));
      ((FieldDefinitionBase)deFieldDefinitions[0]).Label = TextManager.Current["ScenarioLabel"];
      deFieldDefinitions.Add(FieldDefinitionNamed("SubnetworkResults"));

      return deFieldDefinitions;
    }

    /// <summary>
    /// Scenario summary first, then the calculation summary, because sections print in the order
    /// they are added, and neither section forces a page break.
    /// </summary>
    public IReportGenerator NewReportGenerator(int elementId)
    {
      IReportGenerator deRpt = new XtraReportGenerator(Name, string.Empty, 0, elementId);

      IReportSection deScenarioSection = new XtraReportSection(Name, TextManager.Current["ScenarioSummarySection"], deRpt);
      deScenarioSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
      deScenarioSection.AddPageBreak = false;

      IReportSection engineStatusReportSection = new XtraReportSection(Name,
      TextManager.Current["CalculationExecutiveSummarySection"], deRpt);
      engineStatusReportSection.FieldDefinitions.Add(FieldDefinitionNamed("SubnetworkResults"));
      engineStatusReportSection.AddPageBreak = false;

      deRpt.ReportSections.Add(deScenarioSection);
      deRpt.ReportSections.Add(engineStatusReportSection);

      return deRpt;
    }

    /// <summary>
    /// Gives no per-element sections, whatever ids are passed in.
    /// </summary>
    public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
    {
      return new ReportSectionCollection();
    }

    public override bool AllowNew
    {
      get
      {
        return false;
      }
    }

    public override bool AllowEdit
    {
      get
      {
        return false;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return false;
      }
    }

    public string ReportTypeKey
    {
      get
      {
        return Name;
      }
    }

    /// <summary>
    /// Reads the scenario's label through the label field definition and casts it to string.
    /// </summary>
    public string ElementLabel
    {
      get
      {
        var lblFD = (IDomainFieldDefinition)FieldDefinitionNamed("Label");
        return (string)lblFD.GetValue(base.ElementId);
      }
    }

    protected override void InitializeElementIds()
    {
      base.ElementIds = new HmIDCollection();
    }

    /// <summary>
    /// Adds label, subnetwork results text and engine summary status in that order, the last one
    /// with default 0, then marks all of them read-only.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      if (Position > -1)
      {
        IField fieldLabel = null;
        fieldLabel = Manager.ModelingElementField("Label");
        FieldDefinitions.Add(new DomainFieldDefinition(this, fieldLabel, fieldLabel.Name, string.Empty));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["ScenarioLabel"];

        // The same local variable is reused for each field in turn.
        fieldLabel = new SubnetworkResultsTextField(Manager.DomainDataSet);
        FieldDefinitions.Add(new DomainFieldDefinition(this, fieldLabel, fieldLabel.Name, string.Empty));

        fieldLabel = Manager.DomainDataSet.ScenarioManager.ResultField("EngineSummaryStatus", "GVFEngine");
        FieldDefinitions.Add(new DomainFieldDefinition(this, fieldLabel, fieldLabel.Name, 0));
        SetReadOnly(FieldDefinitions);
      }
    }

    #endregion

    #region Private
    /// <summary>
    /// Convenience method to get a scenario result field by name.
    /// </summary>
    private IResultField ResultField(string resultFieldName)
    {
      // Looks up a result field by name under the scenario result record type.
      return (IResultField)ScenarioManager.ResultField(resultFieldName, "HmiScenarioResultRecord");
    }

    private static void SetReadOnly(IEnumerable alistFieldDefinitions)
    {
      foreach (FieldDefinitionBase fieldDefinition in alistFieldDefinitions)
      {
        fieldDefinition.ReadOnly = true;
      }
    }

    private IScenarioManager ScenarioManager
    {
      get
      {
        return (IScenarioManager)Manager;
      }
    }

    /// <summary>
    /// On the first read, looks up the current scenario, stores its RainfallRunoff alternative id,
    /// and only then loads that alternative by id, because AlternativeID returns the stored value.
    /// </summary>
    private IAlternative RainfallRunoffActiveAlternative
    {
      get
      {
        if (m_alternativeRainfallRunoff == null)
        {
          int intScenarioID = ElementId;
          var scnCurrent = (IScenario)ScenarioManager.Element(intScenarioID);
          m_intAlternativeID = scnCurrent.AlternativeID("RainfallRunoff");
          IAlternativeManager alternativeManager = ScenarioManager.DomainDataSet.AlternativeManager("RainfallRunoff");
          m_alternativeRainfallRunoff = (IAlternative)alternativeManager.Element(AlternativeID);
        }

        return m_alternativeRainfallRunoff;
      }
    }

    private int AlternativeID
    {
      get
      {
        return m_intAlternativeID;
      }
    }

    /// <summary>
    /// Ignores both arguments and always returns the storm events available in the current data
    /// set.
    /// </summary>
    private IList HandleStormEventList(IFieldDefinition fd, int id)
    {
      return Syrofen.StormSewer.Library.StormEvents.StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet);
    }

    #endregion
  }
}
