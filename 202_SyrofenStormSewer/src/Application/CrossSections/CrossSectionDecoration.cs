/*
 * Holds the label, value, colour, dash style and decoration type for one cross-section plot
 * decoration, as plain settable properties.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syrofen.StormSewer.Application.CrossSections
{
	public class CrossSectionDecoration: ICrossSectionPlotDecoration
	{
		public string DecorationLabel { get; set; }
		public object Value { get; set; }
		public Color DecorationColor { get; set; }
		public DashStyle LineStyle { get; set; }
		public CrossSectionDecorationType DecorationType { get; set; }

		public CrossSectionDecoration()
		{
		}
	}
}
