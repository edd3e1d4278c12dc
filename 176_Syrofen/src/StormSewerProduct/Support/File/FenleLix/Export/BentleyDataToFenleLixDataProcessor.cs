/*
 * Collects conduits from the loader factory for a list of pipe IDs, in the order given, and
 * reports one progress step per pipe. Once every conduit is loaded, the node for the outfall ID is
 * told to orient toward its outflow pipe. The collected list is then returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export
{
	public class BentleyDataToFenleLixDataProcessor
	{
		private IProgressIndicator _ProgressIndicator;
		private IList<FenleLixConduit> _Conduits;

		public BentleyDataToFenleLixDataProcessor( MDDataLoaderFactory loaderFactory, int outfallID, IProgressIndicator progressIndicator)
		{
			Factory = loaderFactory;
			_ProgressIndicator = progressIndicator;
			OutfallID = outfallID;
		}

		public IList<FenleLixConduit> LoadConduitData(IList<int> pipeIDs)
		{
			// A new list is made on each call, so the list returned holds only the conduits for
			// this call's IDs.
			_Conduits = new List<FenleLixConduit>();

			_ProgressIndicator.AddTask("Process Conduits");
			_ProgressIndicator.IncrementTask();
			_ProgressIndicator.BeginTask(pipeIDs.Count);

			foreach (int pipeID in pipeIDs)
			{
				_ProgressIndicator.IncrementStep();
				ProcessConduit(pipeID);	
			}
			// Runs once, after the loop, on the single node for the outfall ID.
			OrientConduitsTowardsOutfalls();

			_ProgressIndicator.EndTask();

			return _Conduits;
		}

		private void OrientConduitsTowardsOutfalls()
		{
			Factory.GetFenleLixNodeData( OutfallID ).OrientTowardsOutflowPipe();
		}

		protected MDDataLoaderFactory Factory { get; private set; }

		private void ProcessConduit(int pipeID)
		{
			var oneToOneConduit = Factory.ConduitDataLoader.GetElement( pipeID );
			_Conduits.Add( oneToOneConduit );
		}
		private int OutfallID { get; set; }
	}
}
