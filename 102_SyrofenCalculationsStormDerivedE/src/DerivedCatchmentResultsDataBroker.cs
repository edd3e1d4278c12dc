/*
 * Computes derived catchment results on demand instead of reading stored records: composite Tc,
 * composite CN, pervious and impervious maximum retention, and 20% of each retention. GetValue
 * picks the calculation by field name. Tc goes through GetComputedTc, which reads the scenario's
 * hydrologic alternative fields. CN and retention go through a lazily built CnAreaListReader. When
 * the connection's UseCache flag is set, Tc values are kept per scenario and element and the CN
 * reader is reused until ClearCache discards both. Time-series requests get an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DH = Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormDerivedEngine
{
    public class DerivedCatchmentResultsDataBroker : ResultRecordDataBrokerBase
    {
        public DerivedCatchmentResultsDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName, ICalculationOptionsRetriever calculationOptionsRetriever)
            : base(resultDataConnection, resultRecordTypeName)
        {
            CalculationOptionsRetriever = calculationOptionsRetriever;
        }

        /// <summary>
        /// timeStep is not used, so each field gives one value per element and scenario. An unknown
        /// field name, or a NaN retention in either twenty-percent case, falls through to
        /// double.NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            switch (fieldTypeName)
            {
                case "DerivedCatchmentResults_CompositeTc":
                    return GetComputedTc(scenarioID, elementID);
                case "DerivedCatchmentResults_CompositeCn":
                    return ScsCnCalculator.CalculateCn(StormDerivedResultDataConnection.UseCache, scenarioID, elementID);
                case "DerivedCatchmentResults_PerviousMaximumRetention":
                    return ScsCnCalculator.ComputeMaximumRetention(StormDerivedResultDataConnection.UseCache, scenarioID, elementID);
                case "DerivedCatchmentResults_PerviousMaximumRetentionTwentyPercent":
                    // The twenty-percent value is 0.20 times the retention, e.g. 2.5 gives 0.5. A
                    // NaN retention is not scaled; it breaks out to the NaN return below.
                    double maximumRetention = ScsCnCalculator.ComputeMaximumRetention(StormDerivedResultDataConnection.UseCache, scenarioID, elementID);
                    if (!(double.IsNaN(maximumRetention)))
                    {
                        return 0.20 * maximumRetention;
                    }
                    break;
                case "DerivedCatchmentResults_ImperviousMaximumRetention":
                    return ScsCnCalculator.ComputeImperviousMaximumRetention(scenarioID, elementID);
                case "DerivedCatchmentResults_ImperviousMaximumRetentionTwentyPercent":
                    double imperviousMaximumRetention = ScsCnCalculator.ComputeImperviousMaximumRetention(scenarioID, elementID);
                    if (!(double.IsNaN(imperviousMaximumRetention)))
                    {
                        return 0.20 * imperviousMaximumRetention;
                    }
                    break;
                default:
                    break;
            }

            return double.NaN;
        }

        /// <summary>
        /// Derived catchment results have no time series, so an empty double array is returned
        /// rather than null.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return new double[0];
        }

        /// <summary>
        /// Drops the Tc cache and disposes the CN reader, then nulls both backing fields. The next
        /// access to TcResultMap or ScsCnCalculator builds a fresh instance against current data.
        /// </summary>
        internal void ClearCache()
        {
            if (m_tcResultMap != null)
            {
                m_tcResultMap.Clear();
            }

            m_tcResultMap = null;

            // The check is on the backing field, because reading ScsCnCalculator when it is null
            // would create a new reader only to dispose it.
            if (m_cnCalculator != null)
            {
                ScsCnCalculator.Dispose();
            }

            m_cnCalculator = null;
        }

        #region Private Methods

        /// <summary>
        /// Returns Tc in seconds, never below the scenario's minimum Tc. The source is the computed
        /// Tc data list when TcComputeType equals TcComputeMethodCompute, and the user-entered Tc
        /// otherwise.
        /// </summary>
        private double GetComputedTc(int scenarioID, int elementID)
        {
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int hydrologicAlternativeID = scenario.AlternativeID("Hydrologic");

            double minimumTc = CalculationOptionsRetriever.MinimumTc(UnitConversionManager.UnitIndex.Seconds, scenarioID);

            IAlternativeManager alternativeManager = ResultDataConnection.DomainDataSet.AlternativeManager("Hydrologic");

            DH.IField fieldTcCollection = alternativeManager.AlternativeField("TcDataList", (int)DomainElementType.CatchmentElementManager, hydrologicAlternativeID);

            // A predevelopment run reads the predevelopment Tc data list instead of the normal
            // one.
            if (StormDerivedResultDataConnection.IsPredevelopment)
            {
                fieldTcCollection = alternativeManager.AlternativeField("PreTcDataList", (int)DomainElementType.CatchmentElementManager, hydrologicAlternativeID);
            }

            DH.IField fieldTcComputeType = alternativeManager.AlternativeField("TcComputeType", (int)DomainElementType.CatchmentElementManager, hydrologicAlternativeID);
            IUnitizedField fieldUserTc = alternativeManager.AlternativeField("Hydrologic_TimeOfConcentration", (int)DomainElementType.CatchmentElementManager, hydrologicAlternativeID) as IUnitizedField;

            // The user Tc is read in seconds so it can be compared with minimumTc, which is also
            // in seconds.
            fieldUserTc.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            DH.IField fieldRunoffMethodType = alternativeManager.AlternativeField("RunoffMethodType", (int)DomainElementType.CatchmentElementManager, hydrologicAlternativeID);

            // use cache and compute new result
            if (StormDerivedResultDataConnection.UseCache)
            {
                DH.Pair key = new DH.Pair(scenarioID, elementID);
                // The cache key is the (scenario, element) pair. Predevelopment requests skip the
                // cache check and always recompute.
                if (!TcResultMap.ContainsKey(key) || StormDerivedResultDataConnection.IsPredevelopment)
                {
                    ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)fieldTcCollection.GetValue(elementID);
                    double computedTc = TcDataListReader.Compute(elementID, 0, collectionFieldListManager, ResultDataConnection.DomainDataSet, null, UnitConversionManager.UnitIndex.Seconds);
                    //Do not add TC to cache if it is a predevelopment catchment
                    if (!StormDerivedResultDataConnection.IsPredevelopment)
                    {
                        // The cached value is clamped to the minimum. For example, a computed 240
                        // s with a 300 s minimum stores 300.
                        if ((int)fieldTcComputeType.GetValue(elementID) == TcComputeMethodCompute)
                        {
                            if (!StormDerivedResultDataConnection.IsPredevelopment && (computedTc < minimumTc))
                            {
                                computedTc = minimumTc;
                            }

                            TcResultMap.Add(key, computedTc);
                        }
                        else
                        {
                            TcResultMap.Add(key, Math.Max(fieldUserTc.GetDoubleValue(elementID), minimumTc));
                        }
                    }
                    else
                    {
                        // Predevelopment Tc is clamped and returned without being stored, so it
                        // never overwrites a cached post-development value for the same key.
                        return Math.Max(computedTc, minimumTc);
                    }

                }

                return TcResultMap[key];
            }
            #region Compute 
            // The uncached path reads the element's rainfall curve and passes it to the Tc
            // computation as an intensity curve. The result gets the same minimum clamp as the
            // cached path.
            double tc = minimumTc;

            RainfallReader reader = new RainfallReader(ResultDataConnection.DomainDataSet);
            IRainfallCurve rainfallCurve = reader.ReadRainfall(elementID, scenarioID);

            if ((int)fieldTcComputeType.GetValue(elementID) == TcComputeMethodCompute)
            {
                tc = TcDataListReader.Compute(elementID, ResultDataConnection.DomainDataSet, rainfallCurve as IIntensityRainfallCurve, UnitConversionManager.UnitIndex.Seconds);
            }
            else
            {
                tc = fieldUserTc.GetDoubleValue(elementID);
            }
            return Math.Max(tc, minimumTc);
            #endregion
        }

        #endregion Private Methods

        #region Properties

        private DH.IField TcCollectionField
        {
            get
            {
                if (m_fieldTcCollection == null)
                {
                    m_fieldTcCollection = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("TcDataList",
                                                                                                            "Hydrologic",
                                                                                                            "Catchment");
                }

                return m_fieldTcCollection;
            }
        }

        /// <summary>
        /// An "as" cast, so this yields null when the connection is not a
        /// StormDerivedResultDataConnection.
        /// </summary>
        private StormDerivedResultDataConnection StormDerivedResultDataConnection
        {
            get
            {
                return ResultDataConnection as StormDerivedResultDataConnection;
            }
        }

        #region Tc Results Cache

        IDictionary<DH.Pair, double> TcResultMap
        {
            get
            {
                if (m_tcResultMap == null)
                {
                    m_tcResultMap = new Dictionary<DH.Pair, double>();
                }
                return m_tcResultMap;
            }
        }

        #endregion Tc Results Cache

        /// <summary>
        /// Created on first use with the options retriever's product. When no retriever was given,
        /// it uses InlineHydrographComputation. Only ClearCache resets it.
        /// </summary>
        private CnAreaListReader ScsCnCalculator
        {
            get
            {
                if (m_cnCalculator == null)
                {
                    DH.HmiProductBeta currentHmiProduct =
                        CalculationOptionsRetriever != null ? CalculationOptionsRetriever.Product : DH.HmiProductBeta.InlineHydrographComputation;
                    m_cnCalculator = new CnAreaListReader(ResultDataConnection.DomainDataSet, currentHmiProduct);
                }

                return m_cnCalculator;
            }
        }

        private ICalculationOptionsRetriever CalculationOptionsRetriever { get; set; }

        #endregion Properties

        #region Fields

        /// <summary>
        /// TcComputeType value meaning Tc is computed from the Tc data list; any other value means
        /// the user-entered Tc is used.
        /// </summary>
        private const int TcComputeMethodCompute = 1;

        DH.IField m_fieldTcCollection;

        // variables used for speed up tc calc
        IDictionary<DH.Pair, double> m_tcResultMap;
        //variables used for speed up Scs Cn Calculator - ScsCnCalculator property is uses this variable and should not be set directly
        CnAreaListReader m_cnCalculator;

        #endregion Fields
    }
}
