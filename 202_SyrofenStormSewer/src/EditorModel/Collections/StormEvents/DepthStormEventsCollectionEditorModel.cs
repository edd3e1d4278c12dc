/*
 * Edits the depth-based storm events of one storm event group as a grid of rows. Each row holds a
 * label, return event, depth type, start, increment and end times, a peak depth, a construction
 * flag and a nested depth curve. AddStormEvent, AddReturnEvent and GenerateStormEvent first rebind
 * to the group's current collection through the stored collection field and group key. They then
 * find a row by its identifier, write scalar fields in seconds or inches, rebuild the row's nested
 * curve inside a batch edit, store it back into the row and commit. GraphModel turns every row
 * into a time and depth series over a shared time axis. Snow catch and dimensionless curve fields
 * exist only when the application's product value differs from ProductWithoutSnowCatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    //---------------------------------------------------------------------
    // Class DepthStormEventsCollectionEditorModel
    //---------------------------------------------------------------------
    public class DepthStormEventsCollectionEditorModel : StormSewerCollectionElementTableEditorModelBase, IListViewEditorModel, ITableEditorModel
    {
        // Product that has no snow catch factor and no dimensionless curve references
        private const int ProductWithoutSnowCatch = 12;

        // Fields
        private IField m_fieldStormEvents;
        /// <summary>
        /// Group key passed to the stored collection field's GetValue and SetValue; together with
        /// that field it selects which storm event collection this model edits.
        /// </summary>
        private int m_intStormEventGroupID;
        /// <summary>
        /// Data set handed to StormEventIncrementalField when GraphModel wraps an incremental depth
        /// curve; nothing else here reads it.
        /// </summary>
        private IDomainDataSet m_domainDataSet;

        /// <summary>
        /// Creates an instance of <see cref="DepthStormEventsCollectionEditorModel"/>
        /// </summary>
        public DepthStormEventsCollectionEditorModel(ICollectionFieldListManager aicflm,
            string stringName,
            NumericPresentationManager anpm,
            IField stormEventsCollectionField,
            int stormEventGroupID,
            IDomainDataSet domainDataSet,
            CollectionEventArgs args)
            : base(aicflm, stringName, anpm, args)
        {
            // Only stores the parent field and group key, which AddStormEvent, AddReturnEvent and
            // GenerateStormEvent use to reload this group's collection; the constructor reads
            // nothing from them.
            m_fieldStormEvents = stormEventsCollectionField;
            m_intStormEventGroupID = stormEventGroupID;
            m_domainDataSet = domainDataSet;
        }

        /// <summary>
        /// When the edit status is unmodified, the base commit is skipped and 0 is returned.
        /// SetRowLabelAt calls base.Commit directly and so bypasses this check.
        /// </summary>
        public override int Commit()
        {
            if (!this.IsEditStatusModified())
                return 0;
            return base.Commit();
        }

        #region Graphing
        /// <summary>
        /// Returns an object which visualizes all Return Events in a collection. 
        /// </summary>
        /// <returns>An object which visualizes Return Events in a collection.</returns>
        public override IGraphModel GraphModel()
        {
            // An empty collection yields no graph at all (null), which also keeps graphFields1[0]
            // near the end from being read on an empty list.
            if (this.Count == 0)
                return null;

            // Old series are cleared first; the series added below and the model returned at the
            // end are all reached through this same accessor.
            NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

            IField stormEventDepths = CollectionFieldListManager.Field("StormEventDepths");
            IField storEventDepthTypes = CollectionFieldListManager.Field("StormEventDepthType");

            IUnitizedField startTime = CollectionFieldListManager.Field("StormEvent_StartTime")
                as IUnitizedField;
            IUnitizedField increment = CollectionFieldListManager.Field("StormEvent_Increment")
                as IUnitizedField;
            IUnitizedField endTime = CollectionFieldListManager.Field("StormEvent_EndTime")
                as IUnitizedField;

            // Working units are forced to seconds so the starts, increments and ends compared and
            // counted below share one unit whatever the display unit; the change stays on these
            // field objects after the method returns.
            startTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            endTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            // Extremes for the common time axis: the smallest non-negative start, the largest
            // non-negative increment and the largest non-negative end lying after its own row's
            // start. Rows (0, 300, 3600) and (600, 600, 7200) give start 0, step 600, end 7200. If
            // no row qualifies, the sentinel value itself reaches the axis.
            double minStartTime = double.MaxValue;
            double maxIncrement = double.MinValue;
            double maxEndTime = double.MinValue;

            IList<IGraphFieldDefinition> graphFields1 = new List<IGraphFieldDefinition>();
            IList<IGraphFieldDefinition> graphFields2 = new List<IGraphFieldDefinition>();

            for (int i = 0; i < Count; i++)
            {
                // Depth type picks both the depth field and the time field type used for this
                // row's series.
                bool cumulative = (int)storEventDepthTypes.GetValue(i) == (int)StormEventDepthTypeEnum.CumulativeDepthType;

                double dStartTime = startTime.GetDoubleValue(i);
                double dIncrement = increment.GetDoubleValue(i);
                double dEndTime = endTime.GetDoubleValue(i);
                if (dStartTime < minStartTime && dStartTime >= 0)
                    minStartTime = dStartTime;
                if (dIncrement > maxIncrement && dIncrement >= 0)
                    maxIncrement = dIncrement;
                if (dEndTime > maxEndTime && dEndTime >= 0 && dEndTime > dStartTime)
                    maxEndTime = dEndTime;

                // Get collection of depths for this storm event
                ICollectionFieldListManager stormEventDepthColl =
                    (ICollectionFieldListManager)stormEventDepths.GetValue(i);
                // Each row owns a nested collection of depths; only its depth column is plotted,
                // with times generated from the row's own start and increment.
                IUnitizedField stormEventDepth = stormEventDepthColl.Field("StormEventDepths_StormEventDepth")
                    as IUnitizedField;

                // Create GraphFieldDefinition for this storm event's depth curve
                IGraphFieldDefinition gfd1 = null;

                IUnitizedField tmpStormEventDepth;
                // Cumulative curves plot the stored depths as they are; incremental curves are
                // wrapped in StormEventIncrementalField, given the curve's length and start time,
                // and the graph reads them through that wrapper.
                if (cumulative)
                {
                    tmpStormEventDepth = stormEventDepth;
                }
                else
                {
                    tmpStormEventDepth = new StormEventIncrementalField(DomainDataSet, stormEventDepth, stormEventDepthColl.Count, dStartTime);
                }

                // Depth goes on the left axis, formatted with the numeric formatter named by the
                // depth field's own type.
                gfd1 = new UnitizedGraphFieldDefinition(
                   AxisType.LeftAxis,
                   NewGenericCollectionGraphModel(),
                   tmpStormEventDepth,
                   NumericPresentationManager[((IDomainField)stormEventDepth).FieldType.NumericFormatterName]);

                // Create TimeField for independent time axis
                TimeField time;
                // The time field type follows the depth type, pairing StormEventTimeField with the
                // incremental wrapper and a plain TimeField with cumulative depths.
                if (cumulative)
                {
                    time = new TimeField();
                }
                else
                {
                    time = new StormEventTimeField();
                }

                // Start and step are rounded to whole seconds while the row count uses the
                // unrounded values, so an increment of 299.6 s is shown as 300 s steps.
                time.Start = Math.Round(dStartTime, 0);
                time.Step = Math.Round(dIncrement, 0);
                int rowcount = MathLibrary.GetRowCount(dStartTime, dIncrement, dEndTime, 5);
                time.SetValues(SetValuesOperation.ArrayLength, rowcount);

                // Create GraphFieldDefinition for this storm event's time axis
                IGraphFieldDefinition gfd2 = new UnitizedGraphFieldDefinition(
                    AxisType.BottomAxis,
                    NewGenericCollectionGraphModel(),
                    time,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1)]);

                // Add GraphFieldDefinition to list
                graphFields2.Add(gfd2);
                // graphFields1 and graphFields2 grow in step, so index i in both lists belongs to
                // row i.
                graphFields1.Add(gfd1);
            }

            // Create TimeField for independent time axis
            TimeField timeField = new TimeField();
            // The shared axis uses the extremes gathered in the loop, rounded to whole seconds,
            // and the same row count routine as each series.
            timeField.Start = Math.Round(minStartTime, 0);
            timeField.Step = Math.Round(maxIncrement, 0);
            int count = MathLibrary.GetRowCount(minStartTime, maxIncrement, maxEndTime, 5);
            timeField.SetValues(SetValuesOperation.ArrayLength, count);

            // Create GraphFieldDefinition for the common time axis
            IGraphFieldDefinition gfd = new UnitizedGraphFieldDefinition(
                AxisType.BottomAxis,
                NewGenericCollectionGraphModel(),
                timeField,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1)]);

            // Set Series Label
            IField stormEventsCollectionLabel = CollectionFieldListManager.Field("StormEventsCollection_Label");
            // Labels come back as a dictionary keyed by row position and are read below with the
            // loop index.
            IDictionary stormEventsCollectionLabelValues = stormEventsCollectionLabel.GetValues();

            // Create Graph Series
            ArrayList graphSeriesModels = new ArrayList(graphFields1.Count);
            for (int i = 0; i < graphFields1.Count; i++)
            {
                // Each series takes its time definition first and its depth definition second.
                IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[2] { graphFields2[i], graphFields1[i] };
                IGraphSeriesModel graphSeriesModel = null;

                // Cumulative rows become plain bar series tagged with their row index; incremental
                // rows become stair-step bar series built without an index.
                if ((int)storEventDepthTypes.GetValue(i) == (int)StormEventDepthTypeEnum.CumulativeDepthType)
                {
                    graphSeriesModel = new GraphSeriesModel(
                        i,
                        (string)stormEventsCollectionLabelValues[i],
                        ChartType.Bar,
                        graphFieldDefinitions);
                }
                else
                {
                    graphSeriesModel = new StairsGraphSeriesModel(
                        (string)stormEventsCollectionLabelValues[i],
                        ChartType.Bar,
                        graphFieldDefinitions,
                        true);
                }

                graphSeriesModels.Add(graphSeriesModel);
            }

            // Add series to model in REVERSE order
            for (int i = graphFields1.Count - 1; i >= 0; i--)
            {
                // Walking from the last index down makes the model's series list run from the last
                // row to the first; plain series still carry their original row index.
                NewGenericCollectionGraphModel().GraphSeriesModels.Add((IGraphSeriesModel)graphSeriesModels[i]);
            }
            
            // The model's own axes are the shared time axis and the first row's depth definition;
            // the emptiness check at the top guarantees that entry exists.
            NewGenericCollectionGraphModel().GraphFieldDefinitions = new IGraphFieldDefinition[2] { gfd, graphFields1[0] };
            return NewGenericCollectionGraphModel();
        }
        #endregion // Graphing

        #region Methods 

        /// <summary>
        /// Copies one row's editable settings into a time-settings element, the kind of snapshot
        /// ChangeReturnEvent compares with an edited copy. Times are read in seconds; the return
        /// event and snow catch factor come back in whatever working unit their fields currently
        /// have.
        /// </summary>
        public void GetTimeSettings(int position, StormEventDepthCurveTimeSettingsElement timeSettings)
        {
            IField stormEventsCollectionLabel = CollectionFieldListManager.Field("StormEventsCollection_Label");
            IUnitizedField stormEvent_ReturnEvent = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            IField stormEventDepthType = CollectionFieldListManager.Field("StormEventDepthType");
            IUnitizedField startTime = CollectionFieldListManager.Field("StormEvent_StartTime") as IUnitizedField;
            IUnitizedField increment = CollectionFieldListManager.Field("StormEvent_Increment") as IUnitizedField;
            IUnitizedField endTime = CollectionFieldListManager.Field("StormEvent_EndTime") as IUnitizedField;
            IUnitizedField snowCatchFactor = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor") as IUnitizedField;

            startTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            endTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            timeSettings.Label = (string)stormEventsCollectionLabel.GetValue(position);
            timeSettings.ReturnEvent = (double)stormEvent_ReturnEvent.GetDoubleValue(position);

            timeSettings.StormEventDepthType = (int)stormEventDepthType.GetValue(position);
            timeSettings.StartTime = startTime.GetDoubleValue(position);
            timeSettings.Increment = increment.GetDoubleValue(position);
            timeSettings.EndTime = endTime.GetDoubleValue(position);
            timeSettings.SnowCatchFactor = snowCatchFactor.GetDoubleValue(position);
        }

        /// <summary>
        /// Fills an import-settings element from one row and returns the row's identifier; unlike
        /// the other overload it also copies the peak depth and, in seconds, the duration.
        /// </summary>
        public Guid GetTimeSettings(int position, StormEventDictionaryImportSettingsElement element)
        {
            IField stormEventsCollectionLabel = CollectionFieldListManager.Field("StormEventsCollection_Label");
            IUnitizedField stormEvent_ReturnEvent = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            IField stormEventDepthType = CollectionFieldListManager.Field("StormEventDepthType");
            IUnitizedField startTime = CollectionFieldListManager.Field("StormEvent_StartTime") as IUnitizedField;
            IUnitizedField increment = CollectionFieldListManager.Field("StormEvent_Increment") as IUnitizedField;
            IUnitizedField endTime = CollectionFieldListManager.Field("StormEvent_EndTime") as IUnitizedField;
            
            IUnitizedField depth = CollectionFieldListManager.Field("StormEvent_StormEventDepth") as IUnitizedField;
            IUnitizedField duration = CollectionFieldListManager.Field("StormEvent_StormEventDuration") as IUnitizedField;
            IField guid = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");
            IUnitizedField snowCatchFactor = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor") as IUnitizedField;

            startTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            endTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            duration.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            element.Label = (string)stormEventsCollectionLabel.GetValue(position);
            element.ReturnEvent = (double)stormEvent_ReturnEvent.GetDoubleValue(position);

            element.StormEventDepthType = (int)stormEventDepthType.GetValue(position);
            element.StartTime = startTime.GetDoubleValue(position);
            element.Increment = increment.GetDoubleValue(position);
            element.EndTime = endTime.GetDoubleValue(position);
            // Depth is read without forcing a working unit, so it comes back in the field's
            // current unit.
            element.Depth = depth.GetDoubleValue(position);
            element.Duration = duration.GetDoubleValue(position);
            element.SnowCatchFactor = snowCatchFactor.GetDoubleValue(position);
            // A stored duration of 0 is reported as NaN, so a row with no duration is not passed
            // on as a zero-length storm.
            if (element.Duration == 0)
            {
                element.Duration = double.NaN;
            }

            // The identifier is stored as text; new Guid throws FormatException for a malformed
            // string and ArgumentNullException for null.
            return new Guid((string)guid.GetValue(position));
        }

        /// <summary>
        /// Copies a library reference's label, return event, time range and depth curve onto the
        /// existing row whose identifier equals guid, then commits. Returns that row's position, or
        /// -1 when no row or more than one row matches, in which case nothing is written.
        /// </summary>
        public int AddStormEvent(Guid guid, IEngineeringReference reference)
        {
            // Rebinds this model to the group's current collection before searching, so the
            // position found below refers to that collection.
            ResetEditorModel(StormEventsCollectionField.GetValue(StormEventGroupID));

            IField inpStormEventGUID = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");

            FilterContextCollection ssfcc = new FilterContextCollection();
            // The match is on the identifier's string form, since the identifier field stores
            // GUIDs as text.
            ssfcc.Add(inpStormEventGUID, ComparisonOperator.EqualTo, guid.ToString());

            HmIDCollection aSelectedIDs = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(
                new SortContextCollection(), ssfcc);

            int position = -1;

            // If this event is found in the collection
            if (aSelectedIDs.Count == 1)
            {
                // Get the position
                position = aSelectedIDs[0];

                // Get appropriate settings from input reference
                IField label = reference.EngineeringReferenceField("Label");
                IUnitizedField returnEvent = reference.EngineeringReferenceField("StormEvent_ReturnEvent") as IUnitizedField;
                // Return events are read and written in years on both sides, so values
                // copy without unit conversion.
                returnEvent.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
                // Reference times are read in seconds and the row's time fields below are set to
                // seconds too, so values pass straight across.
                IUnitizedField timeDataSeriesStartTime = reference.EngineeringReferenceField("StormEvent_StartTime") as IUnitizedField;
                timeDataSeriesStartTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                IUnitizedField timeDataSeriesIncrement = reference.EngineeringReferenceField("StormEvent_Increment") as IUnitizedField;
                timeDataSeriesIncrement.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                IUnitizedField timeDataSeriesEndTime = reference.EngineeringReferenceField("StormEvent_EndTime") as IUnitizedField;
                timeDataSeriesEndTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                IEditField labelDef = CollectionFieldListManager.Field("StormEventsCollection_Label") as IEditField;
                IEditField returnEventDef = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent") as IEditField;
                ((IUnitizedField)returnEventDef).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
                IEditField startTimeDef = CollectionFieldListManager.Field("StormEvent_StartTime") as IEditField;
                ((IUnitizedField)startTimeDef).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                IEditField incrementDef = CollectionFieldListManager.Field("StormEvent_Increment") as IEditField;
                ((IUnitizedField)incrementDef).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                IEditField endTimeDef = CollectionFieldListManager.Field("StormEvent_EndTime") as IEditField;
                ((IUnitizedField)endTimeDef).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                // Reads from the reference use its Id, while writes use the row position found by
                // the identifier search.
                labelDef.SetValue(position, (string)label.GetValue(reference.Id));
                returnEventDef.SetValue(position, returnEvent.GetDoubleValue(reference.Id));
                startTimeDef.SetValue(position, timeDataSeriesStartTime.GetDoubleValue(reference.Id));
                incrementDef.SetValue(position, timeDataSeriesIncrement.GetDoubleValue(reference.Id));
                endTimeDef.SetValue(position, timeDataSeriesEndTime.GetDoubleValue(reference.Id));

                // The curve's time axis and add loop use start, increment and end rounded to whole
                // seconds, while the row fields just written keep the unrounded values.
                double start = Math.Round( (double)timeDataSeriesStartTime.GetDoubleValue(reference.Id), 0);
                double increment = Math.Round( (double)timeDataSeriesIncrement.GetDoubleValue(reference.Id), 0);
                double end = Math.Round( (double)timeDataSeriesEndTime.GetDoubleValue(reference.Id), 0);

                // Add depth
                IField timeAndDepths = reference.EngineeringReferenceField("StormEventDepths");
                ICollectionFieldListManager timeAndDepthsColl = (ICollectionFieldListManager)timeAndDepths.GetValue(reference.Id);

                // A reference without depth values leaves the row's curve untouched; only the
                // scalar fields above are updated before the commit.
                if (timeAndDepthsColl.Count > 0)
                {
                    // Get time and depth fields
                    IUnitizedField timeDepthField = timeAndDepthsColl.Field("StormEventDepths_StormEventDepth") as IUnitizedField;

                    // Setup field definitions for batch edits into depth curve
                    StormEventCollectionTableEditorModelBase editorModel =
                        (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).GetValueAt(position);
                    // The row's nested curve model is fetched through the StormEventDepths field
                    // definition; its time axis is cleared and rebuilt from the rounded values
                    // before rows are added.
                    editorModel.TimeField.Clear();

                    editorModel.TimeField.Start = start;
                    editorModel.TimeField.Step = increment;

                    // The axis length comes from MathLibrary.GetRowCount with the same 5-digit
                    // rounding as the loop test below.
                    int rowcount = MathLibrary.GetRowCount(start, increment, end, 5);
                    editorModel.TimeField.SetValues(SetValuesOperation.ArrayLength, rowcount);

                    editorModel.BeginBatchEdit();

                    double timeValue = start;
                    // New times continue after any rows the curve already holds: with 3 existing
                    // rows, start 0 and increment 300, the first added row gets time 900.
                    if (editorModel.Count > 0)
                    {
                        timeValue = (editorModel.Count * increment) + start;
                    }

                    IUnitizedFieldDefinition timeField = (IUnitizedFieldDefinition)(editorModel).FieldDefinitionNamed("RainfallCurveTime");

                    // Add time and depth values to depth editor model
                    int index = 0;
                    double maxDepth = double.MinValue;
                    // The loop adds at least one row and stops once the next time passes end at 5
                    // decimal places. With start 0, increment 600 and end 1800 it adds times 0,
                    // 600, 1200 and 1800 and reads reference depths at indices 0 to 3. The number
                    // of values read follows the time range, not the reference collection's count.
                    do
                    {
                        double depthValue = timeDepthField.GetDoubleValue(index);
                        if (depthValue > maxDepth)
                        {
                            maxDepth = depthValue;
                        }
                        // Each new curve row is { depth, time }, the same order used by every
                        // batch add in this file.
                        editorModel.BatchAddNew(new object[] { depthValue, timeValue });
                        timeValue = timeValue + increment;
                        index++;
                    }
                    while (Math.Round(timeValue, 5) <= Math.Round(end, 5));

                    // Store the peak depth of the curve
                    IEditField stormEventDepth = CollectionFieldListManager.Field("StormEvent_StormEventDepth") as IEditField;
                    ((IUnitizedField)stormEventDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                    // The row's peak depth is the largest value seen in the loop, written while
                    // the depth field's working unit is inches.
                    stormEventDepth.SetValue(position, maxDepth);

                    // The batch edit ends and the nested model commits before it is stored back
                    // into the row; the model then commits the row itself.
                    editorModel.EndBatchEdit();
                    editorModel.Commit();
                    ((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).SetValueAt(position, editorModel);
                }

                Commit();
            }
            // -1 signals that the identifier was not found exactly once.
            return position;
        }

        /// <summary>
        /// Writes caller-supplied settings onto the existing row whose identifier equals guid and
        /// gives it a blank depth curve with one null depth per time step. WasConstructed is set to
        /// false, so the curve stays editable and the peak depth column shows NaN. Does nothing
        /// when the identifier does not match exactly one row.
        /// </summary>
        public void AddReturnEvent(Guid guid, string label, double returnEvent, int stormEventDepthType, double startTime,
           double increment, double endTime, double snowCatchFactor)
        {
            ResetEditorModel(StormEventsCollectionField.GetValue(StormEventGroupID));

            IField stormEvent_ReturnEvent = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            IField inpStormEventGUID = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");

            FilterContextCollection ssfcc = new FilterContextCollection();
            ssfcc.Add(inpStormEventGUID, ComparisonOperator.EqualTo, guid.ToString());

            HmIDCollection aSelectedIDs = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(
                new SortContextCollection(), ssfcc);

            if (aSelectedIDs.Count == 1)
            {
                int targetPos = aSelectedIDs[0];

                // Position is moved to the row so the positioned field definitions and the later
                // commit act on it.
                this.Position = targetPos;
                IPositioningFieldDefinition returnEvents = FieldDefinitionNamed("StormEventsCollection_ReturnEvent") as IPositioningFieldDefinition;

                // The return event goes through the field definition rather than the raw field, in
                // whatever unit that definition uses.
                returnEvents.SetValueAt(this.Position, returnEvent);

                IEditField stormEventType = CollectionFieldListManager.Field("StormEventType") as IEditField;
                // The event type is forced to the constant 1 here, while ResetStormEventTypes uses
                // Syrofen.Domain.LibraryObjects.StormEventType.DepthStormEvent.
                stormEventType.SetValue(this.Position, 1);

                IEditField stormEventDepthTypeField = CollectionFieldListManager.Field("StormEventDepthType") as IEditField;
                stormEventDepthTypeField.SetValue(this.Position, stormEventDepthType);

                IEditField stormEventCollectionsLabel = CollectionFieldListManager.Field("StormEventsCollection_Label") as IEditField;
                IEditField stormEventWasConstructed = CollectionFieldListManager.Field("StormEvent_WasConstructed") as IEditField;
                IEditField stormEventsStartTime = CollectionFieldListManager.Field("StormEvent_StartTime") as IEditField;
                IEditField stormEventsIncrement = CollectionFieldListManager.Field("StormEvent_Increment") as IEditField;
                IEditField stormEventsEndTime = CollectionFieldListManager.Field("StormEvent_EndTime") as IEditField;

                IEditField stormEventSnowCatchFactor = null;

                // Snow catch is fetched and written only for products other than
                // ProductWithoutSnowCatch; the null check further down relies on this.
                if (base.CollectionArguments.ApplicationModel.Description.HmiProduct != ProductWithoutSnowCatch)
                {
                    stormEventSnowCatchFactor = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor") as IEditField;
                }

                ((IUnitizedField)stormEventsStartTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                ((IUnitizedField)stormEventsIncrement).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                ((IUnitizedField)stormEventsEndTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                stormEventCollectionsLabel.SetValue(this.Position, label);
                stormEventsStartTime.SetValue(this.Position, startTime);
                stormEventsIncrement.SetValue(this.Position, increment);
                stormEventsEndTime.SetValue(this.Position, endTime);
                // false keeps the depth curve editable through GetCollectionReadOnly and makes
                // GetStormEventDepth show NaN for this row's peak depth.
                stormEventWasConstructed.SetValue(this.Position, false);

                if (stormEventSnowCatchFactor != null)
                {
                    stormEventSnowCatchFactor.SetValue(targetPos, snowCatchFactor);
                }
                StormEventCollectionTableEditorModelBase stormEventsD =
                    (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).GetValueAt(targetPos);

                // The nested curve's time axis is reset to the caller's start and increment
                // without rounding, unlike in AddStormEvent.
                stormEventsD.TimeField.Clear();
                stormEventsD.TimeField.Start = startTime;
                stormEventsD.TimeField.Step = increment;

                // The row count fixes the time axis length before any rows are added.
                int maximumCurveSize = MathLibrary.GetRowCount(startTime, increment, endTime, 5);
                
                stormEventsD.TimeField.SetValues(SetValuesOperation.ArrayLength, maximumCurveSize);

                stormEventsD.BeginBatchEdit();

                // Times continue after existing curve rows: 2 existing rows with start 60 and
                // increment 60 give a first new time of 180.
                double start = startTime;
                if (stormEventsD.Count > 0)
                {
                    start = (stormEventsD.Count * increment) + startTime;
                }

                IUnitizedFieldDefinition column = (IUnitizedFieldDefinition)stormEventsD.FieldDefinitionNamed("RainfallCurveTime");

                // A null depth leaves each value blank; start 0, increment 300 and end 900 add 4
                // rows at 0, 300, 600 and 900.
                do
                {
                    stormEventsD.BatchAddNew(new object[] { null, start });
                    start += increment;
                }
                while (Math.Round(start, 5) <= Math.Round(endTime, 5));

                stormEventsD.EndBatchEdit();
                stormEventsD.Commit();
                // This model leaves edit mode while the nested model is stored into the row; the
                // finally block puts it back in edit mode whether or not SetValueAt throws.
                EndEdit();

                try
                {
                    ((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).SetValueAt(targetPos, stormEventsD);
                }
                finally
                {
                    BeginEdit();
                }
                // Commit goes through the override, so it does nothing unless the edit status is
                // modified.
                Commit();
            }
        }
    
        /// <summary>
        /// Builds or rescales a generated depth curve on the existing row whose identifier equals
        /// guid. With regenerate false it scales a dimensionless library curve to newDepth over the
        /// reference's time base. With regenerate true it rescales the row's current depths by
        /// newDepth / depth and stretches the step by newDuration / duration. Returns the matched
        /// position, returns the position argument unchanged when nothing matches, and throws on
        /// duplicates.
        /// </summary>
        public int GenerateStormEvent(Guid guid, int position, IEngineeringReference reference, string label,
            double returnEvent, int stormEventDepthType, double startTime, double depth, double newDepth,
            double duration, double newDuration, bool regenerate, double snowCatchFactor)
        {
            // Definitions are dropped and rebuilt from the group's current collection, so no
            // definition bound to an earlier collection is used below.
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();

            CollectionFieldListManager = (ICollectionFieldListManager)StormEventsCollectionField.GetValue(StormEventGroupID);

            // Column definitions look up field definitions by name, so field definitions must
            // exist first.
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();

            IField stormEvent_ReturnEvent = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            IField inpStormEventGUID = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");

            FilterContextCollection ssfcc = new FilterContextCollection();
            ssfcc.Add(inpStormEventGUID, ComparisonOperator.EqualTo, guid.ToString());

            HmIDCollection aSelectedIDs = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(
                new SortContextCollection(), ssfcc);
            if (aSelectedIDs.Count == 1)
            {
                // The found row's position replaces the position argument for every write below
                // and for the return value.
                position = aSelectedIDs[0];
                this.Position = position;
                IPositioningFieldDefinition returnEvents = FieldDefinitionNamed("StormEventsCollection_ReturnEvent") as IPositioningFieldDefinition;

                returnEvents.SetValueAt(position, returnEvent);

                IEditField stormEventType = CollectionFieldListManager.Field("StormEventType") as IEditField;
                stormEventType.SetValue(position, 1);

                IEditField stormEventDepthTypeField = CollectionFieldListManager.Field("StormEventDepthType") as IEditField;
                stormEventDepthTypeField.SetValue(position, stormEventDepthType);

                IEditField stormEventCollectionsLabel = CollectionFieldListManager.Field("StormEventsCollection_Label") as IEditField;
                IEditField stormEventsStartTime = CollectionFieldListManager.Field("StormEvent_StartTime") as IEditField;
                IEditField stormEventsIncrement = CollectionFieldListManager.Field("StormEvent_Increment") as IEditField;
                IEditField stormEventsEndTime = CollectionFieldListManager.Field("StormEvent_EndTime") as IEditField;
                IEditField stormEventsWasConstructed = CollectionFieldListManager.Field("StormEvent_WasConstructed") as IEditField;

                IEditField stormEventSnowCatchFactor = null;
                IEditField stormEventLibraryGuid = null;
                IEditField stormEventCurveGuid = null;

                // Snow catch and both dimensionless curve GUID fields exist only for products
                // other than ProductWithoutSnowCatch; the null checks below skip them otherwise.
                if (base.CollectionArguments.ApplicationModel.Description.HmiProduct != ProductWithoutSnowCatch)
                {
                    stormEventSnowCatchFactor = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor") as IEditField;
                    stormEventLibraryGuid = CollectionFieldListManager.Field("StormEvent_DimensionlessCurveLibraryGUID") as IEditField;
                    stormEventCurveGuid = CollectionFieldListManager.Field("StormEvent_DimensionlessCurveGUID") as IEditField;
                }

                ((IUnitizedField)stormEventsStartTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                ((IUnitizedField)stormEventsIncrement).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                ((IUnitizedField)stormEventsEndTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                if (stormEventSnowCatchFactor != null)
                {
                    stormEventSnowCatchFactor.SetValue(position, snowCatchFactor);
                }
                // Library and curve GUIDs are stored as strings; GetDimensionlessLibraryGuid and
                // GetDimensionlessCurveGuid parse them to show the library file name and the curve
                // label.
                if (stormEventLibraryGuid != null && stormEventCurveGuid != null && reference != null)
                {
                    stormEventLibraryGuid.SetValue(position, reference.EngineeringLibrary.Guid.ToString());
                    stormEventCurveGuid.SetValue(position, reference.Guid.ToString());
                }
                // A regenerate keeps the row's existing label.
                if (!regenerate)
                {
                    stormEventCollectionsLabel.SetValue(position, label);
                }
                stormEventsStartTime.SetValue(position, startTime);
                // true makes the depth curve read-only through GetCollectionReadOnly and lets
                // GetStormEventDepth show the stored peak depth.
                stormEventsWasConstructed.SetValue(position, true);

                IEditField stormEvent_StormEventDuration = CollectionFieldListManager.Field("StormEvent_StormEventDuration") as IEditField;
                ((IUnitizedField)stormEvent_StormEventDuration).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                IEditField stormEvent_StormEventDepth = CollectionFieldListManager.Field("StormEvent_StormEventDepth") as IEditField;
                ((IUnitizedField)stormEvent_StormEventDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                // The new peak depth is written in inches before the curve is rebuilt.
                stormEvent_StormEventDepth.SetValue(position, newDepth);

                StormEventCollectionTableEditorModelBase stormEventsD =
                    (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).GetValueAt(position);

                try
                {
                    // This branch reads fields from the reference, so a reference is required
                    // whenever regenerate is false.
                    if (!regenerate)
                    {
                        IField timeDataType = reference.EngineeringReferenceField("TimeDataType");
                        DimensionlessRainfallCurveType dataType = (DimensionlessRainfallCurveType)timeDataType.GetValue(reference.Id);
                        int decimalPlaces = 0;

                        // Time curves copy the reference's increment and stop time in seconds and
                        // keep whole-second rounding (decimalPlaces 0). Any other curve type
                        // matches no case and leaves the row's increment and end time as they
                        // were.
                        switch (dataType)
                        {
                            case DimensionlessRainfallCurveType.Time:
                                IUnitizedField timeDataSeriesStartTime = reference.EngineeringReferenceField("StartTime") as IUnitizedField;
                                IUnitizedField timeDataSeriesIncrement = reference.EngineeringReferenceField("IncrementTime") as IUnitizedField;
                                IUnitizedField timeDataSeriesEndTime = reference.EngineeringReferenceField("StopTime") as IUnitizedField;

                                timeDataSeriesStartTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                                timeDataSeriesIncrement.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                                timeDataSeriesEndTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                                stormEventsStartTime.SetValue(position, startTime);
                                stormEventsIncrement.SetValue(position, timeDataSeriesIncrement.GetDoubleValue(reference.Id));
                                stormEventsEndTime.SetValue(position, timeDataSeriesEndTime.GetDoubleValue(reference.Id));
                                break;

                            case DimensionlessRainfallCurveType.DimensionlessTime:
                                IUnitizedField dimensionlessDimensionlessIncrement = reference.EngineeringReferenceField("DimIncrement") as IUnitizedField;
                                IUnitizedField dimensionlessDimensionlessTimeField = reference.EngineeringReferenceField("StopDimTime") as IUnitizedField;
                                dimensionlessDimensionlessIncrement.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
                                dimensionlessDimensionlessTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;

                                stormEventsStartTime.SetValue(position, startTime);
                                // Dimensionless times are scaled by newDuration: DimIncrement
                                // 0.05, StopDimTime 1 and newDuration 3600 s with start 0 give an
                                // increment of 180 s and an end of 3600 s. The duration field then
                                // receives the end time, which includes startTime.
                                stormEventsIncrement.SetValue(position, (dimensionlessDimensionlessIncrement.GetDoubleValue(reference.Id) * newDuration));
                                stormEventsEndTime.SetValue(position, ((dimensionlessDimensionlessTimeField.GetDoubleValue(reference.Id) * newDuration) + startTime));
                                stormEvent_StormEventDuration.SetValue(position, stormEventsEndTime.GetValue(position));
                                decimalPlaces = 4;
                                break;
                        }

                        // The library's dimensionless depths are read unitless, as fractions to be
                        // scaled by newDepth.
                        IField dimensionlessDepth = reference.EngineeringReferenceField("DimensionlessDepthsList");
                        ICollectionFieldListManager dimensionlessValues = (ICollectionFieldListManager)dimensionlessDepth.GetValue(reference.Id);
                        IUnitizedField dimensionlessDepthField = dimensionlessValues.Field("DimensionlessDepth") as IUnitizedField;
                        dimensionlessDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;

                        IEditField timeAndDepths = CollectionFieldListManager.Field("StormEventDepths") as IEditField;
                        ICollectionFieldListManager timeAndDepthsColl = (ICollectionFieldListManager)timeAndDepths.GetValue(position);
                        IEditField depthField = timeAndDepthsColl.Field("StormEventDepths_StormEventDepth") as IEditField;
                        ((IUnitizedField)depthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                        // end is read back from the row so it reflects whichever case of the
                        // switch ran.
                        double end = (double)stormEventsEndTime.GetValue(position);
                        stormEventsD.TimeField.Clear();

                        // Setup batch editting
                        stormEventsD.TimeField.Start = Math.Round(startTime, decimalPlaces);
                        // Start and step are rounded to decimalPlaces: 0 for time curves, 4 for
                        // dimensionless ones.
                        stormEventsD.TimeField.Step = Math.Round((double)stormEventsIncrement.GetValue(position), decimalPlaces);

                        IDictionary dimensionlessValuesDictionary = dimensionlessDepthField.GetValues();

                        // The axis length is the number of dimensionless values, not a count
                        // derived from start, step and end.
                        int numberOfSteps = dimensionlessValuesDictionary.Count;
                        stormEventsD.TimeField.SetValues(SetValuesOperation.ArrayLength, numberOfSteps);

                        stormEventsD.BeginBatchEdit();
                        try
                        {
                            // Add depths to collection
                            double timeValue = startTime;
                            IUnitizedFieldDefinition timeField = (IUnitizedFieldDefinition)(stormEventsD).FieldDefinitionNamed("RainfallCurveTime");
                            
                            // Times continue after existing curve rows, stepped by the rounded
                            // step.
                            if (stormEventsD.Count > 0)
                            {
                                timeValue = (stormEventsD.Count * stormEventsD.TimeField.Step) + startTime;
                            }

                            double[] depths = new double[numberOfSteps];
                            for (int i = 0; i < numberOfSteps; i++)
                            {
                                // Each fraction times newDepth gives a cumulative depth: fractions
                                // 0, 0.25, 0.6 and 1.0 with newDepth 2 give 0, 0.5, 1.2 and 2.0.
                                depths[i] = (double)dimensionlessValuesDictionary[i] * newDepth;
                            }

                            //
                            // convert the depths to incremental based on Depth type
                            //
                            if (stormEventDepthType == (int)StormEventDepthTypeEnum.IncrementalDepthType)
                            {
                                // Incremental rows store per-step depths, so the cumulative series
                                // is converted by TimeSeriesLibrary before rows are added.
                                depths = TimeSeriesLibrary.TranslateCumulativeToIncremental(depths);
                            }

                            int counter = 0;
                            // Rows are added until the time passes end at 5 decimal places or
                            // every depth has been used, whichever comes first.
                            do
                            {
                                stormEventsD.BatchAddNew(new object[] { depths[counter], timeValue });
                                timeValue += stormEventsD.TimeField.Step;
                                counter++;
                            }
                            while (Math.Round(timeValue, 5) <= Math.Round(end, 5) && counter < numberOfSteps);
                        }
                        finally
                        {
                            // EndBatchEdit sits in finally so the nested model leaves batch mode
                            // even if adding a row throws.
                            stormEventsD.EndBatchEdit();
                        }
                    }
                    else
                    {
                        // Regeneration first copies the nested model's current depths, read in
                        // inches, into an array, because the collection is emptied below.
                        ICollectionFieldListManager depthCollection = stormEventsD.CollectionFieldListManager;

                        IEditField depthDef = depthCollection.Field("StormEventDepths_StormEventDepth") as IEditField;
                        ((IUnitizedField)depthDef).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                        double[] oldDepths = new double[depthCollection.Count];
                        for (int i = 0; i < depthCollection.Count; i++)
                        {
                            oldDepths[i] = ((IUnitizedField)depthDef).GetDoubleValue(i);
                        }

                        // When the original duration needs more rows than the curve holds, depth
                        // is appended as one more value and newDuration falls back to duration, so
                        // the step ratio below becomes 1.
                        if (MathLibrary.GetRowCount(stormEventsD.TimeField.Start, stormEventsD.TimeField.Step, duration, 0) > oldDepths.Length)
                        {
                            DoubleCollection collection = new DoubleCollection(oldDepths);
                            collection.Add(depth);
                            oldDepths = collection.ToArray();

                            newDuration = duration;
                        }

                        // Rescaling runs only when neither duration is NaN and newDuration is
                        // positive. The step is multiplied by newDuration / duration: step 300 s,
                        // duration 3600 s and newDuration 7200 s give ratio 2 and step 600 s. The
                        // row's increment, end time and duration then take the new step and
                        // newDuration.
                        if (!double.IsNaN(duration) && !double.IsNaN(newDuration) &&
                            newDuration > 0)
                        {
                            // Resize the Time step for new unitless duration
                            stormEventsD.TimeField.Start = (stormEventsD.TimeField.Start / duration);
                            double ratio = newDuration / duration;
                            stormEventsD.TimeField.Step = (stormEventsD.TimeField.Step * ratio);

                            int rowcount = MathLibrary.GetRowCount(stormEventsD.TimeField.Start, stormEventsD.TimeField.Step, newDuration, 0);
                            stormEventsD.TimeField.SetValues(SetValuesOperation.ArrayLength, rowcount);

                            stormEventsStartTime.SetValue(position, startTime);
                            stormEventsIncrement.SetValue(position, stormEventsD.TimeField.Step);
                            stormEventsEndTime.SetValue(position, newDuration);
                            stormEvent_StormEventDuration.SetValue(position, newDuration);
                        }

                        // Old curve rows are deleted from the front one at a time until none
                        // remain.
                        while (depthCollection.Count > 0)
                        {
                            depthCollection.Delete(0);
                        }

                        // The nested model leaves edit mode while its collection is refilled, then
                        // is rebound to that collection and re-enters edit mode.
                        stormEventsD.EndEdit();

                        for (int i = 0; i < oldDepths.Length; i++)
                        {
                            int addedIndex = depthCollection.Add();
                            // Depths scale by newDepth / depth, the appended value included: 0.5
                            // and 1.0 with depth 2 and newDepth 3 become 0.75 and 1.5.
                            depthDef.SetValue(addedIndex, oldDepths[i] * (newDepth / depth));
                        }
                        stormEvent_StormEventDepth.SetValue(position, newDepth);
                        stormEventsD.ResetEditorModel(depthCollection);
                        stormEventsD.BeginEdit();
                    }
                }
                finally
                {
                    // This finally runs for both branches and on error. It commits the nested
                    // model and clears Position while this model is out of edit mode. It then
                    // stores the curve back into the row, writes the whole collection back under
                    // the group key, and finally restores Position and commits.
                    stormEventsD.Commit();
                    this.Position = -1;

                    // Added to sync CollectionFieldListManager
                    EndEdit();
                    try
                    {
                        ((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).SetValueAt(position, stormEventsD);
                    }
                    finally
                    {
                        // BeginEdit in the inner finally returns this model to edit mode even if
                        // SetValueAt throws; the collection is then stored back under the group
                        // key.
                        BeginEdit();
                        ((IEditField)StormEventsCollectionField).SetValue(StormEventGroupID, CollectionFieldListManager);
                    }
                    this.Position = position;
                    this.Commit();
                }
            }
            else if (aSelectedIDs.Count > 1)
            {
                // Duplicate identifiers stop the operation with an exception instead of picking
                // one of the rows.
                throw new IndexOutOfRangeException("# of indices returned greater than 1 - DUPLICATE GUIDs!");
            }
            return position;
        }

        /// <summary>
        /// Edits the settings on an already created depth return curve
        /// </summary>
        /// <param name="position"></param>
        /// <param name="oldSettings"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public int ChangeReturnEvent(int position, StormEventDepthCurveTimeSettingsElement oldSettings,
            StormEventDepthCurveTimeSettingsElement element)
        {
            // check for changed return event
            if (oldSettings.ReturnEvent != element.ReturnEvent)
            {
                // A changed return event is written both to the raw field and through the field
                // definition for this position.
                IEditField stormEventReturnEvent = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent") as IEditField;
                stormEventReturnEvent.SetValue(position, element.ReturnEvent);

                IDomainFieldDefinition ifd = (IDomainFieldDefinition)FieldDefinitionNamed("StormEventsCollection_ReturnEvent");
                ifd.SetValue(position, element.ReturnEvent);
            }

            // check for changed snow catch factor return event
            IEditField stormEventSnowCatchFactor = null;
            // Snow catch is written only when it changed and the product supports it; otherwise
            // stormEventSnowCatchFactor stays null, which the else branch below checks.
            if (oldSettings.SnowCatchFactor != element.SnowCatchFactor &&
                (base.CollectionArguments.ApplicationModel.Description.HmiProduct != ProductWithoutSnowCatch))
            {
                stormEventSnowCatchFactor = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor") as IEditField;

                stormEventSnowCatchFactor.SetValue(position, element.SnowCatchFactor);

                IDomainFieldDefinition ifd = (IDomainFieldDefinition)FieldDefinitionNamed("StormEventsCollection_SnowCatchFactor");
                ifd.SetValue(position, element.SnowCatchFactor);
            }
            IEditField storm_startTime = CollectionFieldListManager.Field("StormEvent_StartTime") as IEditField;
            IEditField storm_increment = CollectionFieldListManager.Field("StormEvent_Increment") as IEditField;
            IEditField storm_endTime = CollectionFieldListManager.Field("StormEvent_EndTime") as IEditField;


            ((IUnitizedField)storm_startTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            ((IUnitizedField)storm_increment).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            ((IUnitizedField)storm_endTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            // document is this row's nested depth curve, fetched through the StormEventDepths
            // field definition.
            StormEventCollectionTableEditorModelBase document =
                (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).GetValueAt(position);

            // The curve is rebuilt when any time setting changed or when its row count no longer
            // matches the new range; otherwise only the time fields are rewritten.
            if (oldSettings.StartTime != element.StartTime ||
                oldSettings.Increment != element.Increment ||
                oldSettings.EndTime != element.EndTime ||
                document.Count != MathLibrary.GetRowCount(element.StartTime, element.Increment, element.EndTime, 0))
            {
                IEditField stormEventDepths = CollectionFieldListManager.Field("StormEventDepths") as IEditField;
                ICollectionFieldListManager ColStormEventDepths = (ICollectionFieldListManager)stormEventDepths.GetValue(position);
                IField stormEventDepth = ColStormEventDepths.Field("StormEventDepths_StormEventDepth");

                // temp storage...
                IDictionary stormEventDepthDictionary = stormEventDepth.GetValues();
                // Old times are regenerated from the old start and increment, one per existing
                // curve row, next to the old depths.
                double[] oldHydTimeArray = new double[document.Count];
                double[] oldStormEventDepthArray = new double[document.Count];

                double oldDocStartTime = oldSettings.StartTime;
                for (int j = 0; j < document.Count; j++)
                {
                    oldHydTimeArray[j] = oldDocStartTime;
                    oldDocStartTime += oldSettings.Increment;
                    oldStormEventDepthArray[j] = (double)stormEventDepthDictionary[j];
                }

                // based on type convert depths to cumulative
                if (element.StormEventDepthType == (int)StormEventDepthTypeEnum.IncrementalDepthType)
                {
                    // Resampling works on cumulative depths, so incremental curves are converted
                    // before ChangeTimeStep and back after it; the new settings' depth type
                    // decides both conversions.
                    oldStormEventDepthArray = TimeSeriesLibrary.TranslateIncrementalToCumulative(oldStormEventDepthArray);
                }

                // ChangeTimeStep fills these from the old times and depths for the new increment,
                // start and end. If they come back empty, the loop below falls back to generated
                // times and a depth of 0.
                double[] newXAxis = new double[0];
                double[] newYAxis = new double[0];

                // regenerate temporal document
                TimeSeriesLibrary.ChangeTimeStep(
                    oldSettings.Increment,
                    element.Increment,
                    element.StartTime,
                    element.EndTime,
                    oldHydTimeArray,
                    oldStormEventDepthArray,
                    out newXAxis,
                    out newYAxis);


                // based on type convert depths to incremental
                if (element.StormEventDepthType == (int)StormEventDepthTypeEnum.IncrementalDepthType)
                {
                    newYAxis = TimeSeriesLibrary.TranslateCumulativeToIncremental(newYAxis);
                }

                // set new values for start, inc, and end time
                storm_startTime.SetValue(position, element.StartTime);
                storm_increment.SetValue(position, element.Increment);
                storm_endTime.SetValue(position, element.EndTime);

                // The time axis is reset to the new start and increment before the rows are
                // replaced.
                document.TimeField.Clear();

                // set up the time data in document
                document.TimeField.Start = element.StartTime;
                document.TimeField.Step = element.Increment;

                int numberOfSteps = MathLibrary.GetRowCount(element.StartTime, element.Increment, element.EndTime, 5);
                document.TimeField.SetValues(SetValuesOperation.ArrayLength, numberOfSteps);

                // setup batch edit
                document.BeginBatchEdit();

                // Row 0 is removed repeatedly, the ArrayList holding the single index 0, until the
                // curve is empty, all inside the batch edit.
                while (document.Count > 0)
                {
                    document.RemoveIndices(new ArrayList(new int[1]));
                }

                double timeValue = element.StartTime;
                if (document.Count > 0)
                {
                    timeValue = (document.Count * element.Increment) + element.StartTime;
                }

                IUnitizedFieldDefinition column = (IUnitizedFieldDefinition)document.FieldDefinitionNamed("RainfallCurveTime");
                int i = 0;
                double value = 0.0;
                // Each new row takes newYAxis[i] and newXAxis[i] when those arrays are filled; the
                // count follows the new time range, so start 0, increment 600 and end 3600 add 7
                // rows at 0 through 3600.
                do
                {
                    if (newYAxis.Length != 0)
                    {
                        value = newYAxis[i];
                    }

                    object[] newRow = new object[] { value, newXAxis.Length == 0 ? timeValue : newXAxis[i] };

                    document.BatchAddNew(newRow);
                    timeValue = timeValue + element.Increment;
                    i++;
                }
                while (Math.Round(timeValue, 5) <= Math.Round(element.EndTime, 5));

                // The rebuilt curve is committed, then stored back into the row and into the
                // group's collection with the same EndEdit, SetValueAt and BeginEdit sequence
                // GenerateStormEvent uses.
                document.EndBatchEdit();
                document.Commit();

                // this needs to be added incase child collection is deleted it is not removed from application inst until end
                EndEdit();
                try
                {
                    ((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventDepths")).SetValueAt(position, document);
                }
                finally
                {
                    BeginEdit();
                    ((IEditField)StormEventsCollectionField).SetValue(StormEventGroupID, CollectionFieldListManager);
                }
            }
            else
            {
                // Without a rebuild only the time fields are rewritten, plus the snow catch factor
                // again if it was written above.
                storm_startTime.SetValue(position, element.StartTime);
                storm_increment.SetValue(position, element.Increment);
                storm_endTime.SetValue(position, element.EndTime);
                if (stormEventSnowCatchFactor != null)
                {
                    stormEventSnowCatchFactor.SetValue(position, element.SnowCatchFactor);
                }
            }

            // The position argument is returned unchanged.
            return position;
        }

        #endregion Methods

        #region IListViewEditorModel Interface

        /// <summary>
        /// List view check boxes are not supported: rows never report checked, and SetCheckedAt
        /// refuses every change.
        /// </summary>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        /// <summary>
        /// Every row uses image index 0.
        /// </summary>
        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        /// <summary>
        /// Row labels come from the label field definition at the given position.
        /// </summary>
        public override string GetRowLabelAt(int aintIndex)
        {
            IPositioningFieldDefinition stormEventLabels = FieldDefinitionNamed("StormEventsCollection_Label") as IPositioningFieldDefinition;
            return (string)stormEventLabels.GetValueAt(aintIndex);
        }

        /// <summary>
        /// Writes the label and commits through the base class, so the commit runs even when this
        /// class's Commit override would skip it; it always reports success.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            IPositioningFieldDefinition stormEventLabels = FieldDefinitionNamed("StormEventsCollection_Label") as IPositioningFieldDefinition;
            stormEventLabels.SetValueAt(aposition, alabel);

            base.Commit();
            return true;
        }

        /// <summary>
        /// Sets every row's event type to DepthStormEvent and returns true if at least one row had
        /// a different type; an empty collection returns false. Nothing is committed here.
        /// </summary>
        public bool ResetStormEventTypes()
        {
            bool valueChanged = false;

            IEditField stormEventTypeFieldDef = CollectionFieldListManager.Field("StormEventType") as IEditField;

            for (int i = 0; i < CollectionFieldListManager.Count; i++)
            {
                int stormEventType = (int)stormEventTypeFieldDef.GetValue(i);

                if (stormEventType != (int)Syrofen.Domain.LibraryObjects.StormEventType.DepthStormEvent)
                {
                    stormEventTypeFieldDef.SetValue(i, (int)Syrofen.Domain.LibraryObjects.StormEventType.DepthStormEvent);
                    valueChanged = true;
                }
            }

            return valueChanged;
        }

        /// <summary>
        /// The grid cannot add rows; the add and generate methods above only update rows already
        /// found by identifier. Editing and removal are allowed.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// No check boxes are shown, but row labels can be edited through SetRowLabelAt.
        /// </summary>
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public bool SupportsRowLabelEditing
        {
            get { return true; }
        }

        #endregion // IListViewEditorModel Interface

        #region Protected Interface 

        /// <summary>
        /// Registers the field definitions in a fixed order, including extras the methods above
        /// read by name. Snow catch and both dimensionless curve GUID definitions are added only
        /// for products other than ProductWithoutSnowCatch, the same check the edit methods use.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            //Label
            IField fieldObject = null;
            fieldObject = CollectionFieldListManager.Field("StormEventsCollection_Label");
            // The label uses the field's default value and no numeric formatter.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldObject, fieldObject.Name, ((IEditField)fieldObject).DefaultValue));

            //ReturnEvent
            fieldObject = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            // Unitized definitions take the numeric formatter named by the field's own type.
            this.FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    ((IEditField)fieldObject).DefaultValue,
                    this.NumericPresentationManager[((IDomainField)fieldObject).FieldType.NumericFormatterName]));

            //StormEventDepthType
            fieldObject = CollectionFieldListManager.Field("StormEventDepthType");
            this.FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, fieldObject,
                fieldObject.Name, ((IEditField)fieldObject).DefaultValue, typeof(StormEventDepthTypeEnum),
                "stormeventdepthtype"));

            // The depth type is registered a second time under its name plus "2", as a choice
            // definition built by ChoiceFieldDefinitionFactory.
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldObject.Name + "2", this, (IEnumeratedField)fieldObject, true));

            //StormEvent_StartTime
            fieldObject = CollectionFieldListManager.Field("StormEvent_StartTime");
            this.FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    ((IEditField)fieldObject).DefaultValue,
                    this.NumericPresentationManager[((IDomainField)fieldObject).FieldType.NumericFormatterName]));

            //StormEvent_Increment
            fieldObject = CollectionFieldListManager.Field("StormEvent_Increment");
            this.FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    ((IEditField)fieldObject).DefaultValue,
                    this.NumericPresentationManager[((IDomainField)fieldObject).FieldType.NumericFormatterName]));

            //StormEvent_EndTime
            fieldObject = CollectionFieldListManager.Field("StormEvent_EndTime");
            this.FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    ((IEditField)fieldObject).DefaultValue,
                    this.NumericPresentationManager[((IDomainField)fieldObject).FieldType.NumericFormatterName]));

            //StormEvent_StormEventDepth
            fieldObject = CollectionFieldListManager.Field("StormEvent_StormEventDepth");
            // The peak depth definition reads through GetStormEventDepth, which shows NaN for rows
            // whose WasConstructed flag is false.
            this.FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    ((IEditField)fieldObject).DefaultValue,
                    this.NumericPresentationManager[((IDomainField)fieldObject).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).GetValueDelegate =
                new GetValueDelegate(GetStormEventDepth);

            //StormEvent_DimensionlessCurveLibraryGUID
            if (base.CollectionArguments.ApplicationModel.Description.HmiProduct != ProductWithoutSnowCatch)
            {
                // Both GUID definitions default to an empty string and display through delegates
                // that turn the stored GUIDs into a library file name or a curve label.
                fieldObject = CollectionFieldListManager.Field("StormEvent_DimensionlessCurveLibraryGUID");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    string.Empty));
                ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).GetValueDelegate =
                    new GetValueDelegate(GetDimensionlessLibraryGuid);

                fieldObject = CollectionFieldListManager.Field("StormEvent_DimensionlessCurveGUID");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    string.Empty));
                ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).GetValueDelegate =
                    new GetValueDelegate(GetDimensionlessCurveGuid);
            }

            //StormEvent_WasConstructed
            fieldObject = CollectionFieldListManager.Field("StormEvent_WasConstructed");
            // WasConstructed drives the curve's read-only state and the depth and GUID display
            // delegates.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldObject, fieldObject.Name,
                ((IEditField)fieldObject).DefaultValue));

            // Storm Event Depths Curve
            fieldObject = CollectionFieldListManager.Field("StormEventDepths");
            // The depth curve is a nested collection definition that builds
            // StormEventDepthsCollectionTableEditorModel instances from cloned time fields; it is
            // read-only for rows whose WasConstructed flag is true.
            this.FieldDefinitions.Add(new DepthStormEventCollectionFieldDefinition(
                        fieldObject.Name,
                       typeof(StormEventDepthsCollectionTableEditorModel),
                       this,
                       this.NumericPresentationManager,
                       fieldObject,
                       GetTimeFields()));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetCollectionReadOnly;

            //StormEventsCollection_SnowCatchFactor
            if (base.CollectionArguments.ApplicationModel.Description.HmiProduct != ProductWithoutSnowCatch)
            {
                fieldObject = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldObject, fieldObject.Name,
                    ((IEditField)fieldObject).DefaultValue, this.NumericPresentationManager[((IDomainField)fieldObject).FieldType.NumericFormatterName]));
            }
        }

        /// <summary>
        /// Column widths are fixed per field; the second depth type definition and the depth curve
        /// get no column. Every name here must already be registered by InitializeFieldDefinitions,
        /// including the product-dependent ones under the same product check.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_Label"), 15));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_ReturnEvent"), 15));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventDepthType"), 10));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_StartTime"), 12));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_Increment"), 12));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_EndTime"), 12));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_StormEventDepth"), 8));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_WasConstructed"), 10));

            if (base.CollectionArguments.ApplicationModel.Description.HmiProduct != ProductWithoutSnowCatch)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_DimensionlessCurveLibraryGUID"), 15));

                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_DimensionlessCurveGUID"), 15));

                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_SnowCatchFactor"), 15));
            }
        }

        #endregion // Protected Interface

        #region Overridden Protected methods 

        /// <summary>
        /// The base mechanism gets no graph field definitions; GraphModel builds its own axes.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            return new IGraphFieldDefinition[0];
        }

        #endregion // Overriden Protected methods

        #region Private Interface 

        /// <summary>
        /// Gives the depth curve definition clones of the start, increment and end fields, taken
        /// through ICloneable, instead of the field objects whose working units this model changes.
        /// </summary>
        private IDictionary GetTimeFields()
        {
            IDictionary dictionary = new Hashtable(3);

            dictionary.Add("StormEvent_StartTime",
               ((ICloneable)CollectionFieldListManager.Field("StormEvent_StartTime")).Clone());

            dictionary.Add("StormEvent_Increment",
                ((ICloneable)CollectionFieldListManager.Field("StormEvent_Increment")).Clone());

            dictionary.Add("StormEvent_EndTime",
               ((ICloneable)CollectionFieldListManager.Field("StormEvent_EndTime")).Clone());

            return dictionary;
        }

        #endregion // Private Interface

        #region Private Properties 

        /// <summary>
        /// Parent field holding each group's storm event collection, read and written under
        /// StormEventGroupID.
        /// </summary>
        private IField StormEventsCollectionField
        {
            get { return m_fieldStormEvents; }
        }

        private int StormEventGroupID
        {
            get { return m_intStormEventGroupID; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        #endregion // Private Properties

        #region Private Methods 

        /// <summary>
        /// Peak depth for display: NaN when the row was not constructed, otherwise the stored depth
        /// in the field's current working unit.
        /// </summary>
        private object GetStormEventDepth(IFieldDefinition fd, int id)
        {
            IUnitizedField stormEvent_StormEventDepth = CollectionFieldListManager.Field("StormEvent_StormEventDepth") as IUnitizedField;

            IField eventConstructed = CollectionFieldListManager.Field("StormEvent_WasConstructed");

            if ((bool)eventConstructed.GetValue(id) == false)
            {
                return double.NaN;
            }

            return stormEvent_StormEventDepth.GetDoubleValue(id);
        }

        /// <summary>
        /// Constructed rows get a read-only depth curve; other rows keep it editable.
        /// </summary>
        private bool GetCollectionReadOnly(IFieldDefinition fd, int id)
        {
            IField constructedField = CollectionFieldListManager.Field("StormEvent_WasConstructed");

            return (bool)constructedField.GetValue(id);
        }

        /// <summary>
        /// Shows the file name of the library named by the row's stored library GUID, when that
        /// library exists for the current product and its source is available. Otherwise it shows
        /// an empty string for rows not constructed and the localized unavailable text for
        /// constructed ones.
        /// </summary>
        private object GetDimensionlessLibraryGuid(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IField idx = ((DomainFieldDefinition)aifd).GetAttribute();

            string idxGuid = (string)idx.GetValue(aintIdOrPosition);

            // If this is a library only product or belongs to model only product and a valid guid
            if (!string.IsNullOrEmpty(idxGuid))
            {
                Guid idxLibraryGuid = Guid.Empty;
                // A string that does not parse leaves the GUID empty instead of throwing, which
                // sends the row to the fallback text.
                try
                {
                    idxLibraryGuid = new Guid(idxGuid);
                }
                catch
                {
                }

                if (idxLibraryGuid != Guid.Empty &&
                    EngineeringLibraryService.Exists(idxLibraryGuid, (HmiProductBeta)base.CollectionArguments.ApplicationModel.Description.HmiProduct))
                {
                    IEngineeringLibrary tempEngLibrary = EngineeringLibraryService.EngineeringLibrary(idxLibraryGuid, (HmiProductBeta)base.CollectionArguments.ApplicationModel.Description.HmiProduct);
                    if (tempEngLibrary.IsSourceAvailable())
                    {
                        // Only the file name of the library source is shown, without its
                        // directory.
                        return System.IO.Path.GetFileName(tempEngLibrary.Source);
                    }
                }
            }

            // An empty string means no generated curve was expected for this row.
            IPositioningFieldDefinition stormEventConstructed = FieldDefinitionNamed("StormEvent_WasConstructed") as IPositioningFieldDefinition;
            if ((bool)stormEventConstructed.GetValueAt(aintIdOrPosition) == false)
            {
                return string.Empty;
            }

            return TextManager.Current["DimensionlessCurveUnavailable"];
        }

        /// <summary>
        /// Shows the dimensionless curve's label. The library GUID comes from the library GUID
        /// definition and the curve GUID from this definition's own field. The label is returned
        /// only when both parse and the library holds that curve; the fallback follows the same
        /// rule as GetDimensionlessLibraryGuid.
        /// </summary>
        private object GetDimensionlessCurveGuid(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IField idx = ((DomainFieldDefinition)FieldDefinitionNamed("StormEvent_DimensionlessCurveLibraryGUID")).GetAttribute();
            string idxGuid = (string)idx.GetValue(aintIdOrPosition);

            // If this is a library only product or belongs to model only product and a valid guid
            if (!string.IsNullOrEmpty(idxGuid))
            {
                Guid idxLibraryGuid = Guid.Empty;
                try
                {
                    idxLibraryGuid = new Guid(idxGuid);
                }
                catch
                {
                }

                if (idxLibraryGuid != Guid.Empty &&
                    EngineeringLibraryService.Exists(idxLibraryGuid, (HmiProductBeta)base.CollectionArguments.ApplicationModel.Description.HmiProduct))
                {
                    IEngineeringLibrary tempEngLibrary = EngineeringLibraryService.EngineeringLibrary(idxLibraryGuid, (HmiProductBeta)base.CollectionArguments.ApplicationModel.Description.HmiProduct);

                    // idx and idxGuid are reused to read this definition's own curve GUID once the
                    // library is known.
                    idx = ((DomainFieldDefinition)aifd).GetAttribute();
                    idxGuid = (string)idx.GetValue(aintIdOrPosition);
                    if (!string.IsNullOrEmpty(idxGuid))
                    {
                        Guid idGuid = Guid.Empty;
                        try
                        {
                            idGuid = new Guid(idxGuid);
                        }
                        catch
                        {
                        }

                        // A Guid.Empty left by a failed parse counts as absent, as does a curve
                        // the library does not hold.
                        if (idGuid != Guid.Empty &&
                            tempEngLibrary.Exists(idGuid))
                        {
                            IEngineeringReference er = tempEngLibrary.GetEngineeringObject(idGuid);

                            return er.Label;
                        }
                    }
                }
            }

            IPositioningFieldDefinition stormEventConstructed = FieldDefinitionNamed("StormEvent_WasConstructed") as IPositioningFieldDefinition;
            if ((bool)stormEventConstructed.GetValueAt(aintIdOrPosition) == false)
            {
                return string.Empty;
            }

            return TextManager.Current["DimensionlessCurveUnavailable"];
        }

        #endregion Private Methods
    }
}
