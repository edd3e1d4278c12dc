/*
 * Serves two catchment result fields, composite CN and composite Tc, by computing or looking them
 * up on request, and sends every other field name to the base broker. GetValue answers a single
 * element, and the three bulk overrides send the same two names to the base class's *Base helpers
 * instead of the ordinary base paths. Composite CN is read from a non-time-variant field that
 * belongs to StormDerivedEngine. Composite Tc is computed in hours from the element's Tc data and
 * the scenario's intensity rainfall curve, then raised to the scenario's minimum Tc.
 */
using System;
using System.Collections;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyHydraulics;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;



namespace Syrofen.CivilStorm.Calculations
{
	public sealed class CSDStandardCatchmentRecordDataBroker : CSDResultRecordDataBrokerBase
	{
        #region Overrides

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep) 
        {
            // Neither composite value depends on the time step, so timeStep reaches only the base
            // call.
            switch (fieldTypeName)
            {
                case "StandardCatchmentResults_CompositeCn":
                    return GetCompositeCn(elementID, scenarioID);
                
                case "StandardCatchmentResults_CompositeTc":
                    return GetCompositeTc(elementID, scenarioID);

                default:
                    return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);

            }
        }

        public override IDictionary GetValues(
            HmIDCollection domainElementTypeIDs, 
            int scenarioID, 
            string resultFieldTypeName, 
            int timeStep)
        {
            // These two names must match the cases in GetValue, GetValuesForElementIDs and
            // GetStatisticValues. Otherwise one path would compute a composite value while another
            // reads it through the ordinary base route.
            if (resultFieldTypeName == "StandardCatchmentResults_CompositeCn" ||
                resultFieldTypeName == "StandardCatchmentResults_CompositeTc") 
            {
                return GetValuesBase(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
            }
            
            return base.GetValues(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
        }

        public override IDictionary GetValuesForElementIDs(
            HmIDCollection elementIDs, 
            int scenarioID, 
            string fieldTypeName, 
            int timeStep)
        {
            if (fieldTypeName == "StandardCatchmentResults_CompositeCn" ||
                fieldTypeName == "StandardCatchmentResults_CompositeTc")
            {
                // The composite names use the *Base helper rather than
                // base.GetValuesForElementIDs.
                return GetValuesForElementIDsBase(elementIDs, scenarioID, fieldTypeName, timeStep);
            }

            return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
        }

        public override double[] GetStatisticValues(
            int scenarioID, 
            HmIDCollection domainElementTypeIDs, 
            string fieldTypeName, 
            StatisticType[] statTypes, 
            int timeStepIndex, 
            FilterContextCollection filterContexts)
        {
            if (fieldTypeName == "StandardCatchmentResults_CompositeCn" ||
                fieldTypeName == "StandardCatchmentResults_CompositeTc")
            {
                // Statistics for the composites are routed the same way as the value lookups.
                return GetStatisticValuesBase(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
            }

            return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
        }
		#endregion

		#region Constructors
		public CSDStandardCatchmentRecordDataBroker(IResultDataConnection resultDataConnection, IResultRecordDataBroker fldResultRecordDataBroker) :
            base(resultDataConnection, fldResultRecordDataBroker) { }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the larger of the minimum Tc and the computed Tc, both in hours. For example, a
        /// minimum of 0.1 and a computed 0.05 gives 0.1. When no options retriever exists, minTc
        /// stays 0 and the computed value is returned unchanged.
        /// </summary>
        private object GetCompositeTc (int elementID, int scenarioID)
        {
            INumericalEngine csDesignerNumericalEngine = ResultDataConnection.DomainDataSet.NumericalEngine("StormDerivedEngine");

            // The cast throws InvalidCastException if the engine's connection is of another type.
            StormDerivedResultDataConnection resultDataConnection = (StormDerivedResultDataConnection)csDesignerNumericalEngine.ResultDataConnection;

            double minTc = 0;
            if (resultDataConnection.CalculationOptionsRetriever != null)
            {
                minTc = resultDataConnection.CalculationOptionsRetriever.MinimumTc(UnitConversionManager.UnitIndex.Hours, scenarioID);
            }
            return Math.Max(minTc, TcDataListReader.Compute(elementID, ResultDataConnection.DomainDataSet, GetRainfallCurve(elementID, scenarioID), UnitConversionManager.UnitIndex.Hours));
        }

        /// <summary>
        /// Builds a short-lived engine input set to the scenario and loads the element's rainfall
        /// through it. The "as" cast returns null when the loaded rainfall is not an intensity
        /// curve.
        /// </summary>
        private IIntensityRainfallCurve GetRainfallCurve(int elementID, int scenarioID)
        {
            INumericalEngineInput engineInput = new GenericNumericalEngineInput (ResultDataConnection.DomainDataSet);

            engineInput.SetActiveScenario(scenarioID, null);

            try
            {
                RainfallDataLoader rainfallDataLoader = new RainfallDataLoader(ResultDataConnection.DomainDataSet, engineInput);
                return rainfallDataLoader.LoadRainfall(elementID, scenarioID) as IIntensityRainfallCurve;
            }
            finally
            {
                // The finally block releases the input's caches even when loading throws.
                engineInput.DisposeCaches();
            }
        }

        /// <summary>
        /// Looks up the scenario's HH results reader on the PondPackNumericalEngine connection and
        /// returns it, or null when that connection has none.
        /// </summary>
        private IHHResultsFileReader GetOpenedOutputReaderFor(int elementID, int scenarioID)
        {
            INumericalEngine modelerAiNumericalEngine = ResultDataConnection.DomainDataSet.NumericalEngine("PondPackNumericalEngine");

            StormSewerHHResultDataConnection resultDataConnection = (StormSewerHHResultDataConnection) modelerAiNumericalEngine.ResultDataConnection;

            IHHResultsFileReader outputReader = resultDataConnection.OutputReader(scenarioID);

            if (outputReader != null)
            {
                return outputReader;
            }
            return null;
        }

        private object GetCompositeCn(int aintelementId, int scenarioID)
        {
            // The field is found by name, engine and group under StormDerivedEngine. Its stored
            // value for the element and scenario is returned boxed as it comes.
            IResultNonTimeVariantField field = ResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedCatchmentResults_CompositeCn", "StormDerivedEngine", "DerivedCatchmentResults") as IResultNonTimeVariantField;
            return field.GetValue(aintelementId, scenarioID);
        }
        #endregion
    }
}
