/*
 * Provides catchment results such as precipitation, runoff, composite Tc and composite CN from two
 * sources. Catchments mapped into the SWMM output are read from the scenario's SWMM result reader.
 * Other catchments are served from domain data, the hydrograph output reader and the
 * FlowOutResults broker. For mapped catchments the stored rainfall intensities are turned into
 * cumulative depths using the scenario step size in hours, and incremental depths are derived from
 * that cumulative series. Cumulative and incremental precipitation for unmapped catchments are
 * cached per element and scenario in two lazily created Hashtables. Callers receive clones of the
 * cached arrays. IsIntensityRainfall decides, through the catchment's storm event, which way
 * unmapped precipitation is produced.
 */
using System;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using System.Collections;
using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using RainfallCurveLibrary = Syrofen.Calculations.HydrologyAndHydraulics.Library.RainfallCurveLibrary;
using Masm = Syrofen.Calculations.SWMMResultReader;
using SwmmSW2Res = Syrofen.Calculations.SWMMResultReader.SW2Results;


namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SwmmStandardCatchmentRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Keys are Pair(elementID, scenarioID) and values are double arrays. This class only ever
        /// adds entries, so a computed series stays cached for as long as the broker lives.
        /// </summary>
        private IDictionary cumulativePrecipOverTimeCache;
        private IDictionary incrementalPrecipOverTimeCache;

        /// <summary>
        /// A catchment mapped into the SWMM output is answered from that output; any other is
        /// answered from the hydrology data.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            if (SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
            {
                return GetEpaSwmmCatchmentResultsAtTime(elementID, scenarioID, fieldTypeName, timeStep);
            }
            return GetBentleyHydrologyCatchmentFlowStatistics(elementID, scenarioID, timeStep, fieldTypeName);
        }

        /// <summary>
        /// Composite Tc and composite CN are computed from domain data whatever results exist.
        /// Every other field needs hydrograph results for the element in the scenario; without them
        /// the result is NaN.
        /// </summary>
        private double GetBentleyHydrologyCatchmentFlowStatistics(int elementID, int scenarioID, int timeStep, string fieldTypeName)
        {
            switch (fieldTypeName)
            {                    
                case "StandardCatchmentResults_CompositeTc":
                    return GetCompositeTc(elementID, scenarioID);
                case "StandardCatchmentResults_CompositeCn":
                    // The reader is disposed in the finally block, so it is released even when the
                    // curve-number computation throws.
                    CnAreaListReader cnAreaReader = new CnAreaListReader(ResultDataConnection.DomainDataSet, Support.Support.HmiProductBeta.Garvivik);
                    try
                    {
                        return cnAreaReader.ComputeCompositeCurveNumber(scenarioID, elementID);
                    }
                    finally
                    {
                        cnAreaReader.Dispose();
                    }

                default:
                    // get the ICatchmentOutputReader
                    ICatchmentOutputReader catchmentOutputReader = SWMMResultDataConnection.DMWHydrographOutputReader(scenarioID);
                    // if this hydrograph has results over time
                    if (catchmentOutputReader.HasResults(elementID, scenarioID))
                    {
                        // Loss fields are not produced on this path and give NaN.
                        switch (fieldTypeName)
                        {
                            case "StandardCatchmentResults_CumulativeLoss":
                                return double.NaN;
                            case "StandardCatchmentResults_CumulativePrecip":
                                return GetCumulativePrecip(elementID, scenarioID, timeStep);
                            case "StandardCatchmentResults_IncrementalPrecip":
                                return GetIncrementalPrecip(elementID, scenarioID, timeStep);
                            case "StandardCatchmentResults_IncrementLoss":
                                return double.NaN;
                            case "StandardCatchmentResults_RunoffVolume":
                                // Runoff volume is taken whole from the hydrograph reader, so the
                                // time step plays no part.
                                return catchmentOutputReader.GetHydrographVolume(elementID, scenarioID);
                            case "StandardCatchmentResults_TotalSurfaceRunoff":
                                // Total surface runoff is delegated to the FlowOutResults broker
                                // at the same step. The cast requires that broker to return a
                                // boxed double.
                                IResultRecordDataBroker resultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                                return (double)resultRecordDataBroker.GetValue(elementID, scenarioID, "FlowOutResults_TotalFlowOut", timeStep);
                            default:
                                return double.NaN;
                        }
                    }
                    // Leaving the switch here falls through to the NaN return below when the
                    // hydrograph has no results.
                    break;
            }
            return Double.NaN;              
        }

        /// <summary>
        /// Starts from an all-NaN series for the scenario. That series is what comes back for the
        /// loss fields, a closed reader, and unhandled names on the unmapped path. On the mapped
        /// path, by contrast, an unhandled field name throws IndexOutOfRangeException.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            double[] valueCollection = NaNDoubleArray(scenarioID);

            bool isMappedCatchment = SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID);
            if (isMappedCatchment)
            {
                SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

                if (reader.IsOpen())
                {
                    int catchmentIndex = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);
                    switch (fieldTypeName)
                    {
                        case "StandardCatchmentResults_CumulativePrecip":
                            {
                                return GetCumulativeRainfallOverTime(catchmentIndex, scenarioID, reader);
                            }
                        case "StandardCatchmentResults_CumulativeLoss":
                        case "StandardCatchmentResults_IncrementLoss":
                            {
                                valueCollection = NaNDoubleArray(scenarioID);
                            }
                            break;
                        case "StandardCatchmentResults_IncrementalPrecip":
                            {
                                return GetIncrementalRainfallOverTime(catchmentIndex, scenarioID, reader);
                            }
                        case "StandardCatchmentResults_TotalSurfaceRunoff":
                        {
                            IResultRecordDataBroker resultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                            return resultRecordDataBroker.GetValuesOverTime(elementID, scenarioID, "FlowOutResults_TotalFlowOut");
                        }
                        default:
                            throw new IndexOutOfRangeException();
                    }
                }
            }
            else
            {
                // Unmapped catchments get cached precipitation series. Total surface runoff is not
                // handled here and yields the NaN series.
                switch (fieldTypeName)
                {
                    case "StandardCatchmentResults_CumulativePrecip":
                        return GetCumulativePrecipOverTime(elementID, scenarioID);
                    case "StandardCatchmentResults_CumulativeLoss":
                    case "StandardCatchmentResults_IncrementLoss":
                            valueCollection = NaNDoubleArray(scenarioID);
                        break;
                    case "StandardCatchmentResults_IncrementalPrecip":
                        return GetIncrementalPrecipOverTime(elementID, scenarioID);
                }
            }
            return valueCollection;
        }

        /// <summary>
        /// A closed reader gives NaN for every field. The precipitation fields rebuild the
        /// catchment's whole rainfall series and then pick one step from it.
        /// </summary>
        private double GetEpaSwmmCatchmentResultsAtTime(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                int catchmentIndex = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);
                float rainfall;
                float snowDepth;
                float evapLoss;
                float infilLoss;
                float runoff;
                float gwFlow;
                float gwWaterElevation;
                float[] pollutantBuildupOverTime;
                reader.DynamicResults.SubcatchmentResult.GetValues(catchmentIndex,
                    timeStep,
                    out rainfall,
                    out snowDepth,
                    out evapLoss,
                    out infilLoss,
                    out runoff,
                    out gwFlow,
                    out gwWaterElevation,
                    out pollutantBuildupOverTime);
                switch (fieldTypeName)
                {
                    case "StandardCatchmentResults_CumulativeLoss":
                        return double.NaN;
                    case "StandardCatchmentResults_CumulativePrecip":
                        return GetCumulativeRainfallAtTime(catchmentIndex, scenarioID, timeStep, reader);
                    case "StandardCatchmentResults_IncrementalPrecip":
                        return GetIncrementalRainfallAtTime(catchmentIndex, scenarioID, timeStep, reader);
                    case "StandardCatchmentResults_IncrementLoss":
                         return double.NaN;
                    case "StandardCatchmentResults_RunoffVolume":
                        SwmmSW2Res.SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
                        return sw2reader.CatchmentStatistics.GetResult(SwmmSW2Res.CatchmentStatistics.RunoffMaxFlow, catchmentIndex);
                    case "StandardCatchmentResults_TotalSurfaceRunoff":
                        return double.NaN;
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// An empty series, or a step at or past its end, gives NaN instead of an exception. For
        /// example, step 100 of a 100-entry series returns NaN.
        /// </summary>
        private double GetCumulativePrecip(int elementID, int scenarioID, int timeStep)
        {
            double[] values = GetCumulativePrecipOverTime(elementID, scenarioID);
            if (values.Length == 0 || timeStep >= values.Length)
            {
                return double.NaN;
            }
            return values[timeStep];
        }

        private double GetIncrementalPrecip(int elementID, int scenarioID, int timeStep)
        {
            double[] values = GetIncrementalPrecipOverTime(elementID, scenarioID);
            if (values.Length == 0 || timeStep >= values.Length)
            {
                return double.NaN;
            }
            return values[timeStep];
        }
     
        /// <summary>
        /// On a cache miss the series is built for the scenario's time steps. It comes from the
        /// storm event when IsIntensityRainfall returns a non-empty Guid, and otherwise from
        /// DrainageMasterLibrary with the hydrograph reader. The finished series is stored before
        /// it is returned.
        /// </summary>
        private double[] GetIncrementalPrecipOverTime(int elementID, int scenarioID)
        {
            Pair elementScenarioIDs = new Pair(elementID, scenarioID);
            // The Hashtable indexer returns null for a missing key, which is how a miss is
            // detected.
            if (IncrementalPrecipOverTimeCache[elementScenarioIDs] == null)
            {
                double[] timeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                double[] incrementalPrecip;
                Guid guid = IsIntensityRainfall(elementID, scenarioID);
                if (guid != Guid.Empty)
                {
                    incrementalPrecip = GetIncrementalPrecipFromIntensity(timeSteps, guid, scenarioID);
                }
                else
                {
                    incrementalPrecip = DrainageMasterLibrary.GetIncrementalPrecipOverTime(elementID, timeSteps, SWMMResultDataConnection.DMWHydrographOutputReader(scenarioID), scenarioID);
                }
                IncrementalPrecipOverTimeCache[elementScenarioIDs] = incrementalPrecip;
            }
            // Returning a clone lets callers change their array without altering the cached
            // series.
            return (double[])((double[])IncrementalPrecipOverTimeCache[elementScenarioIDs]).Clone();
        }

        /// <summary>
        /// Mirrors the incremental version, with the same cache-miss path, source choice and
        /// cloning, but for cumulative depths.
        /// </summary>
        private double[] GetCumulativePrecipOverTime(int elementID, int scenarioID)
        {
            Pair elementScenarioIDs = new Pair(elementID, scenarioID);
            if (CumulativePrecipOverTimeCache[elementScenarioIDs] == null)
            {

                double[] timeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                double[] cumulativePrecipOverTime;
                Guid guid = IsIntensityRainfall(elementID, scenarioID);
                if (guid != Guid.Empty)
                {
                    cumulativePrecipOverTime = GetCumulativePrecipFromIntensity(timeSteps, guid, scenarioID);
                }
                else
                {
                    cumulativePrecipOverTime = DrainageMasterLibrary.GetCumulativePrecipOverTime(elementID, timeSteps, SWMMResultDataConnection.DMWHydrographOutputReader(scenarioID), scenarioID);
                }
                CumulativePrecipOverTimeCache[elementScenarioIDs] = cumulativePrecipOverTime;
            }
            return (double[])((double[])CumulativePrecipOverTimeCache[elementScenarioIDs]).Clone();
        }

        /// <summary>
        /// Computes Tc in hours from the catchment's rainfall curve and raises it to the scenario's
        /// minimum Tc. That minimum applies only when the storm-derived engine has a calculation
        /// options retriever; otherwise the floor is 0. For example, a computed 0.05 h with a 0.1 h
        /// minimum returns 0.1 h.
        /// </summary>
        private double GetCompositeTc(int elementID, int scenarioID)
        {
            INumericalEngine stormDerivedEngine = ResultDataConnection.DomainDataSet.NumericalEngine("StormDerivedEngine");
            // The cast requires the storm-derived engine's connection to be this type; anything
            // else throws InvalidCastException.
            StormDerivedResultDataConnection sResultDataConn = (StormDerivedResultDataConnection)stormDerivedEngine.ResultDataConnection;
            Double minimumTc = 0;
            if (sResultDataConn.CalculationOptionsRetriever!=null)
            {
                minimumTc = sResultDataConn.CalculationOptionsRetriever.MinimumTc(UnitConversionManager.UnitIndex.Hours, scenarioID);
            }
            return Math.Max(minimumTc,TcDataListReader.Compute(elementID, ResultDataConnection.DomainDataSet, GetRainfallCurve(elementID, scenarioID), UnitConversionManager.UnitIndex.Hours));
        }

        /// <summary>
        /// Builds a temporary engine input with the scenario active and loads the catchment's
        /// rainfall through it. The `as` yields null when the loaded rainfall is not an intensity
        /// curve. The input's caches are disposed in the finally block even if loading throws.
        /// </summary>
        private IIntensityRainfallCurve GetRainfallCurve(int elementID, int scenarioID)
        {
            INumericalEngineInput numericalEngineInput = new GenericNumericalEngineInput(ResultDataConnection.DomainDataSet, false);
            numericalEngineInput.SetActiveScenario(scenarioID, null);

            try
            {
                RainfallDataLoader rainfallDataLoader = new RainfallDataLoader(ResultDataConnection.DomainDataSet, numericalEngineInput);
                return rainfallDataLoader.LoadRainfall(elementID, scenarioID) as IIntensityRainfallCurve;
            }
            finally
            {
                numericalEngineInput.DisposeCaches();
            }
        }

        private double GetCumulativeRainfallAtTime(int catchmentIndex, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            // The step size is converted from seconds to hours for the conversion below. For
            // example, 300 seconds becomes about 0.0833 hours.
            double timeStepSizeInHours = Unit.Hours.ConvertFrom(SWMMResultDataConnection.TimeStepSizeInSeconds(scenarioID), Unit.Seconds);
            double[] rainfallCumulativeOverTime = RainfallCurveLibrary.TranslateIntensityToCumulative(timeStepSizeInHours, ArrayLibrary.ToDoubleArray(reader.DynamicResults.SubcatchmentResult.GetRainfallOverTime(catchmentIndex)));
            // The whole series is converted to pick one entry, so the step must lie within the
            // stored rainfall series.
            return rainfallCumulativeOverTime[timeStep];
        }

        private double GetIncrementalRainfallAtTime(int catchmentIndex, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            double timeStepSizeInHours = Unit.Hours.ConvertFrom(SWMMResultDataConnection.TimeStepSizeInSeconds(scenarioID), Unit.Seconds);
            double[] rainIntensities = ArrayLibrary.ToDoubleArray(reader.DynamicResults.SubcatchmentResult.GetRainfallOverTime(catchmentIndex));
            double[] cumulativeDepths = RainfallCurveLibrary.TranslateIntensityToCumulative(timeStepSizeInHours, rainIntensities);
            // Incremental depths come from the cumulative series rather than straight from the
            // intensities, so both fields stay consistent.
            double[] incrementalPrecip = RainfallCurveLibrary.TranslateCumulativeToIncremental(cumulativeDepths);
            return incrementalPrecip[timeStep];
        }

        private double GetRainfallIntensity(int catchmentIndex, int timeStep, SWMMResultReader reader)
        {
            float rainfall;
            float snowDepth;
            float evapLoss;
            float infilLoss;
            float runoff;
            float gwFlow;
            float gwWaterElevation;
            float[] pollutantBuildupOverTime;
            reader.DynamicResults.SubcatchmentResult.GetValues(catchmentIndex,
                timeStep,
                out rainfall,
                out snowDepth,
                out evapLoss,
                out infilLoss,
                out runoff,
                out gwFlow,
                out gwWaterElevation,
                out pollutantBuildupOverTime);
            return rainfall;
        }

        private double GetRunoffVolume(int catchmentIndex, SWMMResultReader reader)
        {
            float[] runoffOverTime = reader.DynamicResults.SubcatchmentResult.GetRunoffOverTime(catchmentIndex);
            double[] timeStepsInSeconds = reader.DynamicResults.TimeStepsInSeconds();
            double volume = 0;
            // using trapezoid method for calculating volumes
            for (int i = 1; i < runoffOverTime.Length; i++)
            {
                volume += 0.5 * (timeStepsInSeconds[i] - timeStepsInSeconds[i - 1]) * Convert.ToDouble(runoffOverTime[i] + runoffOverTime[i - 1], System.Globalization.CultureInfo.InvariantCulture);
            }
            return volume;
        }

        /// <summary>
        /// Series form of the cumulative conversion, used by GetValuesOverTime for mapped
        /// catchments.
        /// </summary>
        private double[] GetCumulativeRainfallOverTime(int catchmentIndex, int scenarioID, SWMMResultReader reader)
        {
            double[] rainIntensities = ArrayLibrary.ToDoubleArray(reader.DynamicResults.SubcatchmentResult.GetRainfallOverTime(catchmentIndex));
            double timeStepSizeInHours = Unit.Hours.ConvertFrom(SWMMResultDataConnection.TimeStepSizeInSeconds(scenarioID), Unit.Seconds);
            return RainfallCurveLibrary.TranslateIntensityToCumulative(timeStepSizeInHours, rainIntensities);
        }

        /// <summary>
        /// Series form of the incremental conversion: intensities, then cumulative depths, then
        /// increments.
        /// </summary>
        private double[] GetIncrementalRainfallOverTime(int catchmentIndex, int scenarioID, SWMMResultReader reader)
        {
            double timeStepSizeInHours = Unit.Hours.ConvertFrom(SWMMResultDataConnection.TimeStepSizeInSeconds(scenarioID), Unit.Seconds);
            double[] rainIntensities = ArrayLibrary.ToDoubleArray(reader.DynamicResults.SubcatchmentResult.GetRainfallOverTime(catchmentIndex));
            double[] cumulativeDepths = RainfallCurveLibrary.TranslateIntensityToCumulative(timeStepSizeInHours, rainIntensities);
            return RainfallCurveLibrary.TranslateCumulativeToIncremental(cumulativeDepths);
        }

        /// <summary>
        /// Returns the catchment's storm event as a Guid when that event counts as intensity
        /// rainfall, and Guid.Empty otherwise. Callers use Guid.Empty to mean the hydrograph-based
        /// path. The event ID comes from the catchment's own field when it uses local rainfall, and
        /// otherwise from the system storm event of the scenario's alternative.
        /// </summary>
        private Guid IsIntensityRainfall(int catchmentID, int scenarioID)
        {
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeID = scenario.AlternativeID(10);
            IAlternativeField alternativeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RainfallRunoff_UseLocalRainfall", 10, 6, alternativeID);
            bool isLocalRainfall = (bool)alternativeField.GetValue(catchmentID);
            string stormEvent = string.Empty;
            if (isLocalRainfall)
            {
                IField localLocalRainfallStormEventField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RainfallRunoff_StormEventID", 10, 6, alternativeID);
                stormEvent = (string)localLocalRainfallStormEventField.GetValue(catchmentID);
            }
            else
            {
                IField stormEventsField = ResultDataConnection.DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", 10);
                stormEvent = (string)stormEventsField.GetValue(alternativeID);
            }
            if (IsStormEventIntensity(stormEvent))
            {
                // Parsing with new Guid requires the stored event string to be in Guid format.
                return new Guid(stormEvent);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Filters the storm events collection for the row whose storm identifier equals the given
        /// string. It then takes the owning group's element ID from the first filtered row and
        /// checks that group's type. The result is true only when the type is neither FromCatalog
        /// nor User.
        /// </summary>
        private bool IsStormEventIntensity(string stormEventGuid)
        {
            ISupportElementManager supportManager = ResultDataConnection.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            ICollectionField collectionField = (ICollectionField)supportManager.SupportElementField("StormEventsCollection");
            
            ICollectionFieldListManager accessManager = collectionField.GetEmptyCollectionFieldListManager();
            IField tempField = accessManager.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(tempField, ComparisonOperator.EqualTo, stormEventGuid);

            ICrossElementFieldListManager crossAccessManager = supportManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), filters);

            tempField = crossAccessManager.Field("ElementID");
            object elementID = tempField.GetValue(0);
            // A DBNull or non-int element ID is treated as no matching storm event, giving false.
            if (elementID != DBNull.Value && elementID is int)
            {
                tempField = supportManager.SupportElementField("StormEventGroupType");
                StormEventGroupTypeEnum type = (StormEventGroupTypeEnum)tempField.GetValue((int)elementID);
                return type != StormEventGroupTypeEnum.FromCatalog
                    && type != StormEventGroupTypeEnum.User;
            }
            return false;
        }

        private double[] GetIncrementalPrecipFromIntensity(double[] timeSteps, Guid stormEventID, int scenarioID)
        {
            double[] incrementalPrecip = new double[timeSteps.Length];
            for (int i = 0; i < incrementalPrecip.Length; i++)
            {
                incrementalPrecip[i] = double.NaN;
            }
            return incrementalPrecip; 
        }

        private double[] GetCumulativePrecipFromIntensity(double[] timeSteps, Guid stormEventID, int scenarioID)
        {
            double[] cumulativePrecip = new double[timeSteps.Length];
            for (int i = 0; i < cumulativePrecip.Length; i++)
            {
                cumulativePrecip[i] = double.NaN;
            }
            return cumulativePrecip;
        }

        /// <summary>
        /// The Hashtable is created on first access, so neither cache exists until precipitation is
        /// first requested for an unmapped catchment.
        /// </summary>
        private IDictionary CumulativePrecipOverTimeCache
        {
            get
            {
                if (cumulativePrecipOverTimeCache == null)
                {
                    cumulativePrecipOverTimeCache = new Hashtable();
                }
                return cumulativePrecipOverTimeCache;
            }
        }

        private IDictionary IncrementalPrecipOverTimeCache
        {
            get
            {
                if (incrementalPrecipOverTimeCache == null)
                {
                    incrementalPrecipOverTimeCache = new Hashtable();
                }
                return incrementalPrecipOverTimeCache;
            }
        }

        public SwmmStandardCatchmentRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardCatchmentResults")
        {
        }
    }
}
