/*
 * Models a closed irregular station whose shape is given by matching arrays of widths and
 * elevations. An IrregularClosedSection computes flow area and wetted perimeter from those arrays
 * and the current Depth, so both arrays must be set before either property is read.
 */
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;



namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class IrregularClosedGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
      private double[] m_widths;
      private double[] m_elevations;

      public IrregularClosedGraduallyVariedFlowStation()
      {
         m_UniformFlowSection = new IrregularClosedSection();
      }

      public IrregularClosedGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
		/// Gets the flow area of this station
		/// </summary>
      public override double FlowArea
      {
         get
         {
            return ((IrregularClosedSection) m_UniformFlowSection).CalculateFlowArea(Widths, Elevations, Depth);
         }
      }
      
      /// <summary>
		/// Stations' width property
		/// </summary>
      public double[] Widths
		{
			get { return m_widths; }
			set { m_widths = value; }
		}

      /// <summary>
		/// Gets Elevation value.
      /// </summary>
      public double[] Elevations
		{
			get { return m_elevations; }
			set { m_elevations = value; }
		}












      public override double WettedPerimeter
      {
         get
         {
				return ((IrregularClosedSection) m_UniformFlowSection).CalculateWettedPerimeter(Widths, Elevations, Depth);
         }
      }


      /// <summary>
      /// The casts throw if aStation is another station type. The arrays are assigned by reference,
      /// so both stations share them; assign a new array rather than editing one in place if the
      /// two must differ.
      /// </summary>
      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         Widths = ((IrregularClosedGraduallyVariedFlowStation)aStation).Widths;
         Elevations = ((IrregularClosedGraduallyVariedFlowStation)aStation).Elevations;
         base.Copy(aStation);         
      }

	}
}
