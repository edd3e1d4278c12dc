/*
 * Builds the table editor model for a pond design worksheet, one row per design scenario. Each row
 * shows the scenario's return event, targets for peak outflow and outflow volume, computed inflow,
 * storage, water surface and freeboard results, and a comparison of estimated peak outflow with
 * the target. The constructor stores the project and pond id, then builds field definitions before
 * column definitions, because columns look up fields by name. Tolerance display, required
 * freeboard and flow tolerances are read once from the pond support element during that build.
 * Target flow and volume cells are editable only for some target sources, and each edit triggers a
 * Commit that is guarded against re-entry.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Framework.Application;


namespace Syrofen.StormSewer.EditorModel.Collections.PondMaker
{
  /// <summary>
  /// Rows are kept in order by a hidden order index, highest first. Users cannot add, insert,
  /// remove, reorder or sort rows; they can only edit cells and resize columns and rows.
  /// </summary>
  public class PondMakerDesignWorksheetCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
  {
    int m_DesignTrialPeakOutflowFieldDefIndex = -1;
    int m_DesignTrialPeakOutflowVsTargetFieldDefIndex = -1;
    Dictionary<int, IFieldDefinition> m_DesignTrialPeakOutflowFieldDefMap = new Dictionary<int, IFieldDefinition>();
    Dictionary<int, IFieldDefinition> m_DesignTrialPeakOutflowVsTargetFieldDefMap = new Dictionary<int, IFieldDefinition>();

    int m_DesignTrialPeakOutflowColumnDefIndex = -1;
    int m_DesignTrialPeakOutflowVsTargetColumnDefIndex = -1;
    Dictionary<int, ColumnDefinition> m_DesignTrialPeakOutflowColumnDefMap = new Dictionary<int, ColumnDefinition>();
    Dictionary<int, ColumnDefinition> m_DesignTrialPeakOutflowVsTargetColumnDefMap = new Dictionary<int, ColumnDefinition>();

    private IDomainProject m_DomainProject;
    private int m_PondMakerId;
    /// <summary>
    /// Kept from field setup so the last definition, the estimated peak outflow against target, can
    /// be given the target peak outflow field.
    /// </summary>
    private IUnitizedField m_PeakOutflowAttribute;
    /// <summary>
    /// True while Commit runs from a ValueSet event. A further ValueSet during that Commit is
    /// ignored instead of starting a second Commit.
    /// </summary>
    private bool m_IsCommiting;

    #region Object Construction

    public PondMakerDesignWorksheetCollectionTableEditorModel(ICollectionFieldListManager aicflm, int pondMakerId, string stringName, NumericPresentationManager anpm, IDomainProject project)
      : base(aicflm, stringName, anpm)
    {
      // Project and pond id must be set before the two initializers run. Both do nothing while
      // Project is null, and the field setup reads the pond id to load its settings.
      m_DomainProject = project;
      m_PondMakerId = pondMakerId;

      // Fields come first, because each column is bound by looking up a field definition by name.
      InitializeFieldDefinitions();
      InitializeColumnDefinitions();
    }

    #endregion
    #region Editor Control Support

    public override bool SupportsColumnLabelEditing
    {
      get { return false; }
    }

    public override bool SupportsColumnReordering
    {
      get { return false; }
    }

    public override bool SupportsColumnWidthResizing
    {
      get { return true; }
    }

    public override bool SupportsRowHeightResizing
    {
      get { return true; }
    }

    public override bool SupportsRowReordering
    {
      get { return false; }
    }

    public override bool SupportsSorting
    {
      get { return false; }
    }

    public override bool AllowEdit
    {
      get { return true; }
    }

    public override bool AllowNew
    {
      get { return false; }
    }

    public override bool AllowRemove
    {
      get { return false; }
    }
    /// <summary>
    /// Write-only. Changing the id here does not rebuild the field definitions, so the freeboard
    /// and tolerance settings stay as they were loaded at construction.
    /// </summary>
    public int PondMakerId
    {
      set{ m_PondMakerId = value; }
    }
    public override bool AllowInsert
    {
      get { return false; }
    }

    #endregion

    #region Initialization Overrides
    /// <summary>
    /// Appends field definitions in a fixed order, and each cast of FieldDefinitions[Count - 1]
    /// adjusts the definition just added. The names given here are the ones
    /// InitializeColumnDefinitions and the read-only handlers look up, so a rename must be made in
    /// all of those places.
    /// </summary>
    protected override void  InitializeFieldDefinitions()
    {
      if (Project != null)
      {
        IModelingElementManager scenarioManager = Project.ScenarioManager;

        // The scenario column offers choices from the scenario manager but is read-only.
        IField scenarioId = CollectionFieldListManager.Field("PondMakerWorksheetCollection_DesignScenarioID");
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(scenarioId.Name, this, scenarioId, scenarioManager, Project.Options.ElementIdentifierFormat));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        
        // The return event is not read from the collection. It is built from the design scenario
        // id field passed in and registered under its own name, DesignScenarioReturnEvent.
        IField sescenarioReturnPeriod = new StormEventScenarioReturnPeriodField(DomainDataSet);
        FieldDefinitions.Add(new PondMakerReturnEventFieldDefinition(this, sescenarioReturnPeriod, "DesignScenarioReturnEvent", "", scenarioId, true));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

        // Target source stays editable and decides whether the target flow and volume cells can be
        // edited. It has no column of its own.
        IEnumeratedField targetSource = (IEnumeratedField)CollectionFieldListManager.Field("PondMakerWorksheetCollection_TargetSource");
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(targetSource.Name, this, targetSource));

        // Kept in a field for the final definition. From here on the local variable is reused as a
        // scratch holder for each following field.
        m_PeakOutflowAttribute = (IUnitizedField)CollectionFieldListManager.Field("PondMakerWorksheetCollection_TargetPeakOutflow");
        sescenarioReturnPeriod = m_PeakOutflowAttribute;
        // HandleTargetFlowReadOnly decides per row whether this cell is editable. Setting a value
        // commits at once through the ValueSet handler.
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, sescenarioReturnPeriod, sescenarioReturnPeriod.Name, (sescenarioReturnPeriod as IEditField).DefaultValue, this.NumericPresentationManager[(sescenarioReturnPeriod as IDomainField).FieldType.NumericFormatterName]));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleTargetFlowReadOnly);
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(PondMakerDesignWorksheetCollectionTableEditorModel_ValueSet);
        
        // Treated the same way as target peak outflow, except that HandleTargetVolumeReadOnly
        // decides whether the cell is editable.
        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_TargetOutflowVolume");
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, sescenarioReturnPeriod, sescenarioReturnPeriod.Name, (sescenarioReturnPeriod as IEditField).DefaultValue, this.NumericPresentationManager[(sescenarioReturnPeriod as IDomainField).FieldType.NumericFormatterName]));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleTargetVolumeReadOnly);
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(PondMakerDesignWorksheetCollectionTableEditorModel_ValueSet);

        // Inflow, storage and elevation values from here on are results and are shown read-only.
        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_PeakPondInflow");
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, sescenarioReturnPeriod, sescenarioReturnPeriod.Name, (sescenarioReturnPeriod as IEditField).DefaultValue, this.NumericPresentationManager[(sescenarioReturnPeriod as IDomainField).FieldType.NumericFormatterName]));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_TotalInflowVolume");
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, sescenarioReturnPeriod, sescenarioReturnPeriod.Name, (sescenarioReturnPeriod as IEditField).DefaultValue, this.NumericPresentationManager[(sescenarioReturnPeriod as IDomainField).FieldType.NumericFormatterName]));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_EstimatedStorage");
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, sescenarioReturnPeriod, sescenarioReturnPeriod.Name, (sescenarioReturnPeriod as IEditField).DefaultValue, this.NumericPresentationManager[(sescenarioReturnPeriod as IDomainField).FieldType.NumericFormatterName]));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_EstimatedMaxWaterSurfaceElevation");
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, sescenarioReturnPeriod, sescenarioReturnPeriod.Name, (sescenarioReturnPeriod as IEditField).DefaultValue, this.NumericPresentationManager[(sescenarioReturnPeriod as IDomainField).FieldType.NumericFormatterName]));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

        // Freeboard settings come from the pond support element. The working unit is set to feet
        // before the read, so the required freeboard comes back in feet.
        ISupportElementManager spManager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
        IField toleranceDisplayField = spManager.SupportElementField("PondMaker_ToleranceDisplay");
        IUnitizedField requiredFreeboardField = (IUnitizedField)spManager.SupportElementField("PondMaker_RequiredFreeboard");
        requiredFreeboardField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
        // These defaults apply when the pond id is zero or negative: tolerances are shown by
        // percentage and the required freeboard is 1.
        PondMakerToleranceDisplayTypeEnum toleranceDisplay = PondMakerToleranceDisplayTypeEnum.ShowByPercentage;
        double requiredFreeboard = 1;

        
        // Only a positive pond id reads stored settings. The cast expects the stored value to be a
        // PondMakerToleranceDisplayTypeEnum.
        if (m_PondMakerId > 0)
        {
            toleranceDisplay = (PondMakerToleranceDisplayTypeEnum)toleranceDisplayField.GetValue(m_PondMakerId);
          requiredFreeboard = requiredFreeboardField.GetDoubleValue(m_PondMakerId);
        }

        // The freeboard definition gets the tolerance display and required freeboard loaded above,
        // so it keeps this pond's settings as of construction.
        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_EstimatedFreeboardDepth");
          FieldDefinitions.Add(new PondMakerFreeboardPassFailFieldDefinition((IUnitizedField)sescenarioReturnPeriod, toleranceDisplay, requiredFreeboard, sescenarioReturnPeriod.Name, this, this.NumericPresentationManager));
          ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

        // Order index has no visible column. It is used only as the sort key set up in
        // InitializeColumnDefinitions.
        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_OrderIndex");
        FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(sescenarioReturnPeriod, this));


          // Outlet structure choices come from the composite outlet structure manager, and the
          // cell is read-only.
          IModelingElementManager structureManager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
          sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_OutletStructureUsedForDesign");
          FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(sescenarioReturnPeriod.Name, this, sescenarioReturnPeriod, structureManager, Project.Options.ElementIdentifierFormat));
          ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
          ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_EstimatedPeakOutflow");
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, sescenarioReturnPeriod, sescenarioReturnPeriod.Name, (sescenarioReturnPeriod as IEditField).DefaultValue, this.NumericPresentationManager[(sescenarioReturnPeriod as IDomainField).FieldType.NumericFormatterName]));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

        
        // Both tolerances stay 0 when there is no positive pond id. Otherwise they are read in
        // cubic feet per second, the working unit set just before the read.
        double designFlowAboveTargetTolerance = 0.0;
        double designFlowBelowTargetTolerance = 0.0;

        if (m_PondMakerId > 0)
        {
          IUnitizedField designFlowAboveTargetToleranceField = (IUnitizedField)spManager.SupportElementField("PondMaker_DesignFlowAboveTargetTolerance");
          IUnitizedField designFlowBelowTargetToleranceField = (IUnitizedField)spManager.SupportElementField("PondMaker_DesignFlowBelowTargetTolerance");
          designFlowAboveTargetToleranceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
          designFlowBelowTargetToleranceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
          designFlowAboveTargetTolerance = designFlowAboveTargetToleranceField.GetDoubleValue(m_PondMakerId);
          designFlowBelowTargetTolerance = designFlowBelowTargetToleranceField.GetDoubleValue(m_PondMakerId);
        }
        // The last definition gets the target peak outflow field kept earlier, the tolerance
        // display and the two tolerances. Its name is passed as a literal, and
        // InitializeColumnDefinitions looks up that same literal.
        sescenarioReturnPeriod = CollectionFieldListManager.Field("PondMakerWorksheetCollection_EstimatedPeakOutflowVsTarget");
          // The below-target tolerance is negated. For example, 2.7 above and 1.4 below become
          // +2.7 and -1.4.
          FieldDefinitions.Add(new PondMakerPassFailFieldDefinition((IUnitizedField)sescenarioReturnPeriod, m_PeakOutflowAttribute, toleranceDisplay, designFlowAboveTargetTolerance, -designFlowBelowTargetTolerance, "PondMakerWorksheetCollection_EstimatedPeakOutflowVsTarget", this, this.NumericPresentationManager));
      }
    }

    /// <summary>
    /// Runs after a target flow or volume value is set. The flag stops a Commit that raises
    /// ValueSet itself from starting a nested Commit. The finally block clears the flag even when
    /// Commit throws, so later edits still commit.
    /// </summary>
    void PondMakerDesignWorksheetCollectionTableEditorModel_ValueSet(object sender, EventArgs e)
    {
      if (!m_IsCommiting)
      {
        m_IsCommiting = true;
        try
        {
          Commit();
        }
        finally
        {
          m_IsCommiting = false;
        }
      }
    }

    /// <summary>
    /// Binds the visible columns to field definitions by name, with widths. Design scenario gets
    /// 36, return event 9, outlet structure 21, and the rest 12. Does nothing when Project is null.
    /// </summary>
    protected override void  InitializeColumnDefinitions()
    {
      if (Project != null)
      {
      // DesignScenarioReturnEvent is the name given to the derived return event definition, not a
      // collection field name.
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_DesignScenarioID"), 36));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DesignScenarioReturnEvent"), 9));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_TargetPeakOutflow"), 12));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_TargetOutflowVolume"), 12));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_PeakPondInflow"), 12));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_TotalInflowVolume"), 12));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_EstimatedStorage"), 12));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_EstimatedMaxWaterSurfaceElevation"), 12));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_EstimatedFreeboardDepth"), 12));
        
          base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_OutletStructureUsedForDesign"), 21));
          base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_EstimatedPeakOutflow"), 12));
          base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_EstimatedPeakOutflowVsTarget"), 12));

      
        // This width-0 column is never added to the visible list and serves only as the sort key.
        // Descending puts the highest order index first: indices 1, 2, 3 show as 3, 2, 1.
        ColumnDefinition tmp = new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_OrderIndex"), 0);
        TableEditorSortContext temp = new TableEditorSortContext(tmp,SortOrder.Descending );

        SortContext = new TableEditorSortContext[] { temp };
        // SortContext must be assigned before this call so that the order index sort is the one
        // applied.
        ApplySortFilter();
      }
    }
    /// <summary>
    /// Returns true (read-only) for every target source except Unsteady1DRoutedScenario, so target
    /// peak outflow can be typed only for that source. The source is read per row id through its
    /// field definition.
    /// </summary>
    private bool HandleTargetFlowReadOnly(IFieldDefinition fd, int id)
    {
      IDomainFieldDefinition TargetSourceFD = (IDomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource");
      
      return ((PondMakerTargetSourceEnum)TargetSourceFD .GetValue(id) != PondMakerTargetSourceEnum.Unsteady1DRoutedScenario);
    }
    /// <summary>
    /// Target volume is editable for two sources, Unsteady1DRoutedScenario and
    /// EstimatedInflowScenario, and read-only for any other source.
    /// </summary>
    private bool HandleTargetVolumeReadOnly(IFieldDefinition fd, int id)
    {
      IDomainFieldDefinition TargetSourceFD = (IDomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource");

      PondMakerTargetSourceEnum temp = ((PondMakerTargetSourceEnum)TargetSourceFD.GetValue(id));
      if (temp == PondMakerTargetSourceEnum.Unsteady1DRoutedScenario || temp == PondMakerTargetSourceEnum.EstimatedInflowScenario)
      {
        return false;
      }
      return true;
    }

    
    #endregion
    
    #region Properties
    private IDomainProject Project
    {
      get
      {
        return m_DomainProject;
      }
    }
    /// <summary>
    /// Throws a NullReferenceException if Project is null. Its one use in this class sits inside
    /// the Project != null block.
    /// </summary>
    private IDomainDataSet DomainDataSet
    {
      get
      {
        return Project.DomainDataSet;
      }
    }
    private int DesignTrialPeakOutflowFieldDefIndex
    {
      get
      {
        return m_DesignTrialPeakOutflowFieldDefIndex;
      }
    }
    private int DesignTrialPeakOutflowVsTargetFieldDefIndex
    {
      get
      {
        return m_DesignTrialPeakOutflowVsTargetFieldDefIndex;
      }
    }
    private int DesignTrialPeakOutflowColumnDefIndex
    {
      get
      {
        return m_DesignTrialPeakOutflowColumnDefIndex;
      }
    }
    private int DesignTrialPeakOutflowVsTargetColumnDefIndex
    {
      get
      {
        return m_DesignTrialPeakOutflowVsTargetColumnDefIndex;
      }
    }
    #endregion
  }
}
