// Stand-in for the MX Drainage COM type library's scheme items (the scheme, its networks, pits,
// legs, branches, connections, coordinates, regions and libraries), declared with the members 181
// reads. The interop assembly's member types are not in the tree, so the members are declared
// dynamic. The outside program that fills them is not here: the stand-in never makes an item.
using System;
using System.Collections;

namespace Bentley.Civil.MX.Interop.MXDrainage
{
	public interface SchemeItem
	{
		dynamic CarrierPipes { get; set; }
		dynamic CompMethod { get; set; }
		dynamic Coords { get; set; }
		dynamic CulvertHeadwallLibraryFile { get; set; }
		dynamic CulvertPipeLibraryFile { get; set; }
		dynamic FlowMethod { get; set; }
		dynamic IntConnects { get; set; }
		dynamic Legs { get; set; }
		dynamic MinTocTime { get; set; }
		dynamic Networks { get; set; }
		dynamic OpenChannelLibraryFile { get; set; }
		dynamic PartialFlows { get; set; }
		dynamic PitLibraryFile { get; set; }
		dynamic Pits { get; set; }
		dynamic PropPipeSize { get; set; }
		dynamic Regions { get; set; }
		dynamic StormDurationIndex { get; set; }
		dynamic UseFrequencyFactors { get; set; }

		void Dispose();
	}
	public interface NetworkItem
	{
		dynamic Branches { get; set; }
		dynamic Name { get; set; }
		dynamic Status { get; set; }
	}
	public interface RegionItem
	{
		dynamic Name { get; set; }
		dynamic CoordCount { get; set; }
		dynamic Coords { get; set; }
		dynamic Deleted { get; set; }
	}
	public interface LegItem
	{
		dynamic DSPit { get; set; }
		dynamic DSPitID { get; set; }
		dynamic Deleted { get; set; }
		dynamic DownStreamX { get; set; }
		dynamic DownStreamY { get; set; }
		void GetSurface(int index, short count, ref SurfType[] surfaces);
		dynamic IntConnect { get; set; }
		dynamic LegNum { get; set; }
		dynamic OffsetCoordID { get; set; }
		dynamic OffsetPointsNum { get; set; }
		dynamic PipeNum { get; set; }
		dynamic Surface1Count { get; set; }
		dynamic USPit { get; set; }
		dynamic UpStreamX { get; set; }
		dynamic UpStreamY { get; set; }
	}
	public interface IntConnectItem
	{
		dynamic Deleted { get; set; }
		dynamic DisplayJunctLevel { get; set; }
		dynamic JunctEndX { get; set; }
		dynamic JunctEndY { get; set; }
		dynamic JunctPtLevel { get; set; }
		dynamic LegRef { get; set; }
		dynamic PropEndLevel { get; set; }
		dynamic PropEndX { get; set; }
		dynamic PropEndY { get; set; }
		dynamic PropertyPipeDiameter { get; set; }
		dynamic Remark { get; set; }
		dynamic SingleGradient { get; set; }
	}
	public interface PitItem
	{
		dynamic CaptureDefinitionType { get; set; }
		dynamic CaptureRules { get; set; }
		dynamic Coord { get; set; }
		dynamic Deleted { get; set; }
		dynamic ID { get; set; }
		dynamic InvertLevel { get; set; }
		dynamic LegInCount { get; set; }
		dynamic LegOutCount { get; set; }
		dynamic PitNum { get; set; }
		dynamic PitType { get; set; }
	}
	public interface BranchItem
	{
		dynamic Deleted { get; set; }
		dynamic Legs { get; set; }
	}
	public interface CoordItem
	{
		dynamic Index { get; set; }
		dynamic X { get; set; }
		dynamic Y { get; set; }

	}
	public interface CoordList : IEnumerable
	{
	}
}
