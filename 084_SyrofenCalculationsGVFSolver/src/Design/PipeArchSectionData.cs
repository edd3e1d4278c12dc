using System;

namespace Syrofen.Calculations.GVFSolver.Design
{
	/// <summary>
	/// Section data of a pipe arch conduit.
	/// </summary>
	public class PipeArchSectionData : ConduitSectionData
	{
		/// <summary>
		/// The full area is supplied by the caller, not computed from the radii, so it must match
		/// the shape.
		/// </summary>
		public PipeArchSectionData( double rise, 
			double span, 
			double fullArea, 
			double bottomRadius, 
			double cornerRadius, 
			double topRadius, 
			double bottomDistance ):base( rise, span )
		{
			this.Rise = rise;
			this.Span = span;
			this.FullArea = fullArea;
			this.BottomRadius = bottomRadius;
			this.CornerRadius = cornerRadius;
			this.TopRadius = topRadius;
			this.BottomDistance = bottomDistance;
		}

		#region Properties
		/// <summary>
		/// Get full flow area.
		/// This is a read only property.
		/// </summary>
		public override double Area
		{
			// Returns the stored full area, so changing Rise or Span does not change Area or the
			// sort order.
			get{ return this.fullArea;}
		}

		/// <summary>
		/// Get/Set Full flow area.
		/// </summary>
		public double FullArea
		{
			get{ return this.fullArea;}
			set{ this.fullArea = value;}
		}

		/// <summary>
		/// Get/Set bottom radius.
		/// </summary>
		public double BottomRadius
		{
			get{ return this.bottomRadius;}
			set{ this.bottomRadius = value;}
		}
		/// <summary>
		/// Get/Set Corner radius.
		/// </summary>
		public double CornerRadius
		{
			get{ return this.cornerRadius;}
			set{ this.cornerRadius = value;}
		}
		/// <summary>
		/// Get/Set Top radius.
		/// </summary>
		public double TopRadius
		{
			get{ return this.topRadius;}
			set{ this.topRadius = value;}
		}
		/// <summary>
		/// Get/Sest BottomDistance.
		/// </summary>
		public double BottomDistance
		{
			get{ return this.bottomDistance;}
			set{ this.bottomDistance = value;}
		}
		#endregion


		#region private, internal member field
		/// <summary>
		/// The radii and bottom distance are stored only; Area does not use them.
		/// </summary>
		double fullArea;
		double bottomRadius;
		double cornerRadius;
		double topRadius;
		double bottomDistance;
		#endregion
	}
}
