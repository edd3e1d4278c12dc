/*
 * Groups catchments by loss method as hydrographs are registered, then runs an EPA SWMM catchment
 * calculator once per group and merges the result tables into one DataSet. The AddHydrograph
 * overloads fill shared maps of catchment groups, hydrograph numbers and LID hydrograph numbers.
 * Calculate reads those maps, so every registration has to happen before it runs. Calculate also
 * builds a fresh rainfall list and passes it, together with HydrographDelegate, to each group's
 * calculation.
 */
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HandH.Calculations.Hydrology.EPA;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Loading.Hydrology.EPA
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    /// <summary>
    /// ReadDataImpl returns the null element and ValidateImpl does nothing, so the loader's work
    /// happens only through AddHydrograph and Calculate.
    /// </summary>
    public class EpaSwmmExternalDataLoader : HHDomainElementLoaderBase, IEpaSwmmExternalDataLoader
    {
        #region Public Methods

        /// <summary>
        /// All maps start empty, and lidOnly is handed unchanged to every group calculation in
        /// Calculate.
        /// </summary>
        public EpaSwmmExternalDataLoader(int ownerId,
                                        int id,
                                        Syrofen.Domain.IDomainDataSet domainDataSet,
                                        INumericalEngineInput engineInput,
                                         IStormSewerHHDomainDataReader dataReader,
                                        IDataLoaderCache dataLoaderCache,
                                        IEngineFeedback engineFeedback,
                                        bool lidOnly)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        {
            DataReader = dataReader;
            LossMethodCatchmentMap = new Dictionary<LossMethodTypeEnum, HmIDCollection>();
            CatchmentIDMap = new Dictionary<int, int>();
            HYGnumMap = new Dictionary<int, int>();
            LIDHYGnumMap = new Dictionary<int, int>();
            EngineFeedback = engineFeedback;
            LIDOnly = lidOnly;
        }

        public void AddHydrograph(IDataHeader header, int HYGnum)
        {
            // A PolyCatchment header resolves to its owner's ID. Several poly-catchment headers
            // with one owner therefore collapse onto a single catchment entry.
            var catchmentId = header.ID;
            if (header.FormType == DataType.PolyCatchment)
            {
                catchmentId = header.OwnerID;
            }
            var lossMethodType = (LossMethodTypeEnum)this.GetDomainElementValue("Catchment", "Hydrologic", "LossMethodType", catchmentId);
            // Only poly catchments get the fallback. If one whose owner uses ExternalHydrograph
            // runoff with PhiIndex loss is added, it is grouped under ScsCurveNumber.
            if (header.FormType == DataType.PolyCatchment)
            {
                var runoffMethod = (RunoffMethodTypeEnum)this.GetDomainElementValue("Catchment", "Hydrologic", "RunoffMethodType", catchmentId);
                if ((runoffMethod == RunoffMethodTypeEnum.ExternalHydrograph)
                    && (!LossMethodSupported(lossMethodType)))
                {
                    lossMethodType = LossMethodTypeEnum.ScsCurveNumber;
                }
            }
            // The ten-year-noise variants fold into their base methods, so their catchments are
            // computed in the Green-Ampt or Horton group.
            if (lossMethodType == LossMethodTypeEnum.GreenAmptEPATenYearNoise)
            {
                lossMethodType = LossMethodTypeEnum.GreenAndAmpt;
            }
            if (lossMethodType == LossMethodTypeEnum.HortonEPATenYearNoise)
            {
                lossMethodType = LossMethodTypeEnum.Horton;
            }
            // The group is created on first use of its loss method, so Calculate only finds keys
            // for methods that some catchment actually resolved to.
            if (!LossMethodCatchmentMap.ContainsKey(lossMethodType))
            {
                LossMethodCatchmentMap.Add(lossMethodType, new HmIDCollection());
            }
            // The first registration wins. A catchment ID lands in exactly one group and is never
            // added twice, however often AddHydrograph is called for it.
            if (!CatchmentIDMap.ContainsKey(catchmentId))
            {
                CatchmentIDMap.Add(catchmentId, catchmentId);
                LossMethodCatchmentMap[lossMethodType].Add(catchmentId);
            }
            // Only the first hydrograph number seen for a catchment is kept. For two poly
            // catchments of one owner, the earlier call's number is kept.
            if (!HYGnumMap.ContainsKey(catchmentId))
            {
                HYGnumMap.Add(catchmentId, HYGnum);
            }
        }

        public void AddHydrograph(IDataHeader header, int HYGnum, int lidHYGnum)
        {
            this.AddHydrograph(header, HYGnum);
            // This map is keyed by header.ID rather than the resolved catchment ID. For a poly
            // catchment the key is its own ID, while HYGnumMap uses the owner's ID.
            if (!LIDHYGnumMap.ContainsKey(header.ID))
            {
                LIDHYGnumMap.Add(header.ID, lidHYGnum);
            }
        }

        public DataSet Calculate()
        {
            // Rainfall is replaced on each call, and the same list object is passed to every
            // group's calculation.
            Hydrographs = new List<ITimeSeries>();
            Rainfall = new List<IRainfallCurve>();
            var swmmCatchCalc = new EpaSwmmCatchmentCalculator(this.DomainDataSet, this.DataReader, this.EngineFeedback);
            // Each group starts as an empty DataSet, so a group with no catchments merges nothing
            // into the result.
            var hortonTables = new DataSet("Horton");
            var greenAmptTables = new DataSet("GreenAndAmpt");
            var hortonSelernoTables = new DataSet("ScsCn");
            // The default-infiltration setting is read from the calculation options that the
            // active scenario uses for this engine.
            var engineOptions = this.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            var scenario = this.DomainDataSet.ScenarioManager.Element(this.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            var optionId = scenario.CalculationOptionsID("IxsalioProductEngine");
            var swmmDefaultInfiltrationField = engineOptions.CalculationOptionsField("SwmmDefaultInfiltration");
            var defaultInfiltration = (CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum)swmmDefaultInfiltrationField.GetValue(optionId);
            var lossMethod = GetLossMethod(defaultInfiltration);

            // Groups run in the fixed order Horton, Green-Ampt, then SCS curve number. A map key
            // for any other loss method, such as PhiIndex on a non-poly catchment, gets no
            // calculation here.
            if (LossMethodCatchmentMap.ContainsKey(LossMethodTypeEnum.Horton))
            {
                hortonTables = swmmCatchCalc.Calculate(LossMethodCatchmentMap[LossMethodTypeEnum.Horton], LossMethodTypeEnum.Horton, HYGnumMap, LIDHYGnumMap, Rainfall, LIDOnly, HydrographDelegate);
            }
            if (LossMethodCatchmentMap.ContainsKey(LossMethodTypeEnum.GreenAndAmpt))
            {
                greenAmptTables = swmmCatchCalc.Calculate(LossMethodCatchmentMap[LossMethodTypeEnum.GreenAndAmpt], LossMethodTypeEnum.GreenAndAmpt, HYGnumMap, LIDHYGnumMap, Rainfall, LIDOnly, HydrographDelegate);
            }
            if (LossMethodCatchmentMap.ContainsKey(LossMethodTypeEnum.ScsCurveNumber))
            {
                hortonSelernoTables = swmmCatchCalc.Calculate(LossMethodCatchmentMap[LossMethodTypeEnum.ScsCurveNumber], LossMethodTypeEnum.ScsCurveNumber, HYGnumMap, LIDHYGnumMap, Rainfall, LIDOnly, HydrographDelegate);
            }
            // DataSet.Merge combines same-named tables from different groups into one table,
            // matching rows by primary key where one is defined.
            var dataSet = new DataSet("SWMMResults");
            AddTables(dataSet, hortonTables);
            AddTables(dataSet, greenAmptTables);
            AddTables(dataSet, hortonSelernoTables);
            return dataSet;
        }

        public GetHydrographDelegate HydrographDelegate { get; set; }

        #endregion

        #region Private Methods

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // No single element is read by this loader, so the base read step gets the shared null
            // element.
            return HHElementBase.NULLELEMENT;
        }

        protected override void ValidateImpl(bool isComputing)
        {
        }

        /// <summary>
        /// The five listed methods return false. Every other value returns true, including the
        /// ten-year-noise variants and ScsCurveNumber.
        /// </summary>
        private bool LossMethodSupported(LossMethodTypeEnum lossMethod)
        {
            switch (lossMethod)
            {
                case LossMethodTypeEnum.Generic:
                case LossMethodTypeEnum.Constant:
                case LossMethodTypeEnum.InitialAndConstant:
                case LossMethodTypeEnum.InitialAndUniform:
                case LossMethodTypeEnum.PhiIndex:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The infiltration option is translated one-to-one into a loss method. Any value not
        /// listed, like the explicit SCS case, yields ScsCurveNumber.
        /// </summary>
        private LossMethodTypeEnum GetLossMethod(CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum defaultInfiltration)
        {
            switch (defaultInfiltration)
            {
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmHortonType:
                    return LossMethodTypeEnum.Horton;
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmGreenAndAmptType:
                    return LossMethodTypeEnum.GreenAndAmpt;
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.GreenAmptEPATenYearNoise:
                    return LossMethodTypeEnum.GreenAmptEPATenYearNoise;
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.HortonEPATenYearNoise:
                    return LossMethodTypeEnum.HortonEPATenYearNoise;
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmScsCnType:
                    return LossMethodTypeEnum.ScsCurveNumber;
                default:
                    return LossMethodTypeEnum.ScsCurveNumber;
            }
        }

        /// <summary>
        /// The source DataSet is left as is, and its tables and rows are merged into the master
        /// set.
        /// </summary>
        private void AddTables(DataSet masterDataSet, DataSet dataSet)
        {
            masterDataSet.Merge(dataSet);
        }
        #endregion

        #region Properties

        private IStormSewerHHDomainDataReader DataReader { get; set; }
        /// <summary>
        /// Maps each resolved loss method to the catchment IDs computed with it in Calculate.
        /// </summary>
        private IDictionary<LossMethodTypeEnum, HmIDCollection> LossMethodCatchmentMap { get; set; }
        /// <summary>
        /// Keyed and valued by the same catchment ID, it serves only to detect repeat
        /// registrations.
        /// </summary>
        private IDictionary<int, int> CatchmentIDMap { get; set; }
        /// <summary>
        /// Holds the catchment ID to its first-registered hydrograph number, passed to every group
        /// calculation.
        /// </summary>
        private IDictionary<int, int> HYGnumMap { get; set; }
        /// <summary>
        /// Holds the header ID to its first-registered LID hydrograph number, filled only by the
        /// three-argument AddHydrograph.
        /// </summary>
        private IDictionary<int, int> LIDHYGnumMap { get; set; }
        private bool LIDOnly { get; set; }
        private IEngineFeedback EngineFeedback { get; set; }
        private List<ITimeSeries> Hydrographs { get; set; }
        private List<IRainfallCurve> Rainfall { get; set; }
        #endregion
    }
}
