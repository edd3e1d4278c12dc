/*
 * Turns a list of conduits into a file object through subclass hooks. Each conduit is written into
 * a fresh target pipe in a fixed order: initialize, catchment, link data, load, upstream node,
 * downstream node. The pipe is then handed to the branch manager. When all conduits are done, the
 * branch manager's sorted pipe list is added to the file, and the file is returned. The subclass
 * keeps the current pipe between hooks, so every hook relies on InitializeTargetPipe having run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.FenleLix.Domain;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export
{
	public abstract class FenleLixDataToFenleLixFileProcessor
	{
		private List<FenleLixConduit> _SourceConduits;
		private Func<FenleLixConduit, string> _PipeNumberGetter;
		private IFenleLixFile _FenleLixFile;
		private IBranchManager _BranchManager;
		private MDDataLoaderFactory _Factory;
		private IProgressIndicator _ProgressIndicator;

		protected abstract IFenleLixFile GetNewFenleLixFile();
		protected abstract IPipe GetCurrentPipe();
		protected abstract void InitializeTargetPipe();
		protected abstract void SetUpstreamNodeData( FenleLixNode node );
		protected abstract void SetDownstreamNodeData( FenleLixNode node );
		protected abstract void ApplyCatchmentDataToPipe( List<FenleLixCatchment> catchment );
		protected abstract void SetPipeData( string pipeNumber, double diameter, double length, double mannings, double darcy, double upstreamInvert, double downstreamInvert, int barrelCount, double inletCoeff );
		protected abstract void ApplyBaseLoadToPipe( double baseFlow );

		public FenleLixDataToFenleLixFileProcessor( IProgressIndicator progressIndicator, MDDataLoaderFactory factory,
																			IBranchManager branchManager, Func<FenleLixConduit, string> pipeNumberGetter)
		{
			_Factory = factory;
			_ProgressIndicator = progressIndicator;
			_BranchManager = branchManager;
			_PipeNumberGetter = pipeNumberGetter;
		}		

		public IFenleLixFile ProcessConduits(IList<FenleLixConduit> conduits)
		{
			_FenleLixFile = GetNewFenleLixFile();
			// A copy kept for subclasses through SourceConduits; the loop below still goes over
			// the caller's list.
			_SourceConduits = new List<FenleLixConduit>( conduits );

			foreach (FenleLixConduit conduit in conduits)
			{
				_ProgressIndicator.AddTask("Writing Pipe: " + conduit.Label);
				_ProgressIndicator.IncrementTask();
				_ProgressIndicator.BeginTask(1);

				ProcessConduit(conduit);

				_ProgressIndicator.EndTask();
			}
			
			// Pipes reach the file in the branch manager's sorted order, not in the order the
			// conduits were processed.
			ApplyPipesToFile( GetCreatedPipes() );

			return _FenleLixFile;
		}

		protected virtual void ApplyPipesToFile( IEnumerable<IPipe> pipes )
		{
			_FenleLixFile.AddPipes( pipes );
		}
		protected IEnumerable<IPipe> GetCreatedPipes()
		{
			return _BranchManager.GetSortedPipeList();
		}

		private void ProcessConduit(FenleLixConduit conduit)
		{
			// Must come first, because the later hooks write into the pipe this creates and
			// ManagePipe passes on that same pipe.
			InitializeTargetPipe();
			SetCatchmentData(conduit);
			SetLinkData(conduit);
			SetLoadData(conduit);
			SetUpstreamNodeData(conduit.StartNode);
			SetDownstreamNodeData(conduit.StopNode);
			ManagePipe();
		}
		protected void ManagePipe()
		{
			_BranchManager.AddPipe( GetCurrentPipe() );
		}
		
		private void SetCatchmentData(FenleLixConduit conduit)
		{
			// When both the start node and the conduit have catchments, their lists are joined
			// with Union, which drops equal entries. When neither has any, the catchment hook is
			// not called at all.
			if (conduit.StartNode.HasCatchment && conduit.HasCatchment)
				ApplyCatchmentDataToPipe(conduit.StartNode.Catchments.Union(conduit.Catchments).ToList());
			else if (conduit.HasCatchment)
				ApplyCatchmentDataToPipe(conduit.Catchments);
			else if (conduit.StartNode.HasCatchment)
				ApplyCatchmentDataToPipe(conduit.StartNode.Catchments);
		}

		private void SetLinkData(FenleLixConduit conduit)
		{
			SetPipeData(_PipeNumberGetter(conduit), 
				conduit.Diameter, 
				conduit.Length, 
				conduit.ManningsRoughness, 
				conduit.DarcyE,
				conduit.GetUpstreamInvert(), 
				conduit.GetDownstreamInvert(),
				conduit.BarrelCount,
				conduit.InletCoefficient);
		}

		private void SetLoadData(FenleLixConduit conduit)
		{
			// Base flow is the conduit's injected flow plus its start node's injected inflow, so
			// 0.5 and 1.2 give 1.7.
			double initialFlow = conduit.InjectedFlow + conduit.StartNode.InjectedInflow;
			ApplyBaseLoadToPipe(initialFlow);
		}

		protected MDDataLoaderFactory Factory { get { return _Factory; } }
		protected List<FenleLixConduit> SourceConduits { get { return _SourceConduits; } }
	}
}
