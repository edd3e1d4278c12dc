using NativeStandard;
namespace Syrofen.Water.Skeletonizer.Engine
{
	/// <summary>
	/// Holds native maps of immune pipes, nodes and valves; the clear methods empty the maps but do
	/// not free the map objects themselves.
	/// </summary>
	public partial class CImmuneElementManager
	{
		// Pipe immunity is stored in a binary tree

		//standard map
		private unsafe NativeElementMap*  m_PipeMap;

		// Node inmmunity is saved on a priority queue as the standard c++ map container. 
		// The reason behind this is because for each pipe that is removed, we need to
		// find out of it's connecting nodes are immune to deletion.

		//standard map
		private unsafe NativeElementMap*  m_NodeMap;

		//standard map
		private unsafe NativeElementMap*  m_ValveMap;
		private CDataBrokerManager dataBrokerMan;

		/// <summary>
		/// Clears all pipes from the start state
		/// </summary>
		public unsafe void ClearAllPipes() 
		{
			// deallocate all memory associated with this given map
			m_PipeMap->clear();
		}

		/// <summary>
		/// Clears all nodes from the start state
		/// </summary>
		public unsafe void ClearAllNodes() 
		{
			// deallocate all memory associated with this given map
			m_NodeMap->clear();
		}
    }
}
