using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

namespace Syrofen.Network.Segmentation
{
	/// <summary>
	/// The PercentProgressEventArgs class handles the percent-process events of segmentation.
	/// </summary>
	public class PercentProgressCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Constructs a new PercentProgressEventArgs class containing the
		/// percentage progress and a flag to cancel the currently process.
		/// </summary>
		/// <param name="cancel">Cancel flag.</param>
		public PercentProgressCancelEventArgs([ MarshalAs( UnmanagedType.U1 ) ] bool cancel ) : base ( cancel ) {}

		/// <summary>
		/// Zero until SetPercentProgress is called by the segmentation loop.
		/// </summary>
		private int percentProgress;

		/// <summary>
		/// Gets the number of that represent percentage progress.
		/// </summary>
		public int PercentProgress{ get{ return percentProgress; } }

		/// <summary>
		/// Set the PercentProgress
		/// </summary>
		internal void SetPercentProgress( int progress ){ percentProgress = progress; }
	}

	/// <summary>
	/// Contains information about segmenting the network --
	/// dividing the network into isolatable segments.
	/// </summary>
	public partial class HmiSegmentation
	{
		private unsafe CSegmentFinder *segmentFinder;

		private HmiNetwork network;

		private ArrayList isolationLinkList;
		private short numberOfSegmentColors;
		private int numberOfNodes;

		
		/// <summary>
		/// A modification to support outage set processing.  The OutageSet  
		/// belongs to a known segment, but the individual pipes may not be in 
		/// the same segment.  Therefore it is necessary to account for both 
		/// lists for complete data processing.  The progress bar has to work 
		/// differently depending on the task that is being implemented.
		/// </summary>
		private int numberOfOutageSetCreated;
		/// <summary>
		/// Divisor of outage-set progress; must be set before any outage-set progress is reported.
		/// </summary>
		private int numberOfSegments;

		private event EventHandler segmentationStarted = null;
		private event EventHandler segmentationSegmentProcess = null;
		private event EventHandler segmentationOutageSetProcess = null;
		private event EventHandler segmentationSegmentGraphProcess = null;
		private event EventHandler segmentationCreateIdsProcess = null;

		private event EventHandler segmentationFinished = null;

		/// <summary>
		/// Shared by every progress event, so a handler setting Cancel stops the running loop at
		/// its next check.
		/// </summary>
		private PercentProgressCancelEventArgs cancelEvArgs; 

		/// <summary>
		/// Constructs an HmiSegmentation object.
		/// </summary>
		/// <param name="network">The network to segment.</param>
		public unsafe HmiSegmentation(HmiNetwork network)
		{
			segmentationStarted = null;
			segmentationSegmentProcess = null;
			segmentationOutageSetProcess = null;
			segmentationSegmentGraphProcess = null;
			segmentationCreateIdsProcess = null;
			segmentationFinished = null;

			CSegmentFinder *allocated = (CSegmentFinder *) NativeModule.New(544);
			try
			{
				// Init needs the native network; if it throws the raw block is freed and no finder
				// is kept.
				segmentFinder = allocated != null ? CSegmentFinder.Init( allocated, network.GetNetworkObject() ) : null;
			}
			catch
			{
				NativeModule.Delete(allocated);
				throw;
			}

			this.network = network;
			isolationLinkList = new ArrayList();
			// Snapshot of the vertex count taken at construction.
			numberOfNodes = network.NumberOfVertexes;
		}

		/// <summary>
		/// Create all segments for network without progress indicator.
		/// </summary>
		/// <param name="findOutageSet">true to find out age set</param>
		/// <param name="createSegmentationGraph">true to create segmetation graph</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateAllSegments( [ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet, 
			[ MarshalAs( UnmanagedType.U1 ) ] bool createSegmentationGraph  )
		{
			// Runs the whole native segmentation in one call, with no progress reporting or
			// cancellation.
			CSegmentFinder.CreateAllSegments( segmentFinder, findOutageSet, createSegmentationGraph);

			// Graph links are only copied when the native graph was built.
			if( createSegmentationGraph ) 
				CreateSegmentIsolationLinks();

			return CreateSegmentList();
		}
		
		/// <summary>
		/// Create all segments for network (with progress indicator).
		/// </summary>
		/// <param name="findOutageSet">true to find out age set</param>
		/// <param name="createSegmentationGraph">true to create segmetation graph</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateAllSegmentsWithEvents( [ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet, 
			[ MarshalAs( UnmanagedType.U1 ) ] bool createSegmentationGraph)
		{
			// Pipe and valve data must be loaded before any iteration; cancelEvArgs is reset so an
			// old cancel does not stop this run.
			CSegmentFinder.LoadPipeValveInfo( segmentFinder );
			cancelEvArgs = new PercentProgressCancelEventArgs ( false );

			if (segmentationStarted != null)
				segmentationStarted( this, EventArgs.Empty );

			// Initialize pipe close valve iterators from the beginning
			CSegmentFinder.Restart(segmentFinder);

			bool hasMorePipes;
			while(true)
			{
				// The pipe just found is processed even when FindNext reports it was the last one,
				// so progress is raised before breaking.
				hasMorePipes = CSegmentFinder.FindNext(segmentFinder);

				OnSegmentationSegmentProcess();
				// Cancel clears the native index and returns an empty list; partial results are
				// discarded.
				if (cancelEvArgs.Cancel)
				{
					CSegmentFinder.ClearIndex(segmentFinder);
					return new HmiSegmentList(0);
				}

				// Skip the loop when there is no more pipes to process
				if(!hasMorePipes)
					break;
			}
        
			// These three steps run in order after all pipes are found, each followed by a
			// progress report.
			CSegmentFinder.FindBoundaryPointsForOpenClosedValves( segmentFinder );
			OnSegmentationSegmentProcess();

			CSegmentFinder.AugmentSegmentsWithClosedPipes( segmentFinder );
			OnSegmentationSegmentProcess();
			
			CSegmentFinder.AugmentSegmentsWithIsolationValves( segmentFinder );
			OnSegmentationSegmentProcess();

			if(findOutageSet)
			{
				// Editing the scenario before this point will produce different segment ids 
				// than would appear after triggering recalculate or solve, because the 
				// segments are being created on demand. This command will cause them to 
				// be created right away instead.
				CSegmentFinder.CreateAllSegments( segmentFinder );

				// Segment count feeds the outage-set percentage: with 8 segments, 2 sets done
				// gives 25.
				numberOfSegments = CSegmentFinder.GetNumberOfSegments( segmentFinder );
				numberOfOutageSetCreated = 0;

				do
				{
					// Initialize segment iterators from the beginning
					CSegmentFinder.RestartOutageSet( segmentFinder );
					hasMorePipes = CSegmentFinder.FindNextOutageSet( segmentFinder );

					// Counted before reporting, so the first report already shows progress above
					// zero.
					numberOfOutageSetCreated++;
					OnSegmentationOutageSetProcess();
					if (cancelEvArgs.Cancel)
					{
						CSegmentFinder.ClearIndex(segmentFinder);
						return new HmiSegmentList(0);
					}

					// Skip the loop when there is no more pipes to process
					if(!hasMorePipes)
						break;
				}while( true );
			}

			if( createSegmentationGraph )
			{
				CSegmentFinder.FindSegmentIsolationLinks( segmentFinder );
				
				// Coloring uses the existing adjacency graph.
				numberOfSegmentColors = CSegmentFinder.GetColorOfSegmentationGraph( segmentFinder );
			}

			// Finalizes node identifiers for segments, and for outage sets when requested, before
			// the list is built.
			CSegmentFinder.FixupSegmentNodeIdentifiers( segmentFinder, findOutageSet );

			if(segmentationFinished != null)
				segmentationFinished( this, EventArgs.Empty );

			// Index cleared on success as well as on cancel, before the managed list is built.
			CSegmentFinder.ClearIndex(segmentFinder);
			return CreateSegmentList();
		}

		/// <summary>
		/// Create all closable pipe segments.
		/// </summary>
		/// <param name="findOutageSet">true to create outage set</param>
		/// <param name="createSegmentationColorIndex">true to create segmentation color index</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateAllClosablePipeSegments( [ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet,
			[ MarshalAs( UnmanagedType.U1 ) ] bool createSegmentationColorIndex)
		{
			// Here the started event is raised before loading pipe valve info, unlike the events
			// path above.
			if (segmentationStarted != null)
				segmentationStarted( this, EventArgs.Empty );

			CSegmentFinder.LoadPipeValveInfo( segmentFinder );
			cancelEvArgs = new PercentProgressCancelEventArgs ( false );

			// Do not consider close valve identifiers
			CSegmentFinder.IgnoreValves( segmentFinder );
			
			if(findOutageSet)
			{
				// Editing the scenario before this point will produce different segment ids 
				// than would appear after triggering recalculate or solve, because the 
				// segments are being created on demand. This command will cause them to 
				// be created right away instead.
				CSegmentFinder.CreateAllSegments( segmentFinder );

				numberOfSegments = CSegmentFinder.GetNumberOfSegments( segmentFinder );
				numberOfOutageSetCreated = 0;

				bool hasMorePipes;
				do
				{
					// Initialize segment iterators from the beginning
					CSegmentFinder.RestartOutageSet( segmentFinder );
					hasMorePipes = CSegmentFinder.FindNextOutageSet( segmentFinder );

					numberOfOutageSetCreated++;
					OnSegmentationOutageSetProcess();
					if (cancelEvArgs.Cancel)
					{
						CSegmentFinder.ConsiderValves( segmentFinder );
						CSegmentFinder.ClearIndex(segmentFinder);
						return new HmiSegmentList(0);
					}

					// Skip the loop when there is no more pipes to process
					if(!hasMorePipes)
						break;
				}while( true );
			}

			if( createSegmentationColorIndex )
			{
				// Isolation links are found without valves to match the valve-free segmentation.
				CSegmentFinder.FindSegmentIsolationLinksWithoutValves( segmentFinder );

				// Coloring uses the existing adjacency graph.
				numberOfSegmentColors = CSegmentFinder.GetColorOfSegmentationGraph( segmentFinder );
			}

			// Consider close valve identifiers again
			CSegmentFinder.ConsiderValves( segmentFinder );

			CSegmentFinder.FixupSegmentNodeIdentifiers( segmentFinder, findOutageSet );

			CSegmentFinder.ClearIndex(segmentFinder);

			if(segmentationFinished != null)
				segmentationFinished( this, EventArgs.Empty );

			return CreateSegmentList();
		}

		/// <summary>
		/// Create all closable pipe segments without progress indicator.
		/// </summary>
		/// <param name="findOutageSet">true to create outage set</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public HmiSegmentList CreateAllClosablePipeSegments( [ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet )
		{
			// Always builds the color index.
			return this.CreateAllClosablePipeSegments( findOutageSet, 
				true );
		}

		/// <summary>
		/// Create portion of the network that only contains selected pipes.
		/// </summary>
		/// <param name="pipeIds">Identifiers of the selected pipes.</param>
		/// <param name="findOutageSet">true to find outages set</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public HmiSegmentList CreateSelectedClosablePipeSegments( HmIDCollection pipeIds, 
			[ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet )
		{
			return CreateSelectedClosablePipeSegments(pipeIds, findOutageSet, true);
		}

		/// <summary>
		/// Create segments for network containes only selected nodes and pipes.
		/// </summary>
		/// <param name="pipeIds">Pipe identidiers</param>
		/// <param name="nodeIds">Node identifiers</param>
		/// <param name="mergeAdjacent">true to merge adjacent</param>
		/// <param name="findOutageSet">true to find outage set</param>
		/// <param name="createSegmentationGraph">true to create segmentation graph</param>
		/// <param name="considerValves">true to consider closed valve</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateSegmentsForNodesAndPipes( HmIDCollection pipeIds, 
			HmIDCollection nodeIds,
			[ MarshalAs( UnmanagedType.U1 ) ] bool mergeAdjacent, 
			[ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet, 
			[ MarshalAs( UnmanagedType.U1 ) ] bool createSegmentationGraph,
			[ MarshalAs( UnmanagedType.U1 ) ] bool considerValves)
		{
            // Default is to consider close valves.
            // Do not consider close valves

			if(!considerValves)
				CSegmentFinder.IgnoreValves( segmentFinder );
			
			// The overload without considerValves runs with the finder's current valve setting.
			HmiSegmentList segmentList = this.CreateSegmentsForNodesAndPipes( pipeIds, nodeIds, mergeAdjacent, 
				findOutageSet, createSegmentationGraph );

			// Restored only when it was switched off, leaving the default of considering valves.
			if(!considerValves)
				CSegmentFinder.ConsiderValves( segmentFinder );

			return segmentList;
		}
		
		/// <summary>
		/// Create segment to contain one single node
		/// </summary>
		/// <param name="nodeId">Node identifier</param>
		/// <param name="findOutageSet">true to find outage set</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateSegmentForOneNode(int nodeId, [ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet )
		{
			CSegmentFinder.CreateSegmentForOneNode( segmentFinder, nodeId, findOutageSet );
			return CreateSegmentList();
		}

		/// <summary>
		/// Create segment to contain one single pipe.
		/// </summary>
		/// <param name="pipeId">Pipe identifer</param>
		/// <param name="findOutageSet">true to find outage set</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateSegmentForOnePipe(int pipeId, [ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet )
		{
			CSegmentFinder.CreateSegmentForOnePipe( segmentFinder, pipeId, findOutageSet );
			return CreateSegmentList();
		}

		/// <summary>
		/// Create segment to contain one single pipe starting from specific start valve.
		/// </summary>
		/// <param name="pipeId">Pipe identifier</param>
		/// <param name="nextValveIndex">Set the next list of closed valves index</param>
		/// <param name="findOutageSet">true to find outage set</param>
		/// <returns>Returns a HmiSegmentList object</returns>
		public unsafe HmiSegmentList CreateSegmentForPipePointWithNextValveIndex(int pipeId, 
			int nextValveIndex,
			[ MarshalAs( UnmanagedType.U1 ) ] bool findOutageSet )
		{
			CSegmentFinder.CreateSegmentForPipePointWithNextValveIndex( segmentFinder, pipeId, nextValveIndex, findOutageSet);
			return CreateSegmentList();
		}

		/// <summary>
		/// Get segemnt graph links
		/// </summary>
		/// <returns>Returns IList interface used for random access to collection</returns>
		public ArrayList GetSegmentGraphLinks()
		{
			return isolationLinkList;
		}

		/// <summary>
		/// Get number of segment colors
		/// </summary>
		/// <returns>Returns the number of segment colors</returns>
		public short NumberOfSegmentColors
		{
			get{ return numberOfSegmentColors; }
		}

		private void OnSegmentationStarted()
		{
			if(segmentationStarted != null)
				segmentationStarted( this, EventArgs.Empty );
		}

		private unsafe void OnSegmentationSegmentProcess()
		{
			if (segmentationSegmentProcess != null)
			{
				// Percentage comes from the native finder, queried only when a handler is
				// attached.
				int percentageProcess= CSegmentFinder.PercentageSegmentDone( segmentFinder );

				cancelEvArgs.SetPercentProgress( percentageProcess );
				segmentationSegmentProcess( this, cancelEvArgs );
			}
		}

		private void OnSegmentationOutageSetProcess()
		{
			if (segmentationOutageSetProcess != null)
			{
				// Integer percent clamped to 0..100; zero segments throws DivideByZeroException,
				// since nothing guards the divisor.
				int progress = (numberOfOutageSetCreated * 100)/numberOfSegments;
				if (progress<0)
					progress = 0;
				if (progress>100)
					progress = 100;
				cancelEvArgs.SetPercentProgress( progress );
				
				segmentationOutageSetProcess( this, cancelEvArgs );
			}
		}

		private void OnSegmentationSegmentGraphProcess()
		{
			if (segmentationSegmentGraphProcess != null)
				segmentationSegmentGraphProcess( this, cancelEvArgs );
		}

		private void OnSegmentationFinished()
		{
			if (segmentationFinished != null)
				segmentationFinished( this, EventArgs.Empty );
		}

		private void OnSegmentationCreateIdsProcess()
		{
			if (segmentationCreateIdsProcess != null)
				segmentationCreateIdsProcess( this, EventArgs.Empty );
		}
		
		/// <summary>
		/// Define event handler -- segmentationStarted.
		/// </summary>
		public event EventHandler SegmentationStarted
		{
			add	{	segmentationStarted += value;	}	
			remove { segmentationStarted -= value; }
		}

		/// <summary>
		/// Define event handler -- segmentationSegmentProcess.
		/// </summary>
		public event EventHandler SegmentationSegmentProcess
		{
			add	{	segmentationSegmentProcess += value;	}
			remove { segmentationSegmentProcess -= value; }		
		}

		/// <summary>
		/// Define event handler -- segmentationOutageSetProcess.
		/// </summary>
		public event EventHandler SegmentationOutageSetProcess
		{
			add	{	segmentationOutageSetProcess += value;	}
			remove { segmentationOutageSetProcess -= value; }		
		}

		/// <summary>
		/// Define event handler -- segmentationSegmentGraphProcess.
		/// </summary>
		public event EventHandler SegmentationSegmentGraphProcess
		{
			add	{	segmentationSegmentGraphProcess += value;	}
			remove { segmentationSegmentGraphProcess -= value; }		
		}

		/// <summary>
		/// Define event handler -- segmentationCreateIdsProcess.
		/// </summary>
		public event EventHandler SegmentationCreateIdsProcess
		{
			add	{	segmentationCreateIdsProcess += value;	}
			remove { segmentationCreateIdsProcess -= value; }		
		}

		/// <summary>
		/// Define event handler -- segmentationFinished.
		/// </summary>
		public event EventHandler SegmentationFinished
		{
			add	{	segmentationFinished += value;	}
			remove { segmentationFinished -= value; }		
		}

		/// <summary>
		/// Release the segmentation and suppress its finalization.
		/// </summary>
		public void ReleaseNativeSegmentation()
		{
			// Suppress first so the finalizer is not run again after this explicit release.
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
