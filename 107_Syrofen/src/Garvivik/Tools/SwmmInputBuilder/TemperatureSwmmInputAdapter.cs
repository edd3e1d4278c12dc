/*
 * Writes one alternative's rainfall-runoff climate settings into the TEMPERATURE section of a SWMM
 * input file and, for time-series temperatures, the matching rows of the TIMESERIES section.
 * BuildSwmmInputSections is the entry point: it reads the temperature data type and stops if it is
 * None. Otherwise it resolves the remaining system fields and then emits, in order, a temperature
 * row, a wind speed row, a snowmelt row and two areal depletion curve rows. Every value is read
 * through AltID, so the Alternative property must be set before building. Unitized values pass
 * through ApplyFieldValToSection with the input file's unit system, while ratios and depletion
 * curve points are written as invariant-culture strings. For compute files, a user-created climate
 * file in US customary units is converted to an SI copy, and that copy's path is written instead.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.ClimateFile;
using Syrofen.Support.Units;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Support.User;
using Syrofen.Calculations.SWMM5;
using UnitSystemIndex = Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Adapter for a single rainfall-runoff alternative rather than a network element. The IField
    /// members below stay null until InitializeTemperatureRelatedFields fills them, which happens
    /// only after BuildSwmmInputSections has found a temperature type other than None.
    /// </summary>
    class TemperatureSwmmInputAdapter : GarvivikSwmmInputAdapter
    {
        /// <summary>
        /// Alternative whose Id keys every field read. It is set through the Alternative property,
        /// and AltID dereferences it without a check.
        /// </summary>
        IAlternative m_alternative;

        // Fields
        IField m_temperatureTypeField = null;
        IField m_temperatureTimeSeriesField = null;
        IField m_ClimateFileTypeField = null;
        IField m_ClimateFileUnitSystemField = null;
        IField m_temperatureTimeSeriesCountField = null;
        IField m_climateFileNameField = null;
        IField m_specifyClimateFileStartDateField = null;
        IField m_climateFileStartDateField = null;
        IField m_windSpeedTypeField = null;
        IField m_janField = null;
        IField m_febField = null;
        IField m_marchField = null;
        IField m_aprilField = null;
        IField m_mayField = null;
        IField m_juneField = null;
        IField m_julyField = null;
        IField m_augField = null;
        IField m_septField = null;
        IField m_octField = null;
        IField m_novField = null;
        IField m_decField = null;
        IField m_divTemperatureField = null;
        IField m_ATIWeightField = null;
        IField m_negativeMeltRatioField = null;
        IField m_elevationAboveMSLField = null;
        IField m_latitudeField = null;
        IField m_longitudeCorrectionField = null;
        /// <summary>
        /// Ten depletion curve points per area type. By their field names they are the zero to
        /// ninety percent depth points in steps of ten, and they are written in that order.
        /// </summary>
        IField m_adImperviousPointZeroField = null;
        IField m_adImperviousPointOneField = null;
        IField m_adImperviousPointTwoField = null;
        IField m_adImperviousPointThreeField = null;
        IField m_adImperviousPointFourField = null;
        IField m_adImperviousPointFiveField = null;
        IField m_adImperviousPointSixField = null;
        IField m_adImperviousPointSevenField = null;
        IField m_adImperviousPointEightField = null;
        IField m_adImperviousPointNineField = null;
        IField m_adPerviousPointZeroField = null;
        IField m_adPerviousPointOneField = null;
        IField m_adPerviousPointTwoField = null;
        IField m_adPerviousPointThreeField = null;
        IField m_adPerviousPointFourField = null;
        IField m_adPerviousPointFiveField = null;
        IField m_adPerviousPointSixField = null;
        IField m_adPerviousPointSevenField = null;
        IField m_adPerviousPointEightField = null;
        IField m_adPerviousPointNineField = null;

        /// <summary>
        /// The alternative is not passed here; it is supplied afterwards through the Alternative
        /// property.
        /// </summary>
        public TemperatureSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file)
            : base(domainDataSet, file, null)
        {
        }

        #region The Work Methods
        /// <summary>
        /// The type field is resolved on its own first. A None type then returns before any other
        /// field lookup or row creation, so this alternative adds nothing to the TEMPERATURE
        /// section.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            m_temperatureTypeField = SystemRecordField("TemperatureDataType");
            int temperatureDataType = (int)m_temperatureTypeField.GetValue(AltID);
            if (temperatureDataType == (int)Support.Garvivik.SwmmEnums.TemperatureDataType.None)
            {
                // With no temperature data, the wind speed, snowmelt and depletion curve rows are
                // skipped as well.
                return;
            }

            // Must run before any row below is built, since each of them reads the fields assigned
            // here.
            InitializeTemperatureRelatedFields();

            //1. temperature
            SwmmTemperatureInputSection temperatureSection = (SwmmTemperatureInputSection)InputFile.GetSection("TEMPERATURE");
            SwmmInputRow temperatureRow = temperatureSection.NewInputRow();

            // Only TimeSeries and ClimateFile fill this row; any other value leaves it with
            // nothing set by this switch.
            switch (temperatureDataType)
            {
                case (int)Support.Garvivik.SwmmEnums.TemperatureDataType.TimeSeries:

                    //file row
                    temperatureRow.SetValue("TemperatureTypeOrOtherRelatedType", "TIMESERIES");
                    // This label ties the row to the TIMESERIES rows written by
                    // WriteTimeSeriesTemperatureData, which use the same
                    // TemperatureTimeSeriesLabel as their Name.
                    temperatureRow.SetValue("TimeSeries", TemperatureTimeSeriesLabel);

                    //timeseries
                    ICollectionFieldListManager temperatureTimeSeries = (ICollectionFieldListManager)m_temperatureTimeSeriesField.GetValue(AltID);
                    // The collection holds the date and temperature columns. How many entries get
                    // written comes from the separate count field, not from the collection.
                    WriteTimeSeriesTemperatureData(temperatureTimeSeries);
                    
                    break;
                case (int)Support.Garvivik.SwmmEnums.TemperatureDataType.ClimateFile:
                    // Sets the row type to FILE and, if the path validates, the file name and the
                    // optional start date.
                    MapClimateFile(temperatureRow);
                    break;
            }

            //2. windspeed
            SwmmInputRow windspeedRow = temperatureSection.NewInputRow();
            windspeedRow.SetValue("TemperatureTypeOrOtherRelatedType", "WINDSPEED");
            // Only ClimateFile and Monthly are handled; for any other value the row carries just
            // its WINDSPEED type.
            int windspeedType = (int)m_windSpeedTypeField.GetValue(AltID);
            switch (windspeedType)
            {
                case (int)Support.Garvivik.SwmmEnums.WindSpeedType.ClimateFile:
                    windspeedRow.SetValue("WindSpeedType", "FILE");
                    //do not need to specify climate file again because the windspeed info is inside the climate file itself
                    break;
                case (int)Support.Garvivik.SwmmEnums.WindSpeedType.Monthly:
                    // Each month goes through ApplyFieldValToSection, so the twelve speeds are
                    // passed with their fields' working units and the file's unit system, January
                    // first.
                    windspeedRow.SetValue("WindSpeedType", "MONTHLY");
                    ApplyFieldValToSection(windspeedRow, m_janField, "January");
                    ApplyFieldValToSection(windspeedRow, m_febField, "February");
                    ApplyFieldValToSection(windspeedRow, m_marchField, "March");
                    ApplyFieldValToSection(windspeedRow, m_aprilField, "April");
                    ApplyFieldValToSection(windspeedRow, m_mayField, "May");
                    ApplyFieldValToSection(windspeedRow, m_juneField, "June");
                    ApplyFieldValToSection(windspeedRow, m_julyField, "July");
                    ApplyFieldValToSection(windspeedRow, m_augField, "August");
                    ApplyFieldValToSection(windspeedRow, m_septField, "September");
                    ApplyFieldValToSection(windspeedRow, m_octField, "October");
                    ApplyFieldValToSection(windspeedRow, m_novField, "November");
                    ApplyFieldValToSection(windspeedRow, m_decField, "December");
                    break;
            }

            //3. snowmelt
            SwmmInputRow snowmeltRow = temperatureSection.NewInputRow();
            snowmeltRow.SetValue("TemperatureTypeOrOtherRelatedType", "SNOWMELT");            
            // Dividing temperature, elevation, latitude and longitude correction are unitized. ATI
            // weight and negative melt ratio are written as plain invariant-culture numbers, so
            // 0.5 becomes "0.5" whatever the machine's decimal separator.
            ApplyFieldValToSection(snowmeltRow, m_divTemperatureField, "DividingTemperature");
            double atiWeight = (double)(m_ATIWeightField.GetValue(AltID));
            snowmeltRow.SetValue("ATIWeight", atiWeight.ToString(CultureInfo.InvariantCulture));
            double negativeMeltRatio = (double)(m_negativeMeltRatioField.GetValue(AltID));
            snowmeltRow.SetValue("NegativeMeltRatio", negativeMeltRatio.ToString(CultureInfo.InvariantCulture));
            ApplyFieldValToSection(snowmeltRow, m_elevationAboveMSLField, "ElevationAboveMSL");
            ApplyFieldValToSection(snowmeltRow, m_latitudeField, "Latitude");
            ApplyFieldValToSection(snowmeltRow, m_longitudeCorrectionField, "LongitudeCorrection");

            //4. ADC: Areal Depletion Curve
            SwmmInputRow imperviousAdcRow = temperatureSection.NewInputRow();
            imperviousAdcRow.SetValue("TemperatureTypeOrOtherRelatedType", "ADC");
            imperviousAdcRow.SetValue("AreaType", "IMPERVIOUS");
            imperviousAdcRow.SetValue("ADImperviousZero", Convert.ToString(m_adImperviousPointZeroField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointOne", Convert.ToString(m_adImperviousPointOneField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointTwo", Convert.ToString(m_adImperviousPointTwoField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointThree", Convert.ToString(m_adImperviousPointThreeField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointFour", Convert.ToString(m_adImperviousPointFourField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointFive", Convert.ToString(m_adImperviousPointFiveField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointSix", Convert.ToString(m_adImperviousPointSixField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointSeven", Convert.ToString(m_adImperviousPointSevenField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointEight", Convert.ToString(m_adImperviousPointEightField.GetValue(AltID), CultureInfo.InvariantCulture));
            imperviousAdcRow.SetValue("ADImperviousPointNine", Convert.ToString(m_adImperviousPointNineField.GetValue(AltID), CultureInfo.InvariantCulture));

            // Same layout as the impervious row, but with the PERVIOUS area type and the pervious
            // keys.
            SwmmInputRow adcRow2 = temperatureSection.NewInputRow();
            adcRow2.SetValue("TemperatureTypeOrOtherRelatedType", "ADC");
            adcRow2.SetValue("AreaType", "PERVIOUS");
            adcRow2.SetValue("ADPerviousZero", Convert.ToString(m_adPerviousPointZeroField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointOne", Convert.ToString(m_adPerviousPointOneField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointTwo", Convert.ToString(m_adPerviousPointTwoField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointThree", Convert.ToString(m_adPerviousPointThreeField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointFour", Convert.ToString(m_adPerviousPointFourField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointFive", Convert.ToString(m_adPerviousPointFiveField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointSix", Convert.ToString(m_adPerviousPointSixField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointSeven", Convert.ToString(m_adPerviousPointSevenField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointEight", Convert.ToString(m_adPerviousPointEightField.GetValue(AltID), CultureInfo.InvariantCulture));
            adcRow2.SetValue("ADPerviousPointNine", Convert.ToString(m_adPerviousPointNineField.GetValue(AltID), CultureInfo.InvariantCulture));

        }

        /// <summary>
        /// Fills the caller's temperature row for the climate file case. The type is set before
        /// validation, so the row is typed FILE even when the path check fails and no file name is
        /// written.
        /// </summary>
        void MapClimateFile(SwmmInputRow temperatureRow)
        {
            temperatureRow.SetValue("TemperatureTypeOrOtherRelatedType", "FILE");

            string climateFilePath = (string)m_climateFileNameField.GetValue(AltID);           

            // The start date for the climate file can be left blank.
            // Meaning all data should be used regardless of date.
            if (SwmmValidatorLibrary.Instance[MessageKeys.CotsSwmmValidation_0000015]
                    .Validate(AltID, ElementType, climateFilePath, "RainfallRunoff_ClimateFile"))
            {
                // Conversion happens only for a compute file built from a user-created climate
                // file stored in US customary units. Every other combination keeps the user's path
                // unchanged.
                ClimateFileType fileType = (ClimateFileType)m_ClimateFileTypeField.GetValue(AltID);
                if (InputFile.IsComputeFile && fileType == ClimateFileType.UserCreated)
                {
                    UnitSystemIndex unitSystem = (UnitSystemIndex)m_ClimateFileUnitSystemField.GetValue(AltID);
                    if (unitSystem == UnitSystemIndex.UsCustomary)
                    {
                        // Notifies the user, naming the climate file, without running a
                        // validation.
                        SwmmValidatorLibrary.Instance[MessageKeys.CotsSwmmValidation_0000014].ApplyUserNotificationWithoutValidating(AltID, 7,
                            new String[] { Path.GetFileName(climateFilePath) });

                        // Reads the user's file in US customary units, clears the builder's
                        // temporary climate file, then writes an SI copy to the path the builder
                        // supplies. That new path replaces climateFilePath, so the row below
                        // points at the converted copy.
                        EpaSwmmClimateFile climateFile = new EpaSwmmClimateFile(climateFilePath, UnitSystemIndex.UsCustomary);
                        climateFile.Load();

                        GarvivikSwmmInputBuilder.PurgeTempClimateFile();
                        climateFilePath = GarvivikSwmmInputBuilder.GetUSClimateFilePath();
                        climateFile.ToUnitSystem(climateFilePath, UnitSystemIndex.Si, true);
                    }
                }
                
                // Quoted so that a path containing spaces stays a single value.
                temperatureRow.SetValue("FileName", "\"" + climateFilePath + "\"");

                // The start date is written only when the user asked for one; otherwise StartDate
                // is left unset.
                bool specifySpecifyClimateFileStartDate = (bool)m_specifyClimateFileStartDateField.GetValue(AltID);
                if (specifySpecifyClimateFileStartDate)
                {
                    DateTime climateFileStartDate = (DateTime)m_climateFileStartDateField.GetValue(AltID);
                    temperatureRow.SetValue("StartDate", ConvertDateTimeToDateString(climateFileStartDate));
                }
            }
        }

        /// <summary>
        /// Resolves every field the build methods read, by system field name. The temperature type
        /// field is resolved separately in BuildSwmmInputSections.
        /// </summary>
        void InitializeTemperatureRelatedFields()
        {
            m_temperatureTimeSeriesField = SystemRecordField("TemperatureTimeSeries");
            m_temperatureTimeSeriesCountField = SystemRecordField("TemperatureTimeSeriesCount");

            m_climateFileNameField = SystemRecordField("RainfallRunoff_ClimateFile");
            m_specifyClimateFileStartDateField = SystemRecordField("RainfallRunoff_SpecifyClimateFileStartDate");
            m_climateFileStartDateField = SystemRecordField("RainfallRunoff_ClimateFileStartDate");

            m_windSpeedTypeField = SystemRecordField("WindSpeedDataType");

            m_ClimateFileTypeField = SystemRecordField("ClimateFileType");
            m_ClimateFileUnitSystemField = SystemRecordField("ClimateFileUnitSystem");

            m_janField = SystemRecordField("MonthlyAveragesType_JanWindSpeed");
            m_febField = SystemRecordField("MonthlyAveragesType_FebWindSpeed");
            m_marchField = SystemRecordField("MonthlyAveragesType_MarWindSpeed");
            m_aprilField = SystemRecordField("MonthlyAveragesType_AprWindSpeed");
            m_mayField = SystemRecordField("MonthlyAveragesType_MayWindSpeed");
            m_juneField = SystemRecordField("MonthlyAveragesType_JunWindSpeed");
            m_julyField = SystemRecordField("MonthlyAveragesType_JulWindSpeed");
            m_augField = SystemRecordField("MonthlyAveragesType_AugWindSpeed");
            m_septField = SystemRecordField("MonthlyAveragesType_SepWindSpeed");
            m_octField = SystemRecordField("MonthlyAveragesType_OctWindSpeed");
            m_novField = SystemRecordField("MonthlyAveragesType_NovWindSpeed");
            m_decField = SystemRecordField("MonthlyAveragesType_DecWindSpeed");
            m_divTemperatureField = SystemRecordField("RainfallRunoff_SnowDividingTemperature");
            m_ATIWeightField = SystemRecordField("RainfallRunoff_SnowATIWeight");
            m_negativeMeltRatioField = SystemRecordField("RainfallRunoff_SnowNegativeMeltRatio");
            m_elevationAboveMSLField = SystemRecordField("RainfallRunoff_SnowElevationAboveMSL");
            m_latitudeField = SystemRecordField("RainfallRunoff_SnowLatitude");
            m_longitudeCorrectionField = SystemRecordField("RainfallRunoff_SnowLongitudeCorrection");
            m_adImperviousPointZeroField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaZeroPercentDepth");
            m_adImperviousPointOneField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaTenPercentDepth");
            m_adImperviousPointTwoField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaTwentyPercentDepth");
            m_adImperviousPointThreeField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaThirtyPercentDepth");
            m_adImperviousPointFourField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaFortyPercentDepth");
            m_adImperviousPointFiveField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaFiftyPercentDepth");
            m_adImperviousPointSixField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaSixtyPercentDepth");
            m_adImperviousPointSevenField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaSeventyPercentDepth");
            m_adImperviousPointEightField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaEightyPercentDepth");
            m_adImperviousPointNineField = SystemRecordField("RainfallRunoff_ImperviousSnowAreaNinetyPercentDepth");
            m_adPerviousPointZeroField = SystemRecordField("RainfallRunoff_PerviousSnowAreaZeroPercentDepth");
            m_adPerviousPointOneField = SystemRecordField("RainfallRunoff_PerviousSnowAreaTenPercentDepth");
            m_adPerviousPointTwoField = SystemRecordField("RainfallRunoff_PerviousSnowAreaTwentyPercentDepth");
            m_adPerviousPointThreeField = SystemRecordField("RainfallRunoff_PerviousSnowAreaThirtyPercentDepth");
            m_adPerviousPointFourField = SystemRecordField("RainfallRunoff_PerviousSnowAreaFortyPercentDepth");
            m_adPerviousPointFiveField = SystemRecordField("RainfallRunoff_PerviousSnowAreaFiftyPercentDepth");
            m_adPerviousPointSixField = SystemRecordField("RainfallRunoff_PerviousSnowAreaSixtyPercentDepth");
            m_adPerviousPointSevenField = SystemRecordField("RainfallRunoff_PerviousSnowAreaSeventyPercentDepth");
            m_adPerviousPointEightField = SystemRecordField("RainfallRunoff_PerviousSnowAreaEightyPercentDepth");
            m_adPerviousPointNineField = SystemRecordField("RainfallRunoff_PerviousSnowAreaNinetyPercentDepth");
        }

        /// <summary>
        /// Every lookup is scoped to the RainfallRunoffAlternative type, so the names passed in
        /// must be that alternative's system field names.
        /// </summary>
        IField SystemRecordField(string fieldName)
        {
            // The RainfallRunoff alternative's system fields (ElementType is the notices' element type).
            return DynamicDomainDataSet.FieldManager.SystemRecordField(fieldName, (int)AlternativeType.RainfallRunoffAlternative);
        }

        /// <summary>
        /// Writes one TIMESERIES row per entry, for index i from 0 to count - 1. Each row is named
        /// with TemperatureTimeSeriesLabel and holds a date, a time and a temperature.
        /// </summary>
        void WriteTimeSeriesTemperatureData(ICollectionFieldListManager collection)
        {
            int count = (int)m_temperatureTimeSeriesCountField.GetValue(AltID);

            // 0 >= count: A default time series may have been mapped.
            // Do nothing.
            if (count > 0)
            {
                IField dateTimeField = collection.Field("TemperatureTimeSeries_DateTime");
                IUnitizedField dataField = (IUnitizedField)collection.Field("TemperatureTimeSeries_Temperature");
                // The temperature column is switched to TemperatureUnit: Celsius when the input
                // file is SI, Fahrenheit otherwise.
                dataField.WorkingUnitIndex = TemperatureUnit;

                SwmmTimeSeriesInputSection temperatureTimeSeries = (SwmmTimeSeriesInputSection)InputFile.GetSection(
                                                              "TIMESERIES");
                // Both columns are read at the same index, so the date at i pairs with the
                // temperature at i. The collection must hold at least count entries.
                for (int i = 0; i < count; i++)
                {
                    string date;
                    string time;

                    SwmmInputRow seriesRow = temperatureTimeSeries.NewInputRow();
                    seriesRow.SetValue("Name", TemperatureTimeSeriesLabel);
                    DateTime dateTime = (DateTime)dateTimeField.GetValue(i);
                    GetDateTimeStrings(dateTime, out date, out time);
                    seriesRow.SetValue("Date", date);
                    seriesRow.SetValue("Time", time);
                    seriesRow.SetValue("Value", Convert.ToString(dataField.GetValue(i), CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Splits a timestamp into the date string used elsewhere in this class and an hour:minute
        /// time string; seconds are dropped.
        /// </summary>
        void GetDateTimeStrings(DateTime dateTime, out string date, out string time)
        {
            date = ConvertDateTimeToDateString(dateTime);
            time = string.Format("{0}:{1}", dateTime.Hour.ToString(), dateTime.Minute.ToString());
        }

        /// <summary>
        /// Reads the field as a double for the current alternative. It then passes the value to
        /// SetValue with the field's working unit and the input file's unit system. The field must
        /// be an IUnitizedField holding a double.
        /// </summary>
        void ApplyFieldValToSection(SwmmInputRow row, IField field, string swmmName)
        {
            UnitIndex fieldUnit = ((IUnitizedField)field).WorkingUnitIndex;
            double fieldVal = (double)field.GetValue(AltID);
            row.SetValue(swmmName, fieldVal,
                                          Unit.FromIndex(fieldUnit),
                                          InputFile.UnitSystem);
        }  
        
        /// <summary>
        /// Formats as month/day/year with two-digit month and day: month 3 and day 5 give "03/05/"
        /// followed by the year.
        /// </summary>
        string ConvertDateTimeToDateString(DateTime dateTime)
        {
            return string.Format("{0}/{1}/{2}",
                                  dateTime.Month.ToString("D2"),
                                  dateTime.Day.ToString("D2"),
                                  dateTime.Year.ToString("D2"));
        }   
        #endregion

        #region Properties

        /// <summary>
        /// Must be assigned before BuildSwmmInputSections, since AltID, CurrentID and CurrentLabel
        /// all read it.
        /// </summary>
        public IAlternative Alternative
        {
            get
            {
                return m_alternative;
            }
            set
            {
                m_alternative = value;
            }
        }

        private int AltID
        {
            get
            {
                return m_alternative.Id;
            }
        }

        /// <summary>
        /// Name shared by the TEMPERATURE row's TimeSeries value and by each TIMESERIES row it
        /// refers to.
        /// </summary>
        private string TemperatureTimeSeriesLabel
        {
            get
            {
                return "Temperature";
            }
        }

        /// <summary>
        /// Celsius for an SI input file, Fahrenheit for any other unit system.
        /// </summary>
        private UnitConversionManager.UnitIndex TemperatureUnit
        {
            get
            {
                if (InputFile.UnitSystem == UnitSystemIndex.Si)
                {
                    return UnitConversionManager.UnitIndex.Celsius;
                }
                return UnitConversionManager.UnitIndex.Fahrenheit;
            }
        }

        /// <summary>
        /// Reports the alternative's Id as this adapter's current ID.
        /// </summary>
        public override int CurrentID
        {
            get
            {
                return AltID;
            }
        }

        protected override string CurrentLabel
        {
            get { return m_alternative.Label; }
        }

        /// <summary>
        /// Alternative element type, which is also passed to the climate file validation in
        /// MapClimateFile.
        /// </summary>
        protected override int ElementType
        {
            get { return (int)Syrofen.Domain.DomainElementType.Alternative; }
        }
        #endregion
    }
}
