/*
 * A gutter cross section that carries its geometry, slopes, roughness and depression settings, and
 * also its own dynamic results, because it extends the dynamic result record.
 */
namespace Syrofen.Domain.StormSewer.Domain.Physical
{
	public interface IGutterSection : IGutterSectionDynamicResultRecord
	{
		double MaxConstructedGutterDepth { get; set; }

		double RightSideSlope { get; set; }

		double LeftSideSlope { get; set; }

		double CurbCrossSlope { get; set; }

		double GutterDepressionCalculated { get; set; }

		double GutterDepth { get; set; }

		double GutterSpread { get; set; }

		double GutterWidth { get; set; }

		double GutterCrossSlope { get; set; }

		double GutterManning { get; set; }

		double RoadCrossSlope { get; set; }

		double GutterLongSlope { get; set; }

		bool IsGutterDepressed { get; set; }

		double ParabolicWidth { get; set; }

		double ParabolicHeight { get; set; }

		IGutterSection Copy();

		/// <summary>
		/// Rise is the only property here with no setter, so it can't be assigned through this
		/// interface.
		/// </summary>
		double Rise { get; }
	}
}
