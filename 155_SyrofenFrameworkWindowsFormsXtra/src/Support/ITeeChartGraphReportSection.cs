/*
 * Defines a graph report section that exposes its TeeChart chart, and a callback that produces
 * sized images.
 */
namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	using System.Drawing;

	using Syrofen.Framework.Support;

	using global::Steema.TeeChart;

	public delegate Image GenerateDynamicImageCallback(SizeF sizeInInches, bool scaleToFit, bool isLandscape);

	public interface ITeeChartGraphReportSection : IGraphReportSection
	{
		TChart Chart { get; }
	}
}
