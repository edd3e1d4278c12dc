/*
 * Turns the rows of a ScenarioWizard into domain data: storm events inside storm event groups,
 * rainfall runoff alternatives, other alternatives per profile, calculation options, and finally
 * scenarios that tie them together. BuildScenarios runs five steps in a fixed order, because each
 * later step reads the ID maps the earlier ones return: storm event GUIDs by row index,
 * alternative IDs, and calculation option IDs by row. Each step that walks the ScenarioCreator
 * rows first resolves the row's rainfall profile from an engineering library and skips rows whose
 * profile cannot be found. Labels are built with shared numeric formatters; the Time_Extended
 * formatter is changed along the way and put back when the build ends. One progress indicator and
 * one StatusManager carry task progress, abort requests and counts through all the steps.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using ProgressIndicatorForm = Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
   /// <summary>
   /// Keeps no build state between calls apart from the two lazily built climate change formatter
   /// caches; everything else lives in locals and in the ID maps passed between the private steps.
   /// BuildScenarios is the only public entry point. The data set must hold the wizard's
   /// StormEventGroupID row, because several steps read that row's group type.
   /// </summary>
   public class ScenarioBuilder
   {
      /// <summary>
      /// Type IDs and codes used against the data set and the wizard's settings. The element type
      /// ID selects the storm event group manager. RainfallRunoffAlternativeTypeID picks the one
      /// alternative type that AddScenario fills from the rainfall runoff IDs instead of the
      /// per-profile map.
      /// </summary>
      private const int StormEventGroupElementTypeID = 105;
      private const int RainfallRunoffAlternativeTypeID = 10;
      /// <summary>
      /// Compared with ScenarioWizard.StormEventGroupType. The incremental intensity value switches
      /// storm events to the intensity collection and the intensity conversion. The incremental
      /// depth value selects the depth column in inches.
      /// </summary>
      private const int IncrementalDepthStormEventGroupType = 5;
      private const int IncrementalIntensityStormEventGroupType = 6;
      /// <summary>
      /// Every storm event row is written with IncrementalTimeDepthType. AccumulatedTimeDepthType
      /// is compared with the wizard's StormEventDepthType to decide whether depths are converted
      /// from cumulative to incremental.
      /// </summary>
      private const int AccumulatedTimeDepthType = 0;
      private const int IncrementalTimeDepthType = 1;
      /// <summary>
      /// Compared with ScenarioWizard.ScenarioOrganizationType to decide whether scenario labels
      /// lead with the return period or with the duration.
      /// </summary>
      private const int ReturnPeriodProfileGrouping = 0;
      private const int DurationProfileGrouping = 1;
      /// <summary>
      /// Values written to the ClimateAdjustmentType field of rainfall runoff alternatives. Every
      /// alternative gets the first one, and it is replaced by the second when a positive climate
      /// change percentage applies.
      /// </summary>
      private const int ConstantClimateAdjustmentType = 0;
      private const int ConstantClimateChangeType = 1;
      /// <summary>
      /// Solver codes compared with ScenarioWizard.Solver. Each code picks the output increment
      /// field and the solver label text, and the explicit solver alone also gets the routing
      /// settings. The chosen code is stored in the active sub-engine field of each calculation
      /// option.
      /// </summary>
      private const int ImplicitExplicitSolver = -719657520;
      private const int ExplicitSolver = 903456527;
      private const int GVFConvexSolver = 984385593;
      /// <summary>
      /// When the wizard's SolverCompatibility equals this value, the explicit solver's inlet
      /// transition depth and transition equation settings are written too.
      /// </summary>
      private const int CompatibleSolverCompatibility = 100;
      /// <summary>
      /// Written to TimeAnalysisType on every calculation option this class creates.
      /// </summary>
      private const int ExplicitTimeAnalysisType = 1;

      /// <summary>
      /// Lazy caches behind ClimateChangeFormatter and ClimateChangeHandler. Each is built on first
      /// use and kept for the builder's lifetime.
      /// </summary>
      private NumericFormatter m_climateChangeFormatter;
      private NumericConversionHandler  m_climateChnageHandler;

      /// <summary>
      /// Only stores its collaborators. No domain data is touched until BuildScenarios runs.
      /// </summary>
      public ScenarioBuilder(IDomainDataSet domainDataSet, ScenarioWizard scenarioWizard, HmiProductBeta product, NumericPresentationManager npm)
      {
         DomainDataSet = domainDataSet;
         ScenarioWizard = scenarioWizard;
         Product = product;
         NumericPresentationManager = npm;
      }

      /// <summary>
      /// Runs the full build and returns the StatusManager whose statistics count the storm events,
      /// alternatives, calculation options and scenarios created. The five AddTask calls must match
      /// the five Create steps, because each step starts with IncrementTask to move on to its own
      /// task. Exceptions from any step propagate, but only after the finally block has restored
      /// the time formatter and closed the indicator.
      /// </summary>
      public StatusManager BuildScenarios(object ownerWindow)
      {
         // Snapshot of the shared Time_Extended formatter, taken before any step runs. Label code
         // later sets DisplayUnit and DecimalDigits on handlers built from this formatter, so a
         // copy is needed to undo those changes.
         NumericFormatter idfDepthFormatterStash = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)];

         // The constructor call plus InitializeFrom produce a separate formatter that holds the
         // current settings, so later edits to the shared formatter do not reach this copy.
         NumericFormatter idfDepthFormatter = new NumericFormatter(idfDepthFormatterStash.NumericFormatterId, idfDepthFormatterStash.Name, idfDepthFormatterStash.FormatCode, idfDepthFormatterStash.DecimalDigits, idfDepthFormatterStash.DisplayUnit, idfDepthFormatterStash.DisplayUnit, true, idfDepthFormatterStash.Label);
         idfDepthFormatter.InitializeFrom(idfDepthFormatterStash);

         // Passing true lets the form close itself when the work ends; under a test run a null
         // indicator is used instead.
         IProgressIndicator progressIndicator = NewProgressIndicatorForm(true, ownerWindow);
         StatusManager statusManager = new StatusManager(TextManager.Current["ScenarioBuilderLabel"], TextManager.Current["ScenarioBuilderDescription"], progressIndicator);

         try
         {
            progressIndicator.AddTask(TextManager.Current["ScenarioBuilder_CreateStormEvents"]);
            progressIndicator.AddTask(TextManager.Current["ScenarioBuilder_CreateRainfallRunoffAlternatives"]);
            progressIndicator.AddTask(TextManager.Current["ScenarioBuilder_CreateNonRainfallRunoffAlternatives"]);
            progressIndicator.AddTask(TextManager.Current["ScenarioBuilder_CreateCalculationOptions"]);
            progressIndicator.AddTask(TextManager.Current["ScenarioBuilder_CreateScenarios"]);

            // Order matters. Rainfall runoff alternatives need the storm event GUIDs keyed by row
            // index, and the scenarios need the outputs of all three earlier steps.
            IDictionary<int, Guid> stormEventMap = CreateStormEvents(statusManager);

            HmIDCollection  rainfallRunoffAlternativeIDs = CreateRainfallRunoffAlternatives(statusManager, stormEventMap);
            IDictionary<int, IDictionary<string, int>> nonRainfallRunoffAlternativeIDs = CreateNonRainfallRunoffAlternatives(statusManager);

            HmIDCollection calculationOptionIDs = CreateCalculationOptions(statusManager);

            CreateScenarios(statusManager, rainfallRunoffAlternativeIDs, nonRainfallRunoffAlternativeIDs, calculationOptionIDs);
         }
         finally
         {
            // Copies the saved settings back onto the shared formatter even if a step threw or the
            // user aborted, so the rest of the program keeps the time display it had before the
            // build.
            NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)].InitializeFrom(idfDepthFormatter);
            progressIndicator.Done();
         }

         return statusManager;
      }

      /// <summary>
      /// Uses the new Storm Event Groups
      /// </summary>
      private IDictionary<int, Guid> CreateStormEvents(StatusManager statusManager)
      {
         // Builds one storm event for each row whose profile resolves and groups the events into
         // storm event group rows by label. The returned map has an entry for every row reached
         // before an abort, with Guid.Empty for rows whose profile is missing, so later steps can
         // look it up by row index. Example: two rows with the same return period and profile get
         // the same label, so both events go into one group row.
         IProgressIndicator progressIndicator = statusManager.ProgressIndicator;
         IDictionary<int, Guid> stormEventMap = DictionaryLibrary.NewDictionary<int, Guid>(ScenarioWizard.ScenarioCreator.Count);
         IDictionary<string, int> stormEventNameMap = DictionaryLibrary.NewDictionary<string, int>(ScenarioWizard.ScenarioCreator.Count);

         try
         {
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(ScenarioWizard.ScenarioCreator.Count);

            // The group type and the IDF columns are read once from the wizard's selected group
            // row. The columns supply the return period labels for Australian rainfall groups,
            // picked by ReturnPeriodIndex.
            ISupportElementManager stormEvenGroupManager = DomainDataSet.SupportElementManager(StormEventGroupElementTypeID);
            
            IEditField stormEventGroupLabel = stormEvenGroupManager.ModelingElementField("Label") as IEditField ;
            IField stormEventGroupTypeField = stormEvenGroupManager.SupportElementField("StormEventGroupType") ;;
            IDFStormEventTreeNodeType stormEventGroupType = (IDFStormEventTreeNodeType)stormEventGroupTypeField.GetValue(ScenarioWizard.StormEventGroupID);
            IIDFCollectionFieldListManager idfFieldListManager = new IDFCollectionFieldListManager(stormEventGroupType, "IDFCollection", DomainDataSet, NumericPresentationManager, ScenarioWizard.StormEventGroupID, null, null);
            idfFieldListManager.Load(ScenarioWizard.StormEventGroupID);
            FieldCollection columns = idfFieldListManager.Columns();
            for (int index = 0; index < ScenarioWizard.ScenarioCreator.Count; index++)
            {
               ScenarioCreatorElement element = (ScenarioCreatorElement)ScenarioWizard.ScenarioCreator.Elements()[index];

               // The placeholder goes in first, so the row keeps its key even when its profile
               // cannot be resolved.
               stormEventMap.Add(index, Guid.Empty);

               IEngineeringReference profile = GetProfile(element);
               if (profile != null)
               {
                  string profileLabel = profile.Label ;
                  // The return period is stored in years and shown with the StormReturnPeriod
                  // formatter's display unit.
                  NumericFormatter x2TimeFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormReturnPeriod)];
                  NumericConversionHandler returnPeriodConversionHandler = new NumericConversionHandler(Unit.Years, x2TimeFormatter);

                  // Fills FixedTimeCurveDuration for dimensionless-time profiles before any label
                  // or storm event uses it.
                  AssignFixedTimeCurveDuration(element);

                  string stormEventLabel = TextManager.Current["StormEventGroupLabel", returnPeriodConversionHandler.ViewStringFromStorageDouble(element.ReturnPeriod), x2TimeFormatter.DisplayUnit.Label, profileLabel];
                  
                  // For Australian rainfall groups the label uses the IDF column label at the
                  // row's ReturnPeriodIndex instead of a formatted return period.
                  if (stormEventGroupType == IDFStormEventTreeNodeType.AustralianRainfall)
                  {
                     stormEventLabel = TextManager.Current["StormEventGroupLabel_Aussie", ((ILabeled)columns[element.ReturnPeriodIndex]).Label , profileLabel];
                  }

                  // There is one group row per distinct label. The first row with a label adds and
                  // names a new group, and later rows with the same label reuse that group's row
                  // ID.
                  if (!stormEventNameMap.ContainsKey(stormEventLabel))
                  {
                     stormEventNameMap.Add(stormEventLabel, stormEvenGroupManager.Add());
                     stormEventGroupLabel.SetValue(stormEventNameMap[stormEventLabel], stormEventLabel);
                  }

                  int stormEventRow = stormEventNameMap[stormEventLabel];

                  // Replaces the placeholder with the identifier of the storm event just added to
                  // the group's collection.
                  stormEventMap[index] = CreateStormEvent(stormEventRow, element, profile);

                  progressIndicator.IncrementStep();
                  statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberStormEvents"], 1);

                  // Abort is checked only after a row whose profile resolved; rows after the break
                  // get no entry in the map.
                  if (progressIndicator.IsAborted)
                  {
                     break;
                  }
               }
            }
         }
         finally
         {
            // EndTask runs even when a row throws, so the indicator's task state stays consistent
            // for the next step.
            progressIndicator.EndTask();
         }

         return stormEventMap;
      }

      /// <summary>
      /// Appends one storm event to the storm event collection of the given group row and returns
      /// the fresh GUID written as its identifier. Rainfall runoff alternatives later store that
      /// GUID as their system storm event. Working units are set on each field before its value is
      /// written, so the numbers are read as years, inches and minutes.
      /// </summary>
      private Guid CreateStormEvent(int stormEventGroupID, ScenarioCreatorElement element, IEngineeringReference profile)
      {
         Guid stormevenGUID = Guid.NewGuid();
         
         ISupportElementManager stormEventGroupManager = DomainDataSet.SupportElementManager(StormEventGroupElementTypeID);

         IEditField stormEventGroupTypeField = stormEventGroupManager.SupportElementField("StormEventGroupType") as IEditField;
         // The group row's type is set from the wizard each time an event is added, so all events
         // in a group share that type.
         stormEventGroupTypeField.SetValue(stormEventGroupID, ScenarioWizard.StormEventGroupType);

         IEditField collectionField = stormEventGroupManager.SupportElementField("StormEventsCollection") as IEditField;
         // The collection is read as a list manager, changed in place, and written back to the
         // group row at the end of this method.
         ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)collectionField.GetValue(stormEventGroupID) ;

         IEditField stormIdentifierField = collectionFieldListManager.Field("StormEventsCollection_StormIdentifier") as IEditField;
         IEditField returnEventField = collectionFieldListManager.Field("StormEventsCollection_ReturnEvent") as IEditField;
         ((IUnitizedField)returnEventField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
         IEditField stormEventsCollection_LabelField = collectionFieldListManager.Field("StormEventsCollection_Label") as IEditField;
         IEditField stormEvent_StartTimeField = collectionFieldListManager.Field("StormEvent_StartTime") as IEditField;
         IEditField stormEvent_IncrementField = collectionFieldListManager.Field("StormEvent_Increment") as IEditField;
         IEditField stormEvent_EndTimeField = collectionFieldListManager.Field("StormEvent_EndTime") as IEditField;
         IEditField stormEventDepthTypeField = collectionFieldListManager.Field("StormEventDepthType") as IEditField;

         IEditField stormEvent_WasConstructedField = collectionFieldListManager.Field("StormEvent_WasConstructed") as IEditField;
         IEditField stormEvent_StormEventDepthField = collectionFieldListManager.Field("StormEvent_StormEventDepth") as IEditField;
         IEditField stormEvent_StormEventDurationField = collectionFieldListManager.Field("StormEvent_StormEventDuration") as IEditField;

         IEditField stormEvent_DimensionlessCurveLibraryGUIDField = collectionFieldListManager.Field("StormEvent_DimensionlessCurveLibraryGUID") as IEditField;
         
         IEditField stormEvent_DimensionlessCurveGUIDField = collectionFieldListManager.Field("StormEvent_DimensionlessCurveGUID") as IEditField;

         ((IUnitizedField)stormEvent_StormEventDepthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
         ((IUnitizedField)stormEvent_StormEventDurationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

         // Adds the new event row; every later SetValue on the collection fields targets this row
         // ID.
         int stormEvent = collectionFieldListManager.Add();
         stormEvent_WasConstructedField.SetValue(stormEvent, true);
         // Both the library GUID and the curve GUID are stored, so the event keeps a link to the
         // exact dimensionless profile it was built from.
         stormEvent_DimensionlessCurveLibraryGUIDField.SetValue(stormEvent, profile.EngineeringLibrary.Guid.ToString());
         stormEvent_DimensionlessCurveGUIDField.SetValue(stormEvent, profile.Guid.ToString());
         returnEventField.SetValue(stormEvent, element.ReturnPeriod);
         // The row is always marked as incremental. Whether the depth values are actually
         // converted to incremental is decided by the wizard's depth type in
         // AssignStormEventDepths.
         stormEventDepthTypeField.SetValue(stormEvent, IncrementalTimeDepthType);

         stormIdentifierField.SetValue(stormEvent, stormevenGUID.ToString());

         // Total depth in inches, scaled by the climate change percentage when AddClimateChange is
         // set. Example: Depth 2.0 and ClimateChange 15 store 2.0 × 1.15 = 2.3, while a
         // ClimateChange of 0 leaves the depth unchanged.
         if (!element.AddClimateChange)
         {
            stormEvent_StormEventDepthField.SetValue(stormEvent, element.Depth);
         }
         else
         {
            stormEvent_StormEventDepthField.SetValue(stormEvent, element.Depth * (1 + (element.ClimateChange / 100.0)));
         }
         stormEvent_StormEventDurationField.SetValue(stormEvent, element.Duration);

         ((IUnitizedField)stormEvent_StartTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
         ((IUnitizedField)stormEvent_IncrementField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
         ((IUnitizedField)stormEvent_EndTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

         // Built on the shared Time_Extended formatter; SetTimeExtendedFormattedBasedOnDuration
         // changes its unit and digits for each label.
         NumericConversionHandler timeExtended = new NumericConversionHandler(Unit.Minutes, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)]);

         NumericFormatter depthFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CumulativeRainfall)];
         // A private copy of the CumulativeRainfall formatter, raised to at least three decimal
         // digits and used for labels only. Example: DecimalDigits 2 becomes 3, and 4 stays 4,
         // while the shared formatter keeps its own setting.
         NumericFormatter depthFormatterAdditionalDigits = new NumericFormatter(depthFormatter.NumericFormatterId, depthFormatter.Name, depthFormatter.DisplayUnit, depthFormatter.FormatCode, depthFormatter.DecimalDigits);
         depthFormatterAdditionalDigits.InitializeFrom(depthFormatter);
         if (depthFormatterAdditionalDigits.DecimalDigits < 3)
            depthFormatterAdditionalDigits.DecimalDigits = 3;
         NumericConversionHandler depth = new NumericConversionHandler(Unit.Inches, depthFormatterAdditionalDigits);

         // The suffix stays empty unless a positive climate change applies, so a 0 percent entry
         // gives the same label as no climate change at all.
         string climateChangeSuffix = string.Empty;
         if (element.AddClimateChange && element.ClimateChange > 0.0)
         {
            climateChangeSuffix = TextManager.Current["ClimateChangeSuffix", ClimateChangeHandler.ViewStringFromStorageDouble(element.ClimateChange), ClimateChangeFormatter.DisplayUnit.Label]; ;
         }

         // The profile's TimeDataType decides both the label form here and how
         // SetStormEventTimeValues derives the start, increment and end times.
         IField timeDataTypeField = profile.EngineeringReferenceField("TimeDataType");
         DimensionlessRainfallCurveType curveTimeType = (DimensionlessRainfallCurveType)timeDataTypeField.GetValue(profile.Id);
         SetTimeExtendedFormattedBasedOnDuration(element.Duration, timeExtended);
         // Dimensionless-time curves are labelled by the row's Duration. Other curves are labelled
         // by depth and FixedTimeCurveDuration, and the time handler is re-formatted for that
         // duration first.
         if (curveTimeType == DimensionlessRainfallCurveType.DimensionlessTime)
         {

            stormEventsCollection_LabelField.SetValue(stormEvent, TextManager.Current["ScenarioCreator_StormEventLabel_Dimensionless", timeExtended.ViewStringFromStorageDouble(element.Duration), timeExtended.Formatter.DisplayUnit.Label, climateChangeSuffix]);
         }
         else
         {
            SetTimeExtendedFormattedBasedOnDuration(element.FixedTimeCurveDuration, timeExtended);
            stormEventsCollection_LabelField.SetValue(stormEvent, TextManager.Current["ScenarioCreator_StormEventLabel_FixedDimensionless", depth.ViewStringFromStorageDouble(element.Depth), depth.Formatter.DisplayUnit.Label, timeExtended.ViewStringFromStorageDouble(element.FixedTimeCurveDuration), timeExtended.Formatter.DisplayUnit.ShortLabel, climateChangeSuffix]);
         }

         // Incremental intensity groups store their values in the intensities collection; all
         // other group types use the depths collection.
         IEditField stormEvent_DepthField = collectionFieldListManager.Field("StormEventDepths") as IEditField ;
         if (ScenarioWizard.StormEventGroupType == IncrementalIntensityStormEventGroupType)
            stormEvent_DepthField = collectionFieldListManager.Field("StormEventIntensities") as IEditField ;

         ICollectionFieldListManager depthCollectionFieldListManager = (ICollectionFieldListManager)stormEvent_DepthField.GetValue(stormEvent);

         IEditField stormEvent_DepthCollectionField = null;
         // Only the incremental depth group type writes the depth column in inches. Every other
         // type writes the intensity column in inches per hour.
         if (ScenarioWizard.StormEventGroupType == IncrementalDepthStormEventGroupType)
         {
            stormEvent_DepthCollectionField = depthCollectionFieldListManager.Field("StormEventDepths_StormEventDepth") as IEditField ;
            ((IUnitizedField)stormEvent_DepthCollectionField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
         }
         else
         {
            stormEvent_DepthCollectionField = depthCollectionFieldListManager.Field("StormEventIntensities_StormEventIntensity") as IEditField ;
            ((IUnitizedField)stormEvent_DepthCollectionField).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
         }

         // Times go in first, because AssignStormEventDepths reads start and end back from the row
         // and uses the row's increment to build the time axis.
         SetStormEventTimeValues(element, profile, stormEvent_StartTimeField, stormEvent_IncrementField, stormEvent_EndTimeField, stormEvent, curveTimeType);

         AssignStormEventDepths(element, profile, stormEvent_IncrementField, (double)stormEvent_StartTimeField.GetValue(stormEvent), (double)stormEvent_EndTimeField.GetValue(stormEvent), stormEvent, stormEvent_DepthField, depthCollectionFieldListManager, stormEvent_DepthCollectionField);

         // Writing the changed list manager back to the group row is what stores the new event.
         collectionField.SetValue(stormEventGroupID, collectionFieldListManager);

         return stormevenGUID;
      }

      /// <summary>
      /// Fills the storm event's depth or intensity curve from the profile's dimensionless depths.
      /// Each value is scaled by the row's depth and climate change and can be re-stepped to the
      /// wizard's minimum time interval. It is then translated to intensity or incremental depth as
      /// the group and depth types require, and appended as one subrow per value.
      /// </summary>
      private void AssignStormEventDepths(ScenarioCreatorElement element, IEngineeringReference profile, IEditField incrementTimeField, double startTimeMinutes, double endTimeMinutes, int rowID, IEditField curveField, ICollectionFieldListManager curve, IEditField depthField)
      {
         IField depthField1 = profile.EngineeringReferenceField("DimensionlessDepthsList");

         ICollectionFieldListManager dimenstionlessDepths = (ICollectionFieldListManager)depthField1.GetValue(profile.Id);

         IUnitizedField dimenstionlessDepth = dimenstionlessDepths.Field("DimensionlessDepth") as IUnitizedField;
         // Dimensionless depths are read with no unit, so they stay plain fractions.
         dimenstionlessDepth.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;

         // Both arrays are sized to the number of profile points, holding one time and one depth
         // per point.
         double[] timeArray = new double[dimenstionlessDepths.Count];
         double[] depthArray = new double[dimenstionlessDepths.Count];

         for (int index = 0; index < dimenstionlessDepths.Count; index++)
         {
            double dimensionlessDepthValue = dimenstionlessDepth.GetDoubleValue(index);
            // Example: Depth 3.0 in and a dimensionless value of 0.5 give 1.5 in, and with
            // ClimateChange 20 this becomes 1.5 × 1.2 = 1.8 in. A zero or negative climate change
            // skips the factor.
            double newDepth = element.Depth * dimensionlessDepthValue;
            if (element.AddClimateChange && element.ClimateChange > 0.0)
            {
               newDepth *= 1 + (element.ClimateChange / 100.0);
            }
            // Times run from the start at the row's current increment. Example: start 0 and
            // increment 6 give 0, 6, 12 and so on, in minutes.
            timeArray[index] = startTimeMinutes + (index * (double)incrementTimeField.GetValue(rowID));
            depthArray[index] = newDepth;
         }

         if (ScenarioWizard.SpecifyMinimumTimeInterval)
         {
            // MinimumTimeInterval is in seconds and the increment is in minutes. Example: 300 s
            // becomes 5 minutes, and with a 2 minute increment 5 > 2, so the curve is re-stepped
            // and the increment is raised to 5. An increment already at or above the minimum is
            // left alone.
            double convertedMinimumTimeInterval = Unit.Minutes.ConvertFrom(ScenarioWizard.MinimumTimeInterval, Unit.Seconds);
            if (convertedMinimumTimeInterval > (double)incrementTimeField.GetValue(rowID))
            {
               double[] newTimeArray;
               double[] newDepthArray;

               // The row holds a start, an end and an increment rather than a time column, so only
               // the returned depths are kept.
               TimeSeriesLibrary.ChangeTimeStep((double)incrementTimeField.GetValue(rowID), convertedMinimumTimeInterval, startTimeMinutes, endTimeMinutes, timeArray, depthArray, out newTimeArray, out newDepthArray);
               depthArray = newDepthArray;

               // The row's increment is updated before the intensity conversion below, so that
               // conversion uses the new step.
               incrementTimeField.SetValue(rowID, convertedMinimumTimeInterval);
            }
         }

         // Intensity groups convert the cumulative values to intensities using the current
         // increment. Otherwise accumulated input is converted to incremental depths, and
         // incremental input is stored as it is.
         if (ScenarioWizard.StormEventGroupType == IncrementalIntensityStormEventGroupType)
         {
            depthArray = TimeSeriesLibrary.TranslateCumulativeToIntensity((double)incrementTimeField.GetValue(rowID), depthArray);
         }
         else if (ScenarioWizard.StormEventDepthType == AccumulatedTimeDepthType)
         {
            depthArray = TimeSeriesLibrary.TranslateCumulativeToIncremental(depthArray);
         }

         // Adds one subrow per value, in time order. After re-stepping, the count can differ from
         // the profile's number of points.
         for (int index = 0; index < depthArray.Length; index++)
         {
            int curveSubrow = curve.Add();
            depthField.SetValue(curveSubrow, depthArray[index]);
         }
         
         // Writes the filled curve back onto the storm event row.
         curveField.SetValue(rowID, curve);
      }

      /// <summary>
      /// Sets the event's start, increment and end times in minutes from the profile.
      /// Dimensionless-time profiles hold fractions of the storm, so each is multiplied by the
      /// row's Duration. Example: StartDimTime 0, DimIncrement 0.1, StopDimTime 1 and Duration 60
      /// give 0, 6 and 60 minutes. Other profiles already hold times and are copied across.
      /// </summary>
      private void SetStormEventTimeValues(ScenarioCreatorElement element, IEngineeringReference profile, IEditField startTimeField, IEditField incrementTimeField, IEditField endTimeField, int rowID, DimensionlessRainfallCurveType timeType)
      {
         if (timeType == DimensionlessRainfallCurveType.DimensionlessTime)
         {
            IUnitizedField startTimeProfile = profile.EngineeringReferenceField("StartDimTime") as IUnitizedField;
            startTimeProfile.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;

            IUnitizedField incrementTimeProfile = profile.EngineeringReferenceField("DimIncrement") as IUnitizedField;
            incrementTimeProfile.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;

            IUnitizedField endTimeProfile = profile.EngineeringReferenceField("StopDimTime") as IUnitizedField;
            endTimeProfile.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;

            startTimeField.SetValue(rowID, startTimeProfile.GetDoubleValue(profile.Id) * element.Duration);
            incrementTimeField.SetValue(rowID, incrementTimeProfile.GetDoubleValue(profile.Id) * element.Duration);
            endTimeField.SetValue(rowID, endTimeProfile.GetDoubleValue(profile.Id) * element.Duration);
         }
         else
         {
            IUnitizedField startTimeProfile = profile.EngineeringReferenceField("StartTime") as IUnitizedField;
            IUnitizedField incrementTimeProfile = profile.EngineeringReferenceField("IncrementTime") as IUnitizedField;
            IUnitizedField endTimeProfile = profile.EngineeringReferenceField("StopTime") as IUnitizedField;

            // The profile is read in the target fields' working units, which CreateStormEvent set
            // to minutes, so the values are copied without any conversion in this method.
            startTimeProfile.WorkingUnitIndex = ((IUnitizedField)startTimeField).WorkingUnitIndex;
            incrementTimeProfile.WorkingUnitIndex = ((IUnitizedField)incrementTimeField).WorkingUnitIndex;
            endTimeProfile.WorkingUnitIndex = ((IUnitizedField)endTimeField).WorkingUnitIndex;

            startTimeField.SetValue(rowID, startTimeProfile.GetDoubleValue(profile.Id));
            incrementTimeField.SetValue(rowID, incrementTimeProfile.GetDoubleValue(profile.Id));
            endTimeField.SetValue(rowID, endTimeProfile.GetDoubleValue(profile.Id));
         }
      }

      /// <summary>
      /// Picks a display unit and precision for a duration in minutes by changing the handler's
      /// formatter in place. Example: 45 shows in minutes with 2 digits, 90 in hours with 3 digits,
      /// 1440 (exactly 24 h) still in hours, and 2000 in days with 1 digit. The formatter may be
      /// shared, so callers run this right before formatting each value.
      /// </summary>
      private void SetTimeExtendedFormattedBasedOnDuration(double durationInMinutes, NumericConversionHandler handler)
      {
         if (durationInMinutes < 60)
         {
            handler.Formatter.DisplayUnit = Unit.Minutes;
            handler.Formatter.DecimalDigits = 2;
         }
         else if (durationInMinutes >= 60 && durationInMinutes <= Unit.Minutes.ConvertFrom(24, Unit.Hours))
         {
            handler.Formatter.DisplayUnit = Unit.Hours;
            handler.Formatter.DecimalDigits = 3;
         }
         else
         {
            handler.Formatter.DisplayUnit = Unit.Days;
            handler.Formatter.DecimalDigits = 1;
         }
      }

      /// <summary>
      /// Resolves a row's profile from its library and profile GUID strings; new Guid throws a
      /// FormatException for a string that is not a GUID. Returns null when either the library or
      /// the profile cannot be found.
      /// </summary>
      private IEngineeringReference GetProfile(ScenarioCreatorElement element)
      {
         Guid library = new Guid(element.ProfileLibrary);
         Guid profile = new Guid(element.Profile);

         IEngineeringReference profileObject = GetProfile(library, profile);

         return profileObject;
      }

      private IEngineeringReference GetProfile(Guid libraryGuid, Guid profile)
      {
         // Returns null when the library is not registered for the product, comes back null, or
         // does not contain the profile.
         if (EngineeringLibraryService.Exists(libraryGuid, Product))
         {
            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(libraryGuid, Product);
            if (library != null && library.Exists(profile))
            {
               return library.GetEngineeringObject(profile);
            }
         }

         return null;
      }

      /// <summary>
      /// Creates the rainfall runoff alternatives: one per resolvable row, or with climate change
      /// on, one per row and climate change entry. The returned IDs are in creation order. In
      /// climate change runs each base row also records its IDs in ClimateChangeAlternativeIDs,
      /// which CreateScenarios reads back by climate change index.
      /// </summary>
      private HmIDCollection CreateRainfallRunoffAlternatives(StatusManager statusManager, IDictionary<int, Guid> stormEventMap)
      {
         IProgressIndicator progressIndicator = statusManager.ProgressIndicator;
         HmIDCollection alternativeIDs = new HmIDCollection(ScenarioWizard.ScenarioCreator.Count);

         try
         {
            progressIndicator.IncrementTask();
            // Progress steps scale with the number of climate change entries. Example: 4 rows and
            // 3 entries give 12 steps.
            int factor = 1;
            if (ScenarioWizard.ConsiderClimateChange)
               factor = ScenarioWizard.ClimateChangeManager.Count;
            progressIndicator.BeginTask(ScenarioWizard.ScenarioCreator.Count * factor);

            // Keyed by return period. The first alternative for a return period becomes the
            // parent, and later ones with the same value become its children.
            IDictionary<double, int> returnPeriodParentIDMap = DictionaryLibrary.NewDictionary<double, int>(ScenarioWizard.ScenarioCreator.Count);

            IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager("RainfallRunoff");
            IEditField labelField = alternativeManager.ModelingElementField("Label") as IEditField;
            // System record field that holds the storm event GUID string each alternative points
            // to.
            IEditField globalStormEventField = DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff") as IEditField;
            IField stormEventGroupField =   DomainDataSet.FieldManager.SupportElementField("StormEventGroupType", StormEventGroupElementTypeID) ;
            IDFStormEventTreeNodeType stormEventGroupType = (IDFStormEventTreeNodeType)stormEventGroupField.GetValue(ScenarioWizard.StormEventGroupID);
            IIDFCollectionFieldListManager idfFieldListManager = new IDFCollectionFieldListManager(stormEventGroupType, "IDFCollection", DomainDataSet, NumericPresentationManager, ScenarioWizard.StormEventGroupID, null, null);
            idfFieldListManager.Load(ScenarioWizard.StormEventGroupID);
            FieldCollection columns = idfFieldListManager.Columns();
            for (int index = 0; index < ScenarioWizard.ScenarioCreator.Count; index++)
            {
               ScenarioCreatorElement element = ScenarioWizard.ScenarioCreator.Elements()[index] as ScenarioCreatorElement;
               IEngineeringReference profile = GetProfile(element);
               if (profile != null)
               {
                  if (!ScenarioWizard.ConsiderClimateChange)
                  {
                     AddRainfallRunoffAlternative(stormEventMap, alternativeIDs, returnPeriodParentIDMap, alternativeManager, labelField, globalStormEventField, stormEventGroupType, columns, index, element, profile);

                     progressIndicator.IncrementStep();
                     statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberRainfallAlternatives"], 1);
                  }
                  else
                  {
                     for (int climateChangeIndex = 0; climateChangeIndex < ScenarioWizard.ClimateChangeManager.Count; climateChangeIndex++)
                     {
                        // Each climate change entry works on a clone, so the base row's depth and
                        // flags stay unchanged for the other entries and for later steps. The
                        // resulting IDs are still collected on the base row.
                        ScenarioCreatorElement newElement = (ScenarioCreatorElement)element.Clone();
                        newElement.AddClimateChange = true;
                        newElement.ClimateChange = ((ClimateChangeElement)ScenarioWizard.ClimateChangeManager.Elements()[climateChangeIndex]).ClimateChange;
                        int alternativeID = AddRainfallRunoffAlternative(stormEventMap, alternativeIDs, returnPeriodParentIDMap, alternativeManager, labelField, globalStormEventField, stormEventGroupType, columns, index, newElement, profile);
                        element.ClimateChangeAlternativeIDs.Add(alternativeID);

                        progressIndicator.IncrementStep();
                        statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberRainfallAlternatives"], 1);
                     }
                  }

                  // Abort is checked once per resolvable row, after all of its climate change
                  // entries are done.
                  if (progressIndicator.IsAborted)
                  {
                     break;
                  }
               }
            }
         }
         finally
         {
            progressIndicator.EndTask();
         }

         return alternativeIDs;
      }

      /// <summary>
      /// Adds one rainfall runoff alternative for a row and labels it with the return period (or
      /// IDF column), the duration and the climate change. It points the alternative at the row's
      /// storm event and sets its climate adjustment. Returns the new alternative's ID and also
      /// appends it to alternativeIDs.
      /// </summary>
      private int AddRainfallRunoffAlternative(IDictionary<int, Guid> stormEventMap, HmIDCollection alternativeIDs, IDictionary<double, int> returnPeriodParentIDMap, IAlternativeManager alternativeManager, IEditField labelField, IEditField globalStormEventField, IDFStormEventTreeNodeType stormEventGroupType, FieldCollection columns, int stormEventIndex, ScenarioCreatorElement element, IEngineeringReference profile)
      {
         AssignFixedTimeCurveDuration(element);

         string profileLabel = profile.Label ;

         NumericFormatter x2TimeFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormReturnPeriod)];
         NumericConversionHandler returnPeriodConversionHandler = new NumericConversionHandler(Unit.Years, x2TimeFormatter);

         string alternativeLabel = TextManager.Current["StormEventGroupLabel", returnPeriodConversionHandler.ViewStringFromStorageDouble(element.ReturnPeriod), x2TimeFormatter.DisplayUnit.Label, profileLabel];
         if (stormEventGroupType == IDFStormEventTreeNodeType.AustralianRainfall)
         {
            alternativeLabel = TextManager.Current["StormEventGroupLabel_Aussie", ((ILabeled)columns[element.ReturnPeriodIndex]).Label, profileLabel];
         }

         NumericFormatter timeFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)];
         NumericConversionHandler durationConversionFormatter = new NumericConversionHandler(Unit.Minutes, timeFormatter);

         SetTimeExtendedFormattedBasedOnDuration(element.Duration, durationConversionFormatter);
         // A set, positive FixedTimeCurveDuration replaces Duration, both in choosing the display
         // unit and in the label. For a dimensionless-time profile, AssignFixedTimeCurveDuration
         // has already filled it from the profile's stop time.
         if (!double.IsNaN(element.FixedTimeCurveDuration) && element.FixedTimeCurveDuration > 0)
         {
            SetTimeExtendedFormattedBasedOnDuration(element.FixedTimeCurveDuration, durationConversionFormatter);
         }
         string durationLabel = durationConversionFormatter.ViewStringFromStorageDouble(element.Duration) + " " + timeFormatter.DisplayUnit.ShortLabel;
         if (!double.IsNaN(element.FixedTimeCurveDuration) && element.FixedTimeCurveDuration > 0)
         {
            durationLabel = durationConversionFormatter.ViewStringFromStorageDouble(element.FixedTimeCurveDuration) + " " + timeFormatter.DisplayUnit.ShortLabel;
         }

         alternativeLabel += " - " + durationLabel;

         string climateChangeLabelSuffix = string.Empty;
         if (element.AddClimateChange && element.ClimateChange > 0)
         {
            climateChangeLabelSuffix = TextManager.Current["ClimateChangeSuffix", ClimateChangeHandler.ViewStringFromStorageDouble(element.ClimateChange), ClimateChangeFormatter.DisplayUnit.Label];
         }
         alternativeLabel += climateChangeLabelSuffix;

         IEditField climateAdjustmentTypeField = DomainDataSet.FieldManager.SystemRecordField("ClimateAdjustmentType", "RainfallRunoff") as IEditField;
         // The adjustment is written as a percent value, in the same terms as the wizard's
         // ClimateChange numbers.
         IEditField climateAdjustmentField = DomainDataSet.FieldManager.SystemRecordField("ConstantClimateType_ClimateAdjustment", "RainfallRunoff") as IEditField;
         ((IUnitizedField)climateAdjustmentField).WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

         // The first time a return period is seen, the new alternative becomes the root for it.
         // Return periods are compared as exact doubles, so 10 and 10.0000001 make separate roots.
         if (!returnPeriodParentIDMap.ContainsKey(element.ReturnPeriod))
         {
            returnPeriodParentIDMap.Add(element.ReturnPeriod, alternativeManager.Add());
            labelField.SetValue(returnPeriodParentIDMap[element.ReturnPeriod], alternativeLabel);

            // stormEventMap is keyed by row index, so the alternative points at the storm event
            // made for the same row.
            globalStormEventField.SetValue(returnPeriodParentIDMap[element.ReturnPeriod], stormEventMap[stormEventIndex].ToString());

            // The constant adjustment type is written first and is replaced by the climate change
            // type only when a positive percentage applies.
            climateAdjustmentTypeField.SetValue(returnPeriodParentIDMap[element.ReturnPeriod], ConstantClimateAdjustmentType);
            if (element.AddClimateChange && element.ClimateChange > 0.0)
            {
               climateAdjustmentTypeField.SetValue(returnPeriodParentIDMap[element.ReturnPeriod], ConstantClimateChangeType);
               climateAdjustmentField.SetValue(returnPeriodParentIDMap[element.ReturnPeriod], element.ClimateChange);
            }

            alternativeIDs.Add(returnPeriodParentIDMap[element.ReturnPeriod]);

            return returnPeriodParentIDMap[element.ReturnPeriod];
         }

         // Later rows with the same return period become children of that root.
         int alternativeID = alternativeManager.Add();
         labelField.SetValue(alternativeID, alternativeLabel);

         globalStormEventField.SetValue(alternativeID, stormEventMap[stormEventIndex].ToString());

         IModelingElement alternative = alternativeManager.Element(alternativeID);
         (alternative as IAlternative).ParentID = returnPeriodParentIDMap[element.ReturnPeriod];

         climateAdjustmentTypeField.SetValue(alternativeID, ConstantClimateAdjustmentType);
         if (element.AddClimateChange && element.ClimateChange > 0.0)
         {
            climateAdjustmentTypeField.SetValue(alternativeID, ConstantClimateChangeType);
            climateAdjustmentField.SetValue(alternativeID, element.ClimateChange);
         }

         alternativeIDs.Add(alternativeID);

         return alternativeID;
      }

      /// <summary>
      /// Builds the non rainfall runoff alternatives for each alternative type chosen in the
      /// wizard. It returns, per type ID, a map from profile GUID string to alternative ID, which
      /// AddScenario uses to pick each scenario's alternative for its profile. Two passes fill each
      /// map: the profiles listed in StormEventProfileManager first, then the manually added
      /// ScenarioCreator rows.
      /// </summary>
      private IDictionary<int, IDictionary<string, int>> CreateNonRainfallRunoffAlternatives(StatusManager statusManager)
      {
         IProgressIndicator progressIndicator = statusManager.ProgressIndicator;
         IDictionary<int, IDictionary<string, int>> nonRainfallRunoffAlternativeIDs = DictionaryLibrary.NewDictionary<int, IDictionary<string, int>>(ScenarioWizard.AlternativeTypes.Count);

         try
         {
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(ScenarioWizard.AlternativeTypes.Count);

            for (int alternativeTypeIndex = 0; alternativeTypeIndex < ScenarioWizard.AlternativeTypes.Count; alternativeTypeIndex++)
            {
               AlternativeTypeElement alternativeTypeElement = (AlternativeTypeElement)ScenarioWizard.AlternativeTypes.Elements()[alternativeTypeIndex];

               // Each type ID gets a fresh map, so the hierarchy and reuse rules below apply per
               // type.
               nonRainfallRunoffAlternativeIDs.Add(alternativeTypeElement.AlternativeTypeID, new Dictionary<string, int>());
               IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager(alternativeTypeElement.AlternativeTypeID);
               IEditField labelField = alternativeManager.ModelingElementField("Label") as IEditField;

               // Parent for this type's hierarchy. The very first reference of the first profile
               // entry sets it, and the rest use it as their ParentID.
               int parentID = 0;
               for (int profileIndex = 0; profileIndex < ScenarioWizard.StormEventProfileManager.Count; profileIndex++)
               {
                  StormEventProfileElement profileElement = ScenarioWizard.StormEventProfileManager.Elements()[profileIndex] as StormEventProfileElement;
                  // When the GUIDs do not resolve, ProfileID is looked up in the library. If that
                  // is not a profile either, it is treated as a folder and all dimensionless-time
                  // profiles under it are collected.
                  IEngineeringReference profile = GetProfile(new Guid(profileElement.ProfileLibrary), new Guid(profileElement.Profile));
                  ModelingElementCollection engineeringReferences = new ModelingElementCollection();
                  if (profile == null)
                  {
                     IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(new Guid(profileElement.ProfileLibrary), Product);

                     profile = library.Element(profileElement.ProfileID) as IEngineeringReference;
                     if (profile == null)
                     {
                        engineeringReferences.AddRange(GetReferences(library, profileElement.ProfileID));
                     }
                  }

                  // A single resolved profile is used only when the folder search found nothing.
                  if (engineeringReferences.Count == 0 && profile != null)
                  {
                     engineeringReferences.Add(profile);
                  }

                  for (int profileIndex2 = 0; profileIndex2 < engineeringReferences.Count; profileIndex2++)
                  {
                     profile = (IEngineeringReference)engineeringReferences[profileIndex2];
                     Guid guid = profile.Guid;

                     // With CreateHierarchy, new alternatives are added and given the profile
                     // label: the first becomes the parent and the others its children, each GUID
                     // once. Without it, every GUID maps to the type's first existing alternative.
                     if (alternativeTypeElement.CreateHierarchy)
                     {
                        if (profileIndex == 0 && profileIndex2 == 0)
                        {
                           int elementID = alternativeManager.Add();
                           labelField.SetValue(elementID, profile.Label);
                           nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].Add(guid.ToString(), elementID);
                           parentID = elementID;
                        }
                        else if (!nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].ContainsKey(guid.ToString()))
                        {
                           int newElement = alternativeManager.Add();
                           labelField.SetValue(newElement, profile.Label);
                           (alternativeManager.Element(newElement) as IAlternative).ParentID = parentID;
                           nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].Add(guid.ToString(), newElement);
                        }

                        statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberOtherAlternatives"], 1);
                     }
                     else if (!nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].ContainsKey(guid.ToString()))
                     {
                        // Takes the first ID the manager lists, so this branch relies on at least
                        // one alternative of this type already existing.
                        int elementID = alternativeManager.ElementIDs()[0];
                        nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].Add(guid.ToString(), elementID);
                     }
                  }
               }

               // Second pass, over the manually added rows. The counter records how often a
               // profile GUID has been seen among these rows, starting at 0 on the first sighting.
               IDictionary<Guid, int> profileAlternativeCounterMap = DictionaryLibrary.NewDictionary<Guid, int>(ScenarioWizard.ScenarioCreator.Count);
               IDictionary<Guid, IDictionary<int, int>> profileAlternativeMap = DictionaryLibrary.NewDictionary<Guid, IDictionary<int, int>>(ScenarioWizard.ScenarioCreator.Count);
               for (int profileIndex = 0; profileIndex < ScenarioWizard.ScenarioCreator.Count; profileIndex++)
               {
                  ScenarioCreatorElement element = ScenarioWizard.ScenarioCreator.Elements()[profileIndex] as ScenarioCreatorElement;
                  if (element.ManuallyAdded)
                  {
                     Guid library = new Guid(element.ProfileLibrary);
                     Guid profile = new Guid(element.Profile);

                     IEngineeringReference profileObject = GetProfile(library, profile);
                     if (profileObject != null)
                     {

                        if (!profileAlternativeCounterMap.ContainsKey(profile))
                        {
                           profileAlternativeCounterMap.Add(profile, 0);
                        }
                        else
                        {
                           profileAlternativeCounterMap[profile] = profileAlternativeCounterMap[profile] + 1;
                        }

                        if (alternativeTypeElement.CreateHierarchy)
                        {
                           // Both passes build keys with Guid.ToString(), so a profile already
                           // reached in the first pass is not added again here.
                           if (profileAlternativeCounterMap[profile] == 0 && !nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].ContainsKey(profile.ToString()))
                           {
                              int elementID = alternativeManager.Add();

                              labelField.SetValue(elementID, profileObject.Label);
                              nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].Add(profile.ToString(), elementID);

                              if (!profileAlternativeMap.ContainsKey(profile))
                              {
                                 profileAlternativeMap.Add(profile, new Dictionary<int, int>());
                              }

                              // Remembers the alternative made for this profile and type.
                              profileAlternativeMap[profile][alternativeTypeElement.AlternativeTypeID] = elementID;
                           }
                           else if (!nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].ContainsKey(profile.ToString()))
                           {
                              int elementID = alternativeManager.Add();

                              labelField.SetValue(elementID, profileObject.Label);
                              (alternativeManager.Element(elementID) as IAlternative).ParentID = profileAlternativeMap[profile][alternativeTypeElement.AlternativeTypeID];
                           }

                           statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberOtherAlternatives"], 1);
                        }
                        else if (!nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].ContainsKey(profile.ToString()))
                        {
                           int elementID = alternativeManager.ElementIDs()[0];

                           nonRainfallRunoffAlternativeIDs[alternativeTypeElement.AlternativeTypeID].Add(profile.ToString(), elementID );
                        }
                     }
                  }
               }
               // One progress step per alternative type, with abort checked after each.
               progressIndicator.IncrementStep();

               if (progressIndicator.IsAborted)
               {
                  break;
               }
            }
         }
         finally
         {
            progressIndicator.EndTask();
         }


         return nonRainfallRunoffAlternativeIDs;
      }

      /// <summary>
      /// Walks a library folder depth first and returns every profile below it whose TimeDataType
      /// is DimensionlessTime. Profiles of other time types are skipped, and any child that is not
      /// a profile is treated as a sub-folder and searched in turn. An empty folder gives an empty
      /// collection.
      /// </summary>
      private ModelingElementCollection GetReferences(IEngineeringLibrary library, int profileID)
      {
         ModelingElementCollection children = library.ChildrenOfElement(profileID);

         ModelingElementCollection references = new ModelingElementCollection();
         foreach (IModelingElement elementAsIModelingElement in children)
         {
            ITreeElement treeElement = (ITreeElement)elementAsIModelingElement;
            if (treeElement is IEngineeringReference)
            {
               IField timeDataTypeField = library.EngineeringLibraryField("TimeDataType");
               DimensionlessRainfallCurveType curveTimeType = (DimensionlessRainfallCurveType)timeDataTypeField.GetValue(treeElement.Id);

               if (curveTimeType == DimensionlessRainfallCurveType.DimensionlessTime)
               {
                  references.Add(treeElement);
               }
            }
            else
            {
               references.AddRange(GetReferences(library, treeElement.Id));
            }
         }

         return references;
      }

      /// <summary>
      /// Creates one calculation option per distinct profile GUID and row Duration, and returns the
      /// option ID for each row index, with 0 for unresolved rows. Example: three rows on one
      /// profile with durations 60, 120 and 60 create two options, and the third row reuses the
      /// first.
      /// </summary>
      private HmIDCollection CreateCalculationOptions(StatusManager statusManager)
      {
         IProgressIndicator progressIndicator = statusManager.ProgressIndicator;
         HmIDCollection calculationOptionsIDs = new HmIDCollection(ScenarioWizard.ScenarioCreator.Count);

         try
         {
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(ScenarioWizard.ScenarioCreator.Count);

            IDictionary<Guid, IDictionary<double, int>> profileDurationCalculationOptionsMap = DictionaryLibrary.NewDictionary<Guid, IDictionary<double, int>>(ScenarioWizard.ScenarioCreator.Count);
            ICalculationOptionsManager calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");

            IEditField labelField = calculationOptionsManager.ModelingElementField("Label") as IEditField;
            // Time fields are set to minutes and the routing step to seconds, so the wizard's
            // values are written in those units.
            IEditField durationField = calculationOptionsManager.CalculationOptionsField("EpsType_Duration") as IEditField;
            ((IUnitizedField)durationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            IEditField hydraulicStepField = calculationOptionsManager.CalculationOptionsField("CivilStormDynamicEngine_CalcTimeStep") as IEditField;
            ((IUnitizedField)hydraulicStepField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            IEditField outputStepField = calculationOptionsManager.CalculationOptionsField("CivilStormDynamicEngine_OutputIncrement") as IEditField;
            ((IUnitizedField)outputStepField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            IEditField swmmOutputStepField = calculationOptionsManager.CalculationOptionsField("SwmmCalcOptionsType_SwmmOutputIncrement") as IEditField;
            ((IUnitizedField)swmmOutputStepField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            IEditField swmmRoutingTimeStep = calculationOptionsManager.CalculationOptionsField("SwmmCalcOptionsType_RoutingTimeStep") as IEditField;
            ((IUnitizedField)swmmRoutingTimeStep).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IEditField timeAnalysisTypeField = calculationOptionsManager.CalculationOptionsField("TimeAnalysisType") as IEditField;
            IEditField hydraulicTimeStep = calculationOptionsManager.CalculationOptionsField("EpsType_HydraulicTimeStep") as IEditField;
            ((IUnitizedField)hydraulicTimeStep).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            IEditField hydrologicTimeStep = calculationOptionsManager.CalculationOptionsField("EpsType_HydrologicTimeStep") as IEditField;
            ((IUnitizedField)hydrologicTimeStep).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            IEditField swmmUseBentleyTransitionEquation = calculationOptionsManager.CalculationOptionsField("SwmmCalcOptionsType_UseBentleyTransitionEquation") as IEditField;
            IEditField swmmUseCompatibleHydraulicSolver = calculationOptionsManager.CalculationOptionsField("SwmmCalcOptionsType_SolverCompatibility") as IEditField;
            IEditField swmmInletTransitionDepth = calculationOptionsManager.CalculationOptionsField("SwmmEngine_InletTransitionDepth") as IEditField;
            ((IUnitizedField)swmmInletTransitionDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Only the output field of the chosen solver receives the wizard's output increment.
            IEditField outputIncrementField = null;
            if (ScenarioWizard.Solver == ImplicitExplicitSolver)
            {
               outputIncrementField = outputStepField;
            }
            else if (ScenarioWizard.Solver == ExplicitSolver)
            {
               outputIncrementField = swmmOutputStepField;
            }
            else if (ScenarioWizard.Solver == GVFConvexSolver)
            {
               outputIncrementField = hydraulicTimeStep;
            }

            IEditField activeSubEngineField = calculationOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine") as IEditField;

            NumericFormatter timeFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)];
            NumericConversionHandler durationConversionFormatter = new NumericConversionHandler(Unit.Minutes, timeFormatter);

            NumericFormatter depthFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CumulativeRainfall)];
            NumericFormatter depthFormatterAdditionalDigits = new NumericFormatter(depthFormatter.NumericFormatterId, depthFormatter.Name, depthFormatter.DisplayUnit, depthFormatter.FormatCode, depthFormatter.DecimalDigits);
            depthFormatterAdditionalDigits.InitializeFrom(depthFormatter);
            if (depthFormatterAdditionalDigits.DecimalDigits < 3)
               depthFormatterAdditionalDigits.DecimalDigits = 3;
            NumericConversionHandler depthConversionHandler = new NumericConversionHandler(Unit.Inches, depthFormatterAdditionalDigits);

            // Label text for each solver code, looked up with the wizard's solver when the labels
            // are built.
            IDictionary<int, string> solverToString = new Dictionary<int, string>();
            solverToString.Add(ImplicitExplicitSolver, TextManager.Current["scenariowizardsolver_implicit"]);
            solverToString.Add(ExplicitSolver, TextManager.Current["scenariowizardsolver_explicit"]);
            solverToString.Add(GVFConvexSolver, TextManager.Current["scenariowizardsolver_gvfconvex"]);

            for (int index = 0; index < ScenarioWizard.ScenarioCreator.Count; index++)
            {
               ScenarioCreatorElement element = ScenarioWizard.ScenarioCreator.Elements()[index] as ScenarioCreatorElement;
               IEngineeringReference profile = GetProfile(element);
               if (profile == null)
               {
                  // Rows without a profile get no option but keep a slot, so indexes stay aligned.
                  calculationOptionsIDs.Add(0);
                  continue;
               }

               AssignFixedTimeCurveDuration(element);

               if (!profileDurationCalculationOptionsMap.ContainsKey(profile.Guid))
               {
                  profileDurationCalculationOptionsMap.Add(profile.Guid, new Dictionary<double, int>());
               }

               IDictionary<double, int> durationCalculationOptionsMap = profileDurationCalculationOptionsMap[profile.Guid];
               // Duration is compared as an exact double within each profile's map.
               if (!durationCalculationOptionsMap.ContainsKey(element.Duration))
               {
                  int calculationID = calculationOptionsManager.Add();
                  activeSubEngineField.SetValue(calculationID, ScenarioWizard.Solver);

                  // The simulation length is Duration times the multiplier when the multiplier is
                  // positive. Example: Duration 60 and multiplier 3 give 180 minutes, and a
                  // multiplier of 0 leaves 60.
                  double simulationDuration = element.Duration;
                  if (ScenarioWizard.SimulationDurationMultiplier > 0.0)
                  {
                     simulationDuration *= ScenarioWizard.SimulationDurationMultiplier;
                  }

                  SetTimeExtendedFormattedBasedOnDuration(element.Duration, durationConversionFormatter);
                  if (!double.IsNaN(element.FixedTimeCurveDuration) && element.FixedTimeCurveDuration > 0)
                  {
                     SetTimeExtendedFormattedBasedOnDuration(element.FixedTimeCurveDuration, durationConversionFormatter);
                  }

                  string label = TextManager.Current["ScenarioWizard_CalculationOptionsLabel", durationConversionFormatter.ViewStringFromStorageDouble(element.Duration), durationConversionFormatter.Formatter.DisplayUnit.ShortLabel, durationConversionFormatter.ViewStringFromStorageDouble(simulationDuration), durationConversionFormatter.Formatter.DisplayUnit.ShortLabel, solverToString[ScenarioWizard.Solver], profile.Label ];

                  // With a positive FixedTimeCurveDuration the simulation length is based on it
                  // instead, and the label switches to the fixed-time form that also shows depth.
                  // The option is still shared by rows with the same profile and Duration.
                  if (!double.IsNaN(element.FixedTimeCurveDuration) && element.FixedTimeCurveDuration > 0)
                  {
                     simulationDuration = element.FixedTimeCurveDuration;
                     if (ScenarioWizard.SimulationDurationMultiplier > 0.0)
                     {
                        simulationDuration *= ScenarioWizard.SimulationDurationMultiplier;
                     }

                     label = TextManager.Current["ScenarioWizard_CalculationOptionsLabel_FixedTime", durationConversionFormatter.ViewStringFromStorageDouble(element.FixedTimeCurveDuration), durationConversionFormatter.Formatter.DisplayUnit.ShortLabel, depthConversionHandler.ViewStringFromStorageDouble(element.Depth), depthConversionHandler.Formatter.DisplayUnit.ShortLabel, solverToString[ScenarioWizard.Solver], durationConversionFormatter.ViewStringFromStorageDouble(simulationDuration), durationConversionFormatter.Formatter.DisplayUnit.ShortLabel, profile.Label];
                  }

                  labelField.SetValue(calculationID, label);
                  durationCalculationOptionsMap.Add(element.Duration, calculationID);

                  // The wizard's output increment, divided by a positive multiplier, becomes the
                  // hydrologic time step. Example: 5 minutes with multiplier 2 gives 2.5.
                  double outputIncrement = ScenarioWizard.OutputIncrement;
                  if (ScenarioWizard.SimulationDurationMultiplier > 0.0)
                  {
                     outputIncrement /= ScenarioWizard.SimulationDurationMultiplier;
                  }

                  durationField.SetValue(calculationID, simulationDuration);
                  outputIncrementField.SetValue(calculationID, ScenarioWizard.OutputIncrement);

                  // The routing time step and solver compatibility are written only for the
                  // explicit solver. The inlet transition settings are written only when
                  // compatibility equals CompatibleSolverCompatibility.
                  if (ScenarioWizard.Solver == ExplicitSolver)
                  {
                     swmmRoutingTimeStep.SetValue(calculationID, ScenarioWizard.RoutingTimeStep);
                     swmmUseCompatibleHydraulicSolver.SetValue(calculationID, ScenarioWizard.SolverCompatibility);
                     if (ScenarioWizard.SolverCompatibility == CompatibleSolverCompatibility)
                     {
                        swmmInletTransitionDepth.SetValue(calculationID, ScenarioWizard.InletTransitionDepth);
                        swmmUseBentleyTransitionEquation.SetValue(calculationID, ScenarioWizard.UseBentleyTransitionEquation);
                     }
                  }

                  hydrologicTimeStep.SetValue(calculationID, outputIncrement);
                  hydraulicStepField.SetValue(calculationID, ScenarioWizard.CalculationTimeStep);
                  timeAnalysisTypeField.SetValue(calculationID, ExplicitTimeAnalysisType);

                  calculationOptionsIDs.Add(calculationID);
                  statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberCalculationOptions"], 1);
               }
               else
               {
                  calculationOptionsIDs.Add(durationCalculationOptionsMap[element.Duration]);
               }

               progressIndicator.IncrementStep();

               if (progressIndicator.IsAborted)
               {
                  break;
               }
            }
         }
         finally
         {
            progressIndicator.EndTask();
         }

         return calculationOptionsIDs;
      }

      /// <summary>
      /// For dimensionless-time profiles with no fixed duration yet (NaN or 0), copies the
      /// profile's StopTime in minutes into FixedTimeCurveDuration. The element is changed in
      /// place, so later calls leave the filled value alone, and other profile types are not
      /// touched. The row's profile must resolve, because the result of GetProfile is used without
      /// a null test; every caller runs this only after its own null test.
      /// </summary>
      private void AssignFixedTimeCurveDuration(ScenarioCreatorElement element)
      {
         IEngineeringReference profileObject = GetProfile(element);

         IField timeDataTypeField = profileObject.EngineeringReferenceField("TimeDataType");
         DimensionlessRainfallCurveType curveTimeType = (DimensionlessRainfallCurveType)timeDataTypeField.GetValue(profileObject.Id);

         if (curveTimeType == DimensionlessRainfallCurveType.DimensionlessTime)
         {
            if (double.IsNaN(element.FixedTimeCurveDuration) || element.FixedTimeCurveDuration == 0.0)
            {
               IUnitizedField stopTimeField = profileObject.EngineeringReferenceField("StopTime") as IUnitizedField;
               stopTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
               element.FixedTimeCurveDuration = stopTimeField.GetDoubleValue(profileObject.Id);
            }
         }
      }

      /// <summary>
      /// Creates the scenarios, one per resolvable row or per row and climate change entry, and
      /// wires each one to its alternatives and calculation option. profileScenarioIDMap is shared
      /// across rows, so scenarios with the same parent key form one tree. An abort returns at
      /// once, and the finally block still ends the task.
      /// </summary>
      private void CreateScenarios(StatusManager statusManager, HmIDCollection rainfallRunoffAlternativeIDs, IDictionary<int, IDictionary<string, int>> nonRainfallRunoffAlternativeIDs, HmIDCollection calculationOptionIDs)
      {
         IProgressIndicator progressIndicator = statusManager.ProgressIndicator;

         try
         {
            progressIndicator.IncrementTask();
            int factor = 1;
            if (ScenarioWizard.ConsiderClimateChange)
               factor = ScenarioWizard.ClimateChangeManager.Count;
            progressIndicator.BeginTask(ScenarioWizard.ScenarioCreator.Count * factor);

            IDictionary<string, int> profileScenarioIDMap = DictionaryLibrary.NewDictionary<string, int>(ScenarioWizard.ScenarioCreator.Count);

            NumericFormatter returnPeriodFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormReturnPeriod)];
            NumericConversionHandler longTimeHandler = new NumericConversionHandler(Unit.Years, returnPeriodFormatter);

            NumericFormatter durationFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)];
            NumericConversionHandler extendedTimeHandler = new NumericConversionHandler(Unit.Minutes, durationFormatter);

            NumericFormatter depthFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CumulativeRainfall)];
            NumericFormatter depthFormatterAdditionalDigits = new NumericFormatter(depthFormatter.NumericFormatterId, depthFormatter.Name, depthFormatter.DisplayUnit, depthFormatter.FormatCode, depthFormatter.DecimalDigits);
            depthFormatterAdditionalDigits.InitializeFrom(depthFormatter);
            if (depthFormatterAdditionalDigits.DecimalDigits < 3)
               depthFormatterAdditionalDigits.DecimalDigits = 3;
            NumericConversionHandler depthConversionHandler = new NumericConversionHandler(Unit.Inches, depthFormatterAdditionalDigits);

            // Every alternative type of the data set is visited for each scenario, not only the
            // types chosen in the wizard.
            AlternativeTypeCollection alternativeTypes = DomainDataSet.DomainDataSetType().AlternativeTypes();

            IField stormEvent_UseDimless_CurvesField = DomainDataSet.FieldManager.SupportElementField("StormEventGroupType", StormEventGroupElementTypeID);
            IDFStormEventTreeNodeType stormEventGroupType = (IDFStormEventTreeNodeType)stormEvent_UseDimless_CurvesField.GetValue(ScenarioWizard.StormEventGroupID);
            IIDFCollectionFieldListManager idfFieldListManager = new IDFCollectionFieldListManager(stormEventGroupType, "IDFCollection", DomainDataSet, NumericPresentationManager, ScenarioWizard.StormEventGroupID, null, null);


            idfFieldListManager.Load(ScenarioWizard.StormEventGroupID);
            FieldCollection columns = idfFieldListManager.Columns();

            for (int index = 0; index < ScenarioWizard.ScenarioCreator.Count; index++)
            {
               if (progressIndicator.IsAborted)
                  return;

               ScenarioCreatorElement element = (ScenarioCreatorElement)ScenarioWizard.ScenarioCreator.Elements()[index];
               IEngineeringReference profile = GetProfile(element);

               if (profile != null)
               {
                  if (!ScenarioWizard.ConsiderClimateChange)
                  {
                     // Without climate change, the row index serves both as the rainfall runoff
                     // alternative index and as the calculation option index.
                     AddScenario(rainfallRunoffAlternativeIDs, nonRainfallRunoffAlternativeIDs, calculationOptionIDs, profileScenarioIDMap, longTimeHandler, extendedTimeHandler, alternativeTypes, stormEventGroupType, columns, index, index, element, element, profile);

                     progressIndicator.IncrementStep();
                     statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberScenarios"], 1);
                  }
                  else
                  {
                     for (int climateChangedIndex = 0; climateChangedIndex < ScenarioWizard.ClimateChangeManager.Count; climateChangedIndex++)
                     {
                        ScenarioCreatorElement newElement = (ScenarioCreatorElement)element.Clone();
                        newElement.AddClimateChange = true;
                        newElement.ClimateChange = ((ClimateChangeElement)ScenarioWizard.ClimateChangeManager.Elements()[climateChangedIndex]).ClimateChange;

                        // With climate change, climateChangedIndex selects the matching ID in the
                        // base row's ClimateChangeAlternativeIDs, which
                        // CreateRainfallRunoffAlternatives filled in the same climate change
                        // order. The row index still selects the calculation option.
                        AddScenario(rainfallRunoffAlternativeIDs, nonRainfallRunoffAlternativeIDs, calculationOptionIDs, profileScenarioIDMap, longTimeHandler, extendedTimeHandler, alternativeTypes, stormEventGroupType, columns, climateChangedIndex, index, newElement, element, profile);

                        progressIndicator.IncrementStep();
                        statusManager.IncrementStatistics(TextManager.Current["ScenarioBuilder_NumberScenarios"], 1);

                        if (progressIndicator.IsAborted)
                           break;
                     }
                  }

                  if (progressIndicator.IsAborted)
                     return;
               }
            }
         }
         finally
         {
            progressIndicator.EndTask();
         }
      }
      
      /// <summary>
      /// Adds one scenario and assigns every alternative type and the calculation option. The
      /// scenario tree is keyed by the row's Parent GUID when it is set and not empty, and by the
      /// profile GUID otherwise. The first scenario for a key is a root, and later ones become its
      /// children.
      /// </summary>
      private void AddScenario(HmIDCollection rainfallRunoffAlternaiveIDs, IDictionary<int, IDictionary<string, int>> nonRainfallRunoffAlternativeIDs, HmIDCollection calculationOptionIDs, IDictionary<string, int> profileScenarioIDMap, NumericConversionHandler longTimeHandler, NumericConversionHandler extendedTimeHandler, AlternativeTypeCollection alternativeTypes, IDFStormEventTreeNodeType stormEventGroupType, FieldCollection columns, int stormEventIndex, int profileIndex, ScenarioCreatorElement element, ScenarioCreatorElement baseElement, IEngineeringReference profile)
      {
         AssignFixedTimeCurveDuration(element);

         string profileGUID = profile.Guid.ToString();
         string profileScenarioGUID = profileGUID;
         if (!String.IsNullOrEmpty(element.Parent))
            if (element.Parent != Guid.Empty.ToString())
               profileScenarioGUID = element.Parent;

         string profileLabel = profile.Label + " - " + longTimeHandler.ViewStringFromStorageDouble(element.ReturnPeriod) + " " + longTimeHandler.Formatter.DisplayUnit.Label;
         SetTimeExtendedFormattedBasedOnDuration(element.Duration, extendedTimeHandler);
         if (!double.IsNaN(element.FixedTimeCurveDuration) && element.FixedTimeCurveDuration > 0)
         {
            SetTimeExtendedFormattedBasedOnDuration(element.FixedTimeCurveDuration, extendedTimeHandler);
         }

         if (ScenarioWizard.ScenarioOrganizationType == DurationProfileGrouping)
            profileLabel = profile.Label + " - " + extendedTimeHandler.ViewStringFromStorageDouble(element.Duration) + " " + extendedTimeHandler.Formatter.DisplayUnit.Label;
         int profileScenario = 0;

         if (!profileScenarioIDMap.ContainsKey(profileScenarioGUID))
         {
            profileScenario = DomainDataSet.ScenarioManager.Add();
            profileScenarioIDMap.Add(profileScenarioGUID, profileScenario);
         }
         else
         {
            profileScenario = DomainDataSet.ScenarioManager.Add();
            // ParentID must be set before the alternative loop, because that loop compares with
            // the parent scenario to choose between inherited and local.
            ITreeElement parentScenario = (ITreeElement)DomainDataSet.ScenarioManager.Element(profileScenario);
            parentScenario.ParentID = profileScenarioIDMap[profileScenarioGUID];
         }

         SetScenarioLabel(element, profileScenario, stormEventGroupType, columns);

         IScenario item = DomainDataSet.ScenarioManager.Element(profileScenario) as IScenario;
         for (int alternativeTypeIndex = 0; alternativeTypeIndex < alternativeTypes.Count; alternativeTypeIndex++)
         {
            // Visible types follow three rules. Rainfall runoff always gets the row's own
            // alternative as local. Other types take the profile's alternative from the per-type
            // map, inherited when it equals the parent scenario's. Types with no entry for the
            // profile are simply made local.
            if (!((IAlternativeTypeUI)alternativeTypes[alternativeTypeIndex]).GetHideInUI())
            {
               if (alternativeTypes[alternativeTypeIndex].Id == RainfallRunoffAlternativeTypeID)
               {
                  if (!element.AddClimateChange)
                  {
                     item.AlternativeID(alternativeTypes[alternativeTypeIndex].Id, rainfallRunoffAlternaiveIDs[stormEventIndex]);
                  }
                  else
                  {
                     item.AlternativeID(alternativeTypes[alternativeTypeIndex].Id, baseElement.ClimateChangeAlternativeIDs[stormEventIndex]);
                  }
                  item.MakeAlternativeLocal(alternativeTypes[alternativeTypeIndex].Id);
               }
               else if (nonRainfallRunoffAlternativeIDs[alternativeTypes[alternativeTypeIndex].Id].ContainsKey(profileGUID))
               {
                  item.AlternativeID(alternativeTypes[alternativeTypeIndex].Id, nonRainfallRunoffAlternativeIDs[alternativeTypes[alternativeTypeIndex].Id][profileGUID]);

                  // A root scenario has ParentID 0 and always keeps the alternative local.
                  if (item.ParentID == 0)
                     item.MakeAlternativeLocal(alternativeTypes[alternativeTypeIndex].Id);
                  else
                  {
                     IScenario parentScenario = DomainDataSet.ScenarioManager.Element(item.ParentID) as IScenario;
                     if (item.AlternativeID(alternativeTypes[alternativeTypeIndex].Id) == parentScenario.AlternativeID(alternativeTypes[alternativeTypeIndex].Id))
                        item.MakeAlternativeInherited(alternativeTypes[alternativeTypeIndex].Id);
                     else
                        item.MakeAlternativeLocal(alternativeTypes[alternativeTypeIndex].Id);
                  }
               }
               else
               {
                  item.MakeAlternativeLocal(alternativeTypes[alternativeTypeIndex].Id);
               }
            }
            else
            {
               // Hidden types get the first existing alternative of that type, or a new one when
               // none exists, so every scenario has a value for them.
               IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager(alternativeTypes[alternativeTypeIndex].Id);
               int alternativeID = 0;

               if (alternativeManager.Count == 0)
                  alternativeID = alternativeManager.Add();
               else
                  alternativeID = alternativeManager.ElementIDs()[0];

               item.AlternativeID(alternativeTypes[alternativeTypeIndex].Id, alternativeID);
               item.MakeAlternativeLocal(alternativeTypes[alternativeTypeIndex].Id);
            }
         }

         // profileIndex is the row index, which matches the per-row slots CreateCalculationOptions
         // returned.
         item.CalculationOptionsID("IxsalioProductEngine", calculationOptionIDs[profileIndex]);
         item.MakeCalculationOptionsLocal("IxsalioProductEngine");
      }

      /// <summary>
      /// Writes the scenario label from one of several templates, chosen by curve time type, wizard
      /// organization and whether the group is Australian rainfall. The template receives the
      /// profile label, six positional parts and the climate change suffix. Parts a template does
      /// not need stay empty, and the result is trimmed.
      /// </summary>
      private void SetScenarioLabel(ScenarioCreatorElement element, int scenarioID, IDFStormEventTreeNodeType stormEventGroupType, FieldCollection columns)
      {
         AssignFixedTimeCurveDuration(element);

         IEngineeringReference profile = GetProfile(element);
         IField timeDataTypeField = profile.EngineeringReferenceField("TimeDataType");
         DimensionlessRainfallCurveType curveTimeType = (DimensionlessRainfallCurveType)timeDataTypeField.GetValue(profile.Id);

         IEditField item = DomainDataSet.ScenarioManager.ModelingElementField("Label") as IEditField;

         NumericFormatter returnPeriodFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormReturnPeriod)];
         NumericConversionHandler longTimeHandler = new NumericConversionHandler(Unit.Years, returnPeriodFormatter);

         NumericFormatter durationFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)];
         NumericConversionHandler extendedTimeHandler = new NumericConversionHandler(Unit.Minutes, durationFormatter);

         NumericFormatter depthFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CumulativeRainfall)];
         NumericFormatter depthFormatterAdditionalDigits = new NumericFormatter(depthFormatter.NumericFormatterId, depthFormatter.Name, depthFormatter.DisplayUnit, depthFormatter.FormatCode, depthFormatter.DecimalDigits);
         depthFormatterAdditionalDigits.InitializeFrom(depthFormatter);
         if (depthFormatterAdditionalDigits.DecimalDigits < 3)
            depthFormatterAdditionalDigits.DecimalDigits = 3;
         NumericConversionHandler depthConversionHandler = new NumericConversionHandler(Unit.Inches, depthFormatterAdditionalDigits);

         string profileLabel = profile.Label ;
         string label1 = longTimeHandler.ViewStringFromStorageDouble(element.ReturnPeriod);
         string label2 = longTimeHandler.Formatter.DisplayUnit.Label;
         string label3 = string.Empty;
         string label4 = string.Empty;
         string label5 = string.Empty;
         string label6 = string.Empty;
         string profileScenarioLabelID = string.Empty;
         string climateChangeLabelSuffix = string.Empty;

         // Dimensionless-time profiles are checked first, so they are labelled by Duration even
         // after AssignFixedTimeCurveDuration has filled in a fixed duration.
         if (curveTimeType == DimensionlessRainfallCurveType.DimensionlessTime)
         {
            SetTimeExtendedFormattedBasedOnDuration(element.Duration, extendedTimeHandler);
            // Return period grouping puts the return period in parts 1 and 2 and the duration in
            // parts 3 and 4; duration grouping swaps them. For Australian groups the return period
            // part becomes the IDF column label with an empty unit.
            if (ScenarioWizard.ScenarioOrganizationType == ReturnPeriodProfileGrouping)
            {
               label3 = extendedTimeHandler.ViewStringFromStorageDouble(element.Duration);
               label4 = extendedTimeHandler.Formatter.DisplayUnit.ShortLabel;

               if (stormEventGroupType != IDFStormEventTreeNodeType.AustralianRainfall)
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileReturnPeriod";
               }
               else
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileReturnPeriod_Aussie";

                  label1 = ((ILabeled)columns[element.ReturnPeriodIndex]).Label;
                  label2 = string.Empty;
               }
            }
            else
            {
               profileLabel = profile.Label ;
               label1 = extendedTimeHandler.ViewStringFromStorageDouble(element.Duration);
               label2 = extendedTimeHandler.Formatter.DisplayUnit.ShortLabel;

               label3 = longTimeHandler.ViewStringFromStorageDouble(element.ReturnPeriod);
               label4 = longTimeHandler.Formatter.DisplayUnit.ShortLabel;

               if (stormEventGroupType != IDFStormEventTreeNodeType.AustralianRainfall)
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileDuration";
               }
               else
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileDuration_Aussie" ;

                  label3 = ((ILabeled)columns[element.ReturnPeriodIndex]).Label;
                  label4 = string.Empty;
               }
            }
         }
         else if (!double.IsNaN(element.FixedTimeCurveDuration) && element.FixedTimeCurveDuration > 0.0)
         {
            // Fixed-time curves add depth. Return period grouping fills parts 1 to 6 with return
            // period, duration and depth, and duration grouping uses duration, depth and return
            // period.
            double duration = element.FixedTimeCurveDuration ;

            SetTimeExtendedFormattedBasedOnDuration(duration, extendedTimeHandler);
            if (ScenarioWizard.ScenarioOrganizationType == ReturnPeriodProfileGrouping)
            {
               label3 = extendedTimeHandler.ViewStringFromStorageDouble(duration);
               label4 = extendedTimeHandler.Formatter.DisplayUnit.ShortLabel;
               label5 = depthConversionHandler.ViewStringFromStorageDouble(element.Depth);
               label6 = depthConversionHandler.Formatter.DisplayUnit.ShortLabel;

               if (stormEventGroupType != IDFStormEventTreeNodeType.AustralianRainfall)
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileReturnPeriod_FixedDimensionless";
               }
               else
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileReturnPeriod_FixedDimensionless_Aussie";

                  label1 = ((ILabeled)columns[element.ReturnPeriodIndex]).Label;
                  label2 = string.Empty;
               }
            }
            else
            {
               label1 = extendedTimeHandler.ViewStringFromStorageDouble(duration);
               label2 = extendedTimeHandler.Formatter.DisplayUnit.ShortLabel;

               label3 = depthConversionHandler.ViewStringFromStorageDouble(element.Depth);
               label4 = depthConversionHandler.Formatter.DisplayUnit.ShortLabel;

               label5 = longTimeHandler.ViewStringFromStorageDouble(element.ReturnPeriod);
               label6 = longTimeHandler.Formatter.DisplayUnit.ShortLabel;

               if (stormEventGroupType != IDFStormEventTreeNodeType.AustralianRainfall)
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileDuration_FixedDimensionless";
               }
               else
               {
                  profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileDuration_FixedDimensionless_Aussie";

                  label5 = ((ILabeled)columns[element.ReturnPeriodIndex]).Label;
                  label6 = string.Empty;
               }
            }
         }
         else
         {
            // The remaining profiles have no positive fixed duration and are labelled by Duration
            // with the dimensionless template.
            label3 = extendedTimeHandler.ViewStringFromStorageDouble(element.Duration);
            label4 = extendedTimeHandler.Formatter.DisplayUnit.ShortLabel;

            if (stormEventGroupType != IDFStormEventTreeNodeType.AustralianRainfall)
            {
               profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileDuration_Dimensionless";
            }
            else
            {
               profileScenarioLabelID = "ScenarioWizard_ScenarioLabel_ProfileDuration_Dimensionless_Aussie"; ;

               label1 = ((ILabeled)columns[element.ReturnPeriodIndex]).Label;
               label2 = string.Empty;
            }
         }

         if (element.AddClimateChange && element.ClimateChange > 0.0)
         {
            climateChangeLabelSuffix = TextManager.Current["ClimateChangeSuffix", ClimateChangeHandler.ViewStringFromStorageDouble(element.ClimateChange), ClimateChangeFormatter.DisplayUnit.Label]; ;
         }

         // Example: with ReturnPeriodProfileGrouping and a dimensionless-time profile, the parts
         // are the formatted return period, its unit label, the duration and its short unit, then
         // two empty parts before the suffix.
         string stormEventName = TextManager.Current[profileScenarioLabelID, profileLabel, label1, label2, label3, label4, label5, label6, climateChangeLabelSuffix];
         item.SetValue(scenarioID, stormEventName.Trim() );
      }

      ///<summary>
      /// Returns a new, not shown IProgressIndicator.
      ///</summary>
      private IProgressIndicator NewProgressIndicatorForm(bool autoClose, object ownerWindow)
      {
         // Test runs get an indicator that shows nothing, so no window is opened.
         if (TestUnitPermission.IsTestUnitRunning())
         {
            return new NullProgressIndicator();
         }

         return new ProgressIndicatorForm(autoClose, ownerWindow);
      }

      /// <summary>
      /// Set only by the constructor.
      /// </summary>
      private IDomainDataSet DomainDataSet { get; set; }
      private ScenarioWizard ScenarioWizard { get; set; }
      private HmiProductBeta Product { get; set; }
      private NumericPresentationManager NumericPresentationManager { get; set; }

      /// <summary>
      /// Lazily builds a private copy of the Percent formatter with all units set to
      /// PercentPercent. Climate change values are then shown as percents without changing the
      /// shared Percent formatter.
      /// </summary>
      private NumericFormatter ClimateChangeFormatter 
      {
         get
         {
            if (m_climateChangeFormatter == null)
            {
               NumericFormatter climateChangeFormatterFromManager = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)];
               m_climateChangeFormatter = new NumericFormatter(climateChangeFormatterFromManager.NumericFormatterId,
                  climateChangeFormatterFromManager.Name,
                  Unit.PercentPercent,
                  climateChangeFormatterFromManager.FormatCode,
                  climateChangeFormatterFromManager.DecimalDigits,
                  Unit.PercentPercent,
                  Unit.PercentPercent,
                  climateChangeFormatterFromManager.IsStandardFormatter,
                  climateChangeFormatterFromManager.Label);
               m_climateChangeFormatter.DisplayUnit = Unit.PercentPercent;

            }

            return m_climateChangeFormatter;
         }
      }
      
      /// <summary>
      /// Lazily built on ClimateChangeFormatter; turns stored percent values into the text of the
      /// climate change suffix.
      /// </summary>
      private NumericConversionHandler ClimateChangeHandler
      {
         get
         {
            if (m_climateChnageHandler == null)
            {
               m_climateChnageHandler = new NumericConversionHandler(Unit.PercentPercent, ClimateChangeFormatter);
            }

            return m_climateChnageHandler;
         }
      }
   }
}
