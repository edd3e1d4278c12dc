using System;

namespace Syrofen.Calculations.Dynamic
{
	/// <summary>
	/// Thin view over a native branch; it stores only the pointer handed to SetBranch and reads
	/// every value through it.
	/// </summary>
	public class DWBranch : IHBranch
	{
		unsafe CBranch* br;

		public DWBranch()
		{
		}

		public virtual unsafe int NumberOfNodes
		{
			get{ return br->get_NumberOfNodes(); }
		}
		public virtual unsafe int NumberOfEdges
		{
			get{ return br->get_NumberOfEdges(); }
		}
		public virtual unsafe int GetNodeID(int index)
		{		
			return br->GetNodeID( index );
		}
		public virtual unsafe int GetEdgeID(int index) 
		{ 
			return br->GetEdgeID( index );
		}

		public virtual unsafe int NumberOfSections
		{
			get 
			{
				return br->get_NumberOfSections();
			}
		}

		/// <summary>
		/// Stores the pointer as given, with no copy, so the data stays with whoever owns the
		/// native branch.
		/// </summary>
		internal unsafe void SetBranch( CBranch* br )
		{
			this.br = br;
		}

		public void Release()
		{
			GC.SuppressFinalize( this );
		}
	}


}
