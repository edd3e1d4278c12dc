/*
 * Turns a storm event group into SWMM rain gage rows and, for synthetic storms, matching time
 * series rows. BuildSwmmInputSections reads the group type from the data chunk prepared by
 * InitalizeMapsAndFields. It then takes one of three paths: it loops over the group's storms and
 * writes a gage row plus a time series for each used storm, or it writes file-based gage rows that
 * point at an external rain file, or it aborts on forecasted series. The current gage row and the
 * current storm collection are held in fields, so each per-storm helper must run after that row is
 * created and that collection is loaded. Station identifiers already written are kept in a set so
 * that repeats can be flagged.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

using Syrofen.SwmmRunoffCalculator;

using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
 public class RainfallSwmmInputAdapter : GarvivikSupportElementInputAdapter
 {

    #region Constructors

    /// <summary>
    /// The storm-used map is only consulted when lidOnly is true, and a null map turns that filter
    /// off, so every storm is written.
    /// </summary>
    public RainfallSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder,
        SWMMRainfallDataMap rainfallDataMap, IDictionary stormEventUsedMap, bool lidOnly)
        : base(domainDataSet, file, builder)
    {
        _RainfallDataMap = rainfallDataMap;
        _stormEventUsedMap = stormEventUsedMap;
        LIDOnly = lidOnly;
    }

    #endregion //Constructors

    #region Member Functions

    /// <summary>
    /// This value keys every entry registered in InitalizeMapsAndFields and is passed to the
    /// validating read of the group type.
    /// </summary>
    protected override int ElementType
    {
        get
        {
            return (int)SupportElementType.StormEventGroup;
        }
    }

    /// <summary>
    /// Only the target file is replaced. The station set stays as it is, so duplicate-station
    /// checks carry over to later files written by this same instance.
    /// </summary>
    public void SetInputFile(SwmmInputFile file)
    {
        InputFile = file;
    }

    #region Overridden Methods

    protected override void InitalizeMapsAndFields()
    {
        // The two entries given a message key are the ones read later through GetValueAndValidate,
        // where the group type and the rain file name are checked.
        SwmmDataHelper.DataManager manager = new SwmmDataHelper.DataManager();
        //Storm Event Group Fields
        manager.AddEntry("StormEventGroupType", (SupportElementType)ElementType, true, DataChunkletType.Bulk, MessageKeys.RainfallNotPartOfStormEventGroup);
        manager.AddEntry("StormEventsCollectionCount", (SupportElementType)ElementType, true, DataChunkletType.Bulk);
        manager.AddEntry("StormEventsCollection", (SupportElementType)ElementType, true, DataChunkletType.Individual);

        //Rain Data File Fields
        manager.AddEntry("RainDataFileType_RainFile", (SupportElementType)ElementType, true, DataChunkletType.Bulk, MessageKeys.NoRainFile);
        manager.AddEntry("RainDataFileType", (SupportElementType) ElementType, true, DataChunkletType.Bulk);
        manager.AddEntry("RainUnits", (SupportElementType) ElementType, true, DataChunkletType.Bulk);

        // Every group-level read below goes through this chunk, so this has to have run before
        // BuildSwmmInputSections or WriteFileData.
        _StormEventGroupDataChunk = SwmmDataHelper.Instance.GetDataChunk(manager);
    }

    public void InitializeCollectionFields()
    {
    }

    public override void BuildSwmmInputSections()
    {
        // The type decides which of the paths below runs; Undefined or any other unlisted value
        // writes nothing.
        StormEventGroupTypeEnum eventGroupType = (StormEventGroupTypeEnum)_StormEventGroupDataChunk.GetValueAndValidate("StormEventGroupType",
           SupportElement.Id, ElementType);

        //Obtaining a reference to the Rain Gage Input Section
        SwmmRainGageInputSection rainSection = (SwmmRainGageInputSection)InputFile.GetSection("RAINGAGES");

        switch (eventGroupType)
        {
            case StormEventGroupTypeEnum.SynthesizedRainfallSeries:
            case StormEventGroupTypeEnum.SyntheticDesignStorm:
                {
                    // The count read from the chunk drives the loop, and the identifiers come from
                    // the storm collection at the same indices.
                    int stormCount = (int)_StormEventGroupDataChunk.GetValue("StormEventsCollectionCount", SupportElement.Id);

                    _CurrentStormEventGroupCollection = (ICollectionFieldListManager)_StormEventGroupDataChunk.GetValue("StormEventsCollection", SupportElement.Id);
                    Debug.Assert(_CurrentStormEventGroupCollection != null, "Storm Event Group Collection not valid!");
                    IField stormIdentifierField = _CurrentStormEventGroupCollection.Field("StormEventsCollection_StormIdentifier");

                    for (int index = 0; index < stormCount; index++)
                    {
                        string stormIdentifier = (string)stormIdentifierField.GetValue(index);

                        bool stormIsUsed = true;
                        // A storm is skipped only in LID-only mode with a non-null map that lacks
                        // its identifier; outside LID-only mode every storm is written.
                        if (LIDOnly && StormEventUsedMap != null && !StormEventUsedMap.Contains(stormIdentifier))
                        {
                            stormIsUsed = false;
                        }


                        if (stormIsUsed)
                        {
                            // The row must exist first, because SetStormIdentityData and
                            // SetStormIncrement write into _CurrentRainGageRow, and
                            // WriteOutTimeSeries expects the interval to be set already.
                            _CurrentRainGageRow = rainSection.NewInputRow();
                            // Build the storm identity data					
                            string stormLabel = SetStormIdentityData(index, eventGroupType);

                            SetStormIncrement(index);

                            //Running the calculations to build the storm time series
                            WriteOutTimeSeries(index, eventGroupType, stormLabel);
                        }
                    }
                }
                break;

            case StormEventGroupTypeEnum.ExternalSourceType:
                // External rain files have no time series rows; each gage instead points at the
                // file.
                WriteFileData(rainSection, eventGroupType);
                break;

            case StormEventGroupTypeEnum.ForecastedRainfallSeries:
                // Not currently supported.....
                IUserNotification userNotification = new CalculationUserNotification((int)SupportElementType.StormEventGroup,
                    NotificationLevel.Error, "ForecastedRainfallNotSupported", "PreCalculationSource", SupportElement.Id, string.Empty,
                    DynamicDomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { eventGroupType.ToString() }, new Unit[] { Unit.None },
                    new string[1], -1);

                // Throwing here aborts the whole build rather than skipping this group, and the
                // notification carries the group type as its argument.
                throw new EngineFatalErrorException(new IUserNotification[] { userNotification });

            default:
                // Do nothing if not a proper type (e.g. Undefined)
                break;
        }
    }

    // Writing out rainfall data from a file
    private void WriteFileData(SwmmRainGageInputSection rainSection, StormEventGroupTypeEnum groupType)
    {
        bool bHasData;

        // When the rain file field has no data, nothing is written for this group and no gage rows
        // are created.
        string rainFile = (string)_StormEventGroupDataChunk.GetValueAndValidate("RainDataFileType_RainFile", SupportElement.Id, (int)SupportElementType.StormEventGroup, out bHasData);
        if (!bHasData) return;

        //If this variable is set, then the original file is copied from its original location to the
        //directory where the compute routines are stored.
        //This is because when a 'batch' collection of analyses are run, the SWMM.exe executable does
        //not have the same working directory as when a single file is run.
        if (InputFile.IsComputeFile || InputFile.SwmmFileType == SwmmInputFile.SwmmFileTypeEnum.HydrologyFile)
        {
            // The target directory is the folder of the data source's file, and the rain file
            // keeps its own file name there.
            string directory = (string)((Syrofen.Domain.ModelingObjects.DataSourceBase)DynamicDomainDataSet.DomainDataSetType().DataSource).GetConnectionProperty(ConnectionProperty.FileName);
            directory = System.IO.Path.GetDirectoryName(directory);

            string newFileName = System.IO.Path.Combine(directory, System.IO.Path.GetFileName(rainFile));

            // A different file already at the target is made writable and deleted first, so that a
            // read-only leftover cannot block the copy.
            if (rainFile != newFileName && System.IO.File.Exists(newFileName))
            {
                FileLibrary.SetReadWriteSafely(newFileName);
                System.IO.File.Delete(newFileName);
            }

            //Cases: 'Run' of a single scenario - this results in the IsComputeFile bool being set.
            //		 'Calculate' the boundary polygon - this results in the SwmmFileType bool set to HydrologyFile.
            //       
            //		 In both these cases, the source file will be copied to the SWMM.exe working directory,
            //		 unless the source file is the same as the destination file
            if (rainFile != newFileName)
            {
                System.IO.File.Copy(rainFile, newFileName, true);
            }

            // From here on the gage rows reference the copied path. When source and target were
            // the same path, nothing was copied, but the file is still made writable.
            rainFile = newFileName;

            FileLibrary.SetReadWriteSafely(rainFile);
        }

        int rainFileType = (int)_StormEventGroupDataChunk.GetValue("RainDataFileType", SupportElement.Id);
        int rainUnits = (int)_StormEventGroupDataChunk.GetValue("RainUnits", SupportElement.Id);

        int stormCount = (int)_StormEventGroupDataChunk.GetValue("StormEventsCollectionCount", SupportElement.Id);

        // The collection has to be loaded before the loop, because GetCollectionValue and
        // SetStormIncrement both read from it.
        _CurrentStormEventGroupCollection = (ICollectionFieldListManager)_StormEventGroupDataChunk.GetValue("StormEventsCollection", SupportElement.Id);

        for (int index = 0; index < stormCount; index++)
        {
            _CurrentRainGageRow = rainSection.NewInputRow();
            string stationID = GetCollectionValue(index, "RainDataFileType_StationID").ToString();

            string stormLabel = SetStormIdentityData(index, groupType);

            // A repeated station still gets its row written; the repeat only raises a notification
            // that needs no further validation.
            if (HasStation(stationID))
            {
                SwmmValidatorLibrary.Instance[MessageKeys.DuplicateRaingageStationId].ApplyUserNotificationWithoutValidating(SupportElement.Id, (int)SupportElementType.StormEventGroup);

            }
            else
            {
                AddStation(stationID);
            }
            _CurrentRainGageRow.SetValue("StationID", stationID);

            _CurrentRainGageRow.SetValue("TimeSeries", "FILE");

            // The path is wrapped in double quotes, so the file name stays a single token if it
            // contains spaces.
            _CurrentRainGageRow.SetValue("SourceName", string.Format("\"{0}\"", rainFile));

            // File-based storms take their interval from the rain file's own time interval field,
            // not from the storm increment.
            SetStormIncrement(index, "RainDataFileType_TimeInterval");

            // Only codes 0 to 2 are mapped; any other code leaves RainType unset on the row, and
            // the same holds for unit codes other than 0 and 1 below.
            switch (rainFileType)
            {
                case 0: // Rainfall Data Type: Total Volume
                    _CurrentRainGageRow.SetValue("RainType", "VOLUME");
                    break;
                case 1: // Rainfall Data Type: Cumulative Rain
                    _CurrentRainGageRow.SetValue("RainType", "CUMULATIVE");
                    break;
                case 2: // Rainfall Data Type - Intensity
                    _CurrentRainGageRow.SetValue("RainType", "INTENSITY");
                    break;
            }

            // Set Units of Rainfall
            switch (rainUnits)
            {
                case 0: // English
                    _CurrentRainGageRow.SetValue("RainUnits", "IN");
                    break;
                case 1: // Metric
                    _CurrentRainGageRow.SetValue("RainUnits", "MM");
                    break;
            }
        }
    }
    #endregion

    // This method assumes that the time interval field has been already set
    private void WriteOutTimeSeries(int stormIndex, StormEventGroupTypeEnum groupType, string stormLabel)
    {
        // Start and increment are read in seconds because the private overload rounds them and
        // adds multiples of the increment to the start.
        IField startTimeField = _CurrentStormEventGroupCollection.Field("StormEvent_StartTime");
        // The start and the increment are read in seconds, the unit SWMM's time steps are built from.
        ((IUnitizedField) startTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
        IField endTimeField = _CurrentStormEventGroupCollection.Field("StormEvent_EndTime");
        ((IUnitizedField) endTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
        IField incrementField = _CurrentStormEventGroupCollection.Field("StormEvent_Increment");
        ((IUnitizedField) incrementField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
        IField snowCatchFactorField = _CurrentStormEventGroupCollection.Field("StormEventsCollection_SnowCatchFactor");

        IField depthTypeField = _CurrentStormEventGroupCollection.Field("StormEventDepthType");
        IField depthsField = _CurrentStormEventGroupCollection.Field("StormEventDepths");
        IField intensitiesField = _CurrentStormEventGroupCollection.Field("StormEventIntensities");

        // Only these two types reach this method, but the check keeps any other type from writing
        // a source name.
        if (groupType == StormEventGroupTypeEnum.SynthesizedRainfallSeries || groupType == StormEventGroupTypeEnum.SyntheticDesignStorm)
        {
            // For example, a storm label of "G1_S2" gives "G1_S2_TS". The same name is written on
            // every series row, which links the gage to its series.
            string rainRowTimeSeriesName = stormLabel + "_" + "TS";

            _CurrentRainGageRow.SetValue("SourceName", rainRowTimeSeriesName);

            //Setting the Rain Type 
            switch (groupType)
            {
                case StormEventGroupTypeEnum.SynthesizedRainfallSeries:
                    {
                        int depthType = (int)depthTypeField.GetValue(stormIndex);

                        // Depth type 0 maps to VOLUME and 1 to CUMULATIVE; any other value leaves
                        // RainType unset.
                        switch (depthType)
                        {
                            case 0:
                                _CurrentRainGageRow.SetValue("RainType", "VOLUME");
                                break;
                            case 1:
                                _CurrentRainGageRow.SetValue("RainType", "CUMULATIVE");
                                break;
                        }

                        // Each storm has its own nested list of depths, fetched at this storm's
                        // index and written in the depth unit of the file's unit system.
                        ICollectionFieldListManager depthTypeManager = (ICollectionFieldListManager)depthsField.GetValue(stormIndex);
                        WriteOutTimeSeries(startTimeField, incrementField, depthTypeManager, "StormEventDepths_StormEventDepth", DepthUnit, rainRowTimeSeriesName, stormIndex);
                    }
                    break;

                case StormEventGroupTypeEnum.SyntheticDesignStorm:
                    {
                        _CurrentRainGageRow.SetValue("RainType", "INTENSITY");

                        // Design storms use intensities instead of depths, so the values are
                        // written in the intensity unit (for example mm/h for SI files).
                        ICollectionFieldListManager intensityManager = (ICollectionFieldListManager)intensitiesField.GetValue(stormIndex);
                        WriteOutTimeSeries(startTimeField, incrementField, intensityManager, "StormEventIntensities_StormEventIntensity", IntensityUnit, rainRowTimeSeriesName, stormIndex);
                    }
                    break;
            }
        }
    }

    // Build the Time Interval Field
    private void SetStormIncrement(int index)
    {
        SetStormIncrement(index, "StormEvent_Increment");
    }

    private void SetStormIncrement(int index, string incrementFieldLabel)
    {
        // The increment is read in seconds and then turned into SWMM's time-step text by
        // BuildTimeStep.
        IUnitizedField incrementField = _CurrentStormEventGroupCollection.Field(incrementFieldLabel) as IUnitizedField;
        incrementField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
        double incrementValue = incrementField.GetDoubleValue(index);

        // Pass in the time interval number and obtain a SWMM time interval string
        string timeIncrementString = SwmmRunoffFileBuilder.BuildTimeStep(incrementValue);

        // An increment that renders as "0" is replaced with "1.0", so the gage never gets a zero
        // interval.
        if (timeIncrementString.Trim().Equals("0"))
        {
            timeIncrementString = "1.0";
        }

        _CurrentRainGageRow.SetValue("TimeIntrvl", timeIncrementString);
    }

    // Setting Data that identifies a particular storm
    private string SetStormIdentityData(int index, StormEventGroupTypeEnum groupType)
    {
        string label = (string)GetCollectionValue(index, "StormEventsCollection_Label");
        string stormId = (string)GetCollectionValue(index, "StormEventsCollection_StormIdentifier");
        double rainfallReturnEvent = (double)GetCollectionValue(index, "StormEventsCollection_ReturnEvent");

        // The label combines the group id and label with the storm's own label, identifier and
        // return event. It is returned so that the time series name matches the gage name.
        string stormLabel = RainfallDataMap.BuildStormLabel(SupportElement.Id, groupType, SupportElement.Label, label, stormId, rainfallReturnEvent);
        _CurrentRainGageRow.SetValue("Name", stormLabel);
        return stormLabel;
    }
    #endregion
    #region Fields and Properties

    private SWMMRainfallDataMap RainfallDataMap
    {
        get
        {
            return _RainfallDataMap;
        }
    }

    private SwmmInputRow _CurrentRainGageRow = null;
    private ICollectionFieldListManager _CurrentStormEventGroupCollection;
    private SwmmDataHelper.DataChunk _StormEventGroupDataChunk;

    private SWMMRainfallDataMap _RainfallDataMap;

    private void WriteOutTimeSeries(IField startField, IField incrementField, ICollectionFieldListManager manager,
        string yFieldLabel, UnitConversionManager.UnitIndex yUnit,
        string timeSeriesLabel, int stormIndex)
    {
        // All series rows go into the TIMESERIES section and are linked to their gage only by the
        // shared name.
        SwmmTimeSeriesInputSection timeSeriesInputSection = (SwmmTimeSeriesInputSection)InputFile.GetSection("TIMESERIES");

        IField depthField = manager.Field(yFieldLabel);
        ((IUnitizedField) depthField).WorkingUnitIndex = yUnit;
        
        // Values are looked up by position key later, offset past any dropped points.
        IDictionary depthList = depthField.GetValues(); // List of values at the time val

        int depthCount = manager.Count;

        // Both start and increment are rounded to whole units of the working unit set by the
        // caller (seconds), so sub-second parts are dropped.
        double startTime = System.Math.Round((double)startField.GetValue(stormIndex));
        double increment = System.Math.Round((double)incrementField.GetValue(stormIndex));

        //Check to make sure that there is no startTime < 0 point.  Each time series must have a start time greater than
        //zero.  If a hyetograph is being built, then this shouldn't come up, but for external time series, having a bad
        //point at the start could cause the rainfall intensities associated with the 0 start time to be used.
        int badIndex = -1; //Not -1 if there is an issue.

        // This finds the last leading point whose time is negative. The scan stops at the first
        // point at or after zero, so negative points later in the series are not looked for.
        for (int depthIndex = 0; depthIndex < depthCount; depthIndex++)
        {
            if (startTime + (increment * depthIndex) >= 0)
            {
                break;
            }

            badIndex = depthIndex;
        }

        if (badIndex > -1)
        {
            SwmmValidatorLibrary.Instance[MessageKeys.RemovedNegativeTimeSeriesPoints].ApplyUserNotificationWithoutValidating(this.SupportElement.Id, (int)SupportElementType.StormEventGroup);
        }

        // Worked example: a start of -600, an increment of 300 and 5 values put points 0 and 1
        // below zero, so badIndex is 1. The start becomes -600 + 2*300 = 0, and the rows get times
        // 0 to 1200 holding values 2, 3 and 4, followed by two zeros.
        if (badIndex > -1 && badIndex + 1 < depthCount)
        {
            //There are enough points to shift the time series down and maintain the positional x value.
            //Shift the values so the first point is at a time greater than 0.
            startTime += (badIndex + 1) * increment;
        }
        else if (badIndex == depthCount - 1)
        {
            //There were not enough points to maintain the positional next x value.  Just form the hyetograph
            //with increasing times, starting at zero.
            startTime = 0;
        }
        
        // The row count always equals the original value count. Dropped leading values are made up
        // at the end with zero padding.
        for (int depthIndex = 0; depthIndex < depthCount; ++depthIndex)
        {
            SwmmInputRow row = timeSeriesInputSection.NewInputRow();

            double dHour = startTime + (increment * depthIndex);
            string hourString = SwmmRunoffFileBuilder.BuildTimeStep(dHour);

            row.SetValue("Name", timeSeriesLabel);
            row.SetValue("Date", "          ");
            row.SetValue("Time", hourString);
            // The value index is shifted by badIndex + 1, so the first surviving value lands on
            // the first row. The invariant culture keeps a period as the decimal separator
            // whatever the machine's locale.
            row.SetValue("Value", ((badIndex + depthIndex + 1 < depthCount) ?
                (double)(depthList[badIndex + depthIndex + 1]) : 0.0).ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Reads from whichever storm collection was loaded last, so callers must load
    /// _CurrentStormEventGroupCollection first.
    /// </summary>
    private object GetCollectionValue(int index, string fieldName)
    {
        IField field = _CurrentStormEventGroupCollection.Field(fieldName);
        return field.GetValue(index);
    }

    public string RainLabel
    {
        get
        {
            return m_stringRainLabel;
        }
    }


    /// <summary>
    /// Any unit system other than SI falls back to inches.
    /// </summary>
    public UnitConversionManager.UnitIndex DepthUnit
    {
        get
        {
            if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
                return UnitConversionManager.UnitIndex.Millimeters;
            else
                return UnitConversionManager.UnitIndex.Inches;
        }
    }

    /// <summary>
    /// As with depths, any unit system other than SI gets inches per hour.
    /// </summary>
    public UnitConversionManager.UnitIndex IntensityUnit
    {
        get
        {
            if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
                return UnitConversionManager.UnitIndex.MilliMetersPerHour;
            else
                return UnitConversionManager.UnitIndex.InchesPerHour;
        }
    }

    string m_stringRainLabel = string.Empty;

    #region Station List

    /// <summary>
    /// "*" and a single space are never recorded, so HasStation never finds them and their repeats
    /// raise no duplicate notification.
    /// </summary>
    private void AddStation(string stationId)
    {
        // SWMM doesn't like these stations
        if ("*".CompareTo(stationId) == 0) return;
        if (" ".CompareTo(stationId) == 0) return;

        _rainfallStationSet.Add(stationId);
    }

    private bool HasStation(string stationId)
    {
        return _rainfallStationSet.Contains(stationId);
    }

    Hashset _rainfallStationSet = new Hashset();

    #endregion

    /// <summary>
    /// When null, the storm loop writes every storm even in LID-only mode.
    /// </summary>
    IDictionary StormEventUsedMap
    {
        get
        {
            return _stormEventUsedMap;
        }
    }

    IDictionary _stormEventUsedMap = null;

    bool LIDOnly { get; set; }

    #endregion //Properties and Fields
 }
}
