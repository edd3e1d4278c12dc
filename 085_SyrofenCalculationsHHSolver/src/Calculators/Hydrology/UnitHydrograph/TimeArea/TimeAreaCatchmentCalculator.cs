/*
 * Turns a time-area catchment's rainfall into a runoff hydrograph and registers it in the engine's
 * hydrograph tables. PrepForCalcHYG loads the catchment and its time of concentration, and the
 * base class hands that catchment to CalculateImpl. CalculateImpl calls CalculateHydrograph,
 * stores the 1-based result, then runs the LID calculators linked to the catchment.
 * CalculateHydrograph can first add LID underdrain outflow to the rainfall intensity curve, in
 * which case it rewrites the catchment's local storm. It then routes the rainfall through one of
 * three time-area paths, adds base flow and trims trailing zeros. Times inside the routing are in
 * hours.
 */
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Rainfall;
using Syrofen.Support.User;
using System;
using Units = Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
	public class TimeAreaCatchmentCalculator : UnitHydrographCalculatorBase
	{
		public TimeAreaCatchmentCalculator()
		{
		}

		/// <summary>
		/// Precondition: the loader must return an ICatchmentTimeArea. The network minimum Tc is
		/// converted from seconds to hours before Compute, and the resulting composite Tc and
		/// baseflow hydrograph are copied into InputData for later steps.
		/// </summary>
		protected override ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData)
		{
			var hhDataLoader = Engine.Current.DataReader.GetDataLoader(header);
			ICatchmentTimeArea catchment = hhDataLoader.ReadData() as ICatchmentTimeArea;
			catchment.TimeOfConcentration.Compute(Units.Unit.Hours.ConvertFrom(Engine.Current.Network.ComputeNet.MinimumTc, Units.Unit.Seconds));
			InputData.Tc = catchment.TimeOfConcentration.CompositeTc;
			InputData.BaseflowHydrograph = catchment.AdvancedOptions.BaseflowHydrograph;

			return catchment; //Important that this be passed to CalculateImpl
		}

		//executes the calculation
		protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType hData)
		{
			hData.Pa = 0.0;
			hData.Pa1 = 0.0;
			hData.Pfract = 0.0;
			hData.Rap = 0.0;
			hData.Rai = 0.0;
			hData.Rip = 0.0;
			hData.Rii = 0.0;

			// StoreComputationalNotes and StoreCatchmentResults are overridden in this class with
			// empty bodies.
			StoreComputationalNotes(header);

			hData.P = 1.0f;

			double[] Q = Engine.Current.StormEventBuilder.LoadRainfall(catchment.IsLocalRainfall, catchment.LocalStormEvent, hData);

			
			// Besides returning ordinates from index 1, CalculateHydrograph sets nHYGpts,
			// tHYGstart, tHYGstep, tHYGend, Qp, QpH and the volume on hData.
			double[] Qt = CalculateHydrograph(hData, Q, header.HYGnum);

			StoreCatchmentResults(Qt, hData);

			// formHYGout is true only when the network has a FormHYGout header. rtkOut and
			// tableout are always false here.
			bool formHYGout = Engine.Current.Network.ComputeNet.FormHYGout != null;
			bool rtkOut = false;
			bool tableout = false;

			//add header info to the hData Structure
			hData.FormHYGout = new DataHeader(DataType.UnAssigned, Engine.Current.CurrentHeader.OwnerID,
				Engine.Current.CurrentHeader.ID, Engine.Current.CurrentHeader.Label, Engine.Current.CurrentHeader.Sublabel);

			//added this code to generate tEnd
			hData.tHYGend = hData.tHYGstart + (hData.nHYGpts - 1) * hData.tHYGstep;
			//store the hydrograph data off
			if (Engine.Current.ComputeNetwork)
			{
				// The tHYGend computed above equals tHYGstart plus (nHYGpts−1) steps; for example,
				// start 0, step 0.1 and 11 points give 1.0. In network mode the hydrograph is
				// stored under header.HYGnum; otherwise AddtoHYGtable stores it without a given
				// number.
				Engine.Current.HygTableData.AddHYGpointer(header.HYGnum, formHYGout, rtkOut, tableout, hData);
				Engine.Current.HygTableData.AddArraytoTable(header.HYGnum, hData, Qt);
			}
			else
			{
				Engine.Current.HygTableData.AddtoHYGtable(formHYGout, rtkOut, tableout, hData, Qt);
			}

			// Each LID header gets its own calculator run. One external LID calculator then runs
			// once for the whole catchment after the loop.
			if (this.TimeAreaCatchment.LIDHeaders.Count > 0)
			{
				ICalculatorFactory factory = CalculatorFactory.NewCalculatorFactory(CalculationType.LID);

				for (int i = 0; i < this.TimeAreaCatchment.LIDHeaders.Count; i++)
				{
					IHHCalculator element = factory.NewCalculator(this.TimeAreaCatchment.LIDHeaders[i]);

					IDataHeader localControlHeader = this.TimeAreaCatchment.LIDHeaders[i];

					// Looks for a hydrograph pointer whose owner ID, ID and owner form type match
					// this LID header.
					int hygnum = Array.FindIndex(Engine.Current.HYGpointer, H =>
						H.OwnerID == localControlHeader.OwnerID &&
						H.ID == localControlHeader.ID &&
						H.OwnerFormType == localControlHeader.FormType);

					if (hygnum == -1)
					{
						// Slot 0 of HYGpointer holds the element count, and entries live at
						// 1..count. For example, count 4 becomes 5, the array is resized to length
						// 6, and the new entry is index 5, filled from the header.
						Engine.Current.HYGpointer[0].nArrayElements = Engine.Current.HYGpointer[0].nArrayElements + 1;
						Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + 1);

						hygnum = Engine.Current.HYGpointer[0].nArrayElements;
						Engine.Current.HYGpointer[hygnum].CopyFrom(localControlHeader);
						localControlHeader.HYGnum = hygnum;
					}

					// While Calculate runs, the header carries the catchment's HYGnum. Afterwards
					// it is set to its own slot, hygnum.
					localControlHeader.HYGnum = header.HYGnum;

					element.Calculate(
						new object[] { localControlHeader, TimeAreaCatchment.ID, TimeAreaCatchment.ID });

					localControlHeader.HYGnum = hygnum;
				}

				IHHCalculator externalCalculator = CalculatorFactory.NewExternalCalculator(CalculationType.LID);
				externalCalculator.Calculate(
					new object[] { TimeAreaCatchment.ID, TimeAreaCatchment.ID });
			}
		}

		/// <summary>
		/// The output increment and simulation duration are converted from seconds to hours; for
		/// example, 300 s becomes about 0.0833 h and 86400 s becomes 24 h.
		/// </summary>
		protected override double[] CalculateHydrograph(CalcDataType h, double[] f_rfd, int HYGnum)
		{
			double tinc = Syrofen.Support.Units.Unit.Hours.ConvertFrom(Engine.Current.EngineConfiguration.CalculationSettings.OutputIncrement, Syrofen.Support.Units.Unit.Seconds);
			double tmax = Syrofen.Support.Units.Unit.Hours.ConvertFrom(Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration, Syrofen.Support.Units.Unit.Seconds);

			// The local storm's rainfall is used when the catchment has local rainfall, otherwise
			// the global storm's. Either one is converted to an intensity curve before use.
			IFixedStepRainfallCurve rainfall = null;
			if (TimeAreaCatchment.IsLocalRainfall)
			{
				rainfall = TimeAreaCatchment.LocalStormEvent.Rainfall as IFixedStepRainfallCurve;
			}
			else
			{
				rainfall = Engine.Current.StormEventBuilder.GlobalRainfall.Rainfall as IFixedStepRainfallCurve;
			}

			rainfall = Domain.Library.Rainfall.RainfallCurveLibrary
				.TranslateCurveToIntensity(rainfall);

			bool rainfall_modified = false;

			int i = 0;
			// Each underdrain adds onto the rainfall curve left by the one before, so a second
			// underdrain's outflow is summed onto a curve that already includes the first.
			while (i < TimeAreaCatchment.LIDUnderdrainHeaders.Count)
			{
				//get control pointer
				int Controlnum = Array.FindIndex(Engine.Current.CALCpointer, C => (int)C.Type == (int)DataType.LIDResults_DrainOutflow &&
					(int)C.OwnerType == (int)DataType.LocalDefenseControl &&
					C.OwnerID == (int)TimeAreaCatchment.LIDUnderdrainHeaders[i].Tag &&
					C.ID == TimeAreaCatchment.LIDUnderdrainHeaders[i].ID);

				// Only indices above 0 count as a match, so an entry at index 0 is ignored just
				// like -1.
				if (Controlnum > 0)
				{
					//get calctable for headers
					CalcTableType ctable = Engine.Current.CALCpointer[Controlnum];
					int groups = ctable.nGroups;
					int cols = ctable.nCols;
					int rows = ctable.nRows;
					// Each dimension has one extra element so that groups, rows and columns can be
					// indexed from 1.
					double[,,] calcArray = new double[groups + 1, rows + 1, cols + 1];
					Engine.Current.CalcTableData.ReadCalcTable(Controlnum, calcArray);

					//copy calc table into time and flow array
					Syrofen.Support.Units.Unit unit = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(rainfall.XUnitIndex);
					double[] XTimes = new double[ctable.nRows];
					double[] YFlows = new double[ctable.nRows];
					// Uses the last group only. Column 1 is time, converted from seconds into the
					// rainfall curve's X unit, and column 2 is flow.
					for (int gt1 = 1; gt1 <= ctable.nRows; gt1++)
					{
						XTimes[gt1 - 1] = unit.ConvertFrom(calcArray[groups, gt1, 1], Syrofen.Support.Units.Unit.Seconds);
						YFlows[gt1 - 1] = calcArray[groups, gt1, 2];
					}

					//expand rainfall curve to overbank flow if needed
					int arraycount = ctable.nRows;
					double avg_increment = 0.0;
					// The merge runs only with at least two underdrain rows, because the step
					// minTCinc is the spacing of the first two times and the end is the last time.
					if ((arraycount > 0) && (XTimes.Length > 1))
					{
						double curx0 = XTimes[0];
						double minTCinc = XTimes[0];
						if (XTimes.Length > 1)
						{
							minTCinc = XTimes[1] - XTimes[0];
						}
						double maxxt = XTimes[ctable.nRows - 1];

						//trim off top nulls
						int maxarray = ctable.nRows;

						rainfall.ToArray(out double[] rfdx, out double[] rfdy);

						// The copies are shifted to start at index 1 for ChangeHYGtimeIncrement
						// and are shifted back to 0-based afterwards.
						double[] rfdx2 = new double[rfdx.Length + 1];
						double[] rfdy2 = new double[rfdy.Length + 1];
						Array.Copy(rfdx, 0, rfdx2, 1, rfdx.Length);
						Array.Copy(rfdy, 0, rfdy2, 1, rfdy.Length);

						double RFDstart = rainfall.Start;
						double RFDinc = rainfall.Increment;
						double RFDend = rainfall.End;
						int qarray = rainfall.Count; //NOTE: this is number of POINTS, not INCREMENTS!

						// Resamples the rainfall to the underdrain step up to the last underdrain
						// time. The point count, start, increment and end are updated through the
						// ref parameters.
						HHSolver.Library.HydrographLibrary.ChangeHYGtimeIncrement(ref rfdy2, ref qarray, ref RFDstart, ref RFDinc, ref RFDend, rainfall.Start, minTCinc, maxxt);
						// Start and increment are rounded to whole seconds and the X times are
						// rebuilt from them. For example, an increment of 0.0833 h is 299.88 s,
						// which rounds to 300 s, so x=3 lands at 900 s = 0.25 h.
						double avgpts = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(RFDstart, Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);
						double avgpts2 = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(RFDinc, Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);//get number of secs of the average increment
						rfdx = new double[qarray];
						for (int x = 0; x < qarray; x++)
						{
							rfdx[x] = Syrofen.Support.Units.Unit.Hours.ConvertFrom(avgpts + avgpts2 * x, Syrofen.Support.Units.Unit.Seconds);
						}
						rfdy = new double[qarray];
						Array.Copy(rfdy2, 1, rfdy, 0, qarray);

						//Add the two hydrographs.
						HHSolver.Library.HydrographLibrary.AddTwoHydrographs(rfdx, rfdy, XTimes, YFlows, out double[] outTime, out double[] outFlow);

						//Trim
						RFDstart = outTime[0];
						// After AddTwoHydrographs sums rainfall and underdrain flow, the sum
						// starts at outTime[0] but takes its increment and end from the underdrain
						// times. It is then resampled to the output increment up to tmax and
						// rounded to whole seconds again.
						RFDinc = XTimes[0];
						if (XTimes.Length > 1)
						{
							RFDinc = XTimes[1] - XTimes[0];
						}
						RFDend = XTimes[arraycount - 1];

						arraycount = outFlow.Length;
						double[] rfd_y2 = new double[outFlow.Length + 1];
						Array.Copy(outFlow, 0, rfd_y2, 1, outFlow.Length);
						HHSolver.Library.HydrographLibrary.ChangeHYGtimeIncrement(ref rfd_y2, ref arraycount, ref RFDstart, ref RFDinc, ref RFDend, rainfall.Start, tinc, tmax);
						avgpts = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(RFDstart, Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);
						avgpts2 = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(RFDinc, Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);//get number of secs of the average increment
						rfdx = new double[arraycount];
						for (int x = 0; x < arraycount; x++)
						{
							rfdx[x] = Syrofen.Support.Units.Unit.Hours.ConvertFrom(avgpts + avgpts2 * x, Syrofen.Support.Units.Unit.Seconds);
						}
						avg_increment = Syrofen.Support.Units.Unit.Hours.ConvertFrom(avgpts2, Syrofen.Support.Units.Unit.Seconds);

						rfdy = new double[arraycount];
						Array.Copy(rfd_y2, 1, rfdy, 0, arraycount);

						// The curve is refilled with the merged points and its times reset. The
						// cast requires the concrete FixedStepRainfallCurve type.
						rainfall.Clear();
						rainfall.AddRange(rfdx, rfdy);
						((FixedStepRainfallCurve)rainfall).SetTimes(RFDstart, avg_increment, RFDend);

						//cull out stuff too big
						while (rainfall[rainfall.Count - 1].X > tmax)
						{
							// Points after the simulation duration are removed from the end.
							rainfall.RemoveAt(rainfall.Count - 1);
						}

						rainfall_modified = true;
					}

				}

				i++;
			}

			// When any underdrain was merged, the catchment is switched to local rainfall holding
			// the cumulative form of the merged curve, and the storm is reloaded into h.
			if (rainfall_modified)
			{
				IFixedStepRainfallCurve cumulativecurve = Domain.Library.Rainfall.RainfallCurveLibrary
					.TranslateCurveToCumulative(rainfall);


				((Domain.Hydrology.CatchmentBase)Catchment).IsLocalRainfall = true;
				((StormEvent)Catchment.LocalStormEvent).Rainfall = cumulativecurve;
				Engine.Current.StormEventBuilder.LoadRainfall(
					Catchment.IsLocalRainfall, Catchment.LocalStormEvent, h, true);
			}

			// Routing runs from time 0 to tmax at the output increment.
			ITimeSeries ts = ComputeHydrographTimeSeries(rainfall, 0, tmax, tinc);


			double[] results = PondpackifyTimeSeries(ts, h);

			// Base flow may change the point count, start, step, ordinates and QpH through the ref
			// parameters.
			AddRunoffBaseFlow(h.ReachBaseFlow,
				h.BaseflowHydrograph,
				ref h.nHYGpts,
				ref h.tHYGstart,
				ref h.tHYGstep,
				ref results,
				ref h.QpH);

			//if peak flow isn't essentially zero, wack off the end
			if (System.Math.Abs(h.Qp) >= 0.0001)
			{
				// Trailing zeros are trimmed with a 0.001 threshold and reach base flow passed in,
				// but only when the runoff peak Qp is at least 0.0001 in size.
				HHSolver.Library.HydrographLibrary.TrimOffEndZeros(
					ref h.nHYGpts,
					ref results,
					0.001,
					ref h.tHYGstart,
					ref h.tHYGstep,
					ref h.tHYGend,
					h.ReachBaseFlow);
			}

			HHSolver.Library.HydrographLibrary.GetHYGvolume(results, h);
			return results;
		}

		/// <summary>
		/// Three paths. A non-empty subarea collection is routed with the raw rainfall, and each
		/// subarea adjusts it for its own losses. A non-user-defined method in MaximumFlow mode
		/// uses pervious/impervious runoff coefficients. Any other case uses one area. The last two
		/// paths first make an excess intensity curve for the catchment.
		/// </summary>
		private ITimeSeries ComputeHydrographTimeSeries(IFixedStepRainfallCurve rainfall, double startTime, double endTime, double timeStep)
		{
			IFixedStepRainfallCurve intensity_curve;
			if (this.TimeAreaCatchment.SubareasAsCatchments.Count > 0)
			{
				return CalculateMultipleSubareasUsingInitialLossMethods(rainfall, startTime, endTime, timeStep);
			}
			else if (this.TimeAreaCatchment.TimeAreaMethod != Syrofen.Domain.StormSewer.TimeAreaMethodEnum.UserDefined &&
				this.TimeAreaCatchment.TimeMode == Syrofen.Domain.StormSewer.TimeModeType.MaximumFlow)
			{
				var excessRainfalls = new ExcessRainfallCurve();
				intensity_curve = excessRainfalls.GetAdjustedIntensityCurve(timeStep, endTime, rainfall, this.Catchment as ICatchmentRunoff, true);
				return CalculatePerviousImperviousWithRunoffCoeffMethod(intensity_curve, timeStep);
			}
			else
			{
				var excessRainfalls = new ExcessRainfallCurve();
				intensity_curve = excessRainfalls.GetAdjustedIntensityCurve(timeStep, endTime, rainfall, this.Catchment as ICatchmentRunoff, true);
				return CalculateSingleArea(intensity_curve, timeStep);
			}
		}

		/// <summary>
		/// The result array keeps index 0 unused and the ordinates start at index 1. tHYGend is set
		/// from the last time in seconds, rounded, and Qp is set to the highest ordinate.
		/// </summary>
		private double[] PondpackifyTimeSeries(ITimeSeries ts, CalcDataType h)
		{
			ts.ToArray(out double[] x, out double[] y);

			//Move y to POND's array index of 1
			var results = new double[y.Length + 1];
			System.Array.Copy(y, 0, results, 1, y.Length);

			h.nHYGpts = y.Length;
			h.tHYGend = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(x[x.Length - 1], Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);
			h.Qp = Syrofen.Support.Library.MathLibrary.Max(y);
			return results;
		}

		/// <summary>
		/// The manager spans the intensity curve's start and end at the given step. Each subarea
		/// that exists adds one hydrograph, and ComputeInflowHydrograph combines them.
		/// </summary>
		private ITimeSeries CalculatePerviousImperviousWithRunoffCoeffMethod(IFixedStepRainfallCurve intensityCurve, double timeStepInHours)
		{
			HydrographManager hydComputer = new HydrographManager(TimeAreaCatchment.OwnerID, TimeAreaCatchment.ID);
			hydComputer.Start = intensityCurve.Start;
			hydComputer.Increment = timeStepInHours;
			hydComputer.End = intensityCurve.End;

			if (this.TimeAreaCatchment.PerviousSubarea != null)
			{
				hydComputer.Hydrographs.Add(this.CreateSubareaHydrograph(intensityCurve, this.TimeAreaCatchment.PerviousSubarea, timeStepInHours));
			}

			if (this.TimeAreaCatchment.ImperviousSubarea != null)
			{
				hydComputer.Hydrographs.Add(this.CreateSubareaHydrograph(intensityCurve, this.TimeAreaCatchment.ImperviousSubarea, timeStepInHours));
			}

			// When neither subarea exists the whole area runs off as a single area.
			if (hydComputer.Hydrographs.Count <= 0)
			{
				return CalculateSingleArea(intensityCurve, timeStepInHours);
			}

			return hydComputer.ComputeInflowHydrograph();
		}

		/// <summary>
		/// The subarea's Tc is converted from hours to seconds. Segments use the subarea's area in
		/// square feet and its runoff coefficient, and their number of steps comes from the
		/// intensity curve's point count.
		/// </summary>
		private ITimeSeries CreateSubareaHydrograph(IFixedStepRainfallCurve intensityCurve, ITimeAreaSubarea subarea, double timeStepInHours)
		{
			double timeOfConcentration = subarea.GetTimeOfConcentrationHours();
			var method1segment = new SegmentCalculator(
				SegmentFactory.NewSegment(TimeAreaCatchment, subarea.GetAreaSquareFeet(), 
					timeStepInHours, 
					Units.Unit.Seconds.ConvertFrom(timeOfConcentration, Units.Unit.Hours), 
					subarea.RunoffCoefficient));

			method1segment.Compute(intensityCurve.Count,
				timeStepInHours,
				Units.Unit.Seconds.ConvertFrom(timeOfConcentration, Units.Unit.Hours));

			TimeAreaCalculator timeAreaCalculator = new TimeAreaCalculator();
			return timeAreaCalculator.Compute(
				new TimeAreaComputeArguments(
					intensityCurve,
					method1segment.SegmentAreas,
					method1segment.SegmentCoefficients));
		}

		private ITimeSeries CalculateMultipleSubareasUsingInitialLossMethods(IFixedStepRainfallCurve rainfallCurve, double startTime, double endTime, double increment)
		{
			TimeAreaSubareasCalculator subareaCalc = new TimeAreaSubareasCalculator(increment, startTime, endTime);
			return subareaCalc.CalculateSubareaCollection(rainfallCurve, this.TimeAreaCatchment.SubareasAsCatchments);
		}

		/// <summary>
		/// With a user-defined method, a row built from (0, 0, 1) is put at the head of the
		/// coefficient table when its first row has a time above 0. This changes the catchment's
		/// own table, but once the first row's time is 0 the row is not added again.
		/// </summary>
		private ITimeSeries CalculateSingleArea(IFixedStepRainfallCurve intensityCurve, double timeStep)
		{
			if (this.TimeAreaCatchment.TimeAreaMethod == Syrofen.Domain.StormSewer.TimeAreaMethodEnum.UserDefined)
			{
				if (this.TimeAreaCatchment.TimeAreaCoefficientTable.Count > 0 &&
					this.TimeAreaCatchment.TimeAreaCoefficientTable[0].Time > 0)
				{
					//Never allow a C for t=0.
					//We don't add this in our model
					//because the coeff may change
					//based on spatial attribute changes
					//exposed at the single header level.
					this.TimeAreaCatchment.TimeAreaCoefficientTable.Insert(0,
						new TimeAreaCoefficientData(0, 0, 1));
				}
			}

			var segment = new SegmentCalculator(SegmentFactory.NewSegment(TimeAreaCatchment, timeStep));

			segment.Compute(intensityCurve.Count,
				timeStep,
				this.TimeAreaCatchment.GetTotalTimeInSeconds());

			TimeAreaCalculator timeAreaCalculator = new TimeAreaCalculator();

			return timeAreaCalculator.Compute(
				new TimeAreaComputeArguments(
					intensityCurve,
					segment.SegmentAreas,
					segment.SegmentCoefficients));
		}

		/// <summary>
		/// Qrunoff is always Qp. Base flow is added to QplusBase only when it is positive; for
		/// example, Qp 5 with base 2 gives 7, and with base −1 gives 5.
		/// </summary>
		protected override void GetQplusBase(CalcDataType h, out double Qrunoff, out double QplusBase)
		{
			if (h.ReachBaseFlow > 0)
			{
				Qrunoff = h.Qp;
				QplusBase = h.Qp + h.ReachBaseFlow;
			}
			else
			{
				Qrunoff = h.Qp;
				QplusBase = h.Qp;
			}
		}

		protected override void StoreComputationalNotes(IDataHeader header)
		{
			return;
		}

		protected override void StoreCatchmentResults(double[] Q, CalcDataType h)
		{
		}
		/// <summary>
		/// Null whenever Catchment is not an ICatchmentTimeArea.
		/// </summary>
		private ICatchmentTimeArea TimeAreaCatchment => this.Catchment as ICatchmentTimeArea;
	}
}
