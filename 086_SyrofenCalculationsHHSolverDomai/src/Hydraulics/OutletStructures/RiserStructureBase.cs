using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Riser base shared by inlet boxes and standpipes. It covers weir flow over the crest and
	/// orifice flow once submerged.
	/// </summary>
	public abstract class RiserStructureBase : OutletStructureBase, IStructureRiser
	{
		public RiserStructureBase( DataType fType, int ownerId, int id, int counter, H.RiserType riserType )
			: base( fType, ownerId, id, counter, H.OutletStructureType.Riser )
		{
			// The riser type is fixed at construction and the structure type is always Riser.
			this.RiserType = riserType;
		}

		public H.RiserType RiserType
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to [use orifice depth to crest].
		/// </summary>
		/// <value><c>true</c> if [use orifice depth to crest]; otherwise, <c>false</c>.</value>
		public bool UseOrificeDepthToCrest
		{
			// Selects whether orifice head is measured from the crest rather than from another
			// reference.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [use submergence weir equation].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use submergence weir equation]; otherwise, <c>false</c>.
		/// </value>
		public bool UseSubmergenceWeirEquation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the entrance velocity loss coefficient.
		/// </summary>
		/// <value>The entrance velocity loss coefficient.</value>
		public double EntranceVelocityLossCoefficient
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the invert elevation.
		/// </summary>
		/// <value>The invert elevation.</value>
		public double InvertElevation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the weir coefficient.
		/// </summary>
		/// <value>The weir coefficient.</value>
		public double WeirCoefficient
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the orifice coefficient.
		/// </summary>
		/// <value>The orifice coefficient.</value>
		public double OrificeCoefficient
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the transition elevation.
		/// </summary>
		/// <value>The transition elevation.</value>
		public double TransitionElevation
		{
			// TransitionElevation and TransitionHeight together describe the zone where flow
			// changes between the riser's flow regimes. Both are stored as entered.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the height of the transition.
		/// </summary>
		/// <value>The height of the transition.</value>
		public double TransitionHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Kr.
		/// </summary>
		/// <value>The Kr.</value>
		public double KReverse
		{
			// Reverse-flow loss coefficient, held separately from EntranceVelocityLossCoefficient.
			get;
			set;
		}
	}
}
