/*
 * Routes one inflow hydrograph through a reach or pond and records every result in the shared
 * engine tables and report. CalculateImpl drives the work in a fixed order. It lets the subclass
 * load its data, takes the inflow either from an existing HYGpointer entry (when ComputeNet is -1)
 * or as a fresh array sized from HYGdata's time range, and lets the subclass route it. It then
 * stores the routed outflow, the summary, any infiltration, the total outflow, and the elevation,
 * volume, positive and negative hydrographs. Engine.Current (HYGpointer with its count in element
 * 0, PrintHead, CurrentHeader) and the single HYGdata.FormHYGout header are shared by these steps,
 * so each step re-sets Suffix and Sublabel before it adds a table.
 */
#region Using Directives

using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Calculators.Network.Nodes;
using Syrofen.Calculations.HHSolver.Support.Network;

#endregion

namespace Syrofen.Calculations.HHSolver.Calculators.Network
{
	/// <summary>
	/// Subclasses supply the data loading, routing and summary steps, and CalculateImpl calls them
	/// in its fixed order.
	/// </summary>
	public abstract class RouteCalculatorBase : HHCalculatorBase
	{
		public RouteCalculatorBase()
		{
		}

		#region Members

		/// <summary>
		/// Runs the routing loop at most once, because ComputedHYG is only ever 0 or 1. It returns
		/// the HYGpointer count read just after the routed outflow was added, so infiltration
		/// entries added later are not counted. When ComputeNet is not -1 and RouteHYGmatchingID is
		/// positive, the loop is skipped and 0 is returned.
		/// </summary>
		protected int CalculateImpl(int iDummy, int HYGnum, IDataHeader NodeLink, ref int nElev, ref LevelPoolType[] LevelPool, ref double[] Qout, ref double[] Infilt, ref double[] QElv, ref double[] Qvol, int nPondLinks, int[] PondLinks, ref double t2Start, ref double t2Step, ref int t2Pts, ref int Retention, ref int NoPond, ref double[] St20OutNeg, ref double[] St20OutPos)
		{
			int TotalHYGelements = 0;
			int MuskError = 0;
			int UpperIncr = 0;
			int LowerIncr = 0;
			int IncrError = 0;
			int OverFlowed = 0;
			int PeakOutFlag = 0;
			int nHYGtotal = 0;
			int DummySink = 0;
			int nQbase = 1;
			int nHYGpts = 0;
			int ComputedHYG = 0;
			int nVols = 0;
			int HasAreas = 0;

			double InfVolume = 0;
			double BaseFlowVolume = 0;
			double PeakInfTime = 0;
			double PeakInf = 0;
			double MaxStorage = 0;
			double LastVol = 0;
			double ExVol = 0;
			double PeakElev = 0;
			double PeakOut = 0;
			double InflowVh = 0;
			double InflowTp = 0;
			double InflowQp = 0;
			double tEnd = 0;
			double Tstep = 0;
			double tStart = 0;
			double Qavg = 0;
			double TravelTime = 0;
			double DeadVol = 0;

			DataType RouteType = DataType.TypeNull;

			// With n2Pts2 = 1 each table has two slots, so only index 1 is usable until LoadData
			// replaces the arrays through its ref parameters.
			int n2Pts2;
			double[] TableElv;
			double[] TableVol;
			double[] TableArea;
			double[] TableVoids;
			n2Pts2 = 1;
			TableElv = new double[n2Pts2 + 1];
			TableVol = new double[n2Pts2 + 1];
			TableArea = new double[n2Pts2 + 1];
			TableVoids = new double[n2Pts2 + 1];

			ReadOnlyType ReadData = ReadOnlyType.New();
			CalcDataType HYGdata = CalcDataType.New();
			CalcTableType CalcTable = CalcTableType.New();
			DetentionTimeType DetTime = new DetentionTimeType();

			// LoadData decides RouteType, which later selects the suffix, the print header and
			// whether the total outflow is stored. DummySink is bound to LoadData's VolTblNum
			// parameter.
			RouteType = LoadData(NodeLink, ref nElev, ref LevelPool, nPondLinks, PondLinks, ref Retention, ref NoPond, ref DummySink, ref nVols, ref HasAreas, ref Qavg, ref TravelTime, ref TableElv, ref TableVol, ref TableArea, ref TableVoids, HYGdata);

			IDataHeader[] HYGque = new IDataHeader[2];
			// This two-slot array is only a placeholder: ReadHYGfromHYGpointer refills it through
			// ref, or the loop reallocates it.
			double[] HYG = new double[nQbase + 1];
			if (Engine.Current.ppk.ComputeNet == -1)
			{
				ComputedHYG = 1;

				// Must run before the FormHYGout setup below, because it sets HYGdata.FormHYG,
				// whose FormType is copied onto FormHYGout.
				InitializeInflowHydrograph(HYGnum, HYGdata, Engine.Current.HYGpointer, HYGque, out nHYGpts, out InflowVh, out InflowTp, out InflowQp, out tEnd, out Tstep, out tStart);

				// Pond routes are tagged PlusNetSumOut and every other route type gets an empty
				// suffix. FormHYGout is cloned afterwards and also gets this suffix explicitly.
				if (RouteType == DataType.ROUTEPOND || RouteType == DataType.FRMPOND)
				{
					NodeLink.Suffix = SuffixType.PlusNetSumOut;
				}
				else
				{
					NodeLink.Suffix = SuffixType.Empty;
				}
				HYGdata.FormHYGout = NodeLink.Clone();
				HYGdata.FormHYGout.Sublabel = Engine.Current.ppk.StormTag;
				((DataHeader)HYGdata.FormHYGout).SetFormType(HYGdata.FormHYG.FormType);
				HYGdata.FormHYGout.Suffix = NodeLink.Suffix;
				nQbase = 1;
				Engine.Current.HygTableData.ReadHYGfromHYGpointer(HYGnum, ref HYG);
			}
			else
			{
				// Without a computed network, a fresh hydrograph is routed only when no matching
				// route hydrograph ID is set. Its header is the inflow header, so the stored
				// output carries the same sublabel.
				if (HYGdata.RouteHYGmatchingID <= 0)
				{
					ComputedHYG = 1;
					HYGque[1] = HYGdata.FormHYG.Clone();
				}
			}

			for (int h = 1; h <= ComputedHYG; h++)
			{
				if (Engine.Current.ppk.ComputeNet != -1)
				{
					// Derives the point count from the time range, counting both ends. For
					// example, start 0, end 60 and step 5 give (60 - 0) / 5 + 1 = 13 points, and
					// HYG gets 14 slots because index 0 is unused.
					nHYGpts = (int)((HYGdata.tHYGend - HYGdata.tHYGstart) / HYGdata.tHYGstep) + 1;
					HYGdata.nHYGpts = nHYGpts;
					HYG = new double[nHYGpts + 1];
					InflowVh = 0;
					InflowTp = 0;
					InflowQp = 0;
					tEnd = HYGdata.tHYGend;
					Tstep = HYGdata.tHYGstep;
					tStart = HYGdata.tHYGstart;

					// The new array is registered under the MulOut suffix. The finally block then
					// switches the shared header to PlusNetSumOut even if AddtoHYGtable throws, so
					// the routed output is never filed as MulOut.
					HYGdata.FormHYGout.Suffix = SuffixType.MulOut;

					try
					{
						nHYGtotal = HYGnum;

						Engine.Current.HygTableData.AddtoHYGtable(false, true, true, HYGdata, HYG);
					}
					finally
					{
						HYGdata.FormHYGout.Suffix = SuffixType.PlusNetSumOut;
					}
				}
				else
				{
					nHYGtotal = HYGnum;
				}

				// The subclass fills Qout, Infilt, QElv, Qvol and the two St20Out arrays, together
				// with the peak, storage and volume figures that every later store step reads.
				RouteHydrograph(ref nElev, ref LevelPool, ref Qout, ref Infilt, ref QElv, ref Qvol, nPondLinks, PondLinks, ref t2Start, ref t2Step, ref t2Pts, ref Retention, ref St20OutNeg, ref St20OutPos, ref IncrError, ref OverFlowed, ref PeakOutFlag, ref nVols, ref HasAreas, ref PeakInfTime, ref PeakInf, ref DeadVol, ref LastVol, ref ExVol, ref MaxStorage, ref PeakElev, ref PeakOut, ref Qavg, ref TravelTime, ref TableElv, ref TableVol, ref TableArea, ref TableVoids, HYGdata, ref DetTime, HYG, InflowVh, InflowTp, InflowQp, tEnd, Tstep, tStart, nHYGpts, NoPond);

				StoreRoutedHydrograph(RouteType, Qout, nHYGtotal, LastVol, MaxStorage, PeakElev, ref ReadData, HYGdata, HYGque[h]);

				StoreRoutingSummary(LevelPool, Qout, nPondLinks, PondLinks, Retention, NoPond, MuskError, UpperIncr, LowerIncr, IncrError, OverFlowed, PeakOutFlag, nHYGpts, HasAreas, InfVolume, BaseFlowVolume, PeakInfTime, PeakInf, LastVol, ExVol, MaxStorage, PeakElev, PeakOut, InflowVh, InflowTp, InflowQp, tEnd, tStart, Qavg, TravelTime, RouteType, HYGdata, DetTime, HYG, Infilt, Tstep);

				// Read here, after StoreRoutedHydrograph has appended the routed outflow, so the
				// returned count points at that entry.
				TotalHYGelements = Engine.Current.HYGpointer[0].nArrayElements;

				StoreInfiltrationResults(Infilt, nHYGtotal, ReadData, HYGdata, HYGque, h);

				// Reach routes and runs without a computed network skip the combined
				// outflow-plus-infiltration hydrograph.
				if (RouteType != DataType.ROUTERCH && Engine.Current.ppk.ComputeNet == -1)
				{
					NetworkLibrary.StoreTotalOutflowHydrograph(NodeLink, HYGdata.InfiltType, InflowTp, nHYGpts, tStart, Tstep, HYG, HYGdata.TpH, HYGdata.nHYGpts, HYGdata.tHYGstart, HYGdata.tHYGstep, Qout, PeakInfTime, HYGdata.nHYGpts, HYGdata.tHYGstart, HYGdata.tHYGstep, Infilt);
				}

				// For pond forms, the downstream tables are filed under the current engine header
				// instead of a copy of the link.
				IDataHeader DSHeader = NodeLink.Clone();
				if (NodeLink.FormType == DataType.FRMPOND)
				{
					DSHeader = Engine.Current.CurrentHeader.Clone();
				}

				StoreRoutingResults(DSHeader, QElv, Qvol, St20OutNeg, St20OutPos, ReadData, HYGdata, CalcTable);
			}

			// Return TotalHYGelements
			return TotalHYGelements;
		}
		/// <summary>
		/// Adds four tables in order: elevation and volume through calc tables, then the positive
		/// and negative St20Out series as hydrographs. Those two share FormHYGout and differ only
		/// in the POS or NEG suffix set just before each add. The suffix is cleared at the end so
		/// later users of HYGdata do not inherit NEG.
		/// </summary>
		protected virtual void StoreRoutingResults(IDataHeader NodeLink, double[] QElv, double[] Qvol, double[] St20OutNeg, double[] St20OutPos, ReadOnlyType ReadData, CalcDataType HYGdata, CalcTableType CalcTable)
		{
			int nCols = 1;
			double[, ,] Results = new double[nCols, nCols, nCols];
			StoreElevationHydrograph(NodeLink, ReadData, QElv, HYGdata);

			StoreVolumeHydrograph(NodeLink, ReadData, Qvol, HYGdata);


			HYGdata.FormHYGout.Label = NodeLink.Label;
			HYGdata.FormHYGout.Sublabel = Engine.Current.ppk.StormTag;
			HYGdata.FormHYGout.Suffix = SuffixType.POS;
			bool HYGupdate = false;
			bool HYGintegrationFlag = true;
			bool HYGgraphFlag = false;
			Engine.Current.HygTableData.AddtoHYGtable(HYGupdate, HYGintegrationFlag, HYGgraphFlag, HYGdata, St20OutPos);

			HYGdata.FormHYGout.Suffix = SuffixType.NEG;
			HYGdata.FormHYGout.Sublabel = Engine.Current.ppk.StormTag;
			Engine.Current.HygTableData.AddtoHYGtable(HYGupdate, HYGintegrationFlag, HYGgraphFlag, HYGdata, St20OutNeg);

			HYGdata.FormHYGout.Suffix = SuffixType.Empty;

		}

		/// <summary>
		/// When the data is valid, it picks the print header by route type, adds the report section
		/// and files Qout. It then stamps the entry at index HYGpointer[0].nArrayElements with the
		/// inflow index, peak time, peak elevation, peak storage and final volume. For route types
		/// other than reach or pond, PrintHead keeps whatever it held before.
		/// </summary>
		private void StoreRoutedHydrograph(DataType RouteType, double[] Qout, int InflowHYG, double LastVol, double MaxStorage, double PeakElev, ref ReadOnlyType ReadData, CalcDataType HYGdata, IDataHeader HYG)
		{
			if (Engine.Current.IsDataOK)
			{

				HydrographLibrary.GetHYGvolume(Qout, HYGdata);

				if (RouteType == DataType.ROUTERCH)
				{
					Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
					((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMHYGREACH);
				}
				else if (RouteType == DataType.ROUTEPOND)
				{
					Engine.Current.PrintHead = HYGdata.FormPondNode.Clone();
					((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMHYGPOND);
					Engine.Current.PrintHead.Suffix = SuffixType.PlusNetSumOut;
				}

				Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
				Engine.Current.AddReportSection(Engine.Current.PrintHead);

				bool HYGupdate;
				bool HYGintegrationFlag;
				bool HYGgraphFlag;

				// The table entry is updated rather than added when the output type is 1 or the
				// network is being computed.
				if (HYGdata.HYGoutputType == 1 || Engine.Current.ppk.ComputeNet == -1)
				{
					HYGupdate = true;
				}
				else
				{
					HYGupdate = false;
				}

				HYGintegrationFlag = false;
				HYGgraphFlag = false;

				// The routed output takes the sublabel of the queued inflow header, which ties it
				// to the hydrograph it came from.
				HYGdata.FormHYGout.Sublabel = HYG.Sublabel;

				Engine.Current.HygTableData.AddtoHYGtable(HYGupdate, HYGintegrationFlag, HYGgraphFlag, HYGdata, Qout);

				Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].InflowHYG = InflowHYG;
				Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].EmaxT = Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].TpH;
				Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].EmaxE = PeakElev;
				Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].EmaxV = MaxStorage;
				Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].VendE = LastVol;

			}
			else
			{
				// On invalid data the count is still bumped and the array grown to count + 2
				// slots. For example, a count of 4 becomes 5 and the array length becomes 7, so
				// index 5 exists for later writes at HYGpointer[count]. The fatal-error check then
				// runs.
				Engine.Current.HYGpointer[0].nArrayElements = Engine.Current.HYGpointer[0].nArrayElements + 1;
				Array.Resize(ref Engine.Current.HYGpointer, Engine.Current.HYGpointer[0].nArrayElements + 1 + 1);
				Engine.Current.IsDataOK = false;
				Engine.Current.DataReader.Messages.CheckForFatalErrors();
			}
		}

		/// <summary>
		/// Writes the report summary for either a reach (FormReachData of type FRMRCH) or a pond
		/// node: initial conditions, mass balance, inflow/outflow peaks, then warnings and optional
		/// detention times. If neither branch matches, PrintType stays NullSection and the
		/// initial-conditions step is skipped.
		/// </summary>
		protected void PrintLevelPoolRouteSummary(CalcDataType Qp, double InflowQp, double InflowTp, double InflowVh,
		                                          double PeakOut, double PeakElev, double MaxStorage,
		                                          int PeakOutFlag, double Qin1, double QLast, int OverFlowed,
		                                          DetentionTimeType DetTime, double ExVol, double LastVol,
		                                          double Outflow1, double QlastOut, int HasAreas, double PeakInf,
		                                          double PeakInfTime, int nPondLinks, int[] PondLinks, int IncrError, double TravelTime, double Qavg, int Retention, DetentionTimeCalculator detentionTimeCalculator)
		{

			IDataHeader OwnerObj = null;
			OutputSectionType PrintType = OutputSectionType.NullSection;
			ILevelPoolRoutingOutput OutPrint = null;

			if (Qp.FormReachData != null && Qp.FormReachData.FormType == DataType.FRMRCH)
			{
				// Trapezoidal and section channels report under the current engine header, while
				// other channels use the reach form's own header.
				if (Qp.OTL.FormChan != null && (Qp.OTL.FormChan.FormType == DataType.FRMTRAP || Qp.OTL.FormChan.FormType == DataType.FRMSEC))
				{
					Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
				}
				else
				{
					Engine.Current.PrintHead = Qp.FormReachData.Clone();
				}
				((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMHYGREACHSUM);
				if (Qp.OTL.FormChan != null && Qp.OTL.FormChan.FormType == DataType.FRMSEC)
				{
					((DataHeader)Engine.Current.PrintHead).SetId(Engine.Current.PrintHead.OwnerID);
				}

				OutPrint = Engine.Current.GetOutput(OutputSectionType.Reaches, Qp.FormReachData) as ILevelPoolRoutingOutput;
				OwnerObj = Qp.FormReachData;
				PrintType = OutputSectionType.Reaches;

				IModifiedPulsOutput mpOutput = Engine.Current.GetOutput(OutputSectionType.Reaches, Qp.FormReachData) as IModifiedPulsOutput;
				// The third and fourth values are derived. For example, ReachLength 1000 and
				// MuskIncr 4 give 250, and TravelTime 0.5 gives 4 × 0.5 = 2.
				mpOutput.StoreModifiedPulsResults(Qp.ReachLength, Qp.MuskIncr, Qp.ReachLength / Qp.MuskIncr, Qp.MuskIncr * TravelTime, Qavg, Qp.mTopChn);

				IHydrographOutput outPrintHyd = Engine.Current.GetOutput(OutputSectionType.Reaches, Qp.FormReachData) as IHydrographOutput;
				outPrintHyd.StoreHydrographProperties(PeakOut, Qp.TpH, Qp.Vh);
			}
			else if (Qp.FormPondNode != null)
			{
				Engine.Current.PrintHead = Qp.FormPondNode.Clone();
				((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMLINKOTLSUM);
				((DataHeader)Engine.Current.PrintHead).SetId(Engine.Current.PrintHead.OwnerID);
				Engine.Current.PrintHead.Suffix = SuffixType.Empty;
				OutPrint = Engine.Current.GetOutput(OutputSectionType.Ponds, Qp.FormPondNode) as ILevelPoolRoutingOutput;
				OwnerObj = Qp.FormPondNode;
				PrintType = OutputSectionType.Ponds;
			}

			Engine.Current.AddReportSection(Engine.Current.PrintHead);

			if (PrintType != OutputSectionType.NullSection)
			{
				ILevelPoolRoutingOutput LPRoutOut = Engine.Current.GetOutput(PrintType, OwnerObj) as ILevelPoolRoutingOutput;
				LPRoutOut.StoreLevelPoolRoutingIniitalConditions(Qp.PondStartWSelev, Qp.PondStartVol, Qp.PondStartFlow, Qp.PondStartInfilt, Qp.PondStartFlow + Qp.PondStartInfilt, Qp.tHYGstep);
			}

			// The mass-balance error compares the outflow volume Vh with inflow plus start storage
			// plus base flow, less final storage and ExVol. Base flow covers (nHYGpts - 1) × step.
			// For example, inflow 1000, final volume 100, no start storage, base flow or ExVol,
			// and Vh 880 give 880 - (1000 - 100) = -20.
			double PrintInitVol = Qp.PondStartVol * Qp.MuskIncr;
			double PrintBase = Qp.ReachBaseFlow * ((Qp.nHYGpts - 1) * Qp.tHYGstep);
			double PrintFinalVol = LastVol;
			double PrintBalanceError = Qp.Vh - (InflowVh + PrintInitVol + PrintBase - (PrintFinalVol + ExVol));


			// With Retention -1 and no infiltration, only the error's size is kept, so -20 is
			// reported as 20.
			if (Retention == -1 && Qp.InfiltType == 0)
			{
				PrintBalanceError = Math.Abs(PrintBalanceError);
			}

			double diffError = 0;
			// The outflow total passed includes ExVol, so excess volume counts as leaving the pond
			// or reach.
			CheckVolWarning(out diffError, PrintBalanceError, InflowVh, Qp.Vh + ExVol, OwnerObj, Retention, Qp.InfiltType);

			OutPrint.StoreLevelPoolMassBalance(Qp.PondStartVol, InflowVh, ExVol, Qp.Vh, LastVol, PrintBalanceError, diffError);
			OutPrint.StoreInflowOutflowHydrographSummary(InflowQp + Qp.ReachBaseFlow, InflowTp, PeakOut, Qp.HYGpeaktime, PeakInf, PeakInfTime, PeakElev, MaxStorage);

			if (Outflow1 > 0.00001)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RouteOverflow1, new object[] { Engine.Current.CurrentHeader.Clone() });
			}
			if (OverFlowed != 0)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RouteOverflow, new object[] { Engine.Current.CurrentHeader.Clone() });
			}
			// The two truncation checks apply only to non-reach owners and only when truncation is
			// switched on. Both compare against the same threshold.
			if (Qin1 > Engine.Current.ppk.TruncationThreshold && OwnerObj.FormType != DataType.FRMRCH && Engine.Current.ppk.TruncationFlag)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RouteMinimumOutflow1, new object[] { Engine.Current.CurrentHeader.Clone() });
			}
			if (QLast > Engine.Current.ppk.TruncationThreshold && OwnerObj.FormType != DataType.FRMRCH && Engine.Current.ppk.TruncationFlag)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RouteMinimumOutflow, new object[] { Engine.Current.CurrentHeader.Clone() });
			}
			if (PeakOutFlag == -1)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RoutePeakBeforeEnd, new object[] { Engine.Current.CurrentHeader.Clone() });
			}
			// The same condition raises two separate warning keys, so both messages appear
			// together.
			if (QlastOut > Qp.ReachBaseFlow + Engine.Current.ppk.TruncationThreshold && Engine.Current.ppk.TruncationFlag)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RouteHydGreaterThanBaseFlow, new object[] { Engine.Current.CurrentHeader.Clone() });
			}
			if (QlastOut > Qp.ReachBaseFlow + Engine.Current.ppk.TruncationThreshold && Engine.Current.ppk.TruncationFlag)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RouteHydGreaterThanBaseFlow1, new object[] { Engine.Current.CurrentHeader.Clone() });
			}


			// Detention times are printed only when nothing overflowed, a calculator was supplied,
			// the detention time is positive and the pond type is not 2. The existing PrintHead is
			// reused with a new form type for this extra section.
			if (OverFlowed == 0 && detentionTimeCalculator != null && Qp.PondDetentionTime > 0 && Qp.PondType != 2)
			{
				((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMBMPMDT);
				Engine.Current.AddReportSection(Engine.Current.PrintHead);


				detentionTimeCalculator.PrintDetentionTimes(DetTime, Qp.PondDetentionTime, -1);
			}
		}
		
		/// <summary>
		/// Does nothing unless the infiltration type is positive. FormHYGout keeps the INF suffix
		/// afterwards, and StoreRoutingResults later overwrites it.
		/// </summary>
		private void StoreInfiltrationResults(double[] Infilt, int InflowHYG, ReadOnlyType ReadData, CalcDataType HYGdata, IDataHeader[] HYGque, int h)
		{
			if (HYGdata.InfiltType > 0)
			{
				ReadData.Suffix = SuffixType.INF;
				HYGdata.FormHYGout.Suffix = SuffixType.INF;
				StoreInfiltration(HYGdata, InflowHYG, ReadData, Infilt, h, HYGque);
				ReadData.Suffix = SuffixType.Empty;
			}
		}

		/// <summary>
		/// Builds a two-column table: column 1 holds the volume rounded to a whole number and
		/// column 2 holds the time. Arrays are indexed from 1, hence the two extra slots in each
		/// dimension. RowStart and RowEnd take the first and last volume values, not times.
		/// </summary>
		private void StoreVolumeHydrograph(IDataHeader NodeLink, ReadOnlyType ReadData, double[] HYG, CalcDataType HYGdata)
		{
			bool update = false;
			bool intflag = true;
			bool graphflag = false;
			CalcTableType HYG_Table = CalcTableType.New();
			HYG_Table.OwnerType = DataType.FRMVOLTIME;
			HYG_Table.OwnerLabel = ReadData.fID;
			HYG_Table.OwnerTag = ReadData.fTag;
			HYG_Table.Type = HYG_Table.OwnerType;
			HYG_Table.Label = HYG_Table.OwnerLabel;
			HYG_Table.Tag = HYG_Table.OwnerTag;
			HYG_Table.GroupType = FieldType.NetworkLib_FrmGrp;

			HYG_Table.nRows = HYGdata.nHYGpts;
			HYG_Table.nCols = 2;

			HYG_Table.RowStart = HYG[1];
			HYG_Table.RowStep = 0;
			HYG_Table.RowEnd = HYG[HYG_Table.nRows];

			HYG_Table.ColType[2] = FieldType.GenSt_DISPLAY_MINUTES;
			HYG_Table.RowType = FieldType.NetworkLib_FrmVAR;
			HYG_Table.ColType[1] = HYG_Table.RowType;
			// Without a computed network, and when ReadData carries a positive ID, the table is
			// filed under ReadData's IDs. Otherwise it uses the link's IDs.
			if (Engine.Current.ppk.ComputeNet == 0 && ReadData.ID > 0)
			{
				HYG_Table.ID = ReadData.ID;
				HYG_Table.OwnerID = ReadData.OwnerID;
			}
			else
			{
				HYG_Table.ID = NodeLink.ID;
				HYG_Table.OwnerID = NodeLink.OwnerID;
			}

			double[,] HYG_Array = new double[HYG_Table.nRows + 1 + 1, HYG_Table.nCols + 1 + 1];

			for (int row = 1; row <= HYG_Table.nRows; row++)
			{
				if (HYGdata.PondType != 2)
				{
					// AwayFromZero rounds 12.5 to 13 and -12.5 to -13. For pond type 2 the volume
					// column is zero-filled and no report section is added, but the table is still
					// stored.
					HYG_Array[row, 1] = Math.Round(HYG[row], 0, MidpointRounding.AwayFromZero);
				}
				else
				{
					HYG_Array[row, 1] = 0;
				}
				// The time for each row is start + (row - 1) × step. For example, start 0, step 5
				// and row 3 give 10.
				HYG_Array[row, 2] = HYGdata.tHYGstart + (row - 1) * HYGdata.tHYGstep;
			}

			if (HYGdata.PondType != 2)
			{
				Engine.Current.PrintHead = NodeLink.Clone();
				((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMVOLTIME);
				Engine.Current.AddReportSection(Engine.Current.PrintHead);
			}

			HYG_Table.GraphOutput = GraphOutputType.Curve;

			Engine.Current.CalcTableData.AddToCalcTable(HYG_Table, 0, HYG_Array, graphflag, intflag, update);

		}

		/// <summary>
		/// Builds the elevation-against-time table. Unlike the volume table, time is in column 1
		/// and the value in column 2. IDs are chosen by the same rule as in the volume table.
		/// </summary>
		private void StoreElevationHydrograph(IDataHeader NodeLink, ReadOnlyType ReadData, double[] HYG, CalcDataType HYGdata)
		{
			bool update = false;
			bool intflag = true;
			bool graphflag = false;
			CalcTableType HYG_Table = CalcTableType.New();
			HYG_Table.OwnerType = DataType.FRMTBLTIME;
			HYG_Table.OwnerLabel = ReadData.fID;
			HYG_Table.OwnerTag = ReadData.fTag;
			HYG_Table.Type = HYG_Table.OwnerType;
			HYG_Table.Label = HYG_Table.OwnerLabel;
			HYG_Table.Tag = HYG_Table.OwnerTag;
			HYG_Table.GroupType = FieldType.NetworkLib_FrmGrp;

			HYG_Table.nRows = HYGdata.nHYGpts;
			HYG_Table.nCols = 2;

			HYG_Table.RowStart = HYG[1];
			HYG_Table.RowStep = 0;
			HYG_Table.RowEnd = HYG[HYG_Table.nRows];

			HYG_Table.ColType[2] = FieldType.GenSt_DEPTH;
			if (Engine.Current.ppk.ComputeNet == 0 && ReadData.ID > 0)
			{
				HYG_Table.ID = ReadData.ID;
				HYG_Table.OwnerID = ReadData.OwnerID;
			}
			else
			{
				HYG_Table.ID = NodeLink.ID;
				HYG_Table.OwnerID = NodeLink.OwnerID;
			}

			double[,] HYG_Array = new double[HYG_Table.nRows + 1 + 1, HYG_Table.nCols + 1 + 1];

			HYG_Table.RowType = FieldType.GenSt_DISPLAY_MINUTES;
			HYG_Table.ColType[1] = HYG_Table.RowType;

			for (int row = 1; row <= HYG_Table.nRows; row++)
			{
				HYG_Array[row, 1] = HYGdata.tHYGstart + (row - 1) * HYGdata.tHYGstep;

				HYG_Array[row, 2] = HYG[row];
			}

			Engine.Current.PrintHead = NodeLink.Clone();
			((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMTBLTIME);
			// For channel links the print suffix depends on infiltration: type 0 gives
			// PlusNetSumOut and positive types give Empty. A negative type keeps the cloned
			// suffix. The suffix is cleared after the section is added.
			if (NodeLink.FormType == DataType.FRMCHN)
			{
				if (HYGdata.InfiltType == 0)
				{
					Engine.Current.PrintHead.Suffix = SuffixType.PlusNetSumOut;
				}
				else if (HYGdata.InfiltType > 0)
				{
					Engine.Current.PrintHead.Suffix = SuffixType.Empty;
				}
			}

			Engine.Current.AddReportSection(Engine.Current.PrintHead);

			if (NodeLink.FormType == DataType.FRMCHN)
			{
				Engine.Current.PrintHead.Suffix = SuffixType.Empty;
			}

			HYG_Table.GraphOutput = GraphOutputType.Curve;

			Engine.Current.CalcTableData.AddToCalcTable(HYG_Table, 0, HYG_Array, graphflag, intflag, update);
		}

		/// <summary>
		/// Reads entry HYGnum of the pointer table into a new queued header at HYGque[1]. It copies
		/// the point count, timing, peak and volume into both the out values and HYGdata, so later
		/// steps can read either source.
		/// </summary>
		private void InitializeInflowHydrograph(int HYGnum, CalcDataType HYGdata, HygTableType[] HYGpointer, IDataHeader[] HYGque, out int nHYGpts, out double InflowVh, out double InflowTp, out double InflowQp, out double tEnd, out double Tstep, out double tStart)
		{
			HYGque[1] = new DataHeader(HYGpointer[HYGnum].cType, HYGpointer[HYGnum].OwnerID, HYGpointer[HYGnum].ID, HYGpointer[HYGnum].cID, HYGpointer[HYGnum].cTag);

			nHYGpts = HYGpointer[HYGnum].nPts;
			tStart = HYGpointer[HYGnum].tStart;
			Tstep = HYGpointer[HYGnum].tStep;
			tEnd = HYGpointer[HYGnum].tEnd;
			InflowQp = HYGpointer[HYGnum].QpH;
			InflowTp = HYGpointer[HYGnum].TpH;
			InflowVh = HYGpointer[HYGnum].Vh;

			HYGdata.nHYGpts = nHYGpts;
			HYGdata.tHYGstart = tStart;
			HYGdata.tHYGstep = Tstep;
			HYGdata.tHYGend = tEnd;
			HYGdata.QpH = InflowQp;
			HYGdata.TpH = InflowTp;
			HYGdata.Vh = InflowVh;
			HYGdata.FormHYG = HYGque[1];
		}

		/// <summary>
		/// Files the infiltration hydrograph under the INF suffix. CurrentHeader's suffix is saved
		/// first and restored at the end. Channel reaches are recognised by their form-type name
		/// containing FRMCHN, case-insensitively.
		/// </summary>
		private void StoreInfiltration(CalcDataType INFdata, int InflowHYG, ReadOnlyType ReadData, double[] Infilt, int h, IDataHeader[] HYGque)
		{
			SuffixType Temp2Suffix = Engine.Current.CurrentHeader.Suffix;
			Engine.Current.CurrentHeader.Suffix = SuffixType.INF;
			ReadData.Suffix = SuffixType.INF;

			INFdata.FormHYGout.Label = ReadData.fID;
			INFdata.FormHYGout.Sublabel = ReadData.fTag;
			HydrographLibrary.GetHYGvolume(Infilt, INFdata);

			INFdata.HYGmethod = -1;
			if (INFdata.FormReachData != null)
			{
				if (INFdata.FormReachData.FormType.ToString().ToUpperInvariant().Contains("FRMCHN"))
				{
					Engine.Current.PrintHead = INFdata.FormReachData.Clone();
					((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMRCHINFILT);
					// Removes any existing INF, pads the label to 252 characters and appends INF.
					// For example, "R1" becomes "R1" followed by 250 spaces and "INF", 255
					// characters in all. A label longer than 252 characters is not padded.
					Engine.Current.PrintHead.Label = Engine.Current.PrintHead.Label.Replace("INF", "").PadRight(252) + "INF";
				}
				else
				{
					Engine.Current.PrintHead = INFdata.FormPondNode.Clone();
					((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMHYGINFILT);
					Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
				}
			}
			else
			{
				Engine.Current.PrintHead = INFdata.FormPondNode.Clone();
				((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMHYGINFILT);
				Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
			}

			Engine.Current.PrintHead.Suffix = SuffixType.INF;
			Engine.Current.AddReportSection(Engine.Current.PrintHead);
			bool HYGupdate;
			bool HYGintegrationFlag;
			bool HYGgraphFlag;

			if (INFdata.HYGoutputType == 1)
			{
				HYGupdate = true;
			}
			else
			{
				HYGupdate = false;
			}

			HYGintegrationFlag = false;
			HYGgraphFlag = false;
			INFdata.FormHYGout.Sublabel = HYGque[h].Sublabel;
			// Both flags are false, so their order in this call does not change the result. The
			// entry just added at index count gets the inflow index.
			Engine.Current.HygTableData.AddtoHYGtable(HYGupdate, HYGgraphFlag, HYGintegrationFlag, INFdata, Infilt);
			Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].InflowHYG = InflowHYG;

			Engine.Current.CurrentHeader.Suffix = Temp2Suffix;
		}

		/// <summary>
		/// Works out the balance error as a percentage of the larger absolute volume and warns
		/// above 0.5 percent. The guard ensures the divisor is non-zero, because either branch
		/// needs a non-zero volume that the maximum then includes. For example, an error of 20 with
		/// inflow 1000 and outflow 880 gives 2 percent, which is reported with the inflow wording.
		/// </summary>
		private void CheckVolWarning(out double VolPrcnt, double VolDiff, double TotalVolIn, double TotalVolOut, IDataHeader formData, int Retention, int infiltrationType)
		{
			double diffVol;
			double TotalVol;
			string strTxt = string.Empty;

			VolPrcnt = 0;

			// When outflow is zero and the case is retention without infiltration, the percentage
			// stays 0 even if inflow exists.
			if (((Retention == 0 || infiltrationType > 0) && Math.Abs(TotalVolIn) > 0) ||
					Math.Abs(TotalVolOut) > 0)
			{
				if (Math.Abs(TotalVolIn) > Math.Abs(TotalVolOut))
				{
					TotalVol = Math.Abs(TotalVolIn);
					strTxt = Engine.Current.FastGetResourceStringForKey("VolTxtInflow");

				}
				else
				{
					TotalVol = Math.Abs(TotalVolOut);
					strTxt = Engine.Current.FastGetResourceStringForKey("VolTxtOutflow");
				}
				VolPrcnt = Math.Abs((VolDiff / TotalVol) * 100);
			}
			else
			{
				VolPrcnt = 0;
			}

			diffVol = .5;

			if (VolPrcnt > diffVol)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.RouteVolGreater, new object[] { diffVol, VolPrcnt, strTxt, formData.Clone() });
			}
		}


		#endregion

		/// <summary>
		/// Fills the ref arguments from the node or link and returns the route type that
		/// CalculateImpl branches on.
		/// </summary>
		abstract protected DataType LoadData(IDataHeader NodeLink, ref int nElev, ref LevelPoolType[] LevelPool, int nPondLinks,
				int[] PondLinks, ref int Retention, ref int NoPond, ref int VolTblNum, ref int nVols, ref int HasAreas,
				ref double Qavg, ref double TravelTime, ref double[] TableElv, ref double[] TableVol,
				ref double[] TableArea, ref double[] TableVoids, CalcDataType HYGdata);


		/// <summary>
		/// Routes Qin over nHYGpts points starting at tStart with step Tstep. It fills the outflow,
		/// infiltration, elevation, volume and St20Out arrays and the peak and storage results
		/// through ref.
		/// </summary>
		abstract protected void RouteHydrograph(ref int nElev, ref LevelPoolType[] LevelPool, ref double[] Qout,
			ref double[] Infilt, ref double[] QElv, ref double[] Qvol, int nPondLinks, int[] PondLinks, ref double t2Start,
			ref double t2Step, ref int t2Pts, ref int Retention, ref double[] St20OutNeg, ref double[] St20OutPos,
			ref int IncrError, ref int OverFlowed, ref int PeakOutFlag, ref int nVols, ref int HasAreas, ref double PeakInfTime,
			ref double PeakInf, ref double DeadVol, ref double LastVol, ref double ExVol, ref double MaxStorage,
			ref double PeakElev, ref double PeakOut, ref double Qavg, ref double TravelTime, ref double[] TableElv,
			ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids, CalcDataType HYGdata,
			ref DetentionTimeType DetTime, double[] Qin, double InflowVh, double InflowTp, double InflowQp, double tEnd,
			double Tstep, double tStart, int nHYGpts, int NoPond);

		/// <summary>
		/// Receives the routing results after the routed outflow has been stored and before
		/// infiltration is stored.
		/// </summary>
		abstract protected void StoreRoutingSummary(LevelPoolType[] LevelPool, double[] Qout, int nPondLinks, int[] PondLinks, int Retention, int NoPond, int MuskError, int UpperIncr, int LowerIncr, int IncrError, int OverFlowed, int PeakOutFlag, int nHYGpts, int HasAreas, double VolInfilt, double VolBaseFlow, double PeakInfTime, double PeakInf, double LastVol, double ExVol, double MaxStorage, double PeakElev, double PeakOut, double InflowVh, double InflowTp, double InflowQp, double tEnd, double tStart, double Qavg, double TravelTime, DataType RouteType, CalcDataType HYGdata, DetentionTimeType DetTime, double[] Qin, double[] Infilt, double Tstep);

		abstract protected DataType RetrieveRouteData(IDataHeader NodeLink, CalcDataType HYGdata);

	}
}
