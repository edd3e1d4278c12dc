using System;

namespace Syrofen.Calculations.GVFSolver.Design
{
	/// <summary>
	/// Section data of a circular conduit.
	/// </summary>
	public class CircularSectionData : ConduitSectionData
	{
        /// <summary>
        /// Rise and span both hold the diameter. Setting Diameter later updates only the rise.
        /// </summary>
        public CircularSectionData(double diameter)
            : base(diameter, diameter)
        {
		}

		/// <summary>
		/// Get full flow area.
		/// This is a read only property.
		/// </summary>
		public override double Area
		{
			// Example: a diameter of 0.6 gives π × 0.36 / 4, about 0.283.
			get{ return Math.PI * this.Diameter * this.Diameter / 4;}
		}

		/// <summary>
		/// Get/Set Diameter.
		/// </summary>
		public double Diameter
		{
            get { return m_rise; }
            set { m_rise = value; }
		}
	}
}
