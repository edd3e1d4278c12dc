/*
 * Answers catchment result queries by field name, returning either a value at one time step or a
 * whole series over time. A precipitation series is built once for each element and scenario pair
 * and kept in a hashtable, and the single-step getters index into that series. The scenario's
 * rainfall-runoff alternative selects the storm event, and the event's type picks which of two
 * paths builds the series. Composite CN is read from a StormDerivedEngine result field, and
 * composite Tc is computed with a lower limit taken from that engine's options. Total surface
 * runoff is passed to the FlowOutResults broker. ReleaseCaches empties the stored series.
 */
namespace Syrofen.Calculations.HandH.Domain
{
	using System;
	using System.Collections;

	using Syrofen.CivilStorm.Calculations;
	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
	using Syrofen.Calculations.StormSewer.Domain;
	using Syrofen.Calculations.StormDerivedEngine;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Support.Units;
	using Syrofen.Support.Support;

	/// <summary>
	/// PondPack Build Catchment Results Record Data Broker
	/// </summary>
	public class StandardCatchmentRecordDataBroker : StormSewerResultRecordDataBrokerBase, ICatchmentRecordDataBroker
	{
		/// <summary>
		/// Constructor to create pondpack standard catchment result data connection results
		/// </summary>
		public StandardCatchmentRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "StandardCatchmentResults")
		{
		}

		/// <summary>
		/// Gets value for the given element based on the field type.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <param name="fieldTypeName">Name of the field type.</param>
		/// <param name="timeStep">The time step.</param>
		/// <returns></returns>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// Any field name not listed here falls to the default branch and throws
			// IndexOutOfRangeException, so a new field must be added here before it can be read.
			switch (fieldTypeName)
			{
				// This broker produces no loss results: both loss fields give NaN, whatever the
				// time step.
				case "StandardCatchmentResults_CumulativeLoss":
				case "StandardCatchmentResults_IncrementLoss":
					return Double.NaN;
				case "StandardCatchmentResults_CumulativePrecip":
					return this.GetCumulativePrecip(elementID, scenarioID, timeStep);
				case "StandardCatchmentResults_IncrementalPrecip":
					return this.GetIncrementalPrecip(elementID, scenarioID, timeStep);
				// Volume, CN and Tc do not depend on time here. The timeStep argument is ignored,
				// and the same value comes back for any step.
				case "StandardCatchmentResults_RunoffVolume":
					return this.GetHydrographVolume(elementID, scenarioID);
				case "StandardCatchmentResults_CompositeCn":
					return this.GetCompositeCn(elementID, scenarioID);
				case "StandardCatchmentResults_CompositeTc":
					return this.GetCompositeTc(elementID, scenarioID);
				// Surface runoff is the FlowOutResults total flow out at the same time step, so
				// both fields report the same value.
				case "StandardCatchmentResults_TotalSurfaceRunoff":
					IResultRecordDataBroker recordDataBroker = this.ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
					return recordDataBroker.GetValue(elementID, scenarioID, "FlowOutResults_TotalFlowOut", timeStep);
				default:
					throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Gets array of values over time for the given element
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <param name="fieldTypeName">Name of the field type.</param>
		/// <returns></returns>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			// Only the time-varying fields are handled here. Asking for RunoffVolume, CompositeCn
			// or CompositeTc over time throws, even though GetValue accepts those fields.
			switch (fieldTypeName)
			{
				case "StandardCatchmentResults_CumulativeLoss":
				case "StandardCatchmentResults_IncrementLoss":
					// The inherited NaNDoubleArray builds an all-NaN series for the scenario,
					// matching the NaN that GetValue returns.
					return this.NaNDoubleArray(scenarioID);
				case "StandardCatchmentResults_CumulativePrecip":
					return this.GetCumulativePrecipOverTime(elementID, scenarioID);
				case "StandardCatchmentResults_IncrementalPrecip":
					return this.GetIncrementalPrecipOverTime(elementID, scenarioID);
				case "StandardCatchmentResults_TotalSurfaceRunoff":
					IResultRecordDataBroker recordDataBroker = this.ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
					return recordDataBroker.GetValuesOverTime(elementID, scenarioID, "FlowOutResults_TotalFlowOut");
				default:
					throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Releases the caches.
		/// </summary>
		public void ReleaseCaches()
		{
			// The backing fields are tested instead of the properties, because reading a property
			// creates a new Hashtable. A cache that was never used therefore stays null rather
			// than being created only to be cleared.
			if (this.cumulativePrecipOverTimeCache != null)
			{
				this.CumulativePrecipOverTimeCache.Clear();
			}

			if (this.incrementalPrecipOverTimeCache != null)
			{
				this.IncrementalPrecipOverTimeCache.Clear();
			}

			if (this.swmmPeakFlowDic != null)
			{
				this.swmmPeakFlowDic.Clear();
			}

			if (this.swmmTimeToPeakDic != null)
			{
				this.swmmTimeToPeakDic.Clear();
			}

			if (this.swmmVolumeDic != null)
			{
				this.swmmVolumeDic.Clear();
			}
		}

		#region Private Methods

		#region Dynamic Wave Routines

		/// <summary>
		/// Reads the volume through the DMW hydrograph output reader for the scenario. The
		/// catchment and scenario IDs are passed on unchanged.
		/// </summary>
		private double GetHydrographVolume(int aintCatchmentId, int aintScenarioId)
		{
			return this.HydrologicResultDataConnection.DMWHydrographOutputReader(aintScenarioId).GetHydrographVolume(aintCatchmentId, aintScenarioId);
		}

		private double GetHydrographPeakFlow(int aintCatchmentId, int aintScenarioId)
		{
			return this.HydrologicResultDataConnection.DMWHydrographOutputReader(aintScenarioId).GetHydrographPeakFlow(aintCatchmentId, aintScenarioId);
		}

		private double GetHydrographTimeToPeak(int aintCatchmentId, int aintScenarioId)
		{
			return this.HydrologicResultDataConnection.DMWHydrographOutputReader(aintScenarioId).GetHydrographPeakTime(aintCatchmentId, aintScenarioId);
		}

		#endregion

		/// <summary>
		/// With a five-entry series, timeStep 4 returns the last value and timeStep 5 returns NaN.
		/// An empty series gives NaN for every step. A negative step is not tested and fails at the
		/// array access.
		/// </summary>
		private double GetCumulativePrecip(int elementID, int scenarioID, int timeStep)
		{
			double[] cumulativePrecip = this.GetCumulativePrecipOverTime(elementID, scenarioID);
			// The series comes back as a copy, so each call here copies the whole array to read a
			// single entry.
			if (cumulativePrecip.Length == 0 || timeStep >= cumulativePrecip.Length)
			{
				return Double.NaN;
			}
			else
			{
				return cumulativePrecip[timeStep];
			}
		}

		private double GetIncrementalPrecip(int elementID, int scenarioID, int timeStep)
		{
			double[] incrementalPrecip = this.GetIncrementalPrecipOverTime(elementID, scenarioID);
			if (incrementalPrecip.Length == 0 || timeStep >= incrementalPrecip.Length)
			{
				return Double.NaN;
			}
			else
			{
				return incrementalPrecip[timeStep];
			}
		}

		/// <summary>
		/// The series is cached under a Pair(elementID, scenarioID) that is built anew on each
		/// call, so a cache hit depends on Pair comparing by value. A stored null counts as
		/// missing.
		/// </summary>
		private double[] GetIncrementalPrecipOverTime(int elementID, int scenarioID)
		{
			Pair idScenario = new Pair(elementID, scenarioID);
			if (this.IncrementalPrecipOverTimeCache[idScenario] == null)
			{
				double[] timeSteps = this.HydrologicResultDataConnection.TimeStepsInSeconds(scenarioID);
				double[] incrementalPrecipOverTime;
				// A non-empty Guid marks an intensity storm event and selects the intensity path.
				// Guid.Empty sends the time steps, in seconds, to DrainageMasterLibrary together
				// with the scenario's hydrograph reader.
				Guid stormEventID = this.IsIntensityRainfall(elementID, scenarioID);
				if (stormEventID != Guid.Empty)
				{
					incrementalPrecipOverTime = this.GetIncrementalPrecipFromIntensity(timeSteps, stormEventID, scenarioID);
				}
				else
				{
					incrementalPrecipOverTime = DrainageMasterLibrary.GetIncrementalPrecipOverTime(
						elementID,
						timeSteps,
						this.HydrologicResultDataConnection.DMWHydrographOutputReader(scenarioID),
						scenarioID);
				}

				this.IncrementalPrecipOverTimeCache[idScenario] = incrementalPrecipOverTime;
			}

			// Returns a copy so that callers can change the array without changing the cached
			// series.
			return (double[])((double[])this.IncrementalPrecipOverTimeCache[idScenario]).Clone();
		}

		/// <summary>
		/// Uses the same cache rule and the same choice of path as the incremental series. It has
		/// its own cache, so the two series never share entries.
		/// </summary>
		private double[] GetCumulativePrecipOverTime(int elementID, int scenarioID)
		{
			Pair idScenario = new Pair(elementID, scenarioID);
			if (this.CumulativePrecipOverTimeCache[idScenario] == null)
			{
				double[] timeSteps = this.HydrologicResultDataConnection.TimeStepsInSeconds(scenarioID);
				double[] cumulativePrecipOverTime;
				Guid stormEventID = this.IsIntensityRainfall(elementID, scenarioID);
				if (stormEventID != Guid.Empty)
				{
					cumulativePrecipOverTime = this.GetCumulativePrecipFromIntensity(timeSteps, stormEventID, scenarioID);
				}
				else
				{
					cumulativePrecipOverTime = DrainageMasterLibrary.GetCumulativePrecipOverTime(
						elementID,
						timeSteps,
						this.HydrologicResultDataConnection.DMWHydrographOutputReader(scenarioID),
						scenarioID);
				}

				this.CumulativePrecipOverTimeCache[idScenario] = cumulativePrecipOverTime;
			}

			return (double[])((double[])this.CumulativePrecipOverTimeCache[idScenario]).Clone();
		}

		/// <summary>
		/// Tc is the larger of the computed value and the StormDerivedEngine minimum, both in
		/// seconds. For example, 240 s computed with a 300 s minimum gives 300 s. With no options
		/// retriever the minimum is 0, and the computed Tc is returned as it is.
		/// </summary>
		private double GetCompositeTc(int elementID, int scenarioID)
		{
			INumericalEngine stormDerivedEngine = this.ResultDataConnection.DomainDataSet.NumericalEngine("StormDerivedEngine");
			StormDerivedResultDataConnection stormDerivedResultConnection = (StormDerivedResultDataConnection)stormDerivedEngine.ResultDataConnection;

			double minTc = 0;
			if (stormDerivedResultConnection.CalculationOptionsRetriever != null)
			{
				minTc = stormDerivedResultConnection.CalculationOptionsRetriever.MinimumTc(UnitConversionManager.UnitIndex.Seconds, scenarioID);
			}

			return Math.Max(minTc, TcDataListReader.Compute(elementID, this.ResultDataConnection.DomainDataSet, this.GetRainfallCurve(elementID, scenarioID), UnitConversionManager.UnitIndex.Seconds));
		}

		/// <summary>
		/// The 'as' cast gives null when the rainfall read is not an intensity curve, and that null
		/// is passed straight to TcDataListReader.Compute.
		/// </summary>
		private IIntensityRainfallCurve GetRainfallCurve(int elementID, int scenarioID)
		{
			RainfallReader rainfallReader = new RainfallReader(this.ResultDataConnection.DomainDataSet);
			return rainfallReader.ReadRainfall(elementID, scenarioID) as IIntensityRainfallCurve;
		}

		private IHHResultsFileReader GetOpenedOutputReaderFor(int elementID, int scenarioID)
		{
			INumericalEngine ppkEngine = this.ResultDataConnection.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			StormSewerHHResultDataConnection ppkResultDataConnection = (StormSewerHHResultDataConnection) ppkEngine.ResultDataConnection;
			IHHResultsFileReader reader = ppkResultDataConnection.OutputReader(scenarioID);
			if (reader != null)
			{
				return reader;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// CN is the value the StormDerivedEngine stored in DerivedCatchmentResults_CompositeCn for
		/// this element and scenario. The object is returned without conversion.
		/// </summary>
		private object GetCompositeCn(int aintelementId, int scenarioID)
		{
			IResultNonTimeVariantField cnField = this.ResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedCatchmentResults_CompositeCn", "StormDerivedEngine", "DerivedCatchmentResults") as IResultNonTimeVariantField;
			return cnField.GetValue(aintelementId, scenarioID);
		}

		/// <summary>
		/// Returns the storm event's Guid when IsStormEventIntensity accepts it, and Guid.Empty in
		/// every other case.
		/// </summary>
		private Guid IsIntensityRainfall(int catchmentID, int scenarioID)
		{
			IScenario scenario;
			scenario = (IScenario)this.HydrologicResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

			// The scenario's rainfall-runoff alternative decides which records hold the storm
			// event ID.
			int rainfallAltID = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);

			IAlternativeField useLocalRainfallField = (IAlternativeField)this.HydrologicResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RainfallRunoff_UseLocalRainfall", (int)AlternativeType.RainfallRunoffAlternative, 6, rainfallAltID);
			bool useLocalRainfall = (bool)useLocalRainfallField.GetValue(catchmentID);
			string stormEventGuid = string.Empty;
			// A catchment that uses local rainfall has its own StormEventID read. Otherwise the
			// system storm event ID is read from the system record of the rainfall alternative.
			if (useLocalRainfall)
			{
				IField stormEventField = this.HydrologicResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RainfallRunoff_StormEventID", (int)AlternativeType.RainfallRunoffAlternative, 6, rainfallAltID);
				stormEventGuid = (string)stormEventField.GetValue(catchmentID);
			}
			else
			{
				IField stormEventField = this.HydrologicResultDataConnection.DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative);
				stormEventGuid = (string)stormEventField.GetValue(rainfallAltID);
			}

			if (this.IsStormEventIntensity(stormEventGuid))
			{
				// new Guid(string) throws FormatException on text that is not a Guid. This line is
				// reached only after a storm event with that identifier was found.
				return new Guid(stormEventGuid);
			}
			else
			{
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Filters the storm events collection on the identifier text and reads ElementID from row
		/// 0. If that value is DBNull or not an int, the method returns false without reading the
		/// group type.
		/// </summary>
		private bool IsStormEventIntensity(string stormEventGuid)
		{
			ISupportElementManager stormEventSEManager = this.ResultDataConnection.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
			IField stormEventCollectionField = stormEventSEManager.SupportElementField("StormEventsCollection");
			ICollectionFieldListManager stormEventCollectionFLManager = ((ICollectionField)stormEventCollectionField).GetEmptyCollectionFieldListManager();
			IField stormEventIdentifierField = stormEventCollectionFLManager.Field("StormEventsCollection_StormIdentifier");
			FilterContextCollection stormEventFilterContext = new FilterContextCollection();
			stormEventFilterContext.Add(stormEventIdentifierField, ComparisonOperator.EqualTo, stormEventGuid);
			ICrossElementFieldListManager stormEventResultsLM = stormEventSEManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), stormEventFilterContext);
			IField stormEventSEIDField = stormEventResultsLM.Field("ElementID");
			object stormEventSEID = stormEventSEIDField.GetValue(0);
			if (stormEventSEID != DBNull.Value && stormEventSEID is int)
			{
				IField stormEventGroupTypeField = stormEventSEManager.SupportElementField("StormEventGroupType");
				StormEventGroupTypeEnum stormEventGroupType = (StormEventGroupTypeEnum)stormEventGroupTypeField.GetValue((int)stormEventSEID);
				// Every group type except BlockAlternatingIDFCurve and UserDefinedRainfallTable
				// counts as intensity here.
				return stormEventGroupType != StormEventGroupTypeEnum.BlockAlternatingIDFCurve && stormEventGroupType != StormEventGroupTypeEnum.UserDefinedRainfallTable;
			}
			return false;
		}

		/// <summary>
		/// The intensity path gives one NaN per time step. For example, three steps give {NaN, NaN,
		/// NaN}, so GetIncrementalPrecip is NaN at any step of an intensity storm. The storm event
		/// and scenario arguments are not read.
		/// </summary>
		private double[] GetIncrementalPrecipFromIntensity(double[] timeSteps, Guid stormEventID, int scenarioID)
		{
			double[] retVal = new double[timeSteps.Length];
			for (int i = 0; i < retVal.Length; i++)
			{
				retVal[i] = Double.NaN;
			}

			return retVal;
		}

		/// <summary>
		/// Matches the incremental version: an all-NaN series as long as timeSteps.
		/// </summary>
		private double[] GetCumulativePrecipFromIntensity(double[] timeSteps, Guid stormEventID, int scenarioID)
		{
			double[] retVal = new double[timeSteps.Length];
			for (int i = 0; i < retVal.Length; i++)
			{
				retVal[i] = Double.NaN;
			}

			return retVal;
		}

		private double GetTranslatedDepth(double time1, double time2, double depth1, double depth2, double deltatime)
		{
			return (depth2 - depth1) / (time2 - time1) * deltatime + depth1;
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Created on first read. It holds double[] series under Pair keys, and it is filled and
		/// read only through the precipitation getters.
		/// </summary>
		private IDictionary CumulativePrecipOverTimeCache
		{
			get
			{
				if (this.cumulativePrecipOverTimeCache == null)
				{
					this.cumulativePrecipOverTimeCache = new Hashtable();
				}
				return this.cumulativePrecipOverTimeCache;
			}
		}

		private IDictionary IncrementalPrecipOverTimeCache
		{
			get
			{
				if (this.incrementalPrecipOverTimeCache == null)
				{
					this.incrementalPrecipOverTimeCache = new Hashtable();
				}
				return this.incrementalPrecipOverTimeCache;
			}
		}

		private IDictionary SwmmPeakFlowDictionary
		{
			get
			{
				if (this.swmmPeakFlowDic == null)
				{
					this.swmmPeakFlowDic = new Hashtable();
				}
				return this.swmmPeakFlowDic;
			}
		}

		private IDictionary SwmmTimeToPeakDictionary
		{
			get
			{
				if (this.swmmTimeToPeakDic == null)
				{
					this.swmmTimeToPeakDic = new Hashtable();
				}
				return this.swmmTimeToPeakDic;
			}
		}

		private IDictionary SwmmVolumeDictionary
		{
			get
			{
				if (this.swmmVolumeDic == null)
				{
					this.swmmVolumeDic = new Hashtable();
				}
				return this.swmmVolumeDic;
			}
		}

		/// <summary>
		/// Casts the inherited connection each time it is read. The broker must be built with a
		/// CSDResultDataConnectionBase, or the hydrologic reads throw InvalidCastException.
		/// </summary>
		private Syrofen.CivilStorm.Calculations.CSDResultDataConnectionBase HydrologicResultDataConnection
		{
			get
			{
				return (Syrofen.CivilStorm.Calculations.CSDResultDataConnectionBase)this.ResultDataConnection;
			}
		}

		#endregion

		#region Private Member Variables

		/// <summary>
		/// Each of these fields stays null until its property is first read, which is why
		/// ReleaseCaches checks them for null.
		/// </summary>
		private IDictionary cumulativePrecipOverTimeCache;
		private IDictionary incrementalPrecipOverTimeCache;
		private IDictionary swmmPeakFlowDic;
		private IDictionary swmmTimeToPeakDic;
		private IDictionary swmmVolumeDic;

		#endregion
	}
}
