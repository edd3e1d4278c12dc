using System;
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Domain.StormSewer.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes;
using Syrofen.Calculations.HHSolver.Output.Network.Nodes;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Output.Network.Interconnected
{
	/// <summary>
	/// Fills the pond's diversion output with one flow column per outlet link plus a total column,
	/// one row per elevation. The shared print header is restored at the end.
	/// </summary>
	public static class PrintNet
	{
		public static void PrintOutletSum(ref int nElev, ref LevelPoolType[] LevelPool, ref int nPondLinks, ref int[] PondLinks, ref double[,] PondTable, ref string[] LnkLabel,
			ref int[] pondLinkPointers, IDataHeader pondData)
		{
			int TableWidth = 0;
			// The current header is cloned here and put back at the end, because this method
			// points PrintHead at the pond while it builds the table.
			IDataHeader previousDataHeader = Engine.Current.PrintHead.Clone();

			Engine.Current.PrintHead.Sublabel = (@"");

			// Width counts the elevation column, one column per link, and the total column. For
			// example, 3 links give a width of 5: column 0 is elevation, columns 1 to 3 are links,
			// and column 4 is the total.
			TableWidth = Convert.ToInt32(nPondLinks + 2);
			int i, j;

			IDataHeader outfallHeader = null;
			LnkLabel = new string[nPondLinks + 3];

			IDiversionFormOutput output = Engine.Current.GetOutput(OutputSectionType.OtherPondingOutput, pondData) as IDiversionFormOutput;

			Engine.Current.PrintHead = pondData.Clone();

			// Get Link Labels
			for (int row = 1; row <= nPondLinks; row++)
			{
				i = pondLinkPointers[row];
				outfallHeader = NetworkLibrary.NumCodeToID(Engine.Current.Network.LinkPointer[i].LinkNum);
				output.AddOutfall(outfallHeader.ID, outfallHeader.Label.Trim());
			}

			// The total column must be added after every link column, because the last column
			// index, TableWidth - 1, is written with LevelPool discharge.
			output.AddOutfall(0, Engine.Current.FastGetResourceStringForKey(@"TotalDiversionFlow"));

			// print general information
			((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMPONDDIVERT);
			Engine.Current.AddReportSection(Engine.Current.PrintHead);

			// Printing Elevation
			for (i = 1; i <= nElev; i++)
			{
				int temp = 0;
				output.AddElevation(PondTable[0, i]);
				for (j = 2; j <= TableWidth - 1; j++)
				{
					temp += 1;
					output.AddFlow(i - 1, j - 1, PondTable[temp, i]);
				}

				// The total column takes the level pool discharge for this elevation. It is not
				// computed as the sum of the link columns.
				output.AddFlow(i - 1, TableWidth - 1, LevelPool[i].Discharge);
			}

			Engine.Current.PrintHead = previousDataHeader.Clone();
		}
	}

	public static class PrintRt3
	{
		/// <summary>
		/// Only sets up the report header for the node, then stores the ICPM starting conditions.
		/// All of the other ref parameters go unused here.
		/// </summary>
		public static void PrintICPRnodeSummaryTitles(ref ComputeNetType ComputeNet, int TitleFlag, ref string Pond, ref string SumTitle,
			ref int LtMrgn, ref int OutfallNode, ref ICPRnodeType ICPRnodeDat,
			ref NodePointerType[] NodePointer, ref CalcDataType Qp, ref int HYGnumIn,
			ref int HYGnumOut, ref int nPondLinks, ref int[] PondLinks, ref double ICPRtimeStep)
		{
			IDataHeader dataHeader = null;

			dataHeader = NetworkLibrary.NumCodeToID(OutfallNode);

			IDataHeader previousDataHeader = Engine.Current.PrintHead.Clone();
			// The node's header keeps the form type of the header that was current before. Unlike
			// PrintOutletSum, this method leaves PrintHead set to the node and does not restore
			// it.
			Engine.Current.PrintHead = dataHeader.Clone();
			((DataHeader)Engine.Current.PrintHead).SetFormType(previousDataHeader.FormType);

			Engine.Current.AddReportSection(Engine.Current.PrintHead);

			IICPMRoutingOutput output = Engine.Current.GetOutput(OutputSectionType.OtherPondingOutput, dataHeader) as IICPMRoutingOutput;
			output.StoreICPMInitialConditions(ICPRnodeDat.INF.StartWSelev, ICPRnodeDat.INF.PondStartVol, ICPRnodeDat.INF.PondStartFlow, ICPRnodeDat.INF.InfiltStartFlow);
		}
	}
}
