using System.Collections;
using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiPathToNearestElementOfTypeSearch
	{
		/// <summary>
		/// The node the path starts from.
		/// </summary>
		public unsafe int StartVertex
		{
			set { CPathToNearestElementOfTypeSearch.SetStartVertex(pathToElementSearch, value); }
		}

		/// <summary>
		/// Pipe costs as pipe id to number; pipes without a cost are not used.
		/// </summary>
		public unsafe void SetWeight(IDictionary idWeightDic)
		{
			CPathToNearestElementOfTypeSearch.SetWeight(pathToElementSearch, idWeightDic);
		}

		/// <summary>
		/// Frees the native search; a second call does nothing.
		/// </summary>
		protected unsafe void RunFinalizer()
		{
			if (pathToElementSearch != null)
			{
				NativeData.Destroy(pathToElementSearch);
				pathToElementSearch = null;
			}
		}
	}
}
