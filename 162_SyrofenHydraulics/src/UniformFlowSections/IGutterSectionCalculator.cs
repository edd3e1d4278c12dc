namespace Syrofen.Hydraulics.UniformFlowSections
{
	///<summary>
	///Alternative interface for calculating data for curb-gutter sections of roadway.
	///</summary>
	///<remarks>
	///This interface is used by the irregular section class in order to extract
	///gutter data.  This is used in the calculations for combination inlets.
	///</remarks>
    public interface IGutterSectionCalculator
    {
		double LongitudinalSlope
		{
			get;
			set;
		}

		double ComputeGutterDepthGivenDischarge(double discharge);

		/// <summary>
		/// Spread comes from a gutter depth and not from a discharge.
		/// </summary>
		double ComputeSpreadGivenDepth(double gutterDepth);
    }
}
