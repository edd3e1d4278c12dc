namespace Syrofen.Network
{
	public partial class HmiIdahoNetwork
	{
		/// <summary>
		/// Vertex type of a junction in the water network.
		/// </summary>
		public const short JUNCTION = 1;

		/// <summary>
		/// Edge type of a pipe in the water network.
		/// </summary>
		public const short PIPE = 1;

		/// <summary>
		/// Releases the native network.
		/// </summary>
		protected void RunFinalizer()
		{
			ReleaseNetworkObjects();
		}
	}
}
