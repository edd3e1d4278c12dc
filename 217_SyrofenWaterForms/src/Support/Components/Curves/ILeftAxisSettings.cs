/*
 * Gives the vertical axis range, or says it is set automatically.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public interface ILeftAxisSettings
	{
		bool UseAutomaticForYAxis { get; }
		double MinimumYValue { get; }
		double MaximumYValue { get; }
	}
}
