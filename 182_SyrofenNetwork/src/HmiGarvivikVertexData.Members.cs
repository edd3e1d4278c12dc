using static NativeMethods;

namespace Syrofen.Network
{
	public partial class HmiGarvivikVertexData
	{
		/// <summary>
		/// Frees the vertex record; the wrapper holds none afterwards.
		/// </summary>
		protected unsafe void ReleaseVertexData()
		{
			if (data != null)
			{
				delete(data);
				data = null;
			}
		}

		protected void RunFinalizer()
		{
			ReleaseVertexData();
		}
	}
}
