using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Network
{
	public partial class HmiDisconnectedSubNetworkSearch
	{
		/// <summary>
		/// The position of each node (node id to GeometryPoint), from which each subnetwork gets
		/// its bounding box.
		/// </summary>
		unsafe public void SetNodeCoordinate(IDictionary nodeCoordinates)
		{
			IDictionaryEnumerator enumerator = nodeCoordinates.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (!(enumerator.Value is GeometryPoint))
					continue;
				GeometryPoint point = (GeometryPoint)enumerator.Value;
				m_subNetworkFinder->SetNodeCoordinate((int)enumerator.Key, point.x, point.y);
			}
		}
	}
}
