/*
 * Picks an IGutterSectionCalculator by GutterShapeTypeEnum, so callers work against one calculator
 * contract whatever the gutter shape.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public interface IGutterSectionCalculatorFactory
    {
        IGutterSectionCalculator GetSectionCalculatorForGutterShape(GutterShapeTypeEnum gutterShape);
    }
}
