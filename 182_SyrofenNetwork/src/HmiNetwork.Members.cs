using System.Runtime.InteropServices;

using static NativeMethods;

namespace Syrofen.Network
{
	public partial class HmiNetwork
	{
		///
		/// Add a vertex to network
		///
		public virtual unsafe void AddVertex(int vertexId, short type, [MarshalAs(UnmanagedType.U1)]bool isActive)
		{
			CHmiUnmanagedNetwork_AddVertex(this.network, vertexId, type, isActive);
		}

		///
		/// Add a vertex to network with default active status
		///
		public virtual unsafe void AddVertex(int vertexId, short type)
		{
			CHmiUnmanagedNetwork_AddVertex(this.network, vertexId, type, true);
		}
	}
}
