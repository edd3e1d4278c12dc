using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Library.Rainfall;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Calculations.HHSolver.Output.Rainfall;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Rainfall
{
	/// <summary>
	/// This class reads the storm events from the file, builds and caches the rainfall tables, and stores the rainfall tables for printing.
	/// </summary>
	public class StormEventBuilder
	{
		#region Constructors

		/// <summary>
		/// Both caches are keyed by the rainfall header key and live as long as this builder, so a
		/// curve is translated to cumulative form once per key unless a caller asks for a refresh.
		/// </summary>
		public StormEventBuilder()
		{
			RainfallCurveCache = new Dictionary<Object, Double[]>();
			CumulativeRainfallCache = new Dictionary<Object, IFixedStepRainfallCurve>();
		}

		#endregion //Constructors

		#region Public Methods

		/// <summary>
		/// Slot 1 of the three queue arrays is overwritten with the storm's label, frequency and
		/// tag, or cleared when no storm event is read; RatQue 0 loads and tabulates the rainfall,
		/// RatQue 1 only starts a report section and stores the curve for printing.
		/// </summary>
		public void BuildStormEvent(Int32 RatQue, String[] QueIDnm, String[] QueFreq, String[] QueTag)
		{
			if (Engine.Current.ComputeNetwork && Engine.Current.HYGfileOnly == 0)
			{
				IDataHeader lHeader = new DataHeader(DataType.OUTERR, 0, 0, String.Empty, String.Empty);
				lHeader.Tag = Engine.Current.EngineConfiguration.CalculationSettings.Network.RunoffType;

				IHHDataLoader lDataLoader = Engine.Current.DataReader.GetDataLoader(lHeader, false, Guid.Empty);
				IStormEvent lStormEvent = (lDataLoader.ReadData()) as IStormEvent;

				AddWarningMessages(lDataLoader.WarningMessages);

				#region No StormEvent Number defined in JOB file

				// With neither a header nor a curve, nothing else in this method can run, so the
				// storm fields fall back to the queue values for the current storm number and the
				// method returns before GlobalRainfall is set.
				if (lStormEvent.RainfallHeader == null && lStormEvent.Rainfall == null)
				{
					QueIDnm[1] = String.Empty;
					QueFreq[1] = String.Empty;
					QueTag[1]  = String.Empty;

					//Set values back using previously scraped values from JOB file.
					Engine.Current.ppk.StormFreq = Engine.Current.QueFreq[Engine.Current.ppk.StormNumber];
					Engine.Current.ppk.StormID = Engine.Current.QueIDnm[Engine.Current.ppk.StormNumber];
					// PadRight(6) keeps the tag at least six characters wide; longer tags are left
					// as they are.
					Engine.Current.ppk.StormTag = Engine.Current.QueTags[Engine.Current.ppk.StormNumber].PadRight(6);
					return;
				}
				#endregion

				QueIDnm[1] = lStormEvent.Label;
				QueFreq[1] = lStormEvent.Freq;
				QueTag[1]  = lStormEvent.UserTag;

				// GlobalRainfall must be set before the RatQue 0 branch, because
				// StoreRainTableToCalcTable can fall back to it for the unit index and time step.
				GlobalRainfall = lStormEvent;

				IFixedStepRainfallCurve cumRainfall = null;

				if (RatQue == 0)
				{
					Rainfall = LoadRainfall(lStormEvent.RainfallHeader.GetKey(), lStormEvent.Rainfall, out cumRainfall, false);
					StoreRainTableToCalcTable(GlobalRainfall.RainfallHeader, false, lStormEvent.Rainfall, Rainfall);
				}

				Engine.Current.ppk.StormFreq = Engine.Current.QueFreq[Engine.Current.ppk.StormNumber];
				Engine.Current.ppk.StormID = Engine.Current.QueIDnm[Engine.Current.ppk.StormNumber];
				Engine.Current.ppk.StormTag = Engine.Current.QueTags[Engine.Current.ppk.StormNumber].PadRight(6);

				// global storm event
				if (RatQue == 1) // Only for not hydrologic
				{
					if (lStormEvent != null && lStormEvent.RainfallHeader != null)
					{
						Engine.Current.PrintHead = new DataHeader(lStormEvent.RainfallHeader.FormType, lStormEvent.OwnerID, lStormEvent.ID, lStormEvent.Label, lStormEvent.Freq);
						ReportBuilderOutput rb = Engine.Current.GetOutput(OutputSectionType.ReportBuilder, Engine.Current.Network.ComputeNet.Network) as ReportBuilderOutput;
						rb.StartSection(Engine.Current.PrintHead);

						IRainfallOutput rOutput = Engine.Current.GetOutput(OutputSectionType.StormEvent, Engine.Current.PrintHead.Clone()) as IRainfallOutput;
						//The rainfall curve that is printed should not the modified in anyway in the event that an incomplete rainfall 
						//curve is used.[CAUTION-If the storm event is specified as a global storm event, the original rainfall curve passed in 
						//is replaced with the complete curve with the rainfall time steps overlaid on top (See HHSolverCode.SetGlobalFreq() with GblStmFlag 
						//==1) localStormEvent refers to the global event.
						rOutput.StoreRainfall(false, lStormEvent.Rainfall);
					}
				}
			}
		}

		/// <summary>
		/// Updates the current rainfall curve in NativeEngine with the current rainfall curve being built. Global storm event rainfall curve is also updated.
		/// </summary>
		public Double[] LoadRainfall(Boolean isLocalRainfall, IStormEvent localStormEvent, HHSolver.Support.CalcDataType h)
		{
			return LoadRainfall(isLocalRainfall, localStormEvent, h, false);
		}

		/// <summary>
		/// Updates the current rainfall curve in NativeEngine with the current rainfall curve being built. Global storm event rainfall curve is also updated.
		/// </summary>
		public Double[] LoadRainfall(Boolean isLocalRainfall, IStormEvent localStormEvent, HHSolver.Support.CalcDataType h, Boolean updateCache)
		{
			Double[] rainfallCurve = null;

			IFixedStepRainfallCurve cumRainfall = null;

			IRainfallOutput rainOutput = null;
			IDataHeader rainfallHeader = null;

			if (isLocalRainfall)
			{
				rainfallCurve = LoadRainfall(localStormEvent.RainfallHeader.GetKey(), localStormEvent.Rainfall, out cumRainfall, updateCache);
				StoreRainTableToCalcTable(localStormEvent.RainfallHeader, isLocalRainfall, localStormEvent.Rainfall, rainfallCurve);
				rainfallHeader = Engine.Current.CurrentHeader.Clone();

				Engine.Current.PrintHead = new DataHeader(localStormEvent.RainfallHeader.FormType, localStormEvent.OwnerID, Engine.Current.CurrentHeader.ID, localStormEvent.RainfallHeader.Label, localStormEvent.Freq);
				ReportBuilderOutput rb = Engine.Current.GetOutput(OutputSectionType.ReportBuilder, Engine.Current.Network.ComputeNet.Network) as ReportBuilderOutput;
				rb.StartSection(Engine.Current.PrintHead);
			}
			else
			{
				// The global branch reads Rainfall and GlobalRainfall, which BuildStormEvent sets
				// only with RatQue 0 and a storm event present.
				rainfallCurve = Rainfall;
				cumRainfall = GlobalRainfall.Rainfall as IFixedStepRainfallCurve;
				rainfallHeader = GlobalRainfall.RainfallHeader.Clone();

				Engine.Current.PrintHead = new DataHeader(GlobalRainfall.RainfallHeader.FormType, GlobalRainfall.OwnerID, GlobalRainfall.ID, GlobalRainfall.RainfallHeader.Label, GlobalRainfall.Freq);
				ReportBuilderOutput rb = Engine.Current.GetOutput(OutputSectionType.ReportBuilder, Engine.Current.Network.ComputeNet.Network) as ReportBuilderOutput;
				rb.StartSection(Engine.Current.PrintHead);
			}

			//Update rainfall table vars.
			Unit
				unit = UnitConversionManager.Current.UnitAt(cumRainfall.XUnitIndex);
			// The curve's time axis is converted to seconds from its own X unit before it is
			// copied to the calc data.
			h.tRainStart = Unit.Seconds.ConvertFrom(cumRainfall.Start, unit);
			h.tRainStep = Unit.Seconds.ConvertFrom(cumRainfall.Increment, unit);
			h.tRainEnd = Unit.Seconds.ConvertFrom(cumRainfall.End, unit);
			h.nRainPts = cumRainfall.Count;

			//Storm for CSV output.
			rainOutput = Engine.Current.GetOutput(OutputSectionType.StormEvent, rainfallHeader) as IRainfallOutput;
			rainOutput.StoreRainfall(isLocalRainfall, (isLocalRainfall) ? localStormEvent.Rainfall : GlobalRainfall.Rainfall);

			// A copy is returned so that callers cannot change the cached array.
			return (Double[])rainfallCurve.Clone();
		}

		#endregion //Public Methods

		#region Private Methods

		/// <summary>
		/// Loads the cumulative rainfall curve into the rainfall caches.
		/// </summary>
		/// <returns> The cached cumulative rainfall values, with the total rainfall first.</returns>
		private Double[] LoadRainfall(Object key, IRainfallCurve rainfallCurve, out IFixedStepRainfallCurve cumulativeRainfall, Boolean updateCache)
		{
			// The non-short-circuit | is harmless here because both operands are plain booleans;
			// the block runs when the key is new or a refresh is requested.
			if (!RainfallCurveCache.ContainsKey(key) | updateCache)
			{
				// Slot 0 holds the total and slots 1..Count hold the running cumulative values,
				// which is why the array has one extra element. For example, increments 1, 2, 3
				// give [6, 1, 3, 6].
				Double[] rainfallCache = new Double[rainfallCurve.Count + 1];

				cumulativeRainfall = RainfallCurveLibrary.TranslateCurveToCumulative(rainfallCurve as IFixedStepRainfallCurve);

				// The last cumulative value is the storm total. This reads index Count - 1, so an
				// empty curve would fail here.
				rainfallCache[0] = cumulativeRainfall[cumulativeRainfall.Count - 1].Y;

				for (Int32 i = 0; i < cumulativeRainfall.Count; ++i)
				{
					rainfallCache[i + 1] = cumulativeRainfall[i].Y;
				}

				// The add-or-replace branches let a refresh overwrite an existing entry without a
				// duplicate-key exception.
				if (!RainfallCurveCache.ContainsKey(key))
				{
					RainfallCurveCache.Add(key, rainfallCache);
				}

				else
				{
					RainfallCurveCache[key] = rainfallCache;
				}

				if (!CumulativeRainfallCache.ContainsKey(key))
				{
					CumulativeRainfallCache.Add(key, cumulativeRainfall);
				}

				else
				{
					CumulativeRainfallCache[key] = cumulativeRainfall;
				}
			}


			// When the key is already cached and no refresh is asked for, the out value comes from
			// the cache and the rainfallCurve argument is ignored.
			cumulativeRainfall = CumulativeRainfallCache[key];
			return RainfallCurveCache[key];
		}

		/// <summary>
		/// Stores the global storm event rainfall data to the  CalcTableType variable.
		/// </summary>
		private void StoreRainTableToCalcTable(IDataHeader header, Boolean isLocalRainfall, IRainfallCurve rainfallCurve, Double[] f_rfd)
		{
			// The unit index falls back to GlobalRainfall only when rainfallCurve is null, but the
			// later lines dereference rainfallCurve regardless.
			UnitConversionManager.UnitIndex unitIndex = (rainfallCurve != null) ? ((IFixedStepRainfallCurve)rainfallCurve).XUnitIndex : ((IFixedStepRainfallCurve)(Object)GlobalRainfall).XUnitIndex;
			Unit unit = UnitConversionManager.Current.UnitAt(unitIndex);
			HHSolver.Support.CalcTableType rtable = HHSolver.Support.CalcTableType.New();
			rtable.OwnerType = header.FormType;
			rtable.Type = rtable.OwnerType;
			rtable.OwnerID = header.OwnerID;
			rtable.OwnerLabel = rainfallCurve.Label;
			rtable.ID = rainfallCurve.ID;
			rtable.Label = rainfallCurve.Label;
			rtable.nRows = rainfallCurve.Count;
			rtable.RowType = FieldType.typRF;
			rtable.RowStart = rainfallCurve[0].Y;
			// A step of zero marks the row axis as non-uniform; the real spacing is carried in
			// Tstep and in column 2.
			rtable.RowStep = 0.0;
			rtable.RowEnd = rainfallCurve[rainfallCurve.Count - 1].Y;
			rtable.nCols = 2;
			rtable.ColType[1] = FieldType.typRF;
			rtable.ColType[2] = FieldType.typTI;
			rtable.Tstep = (rainfallCurve != null) ? Math.Round(Unit.Seconds.ConvertFrom(((IFixedStepRainfallCurve)rainfallCurve).Increment, unit), 0) : Math.Round(Unit.Seconds.ConvertFrom(((IFixedStepRainfallCurve)GlobalRainfall.Rainfall).Increment, unit), 0); 

			// The table is 1-based, so row 0 and column 0 are left unused. Row j takes cached
			// value j, which is the cumulative value at curve point j - 1 because slot 0 of the
			// cache holds the total.
			Double[,] rdata = new Double[rtable.nRows + 1, rtable.nCols + 1];
			for (Int32 j = 1; j <= rtable.nRows; j++)
			{
				rdata[j, 1] = f_rfd[j];
				// Times are rounded to whole seconds, so sub-second steps collapse to the same
				// value.
				rdata[j, 2] = Math.Round(Unit.Seconds.ConvertFrom(rainfallCurve[j - 1].X, unit), 0);
			}

			rtable.GraphOutput = HHSolver.Support.GraphOutputType.Curve;

			Engine.Current.CalcTableData.AddToCalcTable(rtable, 0.0, rdata, false, false, false);
		}

		private void AddWarningMessages(IList<IUserNotification> warningMessages)
		{
			foreach (IUserNotification warning in warningMessages)
			{
				Engine.Current.DataReader.Messages.WarningMessages.Add(warning);
			}
		}

		#endregion //Private Methods

		#region Properties

		public IStormEvent GlobalRainfall		{ get; private set; }
		private IDictionary<Object,Double[]> RainfallCurveCache { get; set; }
		private IDictionary<Object, IFixedStepRainfallCurve> CumulativeRainfallCache { get; set; }
		private Double[] Rainfall				{ get; set; }

		#endregion //Properties
	}
}
