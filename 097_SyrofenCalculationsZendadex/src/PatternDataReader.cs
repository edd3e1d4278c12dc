using System;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.Zendadex
{
    /// <summary>
    ///  This data reader implementation for the SewerCAD
    ///  engine only reads valid patterns (only used by valid sources) and
    ///  no default time-varying pattern
    ///  </summary>
    public partial class PatternDataReader : ElementDataReaderBase, IPatternDataReader
    {
        // instance field that is used as the return value for
        // many of the Load methods
        IHmIDToObjectDictionary m_patterns;

        // instance fields for needed calculation option values
        string m_CalcOptionEngineName;

        // other constant fields
        // a very small number used in comparisons
        double SMALLVALUE2 = 0.00001;

        #region Public Methods and Constructors

        /// <summary>
        /// The third base argument is this reader's element type id, the same value that
        /// ModelingElementManager passes to SupportElementManager.
        /// </summary>
        public PatternDataReader(IEngineDataLoader dataReader, INumericalEngineInput engineInput, string engineCalcOptionsTypeName)
            : base(dataReader, engineInput, 50)
        {
            m_CalcOptionEngineName = engineCalcOptionsTypeName;
        }

        /// <summary>
        /// Only registers every pattern id with a null entry; LoadPattern fills an entry the first
        /// time that id is requested, so this returns placeholders, not built patterns.
        /// </summary>
        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            // Create the pattern hash table which will be
            // used to store all the valid patterns
            HmIDCollection patternIDs = this.PatternManager.ElementIDs();

            // register every pattern as not loaded yet
            for (int i = 0; i < patternIDs.Count; i++)
            {
                // A null entry means "exists but not built yet" and sends LoadPattern down its
                // build branch rather than its cached branch.
                Patterns[patternIDs[i]] = null;
            }

            return this.Patterns;
        }

        #endregion

        #region IPatternDataReader Members

        /// <summary>
        /// Reduces the start date to hours past midnight, so 06:30 becomes 6.5; the date part is
        /// dropped.
        /// </summary>
        public GVFPattern LoadPattern(int id, bool isValidating, DateTime simulationStartTime)
        {
            double simulationStartTimeHoursFromMidnight = simulationStartTime.TimeOfDay.TotalHours;

            return this.LoadPattern(id, isValidating, simulationStartTimeHoursFromMidnight);
        }

        /// <summary>
        /// Positive ids known to the manager are built once and cached; id 0 gets a fresh flat
        /// pattern on every call; any other id records an error and returns null.
        /// </summary>
        public GVFPattern LoadPattern(int id, bool isValidating, double simulationStartTimeHoursFromMidnight)
        {
            if (id > 0 && this.PatternManager.Exists(id) && this.Patterns[id] != null)
            {
                return (GVFPattern)this.Patterns[id];
            }
            else if (id > 0 && this.PatternManager.Exists(id) && this.Patterns[id] == null)
            {
                IField labelField = this.PatternManager.ModelingElementField("Label");
                
                // time field is offset from the start
                // multiplier name is Multiplier
                Syrofen.Support.Support.IField patternCurveField = this.PatternManager.SupportElementField("PatternCurve");

                // cast the pattern curve field value to a field collection manager
                // to extract the start/mult field values
                ICollectionFieldListManager curveFieldCollectionManager =
                    (ICollectionFieldListManager)patternCurveField.GetValue(id);

                Syrofen.Support.Support.IField patternStartTimeField = this.PatternManager.SupportElementField("IdahoPattern_PatternStartTime");
                // Only the hour and minute of the stored start time are used, so 14:45 becomes 14
                // + 45/60 = 14.75 hours and seconds are ignored.
                DateTime x = (DateTime)patternStartTimeField.GetValue(id);
                int hours = x.Hour;
                int minutes = x.Minute;
                double factionalHours = minutes / 60.0;
                double time = hours + factionalHours;

                IField patternStartingMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_PatternStartingMultiplier");

                // setting the units for the time field (also sets them for the mult field)
                Syrofen.Support.Support.IField timeFromStartField = curveFieldCollectionManager.Field("PatternCurve_TimeFromStart");
                (timeFromStartField as IUnitizedField).WorkingUnitIndex = (UnitConversionManager.UnitIndex)99;
                // The multiplier field is fetched after the time field's unit is set, relying on
                // that setting covering the multiplier as well, as the comment above says.
                Syrofen.Support.Support.IField multiplierField = curveFieldCollectionManager.Field("PatternCurve_Multiplier");

                // create the loginc pattern and fill out the data for it
                GVFPattern pattern = new GVFPattern();
                pattern.HmiID = id;
                pattern.StartTime = time;
                // The starting multiplier is stored here and also becomes the first curve point at
                // the start time.
                pattern.StartMultiplier = (patternStartingMultiplierField as IUnitizedField).GetDoubleValue(id);

                // now each pattern is required to have SmallPattern objects in it
                // for speed of calculation we will also require that the Array be sorted. 
                pattern.PatternCurve = new System.Collections.ArrayList(curveFieldCollectionManager.Count);

                // not time and multiplier values
                pattern.PatternCurve.Add(new Point(time, (patternStartingMultiplierField as IUnitizedField).GetDoubleValue(id)));
                // The curve holds Count + 1 points: the start point first, then one point per
                // stored row.
                for (int i = 0; i < curveFieldCollectionManager.Count; i++)
                {
                    // Values are read by row index, not by pattern id, because these fields belong
                    // to the curve collection.
                    double timeOffset = (timeFromStartField as IUnitizedField).GetDoubleValue(i);
                    double multiplier = (multiplierField as IUnitizedField).GetDoubleValue(i);

                    //adjust time to align with the time when the pattern starts
                    timeOffset += time;

                    // Stored times are offsets from the start, so with a start of 6.5 h an offset
                    // of 3 h becomes the point at 9.5 h.
                    Point smallPattern = new Point(timeOffset, multiplier);
                    pattern.PatternCurve.Add(smallPattern);
                }
                // DataInAscendingOrder uses the Double.Compare function. The whole time is 
                // treated as a double. If values are not in ascending order, then a 
                // Validation notification is eventually registered.
                this.EngineDataReader.StandardValidation.ValidateDataInAscendingOrder(
                    NotificationLevel.Error, id, TextManager.Current["PatternCurve_TimeFromStart"],
                    TextManager.Current["PatternCurve"], timeFromStartField.GetValues(),isValidating);

                // Ascending order is only reported, never enforced; the curve above is built in
                // stored row order even if the check fails.
                System.Collections.IDictionary multipliers = multiplierField.GetValues();
              
                pattern.Label = (string)labelField.GetValue(id);

                // verify last value of multiplier field is equal to the pattern starting multiplier value
                if (multipliers.Count > 0)
                {
                    // The last row has to return to the starting multiplier so the curve closes on
                    // itself; a difference above SMALLVALUE2 (1e-5) is reported, not corrected.
                    double lastMultiplierValue = (double)multipliers[(curveFieldCollectionManager.Count - 1)];
                    if (System.Math.Abs(lastMultiplierValue - (patternStartingMultiplierField as IUnitizedField).GetDoubleValue(id)) > this.SMALLVALUE2)
                    {
                        this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error,
                            id, MessageKeys.SWGPatternStartLastMultiplierDifferent.ToString(), string.Empty, pattern.Label, isValidating);
                    }

                }
                else
                {
                    // An empty curve is still returned, holding only the start point, after the
                    // error is recorded.
                    this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                        MessageKeys.SWGPatternNoInputInPattrnTable.ToString(), string.Empty, pattern.Label,isValidating);
                }



                Syrofen.Support.Support.IField patternTypeField = this.PatternManager.SupportElementField("PatternFormat");
                // Any format value other than 1 gives a fixed (stepped) pattern; only 1 gives
                // interpolation.
                switch ((int)patternTypeField.GetValue(id))
                {
                    case 0:
                        pattern.PatternType = PatternType.Stepwise;
                        break;
                    case 1:
                        pattern.PatternType = PatternType.Continuous;
                        break;
                    default:
                        pattern.PatternType = PatternType.Stepwise;
                        break;
                }

                // once the pattern is created we need to check the simulation
                // start time to adjust for a 0 time of day
                this.AdjustPatternForSimulationStartTime(pattern, simulationStartTimeHoursFromMidnight);

                // Weekday and monthly factors are loaded after the start time adjustment and sit
                // beside the curve rather than inside it.
                this.LoadDailyMultipliers(pattern,id);
                this.LoadMonthlyMultipliers(pattern,id);

                // we also want to stuff the object into the
                // hashtable and return it
                Patterns[id] = pattern;
                // Cached so later calls for this id take the first branch and return this same
                // object.
                return (GVFPattern)Patterns[id];
            }
            else if (id == 0)
            {
                // Id 0 means "no pattern": an empty curve with every weekday and monthly factor
                // set to 1, built anew each time and never cached.
                GVFPattern flatPattern = new GVFPattern();
                flatPattern.HmiID = 0;
                flatPattern.Label = string.Empty;
                flatPattern.PatternCurve = new System.Collections.ArrayList();
                this.LoadDailyMultipliers(flatPattern,id);
                this.LoadMonthlyMultipliers(flatPattern,id);
                return flatPattern;
            }
            else
            {
                // Reached for negative ids and for positive ids the manager does not know; the
                // caller gets null.
                this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                    "SWRCPatternNotAvailable", isValidating);
            }
            return null;
        }
        
        /// <summary>   Gets the element manager for which this data reader is specialized. </summary>
        ///
        /// <value> The modeling element manager. </value>
        public override IModelingElementManager ModelingElementManager
        {
            get
            {
                // Patterns are support elements, so the element type id is looked up among support
                // elements instead of modeling elements.
                return this.EngineInput.DomainDataSet.SupportElementManager(this.ElementTypeId);
            }
        }

        #endregion

        #region Private Instance (helper) Methods

        /// <summary>
        /// Gets the multiplier for a pattern at a given time.  
        /// 
        /// If the pattern is fixed, this method will return
        /// the multiplier of the first pattern that is not less than the specified
        /// time.
        /// 
        /// Otherwise (interpolated pattern), this method will perform 
        /// a linear interpolation between the multipliers of the pattern that are around time specified.
        /// 
        /// If the pattern is not started, this method will return the multiplier of the first pattern.
        /// 
        /// If the pattern is not found (e.g. running past the last point in time of the pattern), the 
        /// method will return the first multiplier.
        /// </summary>
        /// <param name="timeFromStart">Time elapsed since the pattern started(hours)</param>
        /// <param name="times">array of pattern's time from start (hours).</param>
        /// <param name="multipliers">array of pattern's multiplier.</param>
        /// <param name="patternFormatType">type of the pattern: fixed or interpolated</param>
        private double GetInterpolatedMultiplier(double timeFromStart, double[] times,
            double[] multipliers, int patternFormatType)
        {
            // Times within 1e-6 h of a point, or before it, count as that point, which also
            // returns the first multiplier for any time before the curve starts.
            double fudgeFactor = 0.000001;

            for (int i = 0; i < times.Length - 1; i++)
            {
                // The check only looks at the distance below times[i], so every earlier time
                // matches the first point.
                if ((timeFromStart - times[i]) < fudgeFactor)
                {
                    return multipliers[i];
                }
                else
                {
                    if (timeFromStart < times[i + 1])
                    {
                        if (patternFormatType == 0) // fixed pattern, 
                        {
                            return multipliers[i];
                        }
                        else //interpolate
                        {
                            // Linear example: times 2 and 4, multipliers 1.0 and 2.0, at time 3
                            // this gives 1.0 + 1.0 * 1 / 2 = 1.5.
                            return multipliers[i] + (multipliers[i + 1] - multipliers[i]) * (timeFromStart - times[i]) / (times[i + 1] - times[i]);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            // Also reached when times has fewer than two entries, and then throws if multipliers
            // is empty.
            return multipliers[0];
        }

        private void LoadDailyMultipliers(GVFPattern pattern, int id)
        {
            // Position in the collection is the weekday index, Sunday = 0 up to Saturday = 6, so
            // the order of the Add calls must not change.
            FieldCollection weekDaymultipliers = new FieldCollection(7);
            IUnitizedField dailyMultiplierField;
            //load the sunday data
            dailyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_SundayMultiplier") as
            IUnitizedField;
            dailyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            weekDaymultipliers.Add(dailyMultiplierField);
            //load the Monday data
            dailyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_MondayMultiplier") as
            IUnitizedField;
            dailyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            weekDaymultipliers.Add(dailyMultiplierField);

            dailyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_TuesdayMultiplier") as
            IUnitizedField;
            dailyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            weekDaymultipliers.Add(dailyMultiplierField);

            dailyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_WednesdayMultiplier") as
            IUnitizedField;
            dailyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            weekDaymultipliers.Add(dailyMultiplierField);

            dailyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_ThursdayMultiplier") as
            IUnitizedField;
            dailyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            weekDaymultipliers.Add(dailyMultiplierField);

            dailyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_FridayMultiplier") as
            IUnitizedField;
            dailyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            weekDaymultipliers.Add(dailyMultiplierField);

            dailyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_SaturdayMultiplier") as
            IUnitizedField;
            dailyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            weekDaymultipliers.Add(dailyMultiplierField);

            // The 7-element array is always created, so callers can index by weekday even for the
            // flat pattern.
            pattern.DailyPatternMultiplier = new double[7];
            if (id > 0)
            {
                pattern.DailyPatternMultiplier[0] = (weekDaymultipliers[0] as IUnitizedField).GetDoubleValue(id);
                pattern.DailyPatternMultiplier[1] = (weekDaymultipliers[1] as IUnitizedField).GetDoubleValue(id);
                pattern.DailyPatternMultiplier[2] = (weekDaymultipliers[2] as IUnitizedField).GetDoubleValue(id);
                pattern.DailyPatternMultiplier[3] = (weekDaymultipliers[3] as IUnitizedField).GetDoubleValue(id);
                pattern.DailyPatternMultiplier[4] = (weekDaymultipliers[4] as IUnitizedField).GetDoubleValue(id);
                pattern.DailyPatternMultiplier[5] = (weekDaymultipliers[5] as IUnitizedField).GetDoubleValue(id);
                pattern.DailyPatternMultiplier[6] = (weekDaymultipliers[6] as IUnitizedField).GetDoubleValue(id);
            }
            else
            {
                // Id 0 is the flat pattern, so every weekday factor is neutral.
                pattern.DailyPatternMultiplier[0] = 1;
                pattern.DailyPatternMultiplier[1] = 1;
                pattern.DailyPatternMultiplier[2] = 1;
                pattern.DailyPatternMultiplier[3] = 1;
                pattern.DailyPatternMultiplier[4] = 1;
                pattern.DailyPatternMultiplier[5] = 1;
                pattern.DailyPatternMultiplier[6] = 1;
            }

        }

        private void LoadMonthlyMultipliers(GVFPattern pattern, int id)
        {
            // Position is the month index, January = 0 up to December = 11, so the order of the
            // Add calls sets which month a factor applies to.
            FieldCollection monthlyMultipliers = new FieldCollection( 12);
            IUnitizedField monthlyMultiplierField;
            //load the January data
            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_JanuaryMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);
            //load the February data
            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_FeburaryMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);
            //load the March data
            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_MarchMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);
            //load the April data
            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_AprilMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_MayMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_JuneMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_JulyMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_AugustMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_SeptemberMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_OctoberMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_NovemberMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            monthlyMultiplierField = this.PatternManager.SupportElementField("IdahoPattern_DecemberMultiplier") as
            IUnitizedField;
            monthlyMultiplierField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)252;
            monthlyMultipliers.Add(monthlyMultiplierField);

            // The 12-element array is always created; id 0 leaves every month at a neutral 1.
            pattern.MonthlyPatternMultiplier = new double[12];
            if (id > 0)
            {
                pattern.MonthlyPatternMultiplier[0] = (monthlyMultipliers[0] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[1] = (monthlyMultipliers[1] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[2] = (monthlyMultipliers[2] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[3] = (monthlyMultipliers[3] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[4] = (monthlyMultipliers[4] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[5] = (monthlyMultipliers[5] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[6] = (monthlyMultipliers[6] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[7] = (monthlyMultipliers[7] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[8] = (monthlyMultipliers[8] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[9] = (monthlyMultipliers[9] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[10] = (monthlyMultipliers[10] as IUnitizedField).GetDoubleValue(id);
                pattern.MonthlyPatternMultiplier[11] = (monthlyMultipliers[11] as IUnitizedField).GetDoubleValue(id);
            }
            else
            {
                pattern.MonthlyPatternMultiplier[0] = 1;
                pattern.MonthlyPatternMultiplier[1] = 1;
                pattern.MonthlyPatternMultiplier[2] = 1;
                pattern.MonthlyPatternMultiplier[3] = 1;
                pattern.MonthlyPatternMultiplier[4] = 1;
                pattern.MonthlyPatternMultiplier[5] = 1;
                pattern.MonthlyPatternMultiplier[6] = 1;
                pattern.MonthlyPatternMultiplier[7] = 1;
                pattern.MonthlyPatternMultiplier[8] = 1;
                pattern.MonthlyPatternMultiplier[9] = 1;
                pattern.MonthlyPatternMultiplier[10] = 1;
                pattern.MonthlyPatternMultiplier[11] = 1;
            }

         }
        #endregion

        #region Properties

        private IHmIDToObjectDictionary Patterns
        {
            get
            {
                // Created on first access, so Load and LoadPattern share one dictionary for the
                // reader's lifetime.
                if (m_patterns == null)
                {
                    m_patterns = new HmIDToObjectHashtable();
                }
                return m_patterns;
            }
        }

        /// <summary>
        /// Fetches ISupportModelingElementManager that is required to load the interested data.
        /// </summary>
        private ISupportElementManager PatternManager
        {
            get
            {
                // Null if the element manager for this type is not a support element manager,
                // which makes every pattern lookup fail.
                return (this.ModelingElementManager as ISupportElementManager);
            }
        }
        #endregion
    }
}
