using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiLinkLoopSearch
	{
		/// <summary>
		/// Frees the native search; a second call does nothing.
		/// </summary>
		protected unsafe void RunFinalizer()
		{
			if (loopSearch != null)
			{
				NativeData.Destroy(loopSearch);
				loopSearch = null;
			}
		}
	}
}
