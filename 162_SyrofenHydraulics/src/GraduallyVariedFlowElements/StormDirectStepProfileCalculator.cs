namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	#region StormDirectStepProfileCalculator Class

	/// <summary>
	/// Summary description for StormDirectStepProfileCalculator.
	/// </summary>
	public class StormDirectStepProfileCalculator : DirectStepProfileCalculator
	{
        #region Constructors

		/// <summary>
		/// Constructs a StormDirectStepProfileCalculator.
		/// </summary>
        public StormDirectStepProfileCalculator(int backwaterCalculationType) : base(backwaterCalculationType)
		{

		}

		/// <summary>
		/// Creates a StormDirectStepProfileCalculator.
		/// </summary>
		public StormDirectStepProfileCalculator() : this(0)
		{			
		}

		#endregion
		
		#region Methods

		/// <summary>
		/// Sets the StormDirectStepProfileCalculator given the downstream station.
		/// </summary>
		/// <param name="aReach"></param>
		/// <param name="messages"></param>
		protected override void SetProfileGivenDownstream(ref IGraduallyVariedFlowSubreach aReach, ref string messages)
		{
			// Shares the base implementation and passes true as its third argument.
			SetProfileGivenDownstreamImpl(ref aReach, ref messages, true);
		}
		
		/// <summary>
		/// Calculates the end depth of the hydraulically short frontwater profile given the downstream station.
		/// </summary>
		/// <param name="reach"></param>
		/// <param name="distanceBoundaryOrGoal"></param>
		/// <returns></returns>
		protected override double CalculateEndDepthOfHydraulicallyShortFrontwaterProfileGivenDownstreamImpl(IGraduallyVariedFlowSubreach reach, double distanceBoundaryOrGoal)
		{
			// With no usable normal depth (NaN or zero) no convergence is tried; the station 1
			// depth is returned unchanged.
			if(double.IsNaN(reach.NormalDepth) || reach.NormalDepth == 0) 
			{
				return reach.Station1.Depth;
			}
			
			double outdepth = CalculateDepthAtEndStationByConvergenceGivenDownstream(reach, distanceBoundaryOrGoal);
			
			return outdepth;
		}

		#endregion
	}
	#endregion
}
