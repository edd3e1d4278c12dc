using System;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiIdahoNetwork.
	/// </summary>
	public partial class HmiIdahoNetwork : HmiNetwork, IPressureNetwork, INetwork, IConnectivity
	{
		/// <summary>
		/// The HmiIdahoNetwork constructor.
		/// </summary>
		public HmiIdahoNetwork()
		{
		}

		/// <summary>
		/// Get the vertex data for the given vertex id.
		/// </summary>
		/// <param name="vertexId">The id of the desired vertex.</param>
		/// <returns>A HmiVertexData object</returns>
		public override unsafe IDirectedVertexData GetVertexData(int vertexId)
		{
			// The native call returns null for an id it has no data for; callers then receive null
			// instead of a wrapper.
			CIdahoVertexData *pData = (CIdahoVertexData *) CHmiUnmanagedNetwork.GetVertexData(network, vertexId);

			if(pData ==null)
				return null;
			
			// The wrapper holds the native pointer and does not copy the data, so it is only
			// usable while the network lives.
			HmiIdahoVertexData hmiVertexData = new HmiIdahoVertexData( pData );
			return hmiVertexData;
		}

		/// <summary>
		/// Get the edge data for the given edge id.
		/// </summary>
		/// <param name="edgeId">The id of the desired edge.</param>
		/// <returns>A HmiEdgeData object.</returns>		
		public virtual unsafe IPressureEdgeData GetEdgeData(int edgeId)
		{
			CIdahoEdgeData *pData = (CIdahoEdgeData *) CHmiUnmanagedNetwork.GetEdgeData(network, edgeId);	
		
			if(pData == null)
				return null;
			
			HmiIdahoEdgeData hmiEdgeData = new HmiIdahoEdgeData(pData);
			return hmiEdgeData;
		}

		/// <summary>
		/// Set the edge data for the given edge id.
		/// </summary>
		/// <param name="edgeid">The id of the desired edge.</param>
		/// <param name="edgeData"></param>		
		public virtual unsafe void SetEdgeData(int edgeid, IPressureEdgeData edgeData)
		{
			// The cast throws InvalidCastException for any IPressureEdgeData that is not an
			// HmiIdahoEdgeData, and a null edgeData fails when GetDataObject is called.
			CHmiUnmanagedNetwork.SetEdgeData(network, edgeid, ((HmiIdahoEdgeData) edgeData).GetDataObject() );
		}

		/// <summary>
		/// Release the network and suppress its finalization.
		/// </summary>
		public void ReleaseNativeNetwork()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
