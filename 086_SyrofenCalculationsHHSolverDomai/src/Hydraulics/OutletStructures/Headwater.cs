/*
 * Headwater element that holds a minimum, increment and maximum range, a fixed array of eleven
 * spot elevations, and a tag that is copied into each header it produces.
 */
using System;

using H = Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	public class Headwater : HHElementBase, IOutletHeadwater
	{
		/// <summary>
		/// Passes id as both the owner and the ID arguments of the base.
		/// </summary>
		public Headwater( int id, string label )
			: base( DataType.FRMOTHWELV, id, id )
		{
			this.Label = label;
			this.SpotElevations = new double[11];
		}

		public IDataHeader GetHeader()
		{
			IDataHeader header = new DataHeader( FormType, OwnerID, ID, Label, String.Empty );
			header.Tag = Tag;
			return header;
		}

		public double Minimum
		{
			get;
			set;
		}

		public double Increment
		{
			get;
			set;
		}

		public double Maximum
		{
			get;
			set;
		}

		public double[] SpotElevations
		{
			get;
			private set;
		}

		public object Tag
		{
			get;
			set;
		}
	}
}
