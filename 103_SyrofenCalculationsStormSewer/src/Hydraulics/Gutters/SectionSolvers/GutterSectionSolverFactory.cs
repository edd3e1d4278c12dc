/*
 * Maps a gutter shape to the section calculator that handles it, creating a new calculator on each
 * call.
 */
using System;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers
{
    public class GutterSectionSolverFactory : IGutterSectionCalculatorFactory
    {
        /// <summary>
        /// Any shape value outside the five handled cases throws ArgumentOutOfRangeException. Of
        /// the calculators returned here, only IrregularGutterSectionSolver builds a result record
        /// in ComputeSectionForFlow; the others throw NotSupportedException there.
        /// </summary>
        public IGutterSectionCalculator GetSectionCalculatorForGutterShape(GutterShapeTypeEnum gutterShape)
        {
            switch (gutterShape)
            {
                case GutterShapeTypeEnum.IrregularGutter:
                {
                    return new IrregularGutterSectionSolver();
                }
                case GutterShapeTypeEnum.ConventionalGutter:
                {
                        return new ConventionalGutterSectionSolver();
                }
                case GutterShapeTypeEnum.VShapedGutter:
                {
                        return new VShapedGutterSectionSolver();
                }
                case GutterShapeTypeEnum.TrapezoidalGutter:
                {
                    return new TrapezoidalGutterSectionSolver();
                }
                case GutterShapeTypeEnum.ParabolicGutter:
                {
                    return new ParabolicSectionSolver();
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
