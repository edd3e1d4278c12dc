/*
 * Describes an elliptical conduit by its rise and span and derives its cross-sectional area from
 * them.
 */
using System;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.GVFSolver.Design
{
   /// <summary>
	/// Data for an elliptical conduit section
	/// </summary>
	public class EllipticalSectionData : ConduitSectionData
	{
		public EllipticalSectionData( double rise, double span )
			: base(rise, span)
        {}

		#region Overrides
		public override double Area
		{
			// Ellipse area with half-axes Span/2 and Rise/2; for example, span 2 and rise 1 give
			// about 1.571.
			get { return (Math.PI * Span * Rise / 4); }
		}
		#endregion Overrides

	}
}
