/*
 * Edits a collection of intensity storm events, one row per event, each holding a label, return
 * event, start, increment and end times, a depth, construction flags and a nested table of
 * intensity values. The collection is the value of a collection field at a group ID. The public
 * editing methods find a row by its stored identifier GUID, write the row's scalar fields with
 * seconds as the working time unit, and rebuild the nested intensity table inside a batch edit.
 * They then write the table back between EndEdit and BeginEdit and commit. GraphModel turns every
 * row's intensities into a stair-step line series over a shared time axis. Field definitions must
 * be built before column definitions, which look them up by name, and several fields and columns
 * exist only when the application's product is not the one value excluded by the repeated product
 * check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    //***************************************************************************
    //IntensityStormEventsCollectionEditorModel
    //***************************************************************************
    /// <include file='IntensityStormEventsCollectionEditorModel.xml' path='Class/Comments/Comment[@Id="Intro"]/*'/>
    public class IntensityStormEventsCollectionEditorModel : StormSewerCollectionElementTableEditorModelBase, IListViewEditorModel
    {
        #region Private Fields
        /// <summary>
        /// The collection field whose value at the group ID is the field list manager holding every
        /// storm event row; GenerateStormEvent and ApplyChangesToStormEvent write the edited
        /// manager back to it, and AddStormEvent, AddReturnEvent and GenerateStormEvent reload from
        /// it.
        /// </summary>
        private IField m_fieldStormEvents;
        /// <summary>
        /// Row identifier passed to StormEventsCollectionField.GetValue and SetValue to reach this
        /// group's storm event collection.
        /// </summary>
        private int m_intStormEventGroupID;
        /// <summary>
        /// Data set handed to StormEventIncrementalField when GraphModel builds each series' Y
        /// values.
        /// </summary>
        private IDomainDataSet m_domainDataSet;
        #endregion

        #region Constructors

        //***************************************************************************
        //Constructor: IntensityStormEventsCollectionEditorModel
        //***************************************************************************
        /// <include file='IntensityStormEventsCollectionEditorModel.xml' path='Class/Constructors/Constructor/Comments/Comment[@Id="Overview"]/*'/>
        /// <param name="aicflm">
        ///		<para>I</para>
        ///		<para>The list manager responsible for the storm events collection fields being edited.</para>
        ///	</param>
        /// <param name="stringName">
        ///		<para>I</para>
        ///		<para>The name of the model.</para>
        ///	</param>
        /// <param name="anpm">
        ///		<para>I</para>
        ///		<para>The app manager responsible for maintaining unit formatting.</para>
        ///	</param>
        /// <param name="args">
        ///		<para>I</para>
        ///		<para>The parameters for this collection being edited.</para>
        ///	</param>
        public IntensityStormEventsCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IField stormEventsCollectionField, int stormEventGroupID, IDomainDataSet domainDataSet, CollectionEventArgs args)
            : base(aicflm, stringName, anpm, args)
        {
            // Only stored here; the base constructor has already received the list manager, name,
            // presentation manager and arguments.
            m_fieldStormEvents = stormEventsCollectionField;
            m_intStormEventGroupID = stormEventGroupID;
            m_domainDataSet = domainDataSet;
            
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override int Commit()
        {
            // Reports whether the edit status is modified and writes nothing itself: 0 when
            // unmodified, 1 otherwise. The callers in this class discard the result.
            if (!IsEditStatusModified())
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        //***********************************************************************************************************************************
        //GraphModel: Syrofen.Framework.Adapting.IGraphModel
        //***********************************************************************************************************************************
        /// <summary>
        ///  Returns a graph of this collection
        /// </summary>
        /// <returns></returns>
        public override IGraphModel GraphModel()
        {
            // With no rows there is nothing to plot, and returning here keeps the later
            // listYAxisDefinitions[0] access from running on an empty list.
            if (Count == 0)
            {
                return null;
            }

            // Old series are removed before new ones are added, so repeated calls do not stack
            // duplicate series onto the model returned at the end.
            NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

            // Nested collection field: its value at a row is that row's own list manager of
            // intensity values.
            IField fieldStormEventIntensities = CollectionFieldListManager.Field("StormEventIntensities");

            IUnitizedField uiStartTime = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_StartTime");
            IUnitizedField uiIncrement = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_Increment");
            IUnitizedField uiEndTime = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_EndTime");
            // All three time fields are read in seconds from here on, so start, increment and end
            // mix consistently in the min and max comparisons and in the time axes built below.
            uiStartTime.WorkingUnitIndex = Unit.Seconds.UnitIndex;
            uiIncrement.WorkingUnitIndex = Unit.Seconds.UnitIndex;
            uiEndTime.WorkingUnitIndex = Unit.Seconds.UnitIndex;

            #region determine the max of all the time series'
            // Seeds chosen so the first row always replaces them: MaxValue for the two minimums
            // and MinValue for the maximum.
            double dblOverallMinTime = Double.MaxValue;
            double dblOverallMinIncrement = Double.MaxValue;
            double dblOverallMaxEndTime = Double.MinValue;

            IList<IGraphFieldDefinition> listYAxisDefinitions = new List<IGraphFieldDefinition>();
            IList<IGraphFieldDefinition> listXAxisDefinitions = new List<IGraphFieldDefinition>();

            // One pass per storm event, tracking the overall time extent and building a paired X
            // (time) and Y (intensity) definition for the row.
            for (int i = 0; i < Count; i++)
            {
                double dblStartTime = uiStartTime.GetDoubleValue(i);
                double dblIncrement = uiIncrement.GetDoubleValue(i);
                double dblEndTime = uiEndTime.GetDoubleValue(i);

                // Example: rows (start 0, increment 300, end 3600) and (start 600, increment 60,
                // end 1800) give an overall start of 0, a smallest increment of 60 and a latest
                // end of 3600.
                if (dblStartTime < dblOverallMinTime)
                {
                    dblOverallMinTime = dblStartTime;
                }
                if (dblIncrement < dblOverallMinIncrement)
                {
                    dblOverallMinIncrement = dblIncrement;
                }
                if (dblEndTime > dblOverallMaxEndTime)
                {
                    dblOverallMaxEndTime = dblEndTime;
                }

                // Each row's nested list manager holds its intensity values; its Count tells the
                // incremental field how many values it covers.
                ICollectionFieldListManager calcmanager = (ICollectionFieldListManager)fieldStormEventIntensities.GetValue(i);
                IUnitizedField uifDepthValues = (IUnitizedField)calcmanager.Field("StormEventIntensities_StormEventIntensity");
                // Wraps the row's intensity values together with the row's start time; this
                // wrapper, not the raw field, is plotted on the left axis.
                IUnitizedField uiStormEventIntensityIncremental = new StormEventIncrementalField(DomainDataSet, uifDepthValues, calcmanager.Count, dblStartTime);

                // The left-axis formatter is looked up by the numeric formatter name of the raw
                // intensity field's type.
                IGraphFieldDefinition igfdDepth = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), uiStormEventIntensityIncremental,
                    NumericPresentationManager[((IDomainField)uifDepthValues).FieldType.NumericFormatterName]);

                StormEventTimeField timeField = new StormEventTimeField();
                // Start and step are rounded to whole seconds, so a stored start of 599.6 s plots
                // at 600 s; the same rounded values feed the row count below.
                timeField.Start = Math.Round(dblStartTime, 0);
                timeField.Step = Math.Round(dblIncrement, 0);
                int rowCount = MathLibrary.GetRowCount(Math.Round(dblStartTime, 0), Math.Round(dblIncrement, 0), Math.Round(dblEndTime, 0), 0);
                // The time field is sized to the row count computed from the rounded start, step
                // and end, with 0 passed as the rounding precision.
                timeField.SetValues(SetValuesOperation.ArrayLength, rowCount);
                IGraphFieldDefinition igfdTime = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), timeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]);

                // Both lists are appended together, so index i in each list refers to the same
                // storm event row.
                listXAxisDefinitions.Add(igfdTime);
                listYAxisDefinitions.Add(igfdDepth);
            }
            // Shared bottom axis over every row: earliest start, finest increment and latest end,
            // each rounded to whole seconds; in the example above it starts at 0 s, steps by 60 s
            // and is sized to reach 3600 s.
            TimeField overallTimeField = new TimeField();
            overallTimeField.Start = Math.Round(dblOverallMinTime, 0);
            overallTimeField.Step = Math.Round(dblOverallMinIncrement, 0);
            int overallTimeRowCount = MathLibrary.GetRowCount(Math.Round(dblOverallMinTime, 0), Math.Round(dblOverallMinIncrement, 0), Math.Round(dblOverallMaxEndTime, 0), 0);
            overallTimeField.SetValues(SetValuesOperation.ArrayLength, overallTimeRowCount);
            IGraphFieldDefinition igfdOverallTime = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), overallTimeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]);

            #endregion


            // Labels are fetched once as a dictionary, which is then indexed by the same row index
            // i used for the definitions.
            IField stormLabels = CollectionFieldListManager.Field("StormEventsCollection_Label");
            IDictionary labelValues = stormLabels.GetValues();
            //iterate through all of the return values as series in this graph
            ArrayList listSeriesModels = new ArrayList(listYAxisDefinitions.Count);
            // Builds one stair-step line series per row from its paired X and Y definitions, named
            // by the row's label.
            for (int i = 0; i < listYAxisDefinitions.Count; i++)
            {
                IGraphFieldDefinition[] arrdefinitions1 =
                        {
                        listXAxisDefinitions[i],
                        listYAxisDefinitions[i]
                    };

                IGraphSeriesModel graphseriesmodel = new StairsGraphSeriesModel((string)labelValues[i], ChartType.Line, arrdefinitions1, true);
                double[] dblXValues = (double[])(listXAxisDefinitions[i].GetValues(graphseriesmodel));
                double[] dblYvalues = (double[])(listYAxisDefinitions[i].GetValues(graphseriesmodel));

                listSeriesModels.Add(graphseriesmodel);
            }

            // Series are added in reverse row order, so the last storm event is added first and
            // the first event last.
            for (int i = listYAxisDefinitions.Count - 1; i >= 0; i--)
            {
                NewGenericCollectionGraphModel().GraphSeriesModels.Add((IGraphSeriesModel)listSeriesModels[i]);
            }

            // The graph-level axes pair the shared overall time axis with the first row's
            // intensity definition; Count was checked above, so index 0 exists.
            NewGenericCollectionGraphModel().GraphFieldDefinitions =
                new IGraphFieldDefinition[]
                    {
                    igfdOverallTime,
                    listYAxisDefinitions[0]
                };

            // Returns the model obtained through the same call used for all the additions above.
            return NewGenericCollectionGraphModel();

        }
        //***********************************************************************************************************************************
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the hyetograph table model settings
        /// </summary>
        /// <param name="position"></param>
        /// <param name="timeSettings"></param>
        public void GetTimeSettings(int position, StormEventCurveTimeSettingsElement timeSettings)
        {
            // Fills the caller's settings object from the row at position; the three times are
            // read in seconds once their working units are set below.
            IField stormLabels = CollectionFieldListManager.Field("StormEventsCollection_Label");
            IUnitizedField retEventField = (IUnitizedField)CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            IUnitizedField startTimeValues = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_StartTime");
            IUnitizedField incrementValues = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_Increment");
            IUnitizedField endTimeValues = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_EndTime");
            IUnitizedField scfValues = null;
            // The snow catch factor field is fetched only when the product is not the excluded
            // value; otherwise scfValues stays null and the element's snow catch factor keeps
            // whatever the caller set.
            if ((HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
            {
                scfValues = (IUnitizedField)CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
            }

            startTimeValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;
            incrementValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;
            endTimeValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;

            // The label is cast straight to string, so a row whose label value is some other type
            // throws InvalidCastException here.
            timeSettings.Label = (string)stormLabels.GetValue(position);
            timeSettings.ReturnEvent = retEventField.GetDoubleValue(position);
            timeSettings.StartTime = startTimeValues.GetDoubleValue(position);
            timeSettings.Increment = incrementValues.GetDoubleValue(position);
            timeSettings.EndTime = endTimeValues.GetDoubleValue(position);
            if (scfValues != null)
            {
                timeSettings.SnowCatchFactor = scfValues.GetDoubleValue(position);
            }
        }

        /// <summary>
        /// Reads the same values as the other GetTimeSettings overload plus depth and duration, and
        /// outside the excluded product also the snow catch factor and Chicago storm coefficients;
        /// returns the row's stored identifier as a Guid.
        /// </summary>
        public Guid GetTimeSettings(int position, StormEventDictionaryImportSettingsElement element)
        {
            IField stormLabels = CollectionFieldListManager.Field("StormEventsCollection_Label");
            IUnitizedField retEventField = (IUnitizedField)CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            IUnitizedField startTimeValues = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_StartTime");
            IUnitizedField incrementValues = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_Increment");
            IUnitizedField endTimeValues = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_EndTime");
            IUnitizedField depthField = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_StormEventDepth");
            IUnitizedField durationField = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_StormEventDuration");
            IField guidField = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");
            IUnitizedField scfValues = null;
            IUnitizedField coefA = null;
            IUnitizedField conB = null;
            IUnitizedField expoC = null;
            IUnitizedField fracR = null;
            IField wasConstructed = null;
            // All six extra fields are fetched under one product check, so the null test on
            // scfValues below decides for all of them.
            if ((HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
            {
                scfValues = (IUnitizedField)CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
                coefA = (IUnitizedField)CollectionFieldListManager.Field("ChicagoStormType_CoeffA");
                conB = (IUnitizedField)CollectionFieldListManager.Field("ChicagoStormType_ConstB");
                expoC = (IUnitizedField)CollectionFieldListManager.Field("ChicagoStormType_ExpoC");
                fracR = (IUnitizedField)CollectionFieldListManager.Field("ChicagoStormType_FractionR");
                wasConstructed = CollectionFieldListManager.Field("ChicagoStormType_WasConstructed");
            }

            startTimeValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;
            incrementValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;
            endTimeValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;
            // Duration is read in seconds like the three times; depth keeps its field's current
            // working unit.
            durationField.WorkingUnitIndex = Unit.Seconds.UnitIndex;

            element.Label = (string)stormLabels.GetValue(position);
            element.ReturnEvent = retEventField.GetDoubleValue(position);
            element.StartTime = startTimeValues.GetDoubleValue(position);
            element.Increment = incrementValues.GetDoubleValue(position);
            element.EndTime = endTimeValues.GetDoubleValue(position);
            element.Depth = depthField.GetDoubleValue(position);
            element.Duration = durationField.GetDoubleValue(position);
            if (scfValues != null)
            {
                element.SnowCatchFactor = scfValues.GetDoubleValue(position);
                element.CoefficientA = coefA.GetDoubleValue(position);
                element.ConstantB = conB.GetDoubleValue(position);
                element.ExponentC = expoC.GetDoubleValue(position);
                element.PeakingFactor = fracR.GetDoubleValue(position);
                // The Chicago construction flag is unboxed straight to bool, so the stored value
                // at this row must be a bool.
                element.IsChicagoData = (bool)wasConstructed.GetValue(position);
            }
            // The identifier is stored as text; new Guid throws FormatException when the text is
            // not a GUID and ArgumentNullException when it is null.
            return new Guid((string)guidField.GetValue(position));
        }

        /// <summary>
        /// Copies a library storm event reference into the existing row whose identifier matches
        /// guid and rebuilds that row's intensity table from the reference values. Returns the row
        /// position, or -1 when the filter finds no row or more than one, in which case nothing is
        /// written.
        /// </summary>
        public int AddStormEvent(Guid guid, IEngineeringReference reference)
        {
            // Reloads the editor model from the group's current collection, so the identifier
            // search and the writes below act on the latest rows.
            ResetEditorModel((ICollectionFieldListManager)StormEventsCollectionField.GetValue(StormEventGroupID));
            IField guidField = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filters = new FilterContextCollection();
            // Rows are matched against the text of guid.ToString(), so a match depends on the
            // stored identifier text equalling that form.
            filters.Add(guidField, ComparisonOperator.EqualTo, guid.ToString());
            HmIDCollection ids = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(new SortContextCollection(), filters);
            int position = -1;
            if (ids.Count == 1)
            {
                position = ids[0];
                
                //update the return period fields
                IField labelField = reference.EngineeringReferenceField("Label");
                // Reference fields get their working units first, return event in years and the
                // three times in seconds, matching the units set on the destination fields below
                // so values copy across in the same units.
                IUnitizedField retEventField = (IUnitizedField)reference.EngineeringReferenceField("StormEvent_ReturnEvent");
                retEventField.WorkingUnitIndex = Unit.Years.UnitIndex;
                IUnitizedField startTimeValues = (IUnitizedField)reference.EngineeringReferenceField("StormEvent_StartTime");
                startTimeValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;
                IUnitizedField incrementValues = (IUnitizedField)reference.EngineeringReferenceField("StormEvent_Increment");
                incrementValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;
                IUnitizedField endTimeValues = (IUnitizedField)reference.EngineeringReferenceField("StormEvent_EndTime");
                endTimeValues.WorkingUnitIndex = Unit.Seconds.UnitIndex;

                IEditField labelField1 = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_Label");
                IEditField retEventField1 = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
                ((IUnitizedField)retEventField1).WorkingUnitIndex = Unit.Years.UnitIndex;
                IEditField startTimeValues1 = (IEditField)CollectionFieldListManager.Field("StormEvent_StartTime");
                ((IUnitizedField)startTimeValues1).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                IEditField incrementValues1 = (IEditField)CollectionFieldListManager.Field("StormEvent_Increment");
                ((IUnitizedField)incrementValues1).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                IEditField endTimeValues1 = (IEditField)CollectionFieldListManager.Field("StormEvent_EndTime");
                ((IUnitizedField)endTimeValues1).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                IEditField stormEventType = (IEditField)CollectionFieldListManager.Field("StormEventType");
                // The row is marked as an intensity storm event before its values are overwritten.
                stormEventType.SetValue(position, (int)StormEventType.IntensityStormEvent);
                labelField1.SetValue(position, (String)labelField.GetValue(reference.Id));
                retEventField1.SetValue(position, retEventField.GetDoubleValue(reference.Id));
                startTimeValues1.SetValue(position, startTimeValues.GetDoubleValue(reference.Id));
                incrementValues1.SetValue(position, incrementValues.GetDoubleValue(reference.Id));
                endTimeValues1.SetValue(position, endTimeValues.GetDoubleValue(reference.Id));
                // The times are read again for the table rebuild; they are the same values just
                // copied into the row.
                double start = startTimeValues.GetDoubleValue(reference.Id);
                double increment = incrementValues.GetDoubleValue(reference.Id);
                double end = endTimeValues.GetDoubleValue(reference.Id);

                IField stormIntensitiesField = reference.EngineeringReferenceField("StormEventIntensities");
                ICollectionFieldListManager stormIntensitiesCollection = (ICollectionFieldListManager)stormIntensitiesField.GetValue(reference.Id);

                // An empty intensity list on the reference leaves the row's existing table
                // untouched, although the scalar fields above have already been copied.
                if (stormIntensitiesCollection.Count > 0)
                {
                    IUnitizedField stormIntensityValues = (IUnitizedField)stormIntensitiesCollection.Field("StormEventIntensities_StormEventIntensity");
                    // The positioning definition yields the row's nested table editor model, which
                    // is edited here and later written back with SetValueAt.
                    StormEventCollectionTableEditorModelBase atablemodel = (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventIntensities")).GetValueAt(position);
                    // The table's time field is cleared and resized to the reference timing, with
                    // rounding precision 5 passed to the row count.
                    atablemodel.TimeField.Clear();
                    atablemodel.TimeField.Start = start;
                    atablemodel.TimeField.Step = increment;

                    int rowCount = MathLibrary.GetRowCount(start, increment, end, 5);
                    atablemodel.TimeField.SetValues(SetValuesOperation.ArrayLength, rowCount);

                    // All rows below are added between BeginBatchEdit and EndBatchEdit.
                    atablemodel.BeginBatchEdit();

                    double time = start;
                    IUnitizedFieldDefinition unitizedFieldDefinition;
                    // When the table still holds rows, new rows continue after them: with 3
                    // existing rows, increment 300 and start 0, the first added time is 900.
                    if (atablemodel.Count > 0)
                    {
                        time = atablemodel.Count * increment + start; //start from the highest count and add the time to it to
                        //increment forward in 
                    }
                    unitizedFieldDefinition = (IUnitizedFieldDefinition)atablemodel.FieldDefinitionNamed("RainfallCurveTime");

                    int iloop = 0;
                    double dblLargestIntensityValue = double.MinValue;
                    // The do-while adds at least one row even when end is before start; pass n
                    // takes reference intensity n. Times are compared rounded to 5 decimals so
                    // accumulated addition error does not drop the last step: start 0, increment
                    // 300, end 900 adds rows at 0, 300, 600 and 900 to an empty table.
                    do
                    {
                        // Values are read in the reference field's current working unit, since
                        // none is set on stormIntensityValues.
                        double newValue = stormIntensityValues.GetDoubleValue(iloop);

                        if (newValue > dblLargestIntensityValue)
                        {
                            dblLargestIntensityValue = newValue;
                        }


                        atablemodel.BatchAddNew(new object[] { newValue, time });
                        time += increment;
                        iloop++;
                    }
                    while (Math.Round(time, 5) <= Math.Round(end, 5)); //ugly hack to avoid floating point errors adding numbers out to n decimal places

                    // The depth written is the largest value read times the increment in seconds,
                    // stored with inches as the field's working unit.
                    IEditField stormDepthField = (IEditField)CollectionFieldListManager.Field("StormEvent_StormEventDepth");
                    ((IUnitizedField)stormDepthField).WorkingUnitIndex = Unit.Inches.UnitIndex;
                    stormDepthField.SetValue(position, dblLargestIntensityValue * increment);
                    // The batch is closed and the table committed before it is written back
                    // through the row's intensities definition.
                    atablemodel.EndBatchEdit();
                    atablemodel.Commit();
                    IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)FieldDefinitionNamed("StormEventIntensities");
                    ipfd.SetValueAt(position, atablemodel);
                }
                // Commit here only reports edit status, and its result is discarded.
                Commit();
            }
            return position;
        }

        /// <summary>
        /// Writes the given label, return event, times and snow catch factor into the row matching
        /// guid, marks it as a non-constructed intensity event, and pads its intensity table with
        /// empty rows out to endTime. Does nothing when the identifier matches no row or more than
        /// one.
        /// </summary>
        public void AddReturnEvent(Guid guid, string label, double returnEvent, double startTime, double increment, double endTime, double snowCatchFactor)
        {
            ResetEditorModel((ICollectionFieldListManager)StormEventsCollectionField.GetValue(StormEventGroupID));
            IField retEventField = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            IField guidField = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(guidField, ComparisonOperator.EqualTo, guid.ToString());
            HmIDCollection ids = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(new SortContextCollection(), filters);
            if (ids.Count == 1)
            {
                int position = ids[0];
                
                //update the return period fields
                IPositioningFieldDefinition ireddefSrc = FieldDefinitionNamed("StormEventsCollection_ReturnEvent") as IPositioningFieldDefinition;
                // The return event goes through its field definition, while label and times below
                // are written straight to their fields.
                ireddefSrc.SetValueAt(position, returnEvent);

                IEditField stormEventType = (IEditField)CollectionFieldListManager.Field("StormEventType");
                stormEventType.SetValue(position, (int)StormEventType.IntensityStormEvent);

                //update the generic event settings
                IEditField labelField = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_Label");
                IEditField startTimeValues = (IEditField)CollectionFieldListManager.Field("StormEvent_StartTime");
                IEditField incrementValues = (IEditField)CollectionFieldListManager.Field("StormEvent_Increment");
                IEditField endTimeValues = (IEditField)CollectionFieldListManager.Field("StormEvent_EndTime");

                IEditField scfValues = null;
                //PreScenario 1.0 does not have this field
                if ((HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
                {
                    scfValues = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
                }

                // Rows entered this way are flagged as not constructed, which leaves the intensity
                // table editable through GetCollectionReadOnly unless the Chicago flag is set.
                IEditField constructed = (IEditField)CollectionFieldListManager.Field("StormEvent_WasConstructed");

                ((IUnitizedField)startTimeValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                ((IUnitizedField)incrementValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                ((IUnitizedField)endTimeValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;

                // These writes follow the working-unit changes above, so startTime, increment and
                // endTime are taken as seconds.
                labelField.SetValue(position, label);
                startTimeValues.SetValue(position, startTime);
                incrementValues.SetValue(position, increment);
                endTimeValues.SetValue(position, endTime);
                constructed.SetValue(position, false);
                if (scfValues != null)
                {
                    scfValues.SetValue(position, snowCatchFactor);
                }

                // Existing intensity rows are kept; only the time field is reset and sized to the
                // new timing.
                StormEventCollectionTableEditorModelBase atablemodel = (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventIntensities")).GetValueAt(position);
                atablemodel.TimeField.Clear();
                atablemodel.TimeField.Start = startTime;
                atablemodel.TimeField.Step = increment;
                int rowCount = MathLibrary.GetRowCount(startTime, increment, endTime, 5);
                atablemodel.TimeField.SetValues(SetValuesOperation.ArrayLength, rowCount);
                
                // Time for the first new row lies after any existing rows, e.g. 4 rows, increment
                // 300 and start 0 give 1200.
                double time = startTime;
                
                if (atablemodel.Count > 0)
                {
                    time = atablemodel.Count * increment + startTime;
                }
                
                // Rows are added only while the table falls short of endTime. Example: with 4
                // rows, start 0, increment 300 and end 1800, rows at 1200, 1500 and 1800 are added
                // with a null intensity; a table already reaching 1800 gets none.
                if (endTime > time)
                {
                    atablemodel.BeginBatchEdit();
                    IUnitizedFieldDefinition unitizedFieldDefinition = (IUnitizedFieldDefinition)atablemodel.FieldDefinitionNamed("RainfallCurveTime");
                    do
                    {
                        atablemodel.BatchAddNew(new object[] { null, time });
                        time += increment;
                    }
                    while (Math.Round(time, 5) <= Math.Round(endTime, 5));  //ugly hack to avoid floating point errors adding numbers out to n decimal places

                    atablemodel.EndBatchEdit();
                }

                // Committed even when no rows were added, since the time field was reset above.
                atablemodel.Commit();

                // The table is written back outside edit mode, and the finally block restores edit
                // mode even if SetValueAt throws.
                EndEdit();
                try
                {
                    ((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventIntensities")).SetValueAt(position, atablemodel);
                }
                finally
                {
                    BeginEdit();
                }
                // Reports edit status; the result is not used.
                Commit();
            }
        }

        /// <summary>
        /// Builds a constructed storm for the row matching guid, either by scaling a dimensionless
        /// reference curve or, when regenerate is true, by rescaling the row's existing intensities
        /// to a new depth and duration. Returns the matched position, or the passed position
        /// unchanged when no row matches, and throws when more than one row matches.
        /// </summary>
        public int GenerateStormEvent(Guid guid, int position, IEngineeringReference reference, string label, double returnEvent, double startTime, double depth, double newDepth, double duration, double newDuration, bool regenerate, double snowCatchFactor)
        {
            // Both definition lists are cleared and rebuilt from the group's current collection,
            // field definitions first because column definitions look them up by name.
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();

            //reinitialize after a clear
            //necessary so the model has extra property set before intializing the fields
            CollectionFieldListManager = (ICollectionFieldListManager)StormEventsCollectionField.GetValue(StormEventGroupID);
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();

            IField retEventField = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            IField guidField = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(guidField, ComparisonOperator.EqualTo, guid.ToString());
            HmIDCollection ids = (HmIDCollection)((ISelectableManager)CollectionFieldListManager).SelectElementIDs(new SortContextCollection(), filters);

            // A NaN newDuration means keep the current duration; after this step newDuration is
            // NaN only if duration is NaN too.
            if (Double.IsNaN(newDuration))
            {
                //use the same duration
                newDuration = duration;
            }

            if (ids.Count == 1)
            {
                position = ids[0];
                
                //update the return period fields
                IPositioningFieldDefinition ireddefSrc = FieldDefinitionNamed("StormEventsCollection_ReturnEvent") as IPositioningFieldDefinition;
                // The return event is set through its field definition; the remaining scalar
                // values are written straight to the raw fields.
                ireddefSrc.SetValueAt(position, returnEvent);

                IEditField stormEventType = (IEditField)CollectionFieldListManager.Field("StormEventType");
                stormEventType.SetValue(position, (int)StormEventType.IntensityStormEvent);

                //update the generic event settings
                IEditField labelField = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_Label");
                IEditField startTimeValues = (IEditField)CollectionFieldListManager.Field("StormEvent_StartTime");
                IEditField incrementValues = (IEditField)CollectionFieldListManager.Field("StormEvent_Increment");
                IEditField endTimeValues = (IEditField)CollectionFieldListManager.Field("StormEvent_EndTime");

                IEditField scfValues = null;
                IEditField dimlessLibGUID = null;
                IEditField dimlessGUID = null;
                //PreScenario 1.0 does not have this field
                if ((HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
                {
                    scfValues = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
                    dimlessLibGUID = (IEditField)CollectionFieldListManager.Field("StormEvent_DimensionlessCurveLibraryGUID");
                    dimlessGUID = (IEditField)CollectionFieldListManager.Field("StormEvent_DimensionlessCurveGUID");
                }

                IEditField constructed = (IEditField)CollectionFieldListManager.Field("StormEvent_WasConstructed");

                ((IUnitizedField)startTimeValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                ((IUnitizedField)incrementValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                ((IUnitizedField)endTimeValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;

                labelField.SetValue(position, label);
                startTimeValues.SetValue(position, startTime);
                // Marking the row as constructed makes GetStormEventDepth show its depth and
                // GetCollectionReadOnly lock its intensity table.
                constructed.SetValue(position, true);

                IEditField durationField = (IEditField)CollectionFieldListManager.Field("StormEvent_StormEventDuration");
                ((IUnitizedField)durationField).WorkingUnitIndex = Unit.Seconds.UnitIndex;
                IEditField depthField = (IEditField)CollectionFieldListManager.Field("StormEvent_StormEventDepth");
                ((IUnitizedField)depthField).WorkingUnitIndex = Unit.Inches.UnitIndex;
                // Duration is written in seconds and depth in inches, per the working units just
                // set.
                durationField.SetValue(position, newDuration);
                depthField.SetValue(position, newDepth);
                if(scfValues != null)
                {
                    scfValues.SetValue(position, snowCatchFactor);
                }

                // Library and curve identifiers are stored only when both fields exist (outside
                // the excluded product) and a reference is given; GetDimensionlessLibraryGuid and
                // GetDimensionlessCurveGuid turn them into display text.
                if (dimlessLibGUID != null && dimlessGUID != null && reference != null)
                {
                    dimlessLibGUID.SetValue(position, reference.EngineeringLibrary.Guid.ToString());
                    dimlessGUID.SetValue(position, reference.Guid.ToString());
                }

                // Whichever branch runs, the finally block below commits this table and writes it
                // back to the row.
                StormEventCollectionTableEditorModelBase atablemodel = (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventIntensities")).GetValueAt(position);
                try
                {
                    // This path reads the reference's fields, so reference must be non-null
                    // whenever regenerate is false.
                    if (!regenerate)
                    {
                        //simple replication of intensity curve
                        IField timeDataTypeField = reference.EngineeringReferenceField("TimeDataType");
                        DimensionlessRainfallCurveType timeDataType =
                            (DimensionlessRainfallCurveType)timeDataTypeField.GetValue(reference.Id);
                        // Decimal places used to round the table's start and step: 0 (whole
                        // seconds) unless the curve is in dimensionless time. A curve type
                        // matching neither case leaves the row's stored increment and end time as
                        // they were.
                        int places = 0;
                        switch (timeDataType)
                        {
                            // For a curve in time (T-multiplier), the increment and end time come straight
                            // from the reference in seconds. The caller's start time is still
                            // applied.
                            case DimensionlessRainfallCurveType.Time:
                                IUnitizedField startTimeField = (IUnitizedField)reference.EngineeringReferenceField("StartTime");
                                IUnitizedField incrementTimeField = (IUnitizedField)reference.EngineeringReferenceField("IncrementTime");
                                IUnitizedField endTimeField = (IUnitizedField)reference.EngineeringReferenceField("StopTime");
                                startTimeField.WorkingUnitIndex = Unit.Seconds.UnitIndex;
                                incrementTimeField.WorkingUnitIndex = Unit.Seconds.UnitIndex;
                                endTimeField.WorkingUnitIndex = Unit.Seconds.UnitIndex;

                                startTimeValues.SetValue(position, startTime);
                                incrementValues.SetValue(position, incrementTimeField.GetDoubleValue(reference.Id));
                                endTimeValues.SetValue(position, endTimeField.GetDoubleValue(reference.Id));
                                break;
                            // For a curve in dimensionless time (T-ratio), the times are fractions of the new duration.
                            // For example, a dimensionless increment of 0.05 and a stop of 1.0,
                            // with a duration of 3600 s and a start of 600 s, give an increment of
                            // 180 s and an end of 4200 s.
                            case DimensionlessRainfallCurveType.DimensionlessTime:
                                IUnitizedField dimIncrementField =
                                    (IUnitizedField)reference.EngineeringReferenceField("DimIncrement");
                                IUnitizedField stopTimeField = (IUnitizedField)reference.EngineeringReferenceField("StopDimTime");
                                // Both values are fractions of the duration, so they are read
                                // without a unit before being scaled below.
                                dimIncrementField.WorkingUnitIndex = Unit.UnitlessUnit.UnitIndex;
                                stopTimeField.WorkingUnitIndex = Unit.UnitlessUnit.UnitIndex;

                                startTimeValues.SetValue(position, startTime);
                                incrementValues.SetValue(position, dimIncrementField.GetDoubleValue(reference.Id) * newDuration);
                                endTimeValues.SetValue(position, stopTimeField.GetDoubleValue(reference.Id) * newDuration + startTime);
                                places = 5; //use 5 to truncate the floating point error off the start
                                break;
                        }

                        
                        // The reference's dimensionless depth list is treated below as cumulative
                        // fractions of the total depth, one per row.
                        IField field = reference.EngineeringReferenceField("DimensionlessDepthsList");
                        ICollectionFieldListManager collectionField = (ICollectionFieldListManager)field.GetValue(reference.Id);
                        IUnitizedField intensityField = (IUnitizedField)collectionField.Field("DimensionlessDepth");
                        intensityField.WorkingUnitIndex = Unit.UnitlessUnit.UnitIndex;

                        IEditField timeSeriesField = (IEditField)CollectionFieldListManager.Field("StormEventIntensities");
                        
                        ICollectionFieldListManager tempCollectionField = (ICollectionFieldListManager)timeSeriesField.GetValue(position);

                        IEditField values = (IEditField)tempCollectionField.Field("StormEventIntensities_StormEventIntensity");
                        ((IUnitizedField)values).WorkingUnitIndex = Unit.InchesPerHour.UnitIndex;

                        // dblDuration holds the end time just written above, so the loop below
                        // runs up to the end time rather than for a length of time.
                        double dblDuration = (double)endTimeValues.GetValue(position);
                        atablemodel.TimeField.Clear();
                        // With places 0 a start of 600.4 s becomes 600 s and a step of 299.7 s
                        // becomes 300 s; with places 5 only floating error beyond five decimals is
                        // removed.
                        atablemodel.TimeField.Start = Math.Round(startTime, places);
                        atablemodel.TimeField.Step = Math.Round((double)incrementValues.GetValue(position), places);

                        // The row count uses the unrounded startTime with the rounded step and the
                        // end time, at rounding precision 5.
                        int rowCount = MathLibrary.GetRowCount(startTime, atablemodel.TimeField.Step, dblDuration, 5);
                        atablemodel.TimeField.SetValues(SetValuesOperation.ArrayLength, rowCount);

                        atablemodel.BeginBatchEdit();
                        try
                        {
                            double time = startTime;

                            IUnitizedFieldDefinition unitizedFieldDefinition;
                            // With existing rows the new ones continue after them, at Count times
                            // the step past startTime.
                            if (atablemodel.Count > 0)
                            {
                                time = atablemodel.Count*atablemodel.TimeField.Step + startTime;
                            }

                            unitizedFieldDefinition = (IUnitizedFieldDefinition) atablemodel.FieldDefinitionNamed("RainfallCurveTime");
                            // One scaled value per row: with newDepth 2, dimensionless values 0.1,
                            // 0.3 and 1.0 become cumulative depths 0.2, 0.6 and 2.0.
                            double[] printValue = new double[rowCount];
                            for (int i = 0; i < rowCount; i++)
                            {
                                printValue[i] = intensityField.GetDoubleValue(i)*newDepth;
                            }
                             
                            // The step is converted from seconds to hours before cumulative depths
                            // become intensities, e.g. 300 s is 1/12 h.
                            printValue = TimeSeriesLibrary.TranslateCumulativeToIntensity(Unit.Hours.ConvertFrom(atablemodel.TimeField.Step, Unit.Seconds),
                                printValue);
                            int iloop = 0;
                            // At least one row is added; pass n takes intensity n, and time
                            // advances by the rounded step until it passes the end time at
                            // 5-decimal precision.
                            do
                            {
                                atablemodel.BatchAddNew(new object[] { printValue[iloop], time });
                                time += atablemodel.TimeField.Step;
                                iloop++;
                            }
                            while (Math.Round(time, 5) <= Math.Round(dblDuration, 5));
                            //ugly hack to avoid floating point errors adding numbers out to n decimal places
                        }
                        finally
                        {
                            // The batch is closed even if adding a row throws.
                            atablemodel.EndBatchEdit();
                        }
                    }
                    else
                    {
                        //regeneration of intensity curve

                        ICollectionFieldListManager fieldListManager = atablemodel.CollectionFieldListManager;
                        // Regeneration works on the row's current table through its own field list
                        // manager; the reference is not read in this branch.
                        IEditField field = (IEditField)fieldListManager.Field("StormEventIntensities_StormEventIntensity");

                        ((IUnitizedField)field).WorkingUnitIndex = Unit.InchesPerHour.UnitIndex;

                        // Intensities are read in inches per hour and copied into an array by keys
                        // 0 to Count-1, so the dictionary must be keyed by row index.
                        IDictionary dict = field.GetValues();
                        double[] allValues = new double[dict.Count];
                        for(int i = 0; i < dict.Count; i++)
                        {
                            allValues[i] = (double)dict[i];
                        }

                        
                        
                        // The interval is the row's increment rounded to whole seconds and serves
                        // as both the old and the new step below, so only depth and duration
                        // change.
                        double interval = Math.Round(((IUnitizedField)incrementValues).GetDoubleValue(position), 0);

                        // Cumulative depths are sorted ascending before being resampled.
                        double[] newValues = TimeSeriesLibrary.TranslateIntensityToCumulative(Unit.Hours.ConvertFrom(interval, Unit.Seconds), allValues);
                        Array.Sort(newValues);

                        // Times come from the table's time field, one per table row.
                        double[] allTimes = new double[atablemodel.Count];
                        for (int i = 0; i < atablemodel.Count; i++)
                        {
                            allTimes[i] = atablemodel.TimeField.GetDoubleValue(i);
                        }

                        //document says return all values if they're the same.
                        //the startTime will always be the same and we check to make sure the CCumulativeDepth and interval are unchanged.
                        if (Double.IsNaN(duration) && Double.IsNaN(newDuration))
                        {
                            // Reached only when duration is NaN, since newDuration was already set
                            // from duration; the last table time then serves as the duration.
                            newDuration = allTimes[allTimes.Length - 1];
                        }

                        double[] newTimes;
                        double[] scaledOutputCumulative;
                        // Resamples the cumulative series from startTime to newDuration at the
                        // unchanged interval, producing new times and cumulative depths.
                        TimeSeriesLibrary.ChangeTimeStep(interval, interval, startTime, 
                            newDuration, allTimes, newValues, out newTimes, out scaledOutputCumulative);
                        

                        //convert from dimensionless, to actual duration and depth, make sure to not add margin to the rainfall since this is the user behind
                        //chosing values and should be left alone.
                        scaledOutputCumulative = TimeSeriesLibrary.TranslateCumulativeToDimensionless(depth, scaledOutputCumulative, 4);
                        // The cumulative depths are divided by the old depth and multiplied by the
                        // new one: with depth 2 and newDepth 3, a cumulative 1.0 becomes 0.5 and
                        // then 1.5; rounding arguments 4 and 8 are passed to the two steps.
                        scaledOutputCumulative = TimeSeriesLibrary.TranslateDimensionlessToCumulative(newDepth, 
                            scaledOutputCumulative,8);
                        //convert to intensity to fill the grid, add function 1.3 conversion to hours to change back to system units.
                        allValues = TimeSeriesLibrary.TranslateCumulativeToIntensity(Unit.Hours.ConvertFrom(interval, Unit.Seconds), scaledOutputCumulative);
                        
                        // Every existing intensity row is deleted from the front, then one row is
                        // added per regenerated value, so the table holds exactly allValues.Length
                        // rows.
                        while(fieldListManager.Count > 0)
                        {
                            fieldListManager.Delete(0);
                        }
                        for(int i = 0; i < allValues.Length; i++)
                        {
                            int intNewRowIndex = fieldListManager.Add();
                            field.SetValue(intNewRowIndex, allValues[i]);
                        }

                        //set the new duration since this is regenerate.
                        if (newDuration != duration && !Double.IsNaN(newDuration))
                        {
                            // The row's end time is overwritten with newDuration only when it is a
                            // number and differs from the old duration; the start time is not
                            // added to it.
                            endTimeValues.SetValue(position, newDuration);
                        }
                        // The time field is resized to the new row count before the table model is
                        // reset onto the rebuilt list manager.
                        atablemodel.TimeField.SetValues(SetValuesOperation.ArrayLength, allValues.Length);

                        atablemodel.ResetEditorModel(fieldListManager);
                    }
                }
                finally
                {
                    // Runs for both branches and even on failure: commit the table, write it back
                    // outside edit mode, then store the whole edited collection back on the group
                    // field.
                    atablemodel.Commit();
                    // Position is set to -1 around the write-back and restored to the matched row
                    // afterwards.
                    Position = -1;
                    EndEdit();
                    try
                    {
                        ((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventIntensities")).SetValueAt(position, atablemodel);
                    }
                    finally
                    {
                        BeginEdit();
                        ((IEditField)StormEventsCollectionField).SetValue(StormEventGroupID, CollectionFieldListManager);
                    }
                    Position = position;
                    Commit();
                }
            }
            else if (ids.Count > 1)
            {
                // Identifiers must be unique; a duplicate stops generation before anything is
                // written.
                throw new IndexOutOfRangeException("# of indices returned greater than 1 - DUPLICATE GUIDs!");
            }
            return position;
        }

        /// <summary>
        /// Applies edited time settings to the row at position: return event and snow catch factor
        /// are written when they differ from oldSettings, then the intensity table is retimed or,
        /// for Chicago data, replaced. Returns position unchanged.
        /// </summary>
        public int ChangeReturnEvent(int position, StormEventCurveTimeSettingsElement oldSettings, StormEventCurveTimeSettingsElement element)
        {
            // Each changed value is written both to the raw field and through its field
            // definition.
            if (oldSettings.ReturnEvent != element.ReturnEvent)
            {
                IEditField retEventField = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
                retEventField.SetValue(position, element.ReturnEvent);
                
                IDomainFieldDefinition ipfdReturnEvent =
                    (IDomainFieldDefinition)FieldDefinitionNamed("StormEventsCollection_ReturnEvent");
                ipfdReturnEvent.SetValue(position, element.ReturnEvent);
            }

            // Skipped for the excluded product even when the value changed.
            if (oldSettings.SnowCatchFactor != element.SnowCatchFactor && (HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
            {
                IEditField scfField = (IEditField)CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
                scfField.SetValue(position, element.SnowCatchFactor);
                IDomainFieldDefinition ipfdScf =
                    (IDomainFieldDefinition)FieldDefinitionNamed("StormEventsCollection_SnowCatchFactor");
                ipfdScf.SetValue(position, element.SnowCatchFactor);
            }

            StormEventCollectionTableEditorModelBase atablemodel = (StormEventCollectionTableEditorModelBase)((IPositioningFieldDefinition)FieldDefinitionNamed("StormEventIntensities")).GetValueAt(position);
            double[] newValues = new double[0];
            
            // For non-Chicago data the table is rebuilt only when start, increment or end changed;
            // otherwise it is left as is.
            if (element.IsChicagoData == false)
            {
                if (oldSettings.StartTime != element.StartTime ||
                    oldSettings.Increment != element.Increment ||
                    oldSettings.EndTime != element.EndTime)
                {
                    //time step has changed, translate y-axis

                    //grab all the y-axis values out of the grid
                    IEditField editIntensities = (IEditField)CollectionFieldListManager.Field("StormEventIntensities");
                    ICollectionFieldListManager childEditCFLM = (ICollectionFieldListManager)editIntensities.GetValue(position);
                    IField intensitiesValues = childEditCFLM.Field("StormEventIntensities_StormEventIntensity");
                    ((IUnitizedField)intensitiesValues).WorkingUnitIndex = Unit.InchesPerHour.UnitIndex;
                    // Intensities are read in inches per hour, the unit the rebuilt values are
                    // written back in.
                    IDictionary values = intensitiesValues.GetValues();
                        
                        
                    IList list1 = new ArrayList(values.Values);
                    double[] yValues = (double[])((ArrayList)list1).ToArray(typeof(double));

            
                    double[] cumulativeValues = new double[0];
                    
                    
                    // An empty table leaves an empty cumulative array, and
                    // ApplyChangesToStormEvent then fills every new row with 0.
                    if(yValues.Length != 0)
                    {
                        // The old increment in hours turns intensities into cumulative depths,
                        // e.g. 600 s becomes 1/6 h.
                        cumulativeValues = TimeSeriesLibrary.TranslateIntensityToCumulative(Unit.Hours.ConvertFrom(oldSettings.Increment, Unit.Seconds), yValues);
                    }

                    Array.Sort(cumulativeValues);

                    // Times are taken from the table's time field and sorted ascending to pair
                    // with the sorted cumulative depths.
                    double[] timeValues = new double[atablemodel.Count];
                    IDictionary dict = atablemodel.TimeField.GetValues();
                    timeValues = (double[])((new ArrayList(dict.Values)).ToArray(typeof(double)));
                    Array.Sort(timeValues);
            
                    //calculate
                    double[] depths = new double[0];
                    // Resamples the cumulative series from the old to the new increment over the
                    // new start and end; the resampled depths land in newValues and are then
                    // turned back into intensities with the new increment in hours.
                    TimeSeriesLibrary.ChangeTimeStep(oldSettings.Increment, element.Increment, element.StartTime, element.EndTime, timeValues, cumulativeValues, out depths, out newValues);
                    
                    //convert back to intensity to feed the grid
                    newValues = TimeSeriesLibrary.TranslateCumulativeToIntensity(Unit.Hours.ConvertFrom(element.Increment, Unit.Seconds), newValues);

                    // Rewrites the row's times and replaces the whole table with the retimed
                    // intensities.
                    ApplyChangesToStormEvent(position, element, atablemodel, newValues);
                }
            }
            
            // Chicago data takes precedence: the caller's element receives the Chicago event's
            // timing, and its intensities replace the table whatever the time settings were.
            if (element.IsChicagoData == true)
            {
                // Setting this flag makes GetCollectionReadOnly report the row's intensity table
                // as read-only.
                IEditField wasConstructed = (IEditField) CollectionFieldListManager.Field("ChicagoStormType_WasConstructed");
                wasConstructed.SetValue(position, true);
                element.StartTime = element.ChicagoStormEvent.StartTime;
                element.Increment = element.ChicagoStormEvent.Increment;
                element.EndTime = element.ChicagoStormEvent.EndTime;
                ApplyChangesToStormEvent(position, element, atablemodel, element.ChicagoStormEvent.Intensities);
            }

            
            return position;
        }

        /// <summary>
        /// Shared tail of ChangeReturnEvent: writes the element's times into the row, replaces
        /// every table row with newValues laid out from StartTime by Increment, and writes the
        /// table and the collection back.
        /// </summary>
        private void ApplyChangesToStormEvent(int position, 
            StormEventCurveTimeSettingsElement element,
            StormEventCollectionTableEditorModelBase atablemodel, double[] newValues)
        {
            IEditField startTimeValues = (IEditField)CollectionFieldListManager.Field("StormEvent_StartTime");
            IEditField incrementValues = (IEditField)CollectionFieldListManager.Field("StormEvent_Increment");
            IEditField endTimeValues = (IEditField)CollectionFieldListManager.Field("StormEvent_EndTime");

            ((IUnitizedField)startTimeValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;
            ((IUnitizedField)incrementValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;
            ((IUnitizedField)endTimeValues).WorkingUnitIndex = Unit.Seconds.UnitIndex;

            startTimeValues.SetValue(position, element.StartTime);
            incrementValues.SetValue(position, element.Increment);
            endTimeValues.SetValue(position, element.EndTime);

            // The time field is reset to the new timing and sized with rounding precision 5.
            atablemodel.TimeField.Clear();
            atablemodel.TimeField.Start = element.StartTime;
            atablemodel.TimeField.Step = element.Increment;
            int rowCount = MathLibrary.GetRowCount(element.StartTime, element.Increment, element.EndTime, 5);
            atablemodel.TimeField.SetValues(SetValuesOperation.ArrayLength, rowCount);
            
            atablemodel.BeginBatchEdit();

            // Rows are removed one at a time from index 0 until the table is empty, so the Count
            // check below finds no rows and time starts at StartTime.
            while (atablemodel.Count > 0)
            {
                atablemodel.RemoveIndices(new ArrayList { 0 });
            }

            double time = element.StartTime;

            IUnitizedFieldDefinition unitizedFieldDefinition;
            if (atablemodel.Count > 0)
            {
                time = atablemodel.Count*element.Increment + element.StartTime; //start from the highest count and add the time to it to
                //increment forward in 
            }

            unitizedFieldDefinition = (IUnitizedFieldDefinition) atablemodel.FieldDefinitionNamed("RainfallCurveTime");

            int iloop = 0;
            // Example: start 0, increment 600 and end 1800 add rows at 0, 600, 1200 and 1800,
            // taking newValues[0] to newValues[3]; an empty newValues gives 0 for each row.
            do
            {
                atablemodel.BatchAddNew(new object[] {(newValues.Length != 0 ? newValues[iloop] : 0), time});
                time += element.Increment;
                iloop++;
            } while (Math.Round(time, 5) <= Math.Round(element.EndTime, 5));

            // The batch is closed and the table committed before leaving edit mode for the
            // write-back.
            atablemodel.EndBatchEdit();
            atablemodel.Commit();
            // The write-back happens outside edit mode; the finally block restores edit mode and
            // stores the whole collection on the group field even if SetValueAt throws.
            EndEdit();

            try
            {
                ((IPositioningFieldDefinition) FieldDefinitionNamed("StormEventIntensities")).SetValueAt(position,
                                                                                                         atablemodel);
            }
            finally
            {
                BeginEdit();
                ((IEditField) StormEventsCollectionField).SetValue(StormEventGroupID, CollectionFieldListManager);
            }
        }

        /// <summary>
        /// Sets every storm event in the collection to the intensity curve type.
        /// </summary>
        /// <returns>True if any storm event type was changed; otherwise, false.</returns>
        public bool ResetStormEventTypes()
        {
            // Each row's stored type is compared as an int and only differing rows are rewritten,
            // so the result is true when at least one row changed.
            bool changed = false;
            IEditField stormEventType = (IEditField)CollectionFieldListManager.Field("StormEventType");
            for (int i = 0; i < CollectionFieldListManager.Count; i++)
            {
                int type = (int)stormEventType.GetValue(i);
                if (type != (int)StormEventType.IntensityStormEvent)
                {
                    stormEventType.SetValue(i, (int)StormEventType.IntensityStormEvent);
                    changed = true;
                }
            }
            return changed;
        }
        #endregion

        //***********************************************************************************************************************************
        //IListViewEditorModel:
        //***********************************************************************************************************************************
        #region IListViewEditorModel Members

        //***********************************************************************************************************************************
        //GetCheckedAt: Syrofen.Framework.Adapting.IListViewEditorModel
        //***********************************************************************************************************************************
        /// <summary>
        /// This interface member is not currently used, and so <see cref="GetCheckedAt"/> always
        /// returns false.
        /// </summary>
        /// <param name="aposition">
        /// I - The index of the object in the layers collection (Note: This does not have to be the same as the model's position property.)
        /// </param>
        /// <returns>
        /// True if the object with the specified position is checked; otherwise, false
        /// </returns>
        public bool GetCheckedAt(int aposition)
        {
            // Checkboxes are not supported (see SupportsCheckBoxes), so no row reports as checked.
            return false;
        }
        //***********************************************************************************************************************************

        //AllowNew: Syrofen.Framework.Adapting.IListViewEditorModel
        //===========================================================================================================================
        /// <summary>
        /// Gets a value indicating whether or not elements can be added to the underlying Manager.Returns false, by default.
        /// </summary>
        /// <value></value>
        public override bool AllowNew
        {
            // Rows cannot be added through the list view; the editing methods here write into rows
            // that already exist.
            get { return false; }
        }

        //AllowEdit: Syrofen.Framework.Adapting.IListViewEditorModel
        //===========================================================================================================================
        /// <summary>
        /// Gets a value indicating whether or not the items in the collection can be edited.
        /// Returns true (not read only), by default.
        /// </summary>
        /// <value></value>
        public override bool AllowEdit
        {
            get { return true; }
        }

        //AllowRemove: Syrofen.Framework.Adapting.IListViewEditorModel
        //===========================================================================================================================
        /// <summary>
        /// Gets a value indicating whether or not elements can be removed from the collection. Returns true.
        /// </summary>
        /// <value></value>
        public override bool AllowRemove
        {
            get { return true; }
        }

        //***********************************************************************************************************************************
        //GetIndexOfImageAt: Syrofen.Framework.Adapting.IListViewEditorModel
        //***********************************************************************************************************************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aposition"></param>
        /// <returns></returns>
        public int GetIndexOfImageAt(int aposition)
        {
            return 0; //values in the model don't have custom images.
        }
        //***********************************************************************************************************************************

        //SetCheckedAt: Syrofen.Framework.Adapting.IListViewEditorModel
        //***********************************************************************************************************************************
        /// <summary>
        /// This interface member is not currently used, and so <see cref="SetCheckedAt"/> always
        /// returns false.
        /// </summary>
        /// <param name="aposition">
        /// I - The index of the object in the layers collection (Note: This does not have to be the same as the model's Position property.)
        /// </param>
        /// <param name="aboolchecked">
        /// I - The new checked state.
        /// </param>
        /// <returns>
        /// Always false.
        /// </returns>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            // The requested checked state is ignored.
            return false;
        }
        //***********************************************************************************************************************************


        //GetRowLabelAt: Syrofen.Framework.Adapting.GetRowLabelAt
        //***********************************************************************************************************************************
        /// <summary>
        /// Gets a label for the item specified by the aintIndex parameter.
        /// </summary>
        /// <param name="aintIndex">
        /// I - The index of the item in the list.
        /// </param>
        /// <returns></returns>
        public override string GetRowLabelAt(int aintIndex)
        {
            // The index is passed to the label field definition as a position.
            IPositioningFieldDefinition ipfdDepth = FieldDefinitionNamed("StormEventsCollection_Label") as IPositioningFieldDefinition;
            return (string)ipfdDepth.GetValueAt(aintIndex);
        }
        //***********************************************************************************************************************************

        //SetRowLabelAt: Syrofen.Framework.Adapting.SetRowLabelAt
        //***********************************************************************************************************************************
        /// <summary>
        /// Sets a label for the item specified by the aposition parameter.
        /// </summary>
        /// <param name="aposition">
        /// I - The index of the item in the list.
        /// </param>
        /// <param name="alabel">
        /// I - The new label to be assigned to the item.
        /// </param>
        /// <returns></returns>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            IPositioningFieldDefinition ipfdDepth = FieldDefinitionNamed("StormEventsCollection_Label") as IPositioningFieldDefinition;
            // The label is set through its field definition and the model committed; true is
            // returned in every case.
            ipfdDepth.SetValueAt(aposition, alabel);
            
            Commit();
            
            return true;
        }

        //SupportsCheckboxes: Syrofen.Framework.Adapting.IListViewEditorModel
        //===========================================================================================================================
        /// <summary>
        /// Returns true if the editor model supports checkboxes, otherwise false. Returns false, by default.
        /// </summary>
        /// <value></value>
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        //EditorModel RowLabelEditing: Syrofen.Framework.Adapting.IListViewEditorModel
        //===========================================================================================================================
        /// <summary>
        /// Accessor for the RowLabelEditing property.
        /// </summary>
        /// <value></value>
        public bool SupportsRowLabelEditing
        {
            get
            {
                // Row labels are editable, and edits arrive through SetRowLabelAt.
                return true;
            }
        }
        #endregion

        //InitializeFieldDefinitions protected method of IntensityStormEventsCollectionEditorModel
        //===========================================================================================================================
        #region Protected Methods

        //***********************************************************************************************************************************
        //InitializeFieldDefinitions: Syrofen.Framework.Adapting
        //***********************************************************************************************************************************
        /// <summary>
        /// Adds the field definitions for the storm event label, return event, time settings, depth, construction flags,
        /// dimensionless curve references, intensities and snow catch factor.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Each delegate assignment below reads FieldDefinitions[Count - 1], so it must
            // directly follow the Add of its own definition.
            IField tempfld = null;
            tempfld = CollectionFieldListManager.Field("StormEventsCollection_Label");

            // Label and flag fields get plain domain definitions with the field's default value;
            // numeric fields get unitized definitions with a formatter looked up by their field
            // type's formatter name.
            FieldDefinitions.Add(new DomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue));


            tempfld = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue, NumericPresentationManager[((IDomainField)tempfld).FieldType.NumericFormatterName]));

            tempfld = CollectionFieldListManager.Field("StormEvent_StartTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue, NumericPresentationManager[((IDomainField)tempfld).FieldType.NumericFormatterName]));

            tempfld = CollectionFieldListManager.Field("StormEvent_Increment");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue, NumericPresentationManager[((IDomainField)tempfld).FieldType.NumericFormatterName]));

            tempfld = CollectionFieldListManager.Field("StormEvent_EndTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue, NumericPresentationManager[((IDomainField)tempfld).FieldType.NumericFormatterName]));

            tempfld = CollectionFieldListManager.Field("StormEvent_StormEventDepth");
            // Depth gets a value delegate so GetStormEventDepth can show NaN for rows not flagged
            // as constructed.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue, NumericPresentationManager[((IDomainField)tempfld).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = GetStormEventDepth;

            tempfld = CollectionFieldListManager.Field("StormEvent_WasConstructed");
            FieldDefinitions.Add(new DomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue));

            // The Chicago flag has a definition but no column in InitializeColumnDefinitions.
            tempfld = CollectionFieldListManager.Field("ChicagoStormType_WasConstructed");
            FieldDefinitions.Add(new DomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue));

            if ((HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
            {
                //dimensionless curve library guid
                tempfld = CollectionFieldListManager.Field("StormEvent_DimensionlessCurveLibraryGUID");
                // The GUID definitions default to an empty string, and their delegates replace the
                // stored GUID text with a library file name or curve label for display.
                FieldDefinitions.Add(new DomainFieldDefinition(this, tempfld, tempfld.Name, String.Empty));
                ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = GetDimensionlessLibraryGuid;

                //dimensionless curve guid
                tempfld = CollectionFieldListManager.Field("StormEvent_DimensionlessCurveGUID");
                FieldDefinitions.Add(new DomainFieldDefinition(this, tempfld, tempfld.Name, String.Empty));
                ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = GetDimensionlessCurveGuid;
            }

            tempfld = CollectionFieldListManager.Field("StormEventIntensities");
            // The intensities definition pairs the nested table model type with clones of the
            // three time fields; its read-only delegate locks the table when either construction
            // flag is set on the row.
            FieldDefinitions.Add(new IntensityStormEventCollectionFieldDefinition(tempfld.Name, typeof(StormEventIntensitiesCollectionTableEditorModel), this, NumericPresentationManager,
                                                                     tempfld, GetTimeFields()));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetCollectionReadOnly;

            // The snow catch factor is added last and only outside the excluded product, matching
            // the column added under the same check.
            if ((HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
            {
                tempfld = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tempfld, tempfld.Name, ((IEditField)tempfld).DefaultValue, NumericPresentationManager[((IDomainField)tempfld).FieldType.NumericFormatterName]));
            }
        }
        #endregion

        /// <summary>
        /// Looks definitions up by name, so InitializeFieldDefinitions must run first; the three
        /// product-dependent columns are added under the same check as their definitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_ReturnEvent"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_StartTime"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_Increment"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_EndTime"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_StormEventDepth"), 8));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_WasConstructed"), 10));

            if ((HmiProductBeta)CollectionArguments.ApplicationModel.Description.HmiProduct != HmiProductBeta.Sammamish)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_DimensionlessCurveLibraryGUID"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEvent_DimensionlessCurveGUID"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_SnowCatchFactor"), 15));
            }
        }

        /// <summary>
        /// Returns an empty array; GraphModel builds its own axis definitions.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            //not used in this model
            return new IGraphFieldDefinition[0];
        }

        //***********************************************************************************************************************************
        #region Private Methods

        //***********************************************************************************************************************************
        //GetTimeFields
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private IDictionary GetTimeFields()
        {
            // A hashtable keyed by field name holds clones of the start, increment and end fields
            // rather than the field objects the rest of this class reads.
            IDictionary collectionTimeFields = new Hashtable(3);
            collectionTimeFields.Add("StormEvent_StartTime",
                                     ((ICloneable)CollectionFieldListManager.Field("StormEvent_StartTime")).Clone());
            collectionTimeFields.Add("StormEvent_Increment",
                                     ((ICloneable)CollectionFieldListManager.Field("StormEvent_Increment")).Clone());
            collectionTimeFields.Add("StormEvent_EndTime",
                                     ((ICloneable)CollectionFieldListManager.Field("StormEvent_EndTime")).Clone());
            return collectionTimeFields;
        }
        //***********************************************************************************************************************************
        #endregion

        #region Private Properties

        private IField StormEventsCollectionField
        {
            get
            {
                return m_fieldStormEvents;
            }
        }

        private int StormEventGroupID
        {
            get
            {
                return m_intStormEventGroupID;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }
        #endregion

        #region Get/Set Value Delegates
        /// <summary>
        /// Display value for depth: NaN for rows not flagged as constructed, otherwise the stored
        /// depth in the depth field's current working unit.
        /// </summary>
        private object GetStormEventDepth(IFieldDefinition fd, int id)
        {
            IUnitizedField durationField = (IUnitizedField)CollectionFieldListManager.Field("StormEvent_StormEventDepth");
            IField generatedField = CollectionFieldListManager.Field("StormEvent_WasConstructed");
            bool bWasConstructed = (bool)generatedField.GetValue(id);

            if (!bWasConstructed)
            {
                //this is not a design storm, so depth is not applicable to users.
                return Double.NaN;
            }
            else
            {
                return durationField.GetDoubleValue(id);
            }
        }

        /// <summary>
        /// The nested intensity table is read-only when either construction flag is true, as
        /// GenerateStormEvent and the Chicago path of ChangeReturnEvent set them.
        /// </summary>
        private bool GetCollectionReadOnly(IFieldDefinition fd, int id)
        {

            IField generatedIDf = CollectionFieldListManager.Field("StormEvent_WasConstructed");
            IField generatedCHI = CollectionFieldListManager.Field("ChicagoStormType_WasConstructed");
            return ((bool)generatedIDf.GetValue(id) || (bool)generatedCHI.GetValue(id));
        }

        private object GetDimensionlessLibraryGuid(IFieldDefinition aifd, int aintIdOrPosition)
        {
            // The stored library GUID text comes from the field behind this definition.
            IField guidField = ((DomainFieldDefinition)aifd).GetAttribute();
            String stringGuid = (String)guidField.GetValue(aintIdOrPosition);
            if (!String.IsNullOrEmpty(stringGuid))
            {
                Guid gLibId = Guid.Empty;
                // Text that is not a valid GUID is swallowed and leaves gLibId empty, so the
                // display falls through to the messages below.
                try
                {
                    gLibId = new Guid(stringGuid);
                }
                catch { }
                
                // The library must exist for the current product and have an available source; its
                // source path is cut to a file name, e.g. a source of folder/curves.xml shows as
                // curves.xml.
                if (gLibId != Guid.Empty && EngineeringLibraryService.Exists(gLibId, (HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct))
                {
                    IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(gLibId, (HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct);
                    if (library.IsSourceAvailable())
                    {
                        return Path.GetFileName(library.Source);
                    }
                }
            }
            //obey the read only attribute and return empty string if field is not read-only.
            IPositioningFieldDefinition wasConstructedField = FieldDefinitionNamed("StormEvent_WasConstructed") as IPositioningFieldDefinition;
            // With no library to show, non-constructed rows display nothing and constructed rows
            // display the localized "DimensionlessCurveUnavailable" text.
            if (!(bool)wasConstructedField.GetValueAt(aintIdOrPosition))
            {
                return String.Empty;
            }
            else
            {
                return TextManager.Current["DimensionlessCurveUnavailable"];
            }
        }

        private object GetDimensionlessCurveGuid(IFieldDefinition aifd, int aintIdOrPosition)
        {
            // The library GUID is read from the library GUID definition's field, not from this
            // definition's own field.
            IField guidField = ((DomainFieldDefinition)FieldDefinitionNamed("StormEvent_DimensionlessCurveLibraryGUID")).GetAttribute();
            String stringGuid = (String)guidField.GetValue(aintIdOrPosition);
            if (!String.IsNullOrEmpty(stringGuid))
            {
                Guid gLibId = Guid.Empty;
                try
                {
                    gLibId = new Guid(stringGuid);
                }
                catch { }

                if (gLibId != Guid.Empty && EngineeringLibraryService.Exists(gLibId, (HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct))
                {
                    IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(gLibId, (HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct);

                    //guidField is now the curve's guid, so reuse
                    guidField = ((DomainFieldDefinition)aifd).GetAttribute();
                    // The curve GUID text comes from this definition's own field and is parsed the
                    // same way, with bad text leaving gCurveId empty.
                    String stringGuidCurve = (String)guidField.GetValue(aintIdOrPosition);
                    if (!String.IsNullOrEmpty(stringGuidCurve))
                    {
                        Guid gCurveId = Guid.Empty;
                        try
                        {
                            gCurveId = new Guid(stringGuidCurve);
                        }
                        catch { }

                        // The curve's label is returned only when the library, found for the
                        // current product, holds the curve; any missing piece falls through to the
                        // same empty or unavailable text as the library column.
                        if (gCurveId != Guid.Empty && library.Exists(gCurveId))
                        {
                            IEngineeringReference curveRef = library.GetEngineeringObject(gCurveId);
                            return curveRef.Label;
                        }
                    }
                }
            }
            //obey the read only attribute and return empty string if field is not read-only.
            IPositioningFieldDefinition wasConstructedField = FieldDefinitionNamed("StormEvent_WasConstructed") as IPositioningFieldDefinition;
            if (!(bool)wasConstructedField.GetValueAt(aintIdOrPosition))
            {
                return String.Empty;
            }
            else
            {
                return TextManager.Current["DimensionlessCurveUnavailable"];
            }
        }

        #endregion
    }
}
