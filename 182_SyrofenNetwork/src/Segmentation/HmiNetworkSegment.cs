using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Network.Segmentation
{
	/// <summary>
	/// HmiNetworkSegment holds the elements of one isolatable segment:
	/// its nodes and pipes, closable elements, isolation valves,
	/// outage set and partial pipes.
	/// </summary>
	public partial class HmiNetworkSegment
	{
		/// <summary>
		/// Nodes of the segment.
		/// </summary>
		public HmIDCollection segmentNodes;
		/// <summary>
		/// Pipes of the segment.
		/// </summary>
		public HmIDCollection segmentPipes;
		/// <summary>
		/// Closable nodes of the segment.
		/// </summary>
		public HmIDCollection closableNodes;
		/// <summary>
		/// Closable pipes of the segment.
		/// </summary>
		public HmIDCollection closablePipes;
		/// <summary>
		/// Valves that isolate the segment.
		/// </summary>
		public HmIDCollection isolationValves;
		/// <summary>
		/// Nodes of the outage set.
		/// </summary>
		public HmIDCollection outageSetNodes;
		/// <summary>
		/// Pipes of the outage set.
		/// </summary>
		public HmIDCollection outageSetPipes;
		/// <summary>
		/// Partial pipes of the segment.
		/// </summary>
		public IList partialPipes;
		/// <summary>
		/// Partial pipes of the outage set.
		/// </summary>
		public IList outagePartialPipes;
		/// <summary>
		/// Color index of the segment.
		/// </summary>
		public short colorIndex;

		/// <summary>
		/// Default constructor
		/// </summary>
		public HmiNetworkSegment()
		{
			// Outage set collections and outagePartialPipes stay null here, so readers must handle
			// null when no outage set was filled.
			segmentNodes = new HmIDCollection(0);
			segmentPipes = new HmIDCollection(0);
			closableNodes = new HmIDCollection(0);
			closablePipes = new HmIDCollection(0);
			isolationValves = new HmIDCollection(0);
			// Partial pipes start as an empty list rather than null.
			partialPipes = new ArrayList(0);
		}

		/// <summary>
		/// Get the nodes of the segment.
		/// </summary>
		public HmIDCollection SegmentNodes{ get{ return segmentNodes; } }

		/// <summary>
		/// Get the pipes of the segment.
		/// </summary>
		public HmIDCollection SegmentPipes{ get{ return segmentPipes; } }

		/// <summary>
		/// Get the closable nodes of the segment.
		/// </summary>
		public HmIDCollection ClosableNodes{ get{ return closableNodes; } }

		/// <summary>
		/// Get the closable pipes of the segment.
		/// </summary>
		public HmIDCollection ClosablePipes{ get{ return closablePipes; } }

		/// <summary>
		/// Get the valves that isolate the segment.
		/// </summary>
		public HmIDCollection IsolationValves{ get{ return isolationValves; } }

		/// <summary>
		/// Get the nodes of the outage set.
		/// </summary>
		public HmIDCollection OutageSetNodes{ get{ return outageSetNodes; } }

		/// <summary>
		/// Get the pipes of the outage set.
		/// </summary>
		public HmIDCollection OutageSetPipes{ get{ return outageSetPipes; } }

		/// <summary>
		/// Get the partial pipes of the segment.
		/// </summary>
		public IList PartialPipes{ get{ return partialPipes; } }

		/// <summary>
		/// Get the partial pipes of the outage set.
		/// </summary>
		public IList OutagePartialPipes{ get{ return outagePartialPipes; } }

		/// <summary>
		/// Get the color index of the segment.
		/// </summary>
		public short ColorIndex{ get{ return colorIndex; } }

		/// <summary>
		/// Release the segment and suppress its finalization.
		/// </summary>
		public void ReleaseNativeSegment()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
