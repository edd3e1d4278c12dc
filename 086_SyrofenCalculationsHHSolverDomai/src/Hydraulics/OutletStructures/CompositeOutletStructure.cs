/*
 * Ordered list of outlet structures that also carries one headwater and one tailwater for the
 * whole group. Both are created in the constructor using this object's ID, and disposing only
 * empties the list.
 */
using System;
using System.Collections.Generic;

using H = Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	public class CompositeOutletStructure : List<IOutletStructure>, ICompositeOutletStructure
	{
		public CompositeOutletStructure( int ownerId, int id )
		{
			this.OwnerID = ownerId;
			this.ID = id;
			// ID must be assigned before these calls because each default element is built from
			// it.
			this.SetHeadwater( new Headwater( this.ID, "HW" ) );
			this.SetTailwater( new Tailwater( this.ID, "TW" ) );
		}

		#region Methods

		#region Public
		public void SetHeadwater( IOutletHeadwater headwater )
		{
			// Null is ignored, so Headwater keeps its previous value and, after construction,
			// never becomes null.
			if( headwater != null )
			{
				this.Headwater = headwater;
			}
		}

		public void SetTailwater( IOutletTailwater tailwater )
		{
			if( tailwater != null )
			{
				this.Tailwater = tailwater;
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			base.Clear();
		}

		#endregion

		#endregion
		#region Properties

		#region Public

		public DataType FormType
		{
			get
			{
				return DataType.FRMOUTLETS;
			}
		}

		public int OwnerID
		{
			get;
			private set;
		}

		public int ID
		{
			get;
			private set;
		}

		public string Label
		{
			get;
			set;
		}


		public IOutletHeadwater Headwater
		{
			get;
			private set;
		}

		public IOutletTailwater Tailwater
		{
			get;
			private set;
		}

		#endregion

		#endregion
	}
}
