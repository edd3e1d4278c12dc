using System.Collections;
using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiDijkstraSearch
	{
		/// <summary>
		/// A least-cost path search over the network that ignores directions; the derived
		/// searches replace it with their own through SetDijkstraSearchObject.
		/// </summary>
		unsafe public HmiDijkstraSearch(HmiNetwork network)
		{
			SetDijkstraSearchObject(CDijkstraSearch.Create(network.GetNetworkObject()));
		}

		/// <summary>
		/// Makes the search the one this object drives, freeing the one it had.
		/// </summary>
		unsafe protected void SetDijkstraSearchObject(CDijkstraSearch * search)
		{
			if (this.dijkstraSearch != null && this.dijkstraSearch != search)
				NativeData.Destroy(this.dijkstraSearch);
			this.dijkstraSearch = search;
		}

		/// <summary>
		/// Frees the native search; a second call does nothing.
		/// </summary>
		unsafe protected void ReleaseDijkstraSearch()
		{
			if (this.dijkstraSearch != null)
			{
				NativeData.Destroy(this.dijkstraSearch);
				this.dijkstraSearch = null;
			}
		}

		protected void RunFinalizer()
		{
			ReleaseDijkstraSearch();
		}

		unsafe public virtual int SourceVertex
		{
			set { this.dijkstraSearch->Target.Source = value; }
		}

		unsafe public virtual int TargetVertex
		{
			set { this.dijkstraSearch->Target.Target = value; }
		}

		/// <summary>
		/// Edge costs as edge id to number; edges without a cost are not used.
		/// </summary>
		unsafe public virtual void SetWeight(IDictionary idLengthDic)
		{
			this.dijkstraSearch->Target.SetWeight(idLengthDic);
		}

		unsafe public virtual void SetWeight(IList edgeIds, IList weights)
		{
			this.dijkstraSearch->Target.SetWeight(edgeIds, weights);
		}

		unsafe public virtual void SetAllWeightTo1()
		{
			this.dijkstraSearch->Target.SetAllWeightTo1();
		}

		/// <summary>
		/// Clears the path of the last run.
		/// </summary>
		unsafe public virtual void Reset()
		{
			this.dijkstraSearch->Target.Reset();
		}

		public virtual void Run()
		{
			Run(true);
		}

		unsafe public virtual bool PathFound()
		{
			return this.dijkstraSearch->Target.PathFound;
		}
	}
}
