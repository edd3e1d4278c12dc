using System;

using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Tailwater condition for the outlets. It may be a constant, a downstream channel, or
	/// elevation-flow tables, depending on TailwaterType.
	/// </summary>
	public class Tailwater : HHElementBase, IOutletTailwater, ITaggable
	{
		public Tailwater( int ownerID, string label )
			: base( DataType.FRMOTTWNRM, ownerID, ownerID )
		{
			this.Label = label;
			// Tolerances is created here and cannot be replaced, so it is never null.
			this.Tolerances = new TailwaterTolerances();
			// The array length is fixed at eleven. The reference cannot be replaced, but its
			// entries can be written.
			this.SpotElevations = new double[11];
		}

		public IDataHeader GetHeader()
		{
			IDataHeader header = new DataHeader( FormType, OwnerID, ID, Label, String.Empty );
			header.Tag = Tag;
			return header;
		}

		/// <summary>
		/// Gets or sets the type of the tailwater.
		/// </summary>
		/// <value>The type of the tailwater.</value>
		public H.TailwaterTypeEnum TailwaterType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the constant tailwater.
		/// </summary>
		/// <value>The constant tailwater.</value>
		public double ConstantTailwater
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the downstream channel DataHeader.
		/// </summary>
		/// <value>The downstream channel DataHeader.</value>
		public IDataHeader DownstreamChannel
		{
			// Header references to channel data. They start null and stay null until set.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the downstream channel invert.
		/// </summary>
		/// <value>The downstream channel invert.</value>
		public double ChannelInvert
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the downstream channel slope.
		/// </summary>
		public double ChannelSlope
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the minimum.
		/// </summary>
		/// <value>The minimum.</value>
		public double Minimum
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the increment.
		/// </summary>
		/// <value>The increment.</value>
		public double Increment
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the maximum.
		/// </summary>
		/// <value>The maximum.</value>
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

		/// <summary>
		/// Gets or sets a flag indicating if tailwater elevartion is variable.
		/// </summary>
		public bool StoreEQTW
		{
			// When set, EQTW supplies a variable tailwater elevation in place of
			// ConstantTailwater.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the storage elevation/flow header.
		/// </summary>
		/// <value>The storage elevation/area data header.</value>
		public IDataHeader EQTW
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the storage elevation/flow area header.
		/// </summary>
		/// <value>The storage area header.</value>
		public IDataHeader ElevationFlowAreaChannel
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the storage elevation/flow header.
		/// </summary>
		/// <value>The storage elevation/flow data header.</value>
		public IDataHeader ElevationFlowChannel
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the tailwater convergence tolerances.
		/// </summary>
		/// <value>The tailwater convergence tolerances.</value>
		public IOutletTailwaterTolerances Tolerances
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
