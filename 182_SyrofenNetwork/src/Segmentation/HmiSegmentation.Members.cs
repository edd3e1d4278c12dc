using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using Syrofen.Network.Native;

namespace Syrofen.Network.Segmentation
{
	public partial class HmiSegmentation
	{
		/// <summary>
		/// Create segments for the selected pipes only, bounded by closable pipes and nodes but not
		/// by valves.
		/// </summary>
		/// <param name="pipeIds">Identifiers of the selected pipes.</param>
		/// <param name="findOutageSet">true to find outage set</param>
		/// <param name="createSegmentationColorIndex">true to color the segments</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateSelectedClosablePipeSegments( HmIDCollection pipeIds,
			[ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet,
			[ MarshalAs( UnmanagedType.U1 ) ] bool createSegmentationColorIndex )
		{
			CSegmentFinder.IgnoreValves( segmentFinder );
			SegmentFinder finder = CSegmentFinder.Of( segmentFinder );
			finder.SelectFor( pipeIds.ToArray(), new int[0], -1, false, findOutageSet );
			if( createSegmentationColorIndex )
			{
				CSegmentFinder.FindSegmentIsolationLinksWithoutValves( segmentFinder );
				numberOfSegmentColors = CSegmentFinder.GetColorOfSegmentationGraph( segmentFinder );
			}
			CSegmentFinder.ConsiderValves( segmentFinder );
			return CreateSegmentList();
		}

		/// <summary>
		/// Create the segments that hold the given pipes and nodes.
		/// </summary>
		/// <param name="pipeIds">Pipe identidiers</param>
		/// <param name="nodeIds">Node identifiers</param>
		/// <param name="mergeAdjacent">true to merge adjacent</param>
		/// <param name="findOutageSet">true to find outage set</param>
		/// <param name="createSegmentationGraph">true to create segmentation graph</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateSegmentsForNodesAndPipes( HmIDCollection pipeIds,
			HmIDCollection nodeIds,
			[ MarshalAs( UnmanagedType.U1 ) ] bool mergeAdjacent,
			[ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet,
			[ MarshalAs( UnmanagedType.U1 ) ] bool createSegmentationGraph )
		{
			SegmentFinder finder = CSegmentFinder.Of( segmentFinder );
			finder.SelectFor( pipeIds.ToArray(), nodeIds.ToArray(), -1, mergeAdjacent, findOutageSet );
			if( createSegmentationGraph )
			{
				CSegmentFinder.GetColorOfSegmentationGraph( segmentFinder );
				CreateSegmentIsolationLinks();
			}
			return CreateSegmentList();
		}

		/// <summary>
		/// Copies the links of the segment isolation graph and its number of colors.
		/// </summary>
		private unsafe void CreateSegmentIsolationLinks()
		{
			SegmentFinder finder = CSegmentFinder.Of( segmentFinder );
			isolationLinkList.Clear();
			foreach( SegmentLink link in finder.Links )
			{
				CIsolationLinkData *linkData = (CIsolationLinkData *) NativeData.Create( link );
				HmiSegmentGraphLink graphLink = new HmiSegmentGraphLink();
				graphLink.CreateFromIsolationLinkData( linkData );
				NativeData.Destroy( linkData );
				isolationLinkList.Add( graphLink );
			}
			numberOfSegmentColors = finder.ColorCount;
		}

		/// <summary>
		/// Copies the segments of the last request into a new list.
		/// </summary>
		private unsafe HmiSegmentList CreateSegmentList()
		{
			SegmentFinder finder = CSegmentFinder.Of( segmentFinder );
			HmiSegmentList list = new HmiSegmentList( finder.Result.Count );
			foreach( Segment source in finder.Result )
			{
				HmiNetworkSegment segment = new HmiNetworkSegment();
				segment.segmentNodes.AddRange( source.Nodes.ToArray() );
				segment.segmentPipes.AddRange( source.Pipes.ToArray() );
				segment.closableNodes.AddRange( source.ClosableNodes.ToArray() );
				segment.closablePipes.AddRange( source.ClosablePipes.ToArray() );
				segment.isolationValves.AddRange( source.IsolationValves.ToArray() );
				foreach( PipePiece piece in source.PartialPipes )
					segment.partialPipes.Add( NewPartialPipe( piece ) );
				if( source.OutageNodes != null )
				{
					segment.outageSetNodes = new HmIDCollection( source.OutageNodes.ToArray() );
					segment.outageSetPipes = new HmIDCollection( source.OutagePipes.ToArray() );
					segment.outagePartialPipes = new System.Collections.ArrayList();
					foreach( PipePiece piece in source.OutagePartialPipes )
						segment.outagePartialPipes.Add( NewPartialPipe( piece ) );
				}
				segment.colorIndex = source.Color;
				list.AddSegment( segment );
			}
			return list;
		}

		private static HmiPartialPipe NewPartialPipe( PipePiece piece )
		{
			HmiPartialPipe partialPipe = new HmiPartialPipe();
			partialPipe.PipeId = piece.PipeId;
			partialPipe.StartNodeOrValveId = piece.StartId;
			partialPipe.StopNodeOrValveId = piece.StopId;
			return partialPipe;
		}

		/// <summary>
		/// Frees the native segment finder; a second call does nothing.
		/// </summary>
		private unsafe void RunFinalizer()
		{
			if( segmentFinder != null )
			{
				NativeData.Destroy( segmentFinder );
				segmentFinder = null;
			}
		}
	}
}
