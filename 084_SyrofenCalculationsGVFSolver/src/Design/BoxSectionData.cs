using System;

namespace Syrofen.Calculations.GVFSolver.Design
{
	/// <summary>
	/// Section data of a box conduit.
	/// </summary>
	public class BoxSectionData : ConduitSectionData
	{
		/// <summary>
		/// Cosntructor
		/// </summary>
        public BoxSectionData(double rise, double span)
            : base(rise, span)
		{
			this.Span = span;
		}


		#region Properties
		/// <summary>
		/// Get full flow area.
		/// This is a read only property.
		/// </summary>
		public override double Area
		{
            // Full area of a rectangle. Example: 2.0 by 1.5 gives 3.0.
            get{ return this.Span * this.Rise;}
		}

		/// <summary>
		/// Get/Set Span.
		/// </summary>
		public double Span
		{
			get{ return this.span;}
			set{ this.span = value;}
		}
		#endregion

		#region private, internal member field
		double span;
		#endregion
	}
}
