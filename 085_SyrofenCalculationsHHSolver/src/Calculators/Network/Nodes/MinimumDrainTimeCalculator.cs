using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Network.Nodes
{
	public class MinimumDrainTimeCalculator: PondRouteCalculator
	{
		public MinimumDrainTimeCalculator()
		{
		}

		public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
		{
			// Hydrograph number 1 selects a constant zero inflow, so the pond only drains from its
			// starting water level.
			int hygNum = 1; //Zero Constant Inflow
			int retCode = 0;
			// Arrays are 1-based with two usable slots, since only one pond link is routed.
			int arraySize = 2;
			int IError = 0;

			LevelPoolType[] LevelPool = new LevelPoolType[arraySize + 1];
			double[] QELV = new double[arraySize + 1];
			double[] QVOL = new double[arraySize + 1];
			double[] Infilt = new double[arraySize + 1];
			double[] Qout = new double[arraySize + 1];
			int nPondLinks = 1;
			int[] PondLinks = new int[arraySize + 1];
			double TravelTime = 0;
			double Qavg = 0;
			int Retention = 0;
			int NoPond = 0;
			int IncrError = 0;
			double[] StPeakOut = new double[arraySize + 1];
			double[] St20OutNeg = new double[1];

			retCode = CalculateImpl(
				hygNum, dataHeader.HYGnum, dataHeader,
				ref IError, ref LevelPool, ref QELV,
				ref QVOL, ref Qout, ref Infilt, nPondLinks, PondLinks, ref TravelTime, ref Qavg,
				ref Retention, ref NoPond, ref IncrError, ref StPeakOut, ref St20OutNeg);

			// A Form2 left loaded by the routing is removed before the worksheet is read again for
			// output.
			if (Engine.Current.CurrentHeader.FormType == DataType.Form2)
			{
				Engine.Current.RemoveLoadedForm();
			}

			IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
			IWorksheetMinimumDrainTime minDrainTime = loader.ReadData() as IWorksheetMinimumDrainTime;

			MinimumDrainTimeOutput output = Engine.Current.GetOutput(OutputSectionType.MinimumDrainTime, dataHeader) as MinimumDrainTimeOutput;
			output.SaveResults(minDrainTime.Elevation, minDrainTime.StartTime, minDrainTime.Increment, minDrainTime.EndTime, minDrainTime.Pond.ID, minDrainTime.OutletStructure.ID);

			// The worksheet's start, increment and end times are written back to the network
			// compute settings. This affects any later network computation that reads these
			// fields.
			Engine.Current.Network.ComputeNet.ICPRtimeStart = minDrainTime.StartTime;
			Engine.Current.Network.ComputeNet.tHYGstep = minDrainTime.Increment;
			Engine.Current.Network.ComputeNet.ICPRtimeEnd = minDrainTime.EndTime;

			Qout = null;
			QVOL = null;
			QELV = null;
			LevelPool = null;
			return output;
		}

		#region Overridden PondRouteCalculator methods

		/// <summary>
		/// Routing data comes from the minimum drain time worksheet instead of a hydrograph form.
		/// The pond's own infiltration and detention-time settings are copied, so those results
		/// follow the pond definition.
		/// </summary>
		protected override DataType RetrieveRouteData(
			IDataHeader NodeLink, CalcDataType HYGdata)
		{
			IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(NodeLink);
			IWorksheetMinimumDrainTime minDrainTime = loader.ReadData() as IWorksheetMinimumDrainTime;

			HYGdata.PondStartWSelev = minDrainTime.Elevation;
			HYGdata.tHYGstart = minDrainTime.StartTime;
			HYGdata.tHYGstep = minDrainTime.Increment;
			HYGdata.tHYGend = minDrainTime.EndTime;
			HYGdata.FormPondNode = minDrainTime.Pond.Clone();
			HYGdata.OTL.FormOutlet = minDrainTime.OutletStructure.Clone();

			loader = Engine.Current.DataReader.GetDataLoader(minDrainTime.Pond);

			INetworkNodePond pondNode = loader.ReadData() as INetworkNodePond;

			HYGdata.FormPondVolume = pondNode.VolumeHeader.Clone();
			HYGdata.InfiltType = (int)pondNode.Infiltration.InfiltrationMethod;
			HYGdata.InfiltVolTime = pondNode.Infiltration.ConstantInfiltration;
			HYGdata.InfiltDepthTime = pondNode.Infiltration.AverageInfiltration;
			HYGdata.InfiltK = pondNode.Infiltration.InfiltrationRate;
			HYGdata.InfiltKexp = pondNode.Infiltration.KExponent;
			HYGdata.PondDetentionTime = (int)pondNode.DetentionTimeType;

			// A Form13 "Zero Inflow" header is created for the run. The output copy takes the
			// pond's label so the results file under that pond.
			HYGdata.FormHYG = new DataHeader(DataType.Form13, (int)DataSection.Ponds, (int)Section13.HydrographResults, NodeLink.OwnerID, NodeLink.ID, "Zero Inflow", string.Empty);
			HYGdata.FormHYGout = HYGdata.FormHYG.Clone();

			HYGdata.FormHYGout.Label = minDrainTime.Pond.Label;
			HYGdata.FormHYGout.Suffix = SuffixType.OptionalMajor;

			return DataType.Form10;

		}

		protected override DataType LoadData(
			IDataHeader NodeLink, ref int nElev, ref LevelPoolType[] LevelPool, int nPondLinks, 
			int[] PondLinks, ref int Retention, ref int NoPond, ref int VolTblNum, ref int nVols, 
			ref int HasAreas, ref double Qavg, ref double TravelTime, 
			ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids, 
			CalcDataType HYGdata)
		{
			DataType loadedFormType = DataType.NA;

			// The worksheet is loaded only outside a network computation. Otherwise HYGdata is
			// expected to already hold the route data, and DataType.NA is returned.
			if (!Engine.Current.ComputeNetwork)
			{
				Engine.Current.AddLoadedForm(NodeLink);
				loadedFormType = RetrieveRouteData(NodeLink, HYGdata);
				Engine.Current.DataReader.Messages.CheckForFatalErrors();
			}

			PrepRoutePond(HYGdata.FormPondNode, ref LevelPool, ref Retention, ref NoPond, HYGdata, ref nElev, ref HasAreas, ref nVols, ref TableElv, ref TableVol, ref TableArea, ref TableVoids, nPondLinks, PondLinks, ref VolTblNum, out Qavg, out TravelTime);

			// The pond node is registered as loaded after PrepRoutePond, whether or not the
			// worksheet was read here.
			Engine.Current.AddLoadedForm(HYGdata.FormPondNode);
			return loadedFormType;
		}

		protected override void RouteHydrograph(
			ref int nElev, ref LevelPoolType[] LevelPool, ref double[] Qout, ref double[] Infilt, 
			ref double[] QElv, ref double[] Qvol, int nPondLinks, int[] PondLinks, ref double t2Start, ref double t2Step, 
			ref int t2Pts, ref int Retention, ref double[] St20OutNeg, ref double[] St20OutPos, 
			ref int IncrError, ref int OverFlowed, ref int PeakOutFlag, ref int nVols, ref int HasAreas, 
			ref double PeakInfTime, ref double PeakInf, ref double DeadVol, ref double LastVol, ref double ExVol, 
			ref double MaxStorage, ref double PeakElev, ref double PeakOut, ref double Qavg, ref double TravelTime, 
			ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids, 
			CalcDataType HYGdata, ref DetentionTimeType DetTime, 
			double[] Qin, double InflowVh, double InflowTp, double InflowQp, double tEnd, double Tstep, 
			double tStart, int nHYGpts, int NoPond)
		{
			base.RouteHydrograph(ref nElev, ref LevelPool, ref Qout, ref Infilt, ref QElv, ref Qvol, nPondLinks, PondLinks, ref t2Start, ref t2Step, ref t2Pts, ref Retention, ref St20OutNeg, ref St20OutPos, ref IncrError, ref OverFlowed, ref PeakOutFlag, ref nVols, ref HasAreas, ref PeakInfTime, ref PeakInf, ref DeadVol, ref LastVol, ref ExVol, ref MaxStorage, ref PeakElev, ref PeakOut, ref Qavg, ref TravelTime, ref TableElv, ref TableVol, ref TableArea, ref TableVoids, HYGdata, ref DetTime, Qin, InflowVh, InflowTp, InflowQp, tEnd, Tstep, tStart, nHYGpts, NoPond);
		}


		#endregion
	}
}
