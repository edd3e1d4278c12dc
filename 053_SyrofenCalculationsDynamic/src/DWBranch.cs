using System;

namespace Syrofen.Calculations.Dynamic
{
	/// <summary>
	/// Thin view over a parsed branch; it stores only the reference handed to SetBranch and reads
	/// every value through it.
	/// </summary>
	public class DWBranch : IHBranch
	{
		CBranch br;

		public DWBranch()
		{
		}

		public virtual unsafe int NumberOfNodes
		{
			get{ return br.get_NumberOfNodes(); }
		}
		public virtual unsafe int NumberOfEdges
		{
			get{ return br.get_NumberOfEdges(); }
		}
		public virtual unsafe int GetNodeID(int index)
		{		
			return br.GetNodeID( index );
		}
		public virtual unsafe int GetEdgeID(int index) 
		{ 
			return br.GetEdgeID( index );
		}

		public virtual unsafe int NumberOfSections
		{
			get 
			{
				return br.get_NumberOfSections();
			}
		}

		public virtual int BranchNumber
		{
			get{ return br.get_BranchNumber(); }
		}
		public virtual int DownStreamBranchNumber
		{
			get{ return br.get_DownStreamBranchNumber(); }
		}
		public virtual int DownStreamUpSectionNumber
		{
			get{ return br.get_DownStreamUpSectionNumber(); }
		}
		public virtual int UpStreamBranchNumber
		{
			get{ return br.get_UpStreamBranchNumber(); }
		}
		public virtual int UpStreamUpSectionNumber
		{
			get{ return br.get_UpStreamUpSectionNumber(); }
		}
		public virtual bool IsStorageOutletBranch
		{
			get{ return br.get_IsStorageOutletBranch(); }
		}
		public virtual bool IsSingleStorageNodeBranch
		{
			get{ return br.get_IsSingleStorageNodeBranch(); }
		}

		/// <summary>
		/// Stores the reference as given, with no copy, so the data stays with the parser that owns
		/// the branch.
		/// </summary>
		internal void SetBranch( CBranch br )
		{
			this.br = br;
		}

		public void Release()
		{
			GC.SuppressFinalize( this );
		}
	}


}
