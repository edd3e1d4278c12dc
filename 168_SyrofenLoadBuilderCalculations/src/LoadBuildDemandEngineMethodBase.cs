using System.Collections;
using System.Runtime.InteropServices;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Narrows RunImpl to demand results. A result of any other type is passed on as null.
	/// </summary>
	public abstract class LoadBuildDemandEngineMethodBase : LoadBuildEngineMethodBase
	{
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract bool Run ( LoadBuildDemandResult pResult );

		public LoadBuildDemandEngineMethodBase()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool RunImpl ( LoadBuildResult pResult )
		{
			LoadBuildDemandResult pDemandResult = pResult as LoadBuildDemandResult;
			return Run ( pDemandResult );
		
		}

		/// <summary>
		/// Adds demand of one type to the node's result in resultCache (keyed by node ID), making
		/// the node's result on its first demand.
		/// </summary>
		protected static void AddNodeDemand ( IDictionary resultCache, int nodeID, int demandTypeIndex, int demandTypeCount, double demand, LoadBuildResult pResult )
		{
			LoadBuildNodeResult nodeResult = (LoadBuildNodeResult) resultCache[nodeID];
			if ( nodeResult == null )
			{
				nodeResult = new LoadBuildNodeResult ( nodeID, new LoadBuildDemandResultPair[demandTypeCount], pResult );
				resultCache[nodeID] = nodeResult;
			}
			if ( nodeResult.DemandResults[demandTypeIndex] == null )
				nodeResult.DemandResults[demandTypeIndex] = new LoadBuildDemandResultPair ( demand, demandTypeIndex, nodeID, pResult );
			else
				nodeResult.DemandResults[demandTypeIndex].LocalDemand += demand;
		}

		/// <summary>
		/// Fills the result with the demand types and the node results gathered in resultCache.
		/// </summary>
		protected static void SetNodeResults ( LoadBuildDemandResult pResult, string[] demandTypes, IDictionary resultCache )
		{
			pResult.Begin();
			pResult.InitializeDemandTypes ( demandTypes );
			foreach ( LoadBuildNodeResult nodeResult in resultCache.Values )
				pResult.AddNodeResult ( nodeResult );
			pResult.End();
		}
	}
}
