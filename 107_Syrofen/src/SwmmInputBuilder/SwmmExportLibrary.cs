/*
 * Static helpers that turn domain data into rows of a SwmmInputFile and compute pattern
 * multipliers. The mapping methods fetch the TIMESERIES or CURVES section from the file, append
 * one row per point and write numbers in the invariant culture; the curve mapper also returns the
 * x and y extremes. The pattern helpers read weekday and month multipliers for a pattern into
 * arrays, which GetDailyAndMonthlyMultiplier then indexes by a date. BuildPatternHydrograph scales
 * a pattern's multiplier curve by a base flow.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.SwmmInputBuilder
{
    public static class SwmmExportLibrary
    {
        /// <summary>
        /// Returns the element's label with each space turned into an underscore, so "Inlet 4"
        /// becomes "Inlet_4", or the id as text when the label is empty. The data set must also
        /// implement IDomainDataSetSearch, or the cast throws InvalidCastException.
        /// </summary>
        public static string GetSwmmElementLabel(int id, IDomainDataSet dataSet)
        {
            IDomainDataSetSearch search = (IDomainDataSetSearch)dataSet;

            string label = search.GetLabel(id);
            if (label != String.Empty)
            {
                return label.Replace(" ", "_");
            }
            else
            {
                return id.ToString();
            }
        }

        /// <summary>
        /// Appends one TIMESERIES row per manager entry, each named timeSeriesName, pairing the
        /// time and value found at the same index. The time field is switched to seconds first, so
        /// times are written in seconds, while the value field keeps its current working unit. The
        /// time field must be an IUnitizedField and the file's TIMESERIES section must be a
        /// SwmmTimeSeriesInputSection, or a cast fails.
        /// </summary>
        public static void MapCollectionFieldManagerToTimeSeries(ICollectionFieldListManager manager, string timeFieldName, string valFieldName, SwmmInputFile file, string timeSeriesName)
        {
            // Count is read once; calling again with the same name appends a second set of rows
            // rather than replacing the first.
            int count = manager.Count;
                        
            IField timeField = manager.Field(timeFieldName);
            ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            IField valField = manager.Field(valFieldName);

            SwmmTimeSeriesInputSection section = (SwmmTimeSeriesInputSection)file.GetSection(SwmmSectionNames.TIMESERIES.ToString());
            for (int i = 0; i < count; i++)
            {
                SwmmInputRow row = section.NewInputRow();
                row.SetValue("Name", timeSeriesName);
                // Times and values use the invariant culture here, like the other mappers.
                row.SetValue("Time", Convert.ToString(timeField.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                row.SetValue("Value", Convert.ToString(valField.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Works like the field-manager version but takes GenericPoint pairs: X becomes the time
        /// and Y the value, written as given with no unit change. An empty sequence adds nothing.
        /// </summary>
        public static void MapPointsToTimeSeries(IEnumerable<GenericPoint> points, SwmmInputFile file, string timeSeriesName)
        {
            SwmmTimeSeriesInputSection section = (SwmmTimeSeriesInputSection)file.GetSection(SwmmSectionNames.TIMESERIES.ToString());
            foreach (GenericPoint p in points)
            {
                SwmmInputRow row = section.NewInputRow();
                row.SetValue("Name", timeSeriesName);
                row.SetValue("Time", p.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                row.SetValue("Value", p.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }    
        }

        /// <summary>
        /// Maps a collection field manager (storage routing, outlet rating, etc...) to a SWMM curve input section
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="xFieldName"></param>
        /// <param name="xUnit"></param>
        /// <param name="yFieldName"></param>
        /// <param name="yUnit"></param>
        /// <param name="file"></param>
        public static CurveStatistics MapCollectionFieldManagerToCurve(this ICollectionFieldListManager manager, string xFieldName, UnitConversionManager.UnitIndex xUnit, string yFieldName, UnitConversionManager.UnitIndex yUnit, SwmmInputFile file, string curveType, string curveName)
        {
            // Both fields are set to the requested working units before any read, so rows and
            // statistics are in xUnit and yUnit. When the count is zero, no row is added and the
            // returned statistics keep their starting extremes.
            int count = manager.Count;
            CurveStatistics stats = new CurveStatistics();

            IUnitizedField xField = (IUnitizedField)manager.Field(xFieldName);
            xField.WorkingUnitIndex = xUnit;

            IUnitizedField yField = (IUnitizedField)manager.Field(yFieldName);
            yField.WorkingUnitIndex = yUnit;

            SwmmCurvesInputSection section = (SwmmCurvesInputSection)file.GetSection(SwmmSectionNames.CURVES.ToString());
            for (int i = 0; i < count; i++)
            {
                SwmmInputRow row = section.NewInputRow();
                row.SetValue("Name", curveName);
                // Only the first row gets the curve type; the later rows carry only the name. For
                // example, points (0,0), (1,2), (2,5) give three rows and stats of MinX 0, MaxX 2,
                // MinY 0 and MaxY 5.
                if (i == 0) { row.SetValue("Type", curveType); }

                // Values are unboxed as double, so each field must return a boxed double; any
                // other numeric type throws InvalidCastException.
                double xVal = (double)xField.GetValue(i);
                stats.TestX(xVal);
                double yVal = (double)yField.GetValue(i);
                stats.TestY(yVal);

                row.SetValue("X-Value", xVal.ToString(System.Globalization.CultureInfo.InvariantCulture));
                row.SetValue("Y-Value", yVal.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            return stats;
        }

        /// <summary>
        /// Takes the specified pattern data and builds an ICurve whose origin is specified by startTime. All of the y values are multiplied by the specified baseflow.
        /// </summary>
        /// <param name="patternData">the specified pattern data</param>
        /// <param name="baseFlow">the y values are multiplied by this value</param>
        /// <param name="simStartDateTime">the absolute time of the pattern start</param>
        /// <returns></returns>
        public static ICurve BuildPatternHydrograph(CachedPattern patternData, double baseFlow, double durationInHours, DateTime simStartDateTime)
        {
            // Copies each point of the pattern's multiplier curve into a new seconds-and-CFS
            // curve, keeping X and multiplying Y by baseFlow; a multiplier of 1.5 with a baseFlow
            // of 2 gives 3. The x values are whatever BuildMultiplierCurveFromStartTime returns
            // for simStartDateTime.
            ICurve flowCurve = new Curve(UnitConversionManager.UnitIndex.Seconds, UnitConversionManager.UnitIndex.CFS);
            ICurve multiplierCurve = patternData.BuildMultiplierCurveFromStartTime(simStartDateTime);

            foreach (ICurvePoint p in (IEnumerable<ICurvePoint>)multiplierCurve)
            {
                flowCurve.AddPoint(p.X, p.Y * baseFlow);
            }
            return flowCurve;
        } 

        /// <summary>
        /// Daily multipliers are indexed to the day of week. If the day is SUN -> [0], MON -> [1] ..etc...
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="patternId"></param>
        /// <param name="dailyMultipliers"></param>
        /// <param name="monthlyMultipliers"></param>
        public static void GetPatternDailyAndMonthlyMultipliers(IDomainDataSet dataSet, int patternId, out double[] dailyMultipliers, out double[] monthlyMultipliers)
        {
            // Each multiplier field is looked up by name with the same second argument and read at
            // patternId as a boxed double.
            IField MonFld = dataSet.FieldManager.SupportElementField("IdahoPattern_MondayMultiplier", 50);
            IField TuesFld = dataSet.FieldManager.SupportElementField("IdahoPattern_TuesdayMultiplier", 50);
            IField WedFld = dataSet.FieldManager.SupportElementField("IdahoPattern_WednesdayMultiplier", 50);
            IField ThursFld = dataSet.FieldManager.SupportElementField("IdahoPattern_ThursdayMultiplier", 50);
            IField FriFld = dataSet.FieldManager.SupportElementField("IdahoPattern_FridayMultiplier", 50);
            IField SatFld = dataSet.FieldManager.SupportElementField("IdahoPattern_SaturdayMultiplier", 50);
            IField SunFld = dataSet.FieldManager.SupportElementField("IdahoPattern_SundayMultiplier", 50);

            // Index 0 is Sunday and 6 is Saturday, which matches the numbering of .NET's DayOfWeek
            // enum.
            dailyMultipliers = new double[7];
            dailyMultipliers[0] = (double)SunFld.GetValue(patternId);
            dailyMultipliers[1] = (double)MonFld.GetValue(patternId);
            dailyMultipliers[2] = (double)TuesFld.GetValue(patternId);
            dailyMultipliers[3] = (double)WedFld.GetValue(patternId);
            dailyMultipliers[4] = (double)ThursFld.GetValue(patternId);
            dailyMultipliers[5] = (double)FriFld.GetValue(patternId);
            dailyMultipliers[6] = (double)SatFld.GetValue(patternId);                

            IField JanFld = dataSet.FieldManager.SupportElementField("IdahoPattern_JanuaryMultiplier", 50);
            IField FebFld = dataSet.FieldManager.SupportElementField("IdahoPattern_FeburaryMultiplier", 50);
            IField MarFld = dataSet.FieldManager.SupportElementField("IdahoPattern_MarchMultiplier", 50);
            IField AprFld = dataSet.FieldManager.SupportElementField("IdahoPattern_AprilMultiplier", 50);
            IField MayFld = dataSet.FieldManager.SupportElementField("IdahoPattern_MayMultiplier", 50);
            IField JunFld = dataSet.FieldManager.SupportElementField("IdahoPattern_JuneMultiplier", 50);
            IField JulFld = dataSet.FieldManager.SupportElementField("IdahoPattern_JulyMultiplier", 50);
            IField AugFld = dataSet.FieldManager.SupportElementField("IdahoPattern_AugustMultiplier", 50);
            IField SepFld = dataSet.FieldManager.SupportElementField("IdahoPattern_SeptemberMultiplier", 50);
            IField OctFld = dataSet.FieldManager.SupportElementField("IdahoPattern_OctoberMultiplier", 50);
            IField NovFld = dataSet.FieldManager.SupportElementField("IdahoPattern_NovemberMultiplier", 50);
            IField DecFld = dataSet.FieldManager.SupportElementField("IdahoPattern_DecemberMultiplier", 50);

            // Index 0 is January, so month m is stored at m - 1.
            monthlyMultipliers = new double[12];
            monthlyMultipliers[0] = (double)JanFld.GetValue(patternId);
            monthlyMultipliers[1] = (double)FebFld.GetValue(patternId);
            monthlyMultipliers[2] = (double)MarFld.GetValue(patternId);
            monthlyMultipliers[3] = (double)AprFld.GetValue(patternId);
            monthlyMultipliers[4] = (double)MayFld.GetValue(patternId);
            monthlyMultipliers[5] = (double)JunFld.GetValue(patternId);
            monthlyMultipliers[6] = (double)JulFld.GetValue(patternId);
            monthlyMultipliers[7] = (double)AugFld.GetValue(patternId);
            monthlyMultipliers[8] = (double)SepFld.GetValue(patternId);
            monthlyMultipliers[9] = (double)OctFld.GetValue(patternId);
            monthlyMultipliers[10] = (double)NovFld.GetValue(patternId);
            monthlyMultipliers[11] = (double)DecFld.GetValue(patternId);
        }

        /// <summary>
        /// Multiplies the weekday multiplier for currentTime by its month multiplier; a Wednesday
        /// in March with dailyMultipliers[3] = 1.2 and monthlyMultipliers[2] = 0.5 gives 0.6. The
        /// arrays need at least 7 and 12 entries, laid out as GetPatternDailyAndMonthlyMultipliers
        /// fills them.
        /// </summary>
        public static double GetDailyAndMonthlyMultiplier(DateTime currentTime, double[] dailyMultipliers, double[] monthlyMultipliers)
        {
            double dMultiplier = 1.0;
            switch (currentTime.DayOfWeek)
            {
                case DayOfWeek.Monday:    { dMultiplier *= dailyMultipliers[1]; break; }
                case DayOfWeek.Tuesday:   { dMultiplier *= dailyMultipliers[2]; break; }
                case DayOfWeek.Wednesday: { dMultiplier *= dailyMultipliers[3]; break; }
                case DayOfWeek.Thursday:  { dMultiplier *= dailyMultipliers[4]; break; }
                case DayOfWeek.Friday:    { dMultiplier *= dailyMultipliers[5]; break; }
                case DayOfWeek.Saturday:  { dMultiplier *= dailyMultipliers[6]; break; }
                case DayOfWeek.Sunday:    { dMultiplier *= dailyMultipliers[0]; break; }
                // Leaves the daily factor at 1.0 only for a DayOfWeek value outside the seven
                // named days.
                default: break;
            }
            // DateTime.Month runs from 1 to 12, hence the minus one.
            int month = currentTime.Month;
            double mMultiplier = monthlyMultipliers[month - 1];
            return dMultiplier * mMultiplier;
        }
    }
}
