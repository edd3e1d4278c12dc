using System;


namespace Syrofen.Calculations.Dynamic
{
	/// <summary>
	/// Thin view over a parsed pump link; every property reads through the stored reference.
	/// </summary>
	public class DWPumpLink : IHPumpLink
	{
		CPumpLink pumpLink;

		public DWPumpLink()
		{
		}

		public virtual unsafe int UpStreamNodeID 
		{ 
			get { return pumpLink.get_UpStreamNodeID(); }
		}

		public virtual unsafe int DownStreamNodeID 
		{ 
			get { return pumpLink.get_DownStreamNodeID(); }
		}

		public virtual unsafe int UpStreamBranchNumber 
		{ 
			get { return pumpLink.get_UpStreamBranchNumber(); }
		}

		public virtual unsafe int DownStreamBranchNumber 
		{ 
			get { return pumpLink.get_DownStreamBranchNumber(); }
		}

		public virtual unsafe int UpStreamNodeUpSectionNumber 
		{ 
			get { return pumpLink.get_UpStreamNodeUpSectionNumber(); }
		}

		public virtual unsafe int DownStreamNodeUpSectionNumber 
		{ 
			get { return pumpLink.get_DownStreamNodeUpSectionNumber(); }
		}

		public virtual unsafe int PumpLinkID 
		{ 
			get { return pumpLink.get_PumpLinkID(); }
		}

		/// <summary>
		/// Stores the reference without copying, so values are read from the parser's pump link on
		/// each access.
		/// </summary>
		internal void SetPumpLink( CPumpLink pumpLink )
		{
			this.pumpLink = pumpLink;
		}

		/// <summary>
		/// Only suppresses finalization of this wrapper.
		/// </summary>
		public void Release()
		{
			GC.SuppressFinalize( this );
		}

	}
}
