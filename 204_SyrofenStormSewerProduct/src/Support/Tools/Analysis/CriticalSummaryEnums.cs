/*
 * Enums for critical-summary analysis, numbered from 0; CriticalSummaryStatus runs from Unknown
 * (0) to Overflow (4), so an unset status reads Unknown.
 */
namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public enum CSAAnalysisType
	{
		RENDATIA,
		Flow,
	}

	public enum CriticalSummaryStatus
	{
		Unknown,
		OK,
		Surcharged,
		OverflowRisk,
		Overflow,
	}

	public enum FlowAnalysisType
	{
		MaxFlow,
		MeanFlow,
		MedianFlow,
	}

	public enum RENDATIAAnalysisType
	{
		MaxRENDATIA,
		MeanRENDATIA,
		MedianRENDATIA,
	}
}
