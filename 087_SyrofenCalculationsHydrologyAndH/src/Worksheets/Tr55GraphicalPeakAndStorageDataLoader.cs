/*
 * Reads a graphical peak and storage worksheet for one element from the domain data set. It copies
 * the inflow values, up to six rainfall storms and the outflow criteria type into a new
 * Tr55GraphicalPeakAndStorage. Depending on that type, it then copies either the user-defined
 * outflows or the outflow CN, area, Tc and swamp factor. ReadDataImpl calls the four loaders in a
 * fixed order because later steps read what earlier ones stored. The validators range-check the
 * loaded values and report each failure through AddUserNotification rather than throwing, so an
 * out-of-range value does not stop the worksheet from being returned.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
    #region Using Directives

    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Worksheets;
    using Syrofen.Calculations.Support;
    using Syrofen.Domain;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Reports itself as CalculationType.Other both when asked for its type and when incrementing
    /// the calculation count, and supplies no headers.
    /// </summary>
    public class Tr55GraphicalPeakAndStorageDataLoader : HHDomainElementLoaderBase
    {
        #region Class Data

        /// <summary>
        /// Valid CN values lie in (MINIMUMCN, MAXIMUMCN]: the checks reject CN &lt;= 0 and CN &gt;
        /// 100, so 0 fails while 100 passes.
        /// </summary>
        private const double MINIMUMCN = 0;
        private const double MAXIMUMCN = 100;
        /// <summary>
        /// Tc is accepted in the closed range [MINIMUMTC, MAXIMUMTC], so 0.1 and 10 both pass while
        /// 0.09 fails.
        /// </summary>
        private const double MINIMUMTC = .1;
        private const double MAXIMUMTC = 10;
        /// <summary>
        /// Cap on the rainfall storms and user-defined outflow rows that are read. Rows past the
        /// sixth are skipped without notice while loading, and ValidateRainfall only warns when the
        /// rainfall table is longer.
        /// </summary>
        private const int MAXSTORMCOUNT = 6;
        private const int TR55STORMTYPE = 1;

        #endregion

        #region Construction

        public Tr55GraphicalPeakAndStorageDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// No headers are supplied for this worksheet, so each call returns a new, empty list.
        /// </summary>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            return new List<IDataHeader>();
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Other);
        }

        public override CalculationType GetCalculationType()
        {
            return CalculationType.Other;
        }

        /// <summary>
        /// Order matters here. LoadRainfall must run before LoadUserDefinedFlows, which looks up
        /// each outflow's frequency in Tr55RainfallDepths. LoadUserDefinedFlows sets
        /// Tr55OutflowCriteriaType, which LoadOutflow tests.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            Tr55GraphicalPeakAndStorage worksheet = new Tr55GraphicalPeakAndStorage(ID);
            LoadInflow(worksheet);
            LoadRainfall(worksheet);
            LoadUserDefinedFlows(worksheet);
            LoadOutflow(worksheet);
            // The checks run here only outside a validation pass; ValidateImpl runs the same four
            // checks itself on the worksheet it reads.
            if (!IsValidating)
            {
                ValidateRainfall(worksheet);
                ValidateInflow(worksheet);
                ValidateUserDefinedOutflows(worksheet);
                ValidateOutflow(worksheet);
            }

            return worksheet;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            ITr55GraphicalPeakAndStorage worksheet = ReadData(IsValidating) as ITr55GraphicalPeakAndStorage;

            ValidateRainfall(worksheet);
            ValidateInflow(worksheet);

            ValidateUserDefinedOutflows(worksheet);
            ValidateOutflow(worksheet);

        }

        /// <summary>
        /// Each read passes the unit index the value is returned in: CN unitless, area in acres, Tc
        /// in hours and swamp factor in percent. ValidateInflow compares these values against
        /// limits in the same units.
        /// </summary>
        void LoadInflow(Tr55GraphicalPeakAndStorage tr55)
        {
            tr55.InflowCN = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_InflowCN", ID, UnitConversionManager.UnitIndex.None);
            tr55.InflowArea = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_InflowArea", ID, UnitConversionManager.UnitIndex.Acres);
            tr55.InflowTc = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_InflowTC", ID, UnitConversionManager.UnitIndex.Hours);
            tr55.InflowSwampFactor = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_InflowSwampFactor", ID, UnitConversionManager.UnitIndex.PercentPercent);
        }

        void LoadRainfall(Tr55GraphicalPeakAndStorage tr55)
        {
            ICollectionFieldListManager rainfallCollection = (ICollectionFieldListManager)GetSupportElementValue("TR55GraphicalPeakStorage", "TR55RainfallDepths", ID);
            // Rows are read by zero-based index 0..stormCount-1. For example, a table of 8 rows
            // gives stormCount 6, so rows 6 and 7 never reach the worksheet.
            int stormCount = rainfallCollection.Count;

            //Limit the number of storms to the number of available slots
            if (stormCount > MAXSTORMCOUNT)
            {
                stormCount = MAXSTORMCOUNT;
            }

            string rainfallDepths = TextManager.Current["TR55RainfallDepths"];
            IField useRainfallField = rainfallCollection.Field("TR55RainfallDepths_Use");
            IUnitizedField frequencyRainfallField = (IUnitizedField)rainfallCollection.Field("TR55RainfallDepths_Frequency");
            // The working units are set on the fields before any row is read, so each frequency is
            // read in years and each depth in inches.
            frequencyRainfallField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            IUnitizedField depthRainfallField = (IUnitizedField)rainfallCollection.Field("TR55RainfallDepths_Depth");
            depthRainfallField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

            // The loop counts from 1 and subtracts one to get the index. An empty table leaves
            // Tr55RainfallDepths empty, and ValidateRainfall reports that as an error.
            for (int count = 1; count <= stormCount; count++)
            {
                int index = count - 1;
                bool use = (bool)useRainfallField.GetValue(index);
                double frequency = frequencyRainfallField.GetDoubleValue(index);
                double depth = depthRainfallField.GetDoubleValue(index);

                // Storms are stored together with their use flag whether or not they are selected,
                // so positions in Tr55RainfallDepths match the table rows.
                tr55.Tr55RainfallDepths.Add(use, frequency, depth);
            }

            tr55.Tr55StormType = (SCSRainfallType)GetSupportElementValue("TR55GraphicalPeakStorage", "TR55StormType", ID);
        }

        void LoadUserDefinedFlows(Tr55GraphicalPeakAndStorage tr55)
        {
            // The criteria type selects which outflow data is loaded: the user-defined rows here,
            // or the outflow CN, area, Tc and swamp values in LoadOutflow. With any other type,
            // neither is read.
            tr55.Tr55OutflowCriteriaType = (Tr55OutflowCriteriaType)GetSupportElementValue("TR55GraphicalPeakStorage", "TR55OutflowCriteriaType", ID);

            if (tr55.Tr55OutflowCriteriaType == Tr55OutflowCriteriaType.UserDefinedOutflows)
            {
                ICollectionFieldListManager outflowsCollection = (ICollectionFieldListManager)GetSupportElementValue("TR55GraphicalPeakStorage", "TR55UserDefinedOutflows", ID);

                IUnitizedField frequencyOutflowField = (IUnitizedField)outflowsCollection.Field("TR55UserDefinedOutflows_Frequency");
                frequencyOutflowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

                IUnitizedField flowOutflowField = (IUnitizedField)outflowsCollection.Field("TR55UserDefinedOutflows_Flow");
                flowOutflowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                int storms = outflowsCollection.Count;

                if (storms > MAXSTORMCOUNT)
                {
                    storms = MAXSTORMCOUNT;
                }

                // The same cap as for rainfall applies: at most six outflow rows, read by the
                // zero-based index storm.
                for (int index = 1; index <= storms; index++)
                {
                    int storm = index - 1;
                    double frequency = frequencyOutflowField.GetDoubleValue(storm);
                    double flow = flowOutflowField.GetDoubleValue(storm);

                    // An outflow is kept only when FindStorm returns a storm for its frequency.
                    // Otherwise the row is dropped and an error naming the frequency in years is
                    // raised. FindStorm searches only the storms LoadRainfall loaded, which stop
                    // at six, so a frequency present only in a seventh rainfall row is reported as
                    // not found.
                    if (tr55.Tr55RainfallDepths.FindStorm(frequency) != null)
                    {
                        tr55.UserDefinedOutflows.Add(frequency, flow);
                    }
                    else
                    {
                        AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                            DomainMessage.TR55GraphicalPeakStormNotFound.ToString(), PreCalculationSourceString,
                            ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { frequency },
                            new Unit[] { Unit.Years }, new string[] { "time_extended" }, -1);
                    }
                }
            }
        }

        void LoadOutflow(Tr55GraphicalPeakAndStorage tr55)
        {
            // Outflow values are read only for GraphicalPeakDischarge; otherwise these properties
            // are not assigned here, and ValidateOutflow skips them under the same test.
            if (tr55.Tr55OutflowCriteriaType == Tr55OutflowCriteriaType.GraphicalPeakDischarge)
            {
                tr55.OutflowCN = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_OutflowCN", ID, UnitConversionManager.UnitIndex.None);
                tr55.OutflowArea = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_OutflowArea", ID, UnitConversionManager.UnitIndex.Acres);
                tr55.OutflowTc = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_OutflowTC", ID, UnitConversionManager.UnitIndex.Hours);
                tr55.OutflowSwampFactor = GetSupportElementDoubleValue("TR55GraphicalPeakStorage", "TR55GraphicalPeakStorage_OutflowSwampFactor", ID, UnitConversionManager.UnitIndex.PercentPercent);
            }
        }

        void ValidateOutflow(ITr55GraphicalPeakAndStorage tr55)
        {
            if (tr55.Tr55OutflowCriteriaType == Tr55OutflowCriteriaType.GraphicalPeakDischarge)
            {
                // The four checks are independent, so one worksheet can collect all four outflow
                // notifications. Each notification passes the offending value and its limits, with
                // matching units and format names.
                if ((tr55.OutflowCN <= MINIMUMCN) || (tr55.OutflowCN > MAXIMUMCN))
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                        DomainMessage.TR55GraphicalPeakOutflowCNInvalid.ToString(), PreCalculationSourceString,
                        ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.OutflowCN, MINIMUMCN, MAXIMUMCN },
                        new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient", "coefficient" }, -1);
                }

                // Area must be strictly positive, so 0 acres is rejected.
                if (tr55.OutflowArea <= 0)
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                        DomainMessage.TR55GraphicalPeakOutflowAreaInvalid.ToString(), PreCalculationSourceString,
                        ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.OutflowArea, 0d },
                        new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" }, -1);
                }

                if ((tr55.OutflowTc < MINIMUMTC) || (tr55.OutflowTc > MAXIMUMTC))
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                        DomainMessage.TR55GraphicalPeakOutflowTcInvalid.ToString(), PreCalculationSourceString,
                        ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.OutflowTc, MINIMUMTC, MAXIMUMTC },
                        new Unit[] { Unit.Hours, Unit.Hours, Unit.Hours }, new string[] { "time_extended", "time_extended", "time_extended" }, -1);
                }

                // Swamp factor has only a lower bound: 0 passes, and any negative value fails.
                if (tr55.OutflowSwampFactor < 0)
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                        DomainMessage.TR55GraphicalPeakOutflowSwampInvalid.ToString(), PreCalculationSourceString,
                        ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.OutflowSwampFactor, 0d },
                        new Unit[] { Unit.PercentPercent, Unit.PercentPercent }, new string[] { "percent", "percent" }, -1);
                }
            }
        }

        void ValidateRainfall(ITr55GraphicalPeakAndStorage tr55)
        {
            //Collection validation
            ICollectionFieldListManager rainfallCollection = (ICollectionFieldListManager)GetSupportElementValue("TR55GraphicalPeakStorage", "TR55RainfallDepths", ID);
            int count = rainfallCollection.Count;
            string rainfallDepths = TextManager.Current["TR55RainfallDepths"];

            // More than six rows only raises a warning, since LoadRainfall has already truncated
            // the table to six. An empty table is an error, reported as needing at least 1 item
            // and using the lowercased localized table name.
            if (rainfallCollection.Count > MAXSTORMCOUNT)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Warning,
                    DomainMessage.TR55GraphicalPeakNumberStormsExceedSiz.ToString(), PreCalculationSourceString, ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            else if (rainfallCollection.Count == 0)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                    DomainMessage.TableNoItem.ToString(), PreCalculationSourceString, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { 1, rainfallDepths.ToLowerInvariant() }, new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            // Loops over the loaded storms, not the table rows, so truncated rows are not checked.
            // Every stored storm is checked whether or not its use flag is set, unlike in
            // ValidateTr55Storms.
            for (int index = 0; index < tr55.Tr55RainfallDepths.Count; index++)
            {
                ITr55Storm rainfallDepth = tr55.Tr55RainfallDepths[index];
                // Frequency and depth must each be strictly positive, so a storm with both at 0
                // raises two errors.
                if (rainfallDepth.Frequency <= 0)
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                        DomainMessage.TR55GraphicalPeakStormFreqInvalid.ToString(), PreCalculationSourceString,
                        ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { rainfallDepth.Frequency, 0d },
                        new Unit[] { Unit.Years, Unit.Years }, new string[] { "time_long", "time_long" }, -1);
                }

                if (rainfallDepth.Depth <= 0)
                {
                    AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                        DomainMessage.TR55GraphicalPeakStormDepthInvalid.ToString(), PreCalculationSourceString,
                        ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { rainfallDepth.Depth, 0d },
                        new Unit[] { Unit.Inches, Unit.Inches }, new string[] { "depth", "depth" }, -1);
                }
            }
        }

        void ValidateUserDefinedOutflows(ITr55GraphicalPeakAndStorage tr55)
        {
        }

        void ValidateInflow(ITr55GraphicalPeakAndStorage tr55)
        {
            // Uses the same limits as the outflow checks: CN in (0, 100], area > 0, Tc in [0.1,
            // 10] hours and swamp factor >= 0. Each failing check adds its own error.
            if (tr55.InflowCN <= MINIMUMCN || tr55.InflowCN > MAXIMUMCN)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                    DomainMessage.TR55GraphicalPeakInflowCNInvalid.ToString(), PreCalculationSourceString,
                    ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.InflowCN, MINIMUMCN, MAXIMUMCN },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient", "coefficient" }, -1);
            }

            if (tr55.InflowArea <= 0)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                    DomainMessage.TR55GraphicalPeakInflowAreaInvalid.ToString(), PreCalculationSourceString,
                    ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.InflowArea, 0d },
                    new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" }, -1);
            }

            if (tr55.InflowTc < MINIMUMTC || tr55.InflowTc > MAXIMUMTC)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                    DomainMessage.TR55GraphicalPeakInflowTcInvalid.ToString(), PreCalculationSourceString,
                    ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.InflowTc, MINIMUMTC, MAXIMUMTC },
                    new Unit[] { Unit.Hours, Unit.Hours, Unit.Hours }, new string[] { "time_extended", "time_extended", "time_extended" }, -1);
            }

            if (tr55.InflowSwampFactor < 0)
            {
                AddUserNotification((int)CalculationType.Other, NotificationLevel.Error,
                    DomainMessage.TR55GraphicalPeakInflowSwampInvalid.ToString(), PreCalculationSourceString,
                    ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { tr55.InflowSwampFactor, 0d },
                    new Unit[] { Unit.PercentPercent, Unit.PercentPercent }, new string[] { "percent", "percent" }, -1);
            }
        }
        #endregion
    }
}
