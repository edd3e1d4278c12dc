/*
 * Edits a rainfall system alternative record by building field definitions and a grouped control
 * layout for choosing a storm event, showing values derived from it, and setting climate
 * adjustments. Which fields and rows appear depends on the HMI product: products other than
 * StormCAD and SewerGEMS also get depth, and, when the RainfallRunoff alternative type defines
 * SystemIDFDuration, duration and maximum intensity. Depth and duration come from delegates that
 * look a storm event up by GUID in the storm event support elements and cache the result per GUID.
 * Running the global IDF storm events command clears these caches, the cached event list and the
 * derived fields, then raises an items-changed notification so the values are recomputed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.FormControlDefinitions;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewer.EditorModel.Alternatives
{
  public class RainfallSystemAlternativeEditorModel:StormSewerSystemAlternativeRecordEditorModelBase
  {
    #region Constructors
    public RainfallSystemAlternativeEditorModel(IParentFormUIModel parentFormUIModel, IModelingElementManager amanagerModeling, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IAlternative aalternative, IApplicationModel aapplicationmodel, int aintPosition)
      : base("RainfallSystemAlternativeEditorModel", amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
    {
      m_parentFormUIModel = parentFormUIModel;
      // The layout is built once here and exposed through the get-only Formattorama property.
      Formattorama = CreateControlDefinitions();
    }

    #endregion  // Constructors

    #region Methods
    /// <summary>
    /// Builds a single report section that holds every field definition, in the order the
    /// definitions were added.
    /// </summary>
    public override IReportGenerator NewReportGenerator(int elementId)
    {
      IReportGenerator reportGenerator = new XtraReportGenerator("RainfallSystemAlternative", ElementLabel, 0, ElementId);
      IReportSection reportSection = new XtraReportSection("RainfallSystemAlternativeSection", this.Label, reportGenerator);

      foreach (object fieldDefinition in FieldDefinitions) reportSection.FieldDefinitions.Add(fieldDefinition);
      reportGenerator.ReportSections.Add(reportSection);

      return reportGenerator;
    }
   #endregion  // Methods

    #region FormEditorModel Overrides
    public override IControlDefinitionsSet Formattorama { get; }

    protected override void InitializeFieldDefinitions()
    {
      // With no alternative, no field definitions are created at all.
      if (Alternative != null)
      {
        IField field = null;

        field = Manager.ModelingElementField("Label");
        // The label is shown but made read-only.
        FieldDefinitions.Add(new DomainLabelFieldDefinition(this, field, field.Name, string.Empty, "alternativeLabel"));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

        field = ((IAlternativeManager)Manager).SystemRecordField("SystemStormEventID");
        // The storm event is chosen from a pick-only list supplied by HandleStormEventList,
        // showing each entry's Key and storing its Value. The extra edit command opens the global
        // IDF storm event editing.
        FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, 0));
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
        ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleStormEventList;
        ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIDFStormEvents"], new SimpleCommand(HandleEditIDFStormEvnets)));

        // The source field is cleared again in HandleEditIDFStormEvnets after the global storm
        // events change.
        field = new StormEventSourceField(Manager.DomainDataSet, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
        FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));

        field = new StormEventReturnPeriodField(Manager.DomainDataSet);
        // The return period is shown through GetReturnEventValue, so a NaN value is displayed as
        // the localized "not applicable" text, and the field is read-only.
        FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = new GetValueDelegate(GetReturnEventValue);
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

        // Add Average Intensity Field
        m_avgIntensityField = new StormEventAverageIntensityField(Manager.DomainDataSet);
        // The average intensity field is kept in a member because CreateControlDefinitions reads
        // its name and HandleEditIDFStormEvnets clears it. Its default value is NaN.
        FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, m_avgIntensityField, m_avgIntensityField.Name, double.NaN, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

        // This tests the same product condition as CreateControlDefinitions, so the extra layout
        // rows in that branch get matching definitions here.
        if (Project.ProjectManager.ApplicationModel.Description.HmiProduct != (int)HmiProductBeta.StormCAD && Project.ProjectManager.ApplicationModel.Description.HmiProduct != (int)HmiProductBeta.SewerGEMS)
        {
          // Add Depth field
          field = new StormEventDepthField(Manager.DomainDataSet, new ComputeStormEventDepthDelegate(ComputeStormEventDepth));
          // Depth values come from ComputeStormEventDepth and cannot be edited.
          FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormEventDepthFormatter)]));
          ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

          IAlternativeType alternativeType = Manager.DomainDataSet.DomainDataSetType().AlternativeType("RainfallRunoff");
          // Duration and maximum intensity are added only when the RainfallRunoff alternative type
          // defines the SystemIDFDuration system record field.
          if (alternativeType.SystemRecordFieldTypeExists("SystemIDFDuration"))
          {
            m_fieldStormEventDuration = new StormEventDurationField(Manager.DomainDataSet, new ComputeStormEventDurationDelegate(ComputeStormEventDuration));
            // The read-only state of the duration is decided per record id by GetDurationReadOnly.
            FieldDefinitions.Add(
              new UnitizedDomainFieldDefinition(this,
              StormEventDurationField,
              StormEventDurationField.Name,
              double.NaN,
              NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetDurationReadOnly);

            field = new StormEventMaxIntensityField(Manager.DomainDataSet);
            FieldDefinitions.Add(
              new UnitizedDomainFieldDefinition(this,
                field,
                field.Name,
                0.0D,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
          }
        }

        // The climate adjustment type is an enumerated choice, and its current value controls
        // whether the constant factor below can be edited.
        field = ((IAlternativeManager)Manager).SystemRecordField("ClimateAdjustmentType");
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
          this,
          field as IEnumeratedField));

        field = ((IAlternativeManager)Manager).SystemRecordField("ConstantClimateType_ClimateAdjustment");
        var constantClimateAdjustmentFieldDefinition = 
          new UnitizedDomainFieldDefinition(
            this, 
            field, 
            field.Name, 
            ((IEditField)field).DefaultValue, 
            NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumCoefficient)]);

        FieldDefinitions.Add(constantClimateAdjustmentFieldDefinition);
        // The delegate reads the current bound ClimateAdjustmentType each time it is asked. The
        // constant factor is editable only while the type is Constant and becomes read-only again
        // as soon as the type changes.
        constantClimateAdjustmentFieldDefinition.ReadOnlyDelegate =
          (IFieldDefinition def, int id) => 
          {
            return (ClimateAdjustmentType)BindingFieldDefinitionNamed("ClimateAdjustmentType").Value != ClimateAdjustmentType.Constant;
          };
   
      }
    }

    protected override bool HandleFieldDefinitionIsReadOnly(IFieldDefinition afd, int aintId)
    {
      // Reports every definition and id as editable. Only the per-definition flags and delegates
      // set above mark fields read-only.
      return false;
    }
    #endregion  // FormEditorModel Overrides

    #region Properties

    private IParentFormUIModel ParentFormUIModel
    {
      get { return m_parentFormUIModel; }
    }

    /// <summary>
    /// This stays null when the duration field was never created, which happens for StormCAD, for
    /// SewerGEMS, or when SystemIDFDuration is absent.
    /// </summary>
    private StormEventDurationField StormEventDurationField
    {
      get { return m_fieldStormEventDuration; }
    }

    private IDictionary<Guid, double> StormEventDurations
    {
      get
      {
        if (m_stormEventDurations == null)
        {
          // Created on first access with an initial capacity of 101. It maps a storm event GUID to
          // a duration, with NaN cached for lookups that failed.
          m_stormEventDurations = DictionaryLibrary.NewDictionary<Guid, double>(101);
        }

        return m_stormEventDurations;
      }
    }

    private IDictionary<Guid, double> StormEventDepths
    {
      get
      {
        if (m_stormEventDepths == null)
        {
          // Same lazy creation as the duration cache, mapping a GUID to a maximum cumulative
          // depth.
          m_stormEventDepths = DictionaryLibrary.NewDictionary<Guid, double>(101);
        }

        return m_stormEventDepths;
      }
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Products other than StormCAD and SewerGEMS get four extra storm event rows: average
    /// intensity, depth, duration and maximum intensity. The first branch reads
    /// m_avgIntensityField.Name, so that field must already exist. Both layouts share the same
    /// climate adjustment group with a button that opens climatology.
    /// </summary>
    private IControlDefinitionsSet CreateControlDefinitions()
    {
      // CAD_SewerGEMS_Merge: Determine what we have based on appmodel description
      if (ApplicationModel.Description.HmiProduct != (int)HmiProductBeta.StormCAD && ApplicationModel.Description.HmiProduct != (int)HmiProductBeta.SewerGEMS)
      {
        return new ControlDefinitionsSet(
            // Storm Events Group Box
            new GroupBoxControlDefinition(
              "SystemRainfallStormEventsGroupBox",

                new FieldControlDefinition("Label"),
                new FieldControlDefinition("SystemStormEventID"),
                new FieldControlDefinition("StormEvent_Source"),
                new FieldControlDefinition("StormEventsCollection_ReturnEvent"),
                new FieldControlDefinition(this.m_avgIntensityField.Name),
                new FieldControlDefinition("StormEvent_StormEventDepth"),
                new FieldControlDefinition("SystemIDFDuration"),
                new FieldControlDefinition("StormEventMaximumIntensity")
            ),
            // Climate Adjustment Group Box
            new GroupBoxControlDefinition(
              "SystemRainfallClimateAdjustmentsGroupBox",

                new FieldControlDefinition("ClimateAdjustmentType"),
                new FieldControlDefinition("ConstantClimateType_ClimateAdjustment"),
                new ButtonControlDefinition("SWMMClimatologySettings", (sender, args) => { OpenClimatology(); })
            ));
      }
      else
      {
        return new ControlDefinitionsSet(
            // Storm Events Group Box
            new GroupBoxControlDefinition(
              "SystemRainfallStormEventsGroupBox",
                new FieldControlDefinition("Label"),
                new FieldControlDefinition("SystemStormEventID"),
                new FieldControlDefinition("StormEvent_Source"),
                new FieldControlDefinition("StormEventsCollection_ReturnEvent")
            ),
            // Climate Adjustment Group Box
            new GroupBoxControlDefinition(
              "SystemRainfallClimateAdjustmentsGroupBox",
                  new FieldControlDefinition("ClimateAdjustmentType"),
                  new FieldControlDefinition("ConstantClimateType_ClimateAdjustment"),
                  new ButtonControlDefinition("SWMMClimatologySettings", (sender, args) => { OpenClimatology(); })
            )
        );
      }
    }

    private void OpenClimatology()
    {
      // Runs the open-climatology action for this alternative. Both climate fields are then pushed
      // through HandleValueSet so the form reflects any values the action changed.
      ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenClimatologyAlternativeAction(ElementId, false).Execute();

      HandleValueSet(FieldDefinitionNamed("ClimateAdjustmentType") as FieldDefinitionBase);
      HandleValueSet(FieldDefinitionNamed("ConstantClimateType_ClimateAdjustment") as FieldDefinitionBase);
    }

    private bool GetDurationReadOnly(IFieldDefinition fd, int id)
    {
      // Delegates to the duration field's per-id read-only rule.
      return StormEventDurationField.IsReadOnly(id);
    }

    protected IList HandleStormEventList(IFieldDefinition fd, int id)
    {

      // The available storm event list is queried once and then reused until
      // HandleEditIDFStormEvnets resets it to null.
      if (m_stormEventList == null)
      {
        m_stormEventList = StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet);
      }

      return m_stormEventList;
    }

    protected void HandleEditIDFStormEvnets()
    {
      // Opens the global rainfall editing first; every cache below is discarded only after the
      // command returns.
      ParentFormUIModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.GlobalRainfall);

      // Modifications to global IDF Storm Events (stored using addin data) 
      // Are not tracked in the undo redo stack so cannot be backed out.
      // Clear all existing global storm event data (delegated computations can be re-executed)
      // other local collections can simply be cleared.
      m_stormEventList = null;
      StormEventDurations.Clear();
      StormEventDepths.Clear();
      m_avgIntensityField.Clear();

      // The return period and source fields hold their own cached values, so they are cleared too,
      // or they would keep showing data from before the edit.
      DomainFieldDefinition fd = FieldDefinitionNamed("StormEventsCollection_ReturnEvent") as DomainFieldDefinition;
      (fd.GetAttribute() as StormEventReturnPeriodField).Clear();
      fd = FieldDefinitionNamed("StormEvent_Source") as DomainFieldDefinition;
      (fd.GetAttribute() as StormEventSourceField).Clear();

      // An ItemsAdded notification with an empty list tells listeners to refresh, so the cleared
      // values are computed again.
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList()));
    }

    /// <summary>
    /// Use the collection of Local Storm Event design storm data to find the storm event 
    /// duration for the guid passed in.
    /// </summary>
    /// <param name="stormEventGuid">Guid of local design storm data for which to find storm event duration.</param>
    /// <returns>Storm event duration in seconds.</returns>
    private double ComputeStormEventDuration(Guid stormEventGuid)
    {
      // Looks the GUID up only on a cache miss. An id below 1 returns 0.0 without caching, so that
      // GUID is looked up again on the next call.
      if (StormEventDurations.ContainsKey(stormEventGuid) == false)
      {
        int designStormEventId = StormEventLibrary.GetStormEventIdForGuid(Manager.DomainDataSet, stormEventGuid.ToString());

        if (designStormEventId < 1)
        {
          // Could not locate a design storm event with the guid passed in. 
          return 0.0D;
        }

        ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
        // Inside the storm event element's collection, the rows are filtered by the
        // StormIdentifier field equal to the GUID string.
        if (manager.Exists(designStormEventId))
        {
          // Get the SCM
          IField field = manager.SupportElementField("StormEventsCollection");
          ICollectionFieldListManager scm = (ICollectionFieldListManager)(field.GetValue(designStormEventId));

          // Find design storm event by storm event GUID stored in the SCM
          IField stormEventGuidField = scm.Field("StormEventsCollection_StormIdentifier");
          FilterContextCollection contextCollection = new FilterContextCollection();
          contextCollection.Add(stormEventGuidField, ComparisonOperator.EqualTo, stormEventGuid.ToString());

          // Exepct to get exactly 1.
          HmIDCollection IDs = (HmIDCollection)((ISelectableManager)scm).SelectElementIDs(new SortContextCollection(), contextCollection);
          // Only an exact single match is cached as the event's end time. If two rows match,
          // nothing is added here, NaN is cached below, and later calls return NaN until the
          // caches are cleared.
          if (IDs.Count == 1)
          {
            // Get Storm Event End Time using manager since it is the only way
            // to get units
            IUnitizedField endTimeField = scm.Field("StormEvent_EndTime") as IUnitizedField;
            // The end time is read in the duration field's storage unit, so the cached number is
            // already in the unit that field expects.
            endTimeField.WorkingUnitIndex = m_fieldStormEventDuration.StorageUnitIndex;
            StormEventDurations.Add(stormEventGuid, endTimeField.GetDoubleValue(IDs[0]));
          }
        }
      }

      // If it is still not in the dictionary then it was a junk guid; 
      if (StormEventDurations.ContainsKey(stormEventGuid) == false)
      {
        // Caching NaN for an unresolved GUID stops the support element lookup from being repeated
        // on every display.
        StormEventDurations.Add(stormEventGuid, double.NaN);
      }

      return StormEventDurations[stormEventGuid];
    }

    /// <summary>
    /// Use the collection of Local Storm Event design storm data to find the maximum
    /// storm event depth for the guid passed in.
    /// </summary>
    /// <param name="stormEventGuid">Guid of local design storm data for which to find maximum storm event depth.</param>
    /// <returns>Maximum storm event depth in inches.</returns>
    private double ComputeStormEventDepth(Guid stormEventGuid)
    {
      if (StormEventDepths.ContainsKey(stormEventGuid) == false)
      {
        double computedDepth = double.NaN;
        // There is no id check here, so an unknown GUID relies on manager.Exists returning false
        // and ends with NaN being cached.
        int designStormEventId = StormEventLibrary.GetStormEventIdForGuid(Manager.DomainDataSet, stormEventGuid.ToString());

        ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
        if (manager.Exists(designStormEventId))
        {
          // Get the SCM
          IField field = manager.SupportElementField("StormEventsCollection");
          ICollectionFieldListManager scm = (ICollectionFieldListManager)(field.GetValue(designStormEventId));

          // Find design storm event by storm event GUID stored in the SCM
          IField stormEventGuidField = scm.Field("StormEventsCollection_StormIdentifier");
          FilterContextCollection contextCollection = new FilterContextCollection();
          contextCollection.Add(stormEventGuidField, ComparisonOperator.EqualTo, stormEventGuid.ToString());

          // Expect to get exactly 1.
          HmIDCollection IDs = (HmIDCollection)((ISelectableManager)scm).SelectElementIDs(new SortContextCollection(), contextCollection);
          if (IDs.Count == 1)
          {
            // Retrieve the time series collection (array of values in the ICM) for the one storm event hyetgraph that matched
            // the guid passed in. 
            IField typeField = scm.Field("StormEventType");
            StormEventDataTypeEnum intensityOrDepth = (StormEventDataTypeEnum)typeField.GetValue(IDs[0]);
            double[] tsc = null;
            // Intensities are read in inches per hour and the time increment in minutes, then
            // converted by the library into a cumulative depth series.
            if (intensityOrDepth == StormEventDataTypeEnum.IntensityStormEventType)
            {
              IField tscField = scm.Field("StormEventIntensities");
              ICollectionFieldListManager tscm = (ICollectionFieldListManager)(tscField.GetValue(IDs[0]));
              IUnitizedField intField = tscm.Field("StormEventIntensities_StormEventIntensity") as IUnitizedField;
              intField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

              tsc = new double[tscm.Count];
              for (int i = 0; i < tscm.Count; i++)
              {
                tsc[i] = intField.GetDoubleValue(i);
              }

              IUnitizedField increment = scm.Field("StormEvent_Increment") as IUnitizedField;
              increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
              double intensityIncrement = increment.GetDoubleValue(IDs[0]);
              double[] depths = TimeSeriesLibrary.TranslateIntensityToCumulative(intensityIncrement, tsc);
              tsc = depths;
            }
            else if (intensityOrDepth == StormEventDataTypeEnum.DepthStormEventType)
            {
              IField intensityOrDepthField = scm.Field("StormEventDepthType");
              IField tscField = scm.Field("StormEventDepths");
              ICollectionFieldListManager tscm = (ICollectionFieldListManager)(tscField.GetValue(IDs[0]));
              IUnitizedField depthField = tscm.Field("StormEventDepths_StormEventDepth") as IUnitizedField;
              // Depths are read in inches. Only the incremental depth type is converted to
              // cumulative; any other depth type is used as stored.
              depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;


              tsc = new double[tscm.Count];
              for (int i = 0; i < tscm.Count; i++)
              {
                tsc[i] = depthField.GetDoubleValue(i);
              }

              StormEventDepthTypeEnum depthType = (StormEventDepthTypeEnum)intensityOrDepthField.GetValue(IDs[0]);
              if (depthType == StormEventDepthTypeEnum.IncrementalDepthType)
              {
                double[] depths = TimeSeriesLibrary.TranslateIncrementalToCumulative(tsc);
                tsc = depths;
              }
            }

            // An empty or missing series leaves computedDepth at NaN.
            if ((tsc != null) && (tsc.Length > 0))
            {
              // Sorting in place and taking the last element gives the maximum. For example, [0.4,
              // 1.2, 0.9] sorts to [0.4, 0.9, 1.2], so the depth is 1.2.
              Array.Sort(tsc);
              computedDepth = tsc[tsc.Length - 1];
            }
          }
        }

        // Every looked-up GUID is cached here, including a NaN result, so a failed lookup is not
        // repeated until the cache is cleared.
        StormEventDepths.Add(stormEventGuid, computedDepth);
      }

      // If it is still not in the dictionary then it was a junk guid; 
      // Return NaN
      if (StormEventDepths.ContainsKey(stormEventGuid) == false)
      {
        StormEventDepths.Add(stormEventGuid, double.NaN);
      }

      return StormEventDepths[stormEventGuid];
    }



    /// <summary>
    /// Returns the field's raw value. A double NaN is replaced by localized text so the grid shows
    /// "not applicable" instead of a number.
    /// </summary>
    private object GetReturnEventValue(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IField ifd = ((DomainFieldDefinition)aifd).GetAttribute();
      object val = ifd.GetValue(aintIdOrPosition);
      if (val is double)
      {
        double d = (double)val;
        if (double.IsNaN(d))
          return TextManager.Current["notApplicable"];
      }

      return val;
    }
    #endregion  // Private Methods

    #region Private Member Variables
    private IParentFormUIModel m_parentFormUIModel;
    /// <summary>
    /// Set only inside InitializeFieldDefinitions when SystemIDFDuration exists, and also used for
    /// the storage unit in ComputeStormEventDuration.
    /// </summary>
    private StormEventDurationField m_fieldStormEventDuration;
    /// <summary>
    /// Shared by the field definitions, the control layout and the clearing done after global storm
    /// events are edited.
    /// </summary>
    private StormEventAverageIntensityField m_avgIntensityField;
    /// <summary>
    /// A cached result of AvailableStormEvents; null means the list must be rebuilt on the next
    /// request.
    /// </summary>
    private IList m_stormEventList;
    private IDictionary<Guid, double> m_stormEventDurations;
    private IDictionary<Guid, double> m_stormEventDepths;
    #endregion  // Private Member Variables
  }
}
