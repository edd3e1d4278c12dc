/*
 * Gives the full-flow area of an egg conduit sized by rise alone, with span NaN.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class EggSectionData : ConduitSectionData
    {
        public EggSectionData(double rise)
            : base(rise, double.NaN)
        {
        }

        public override double Area
        {
            get
            {
                // A new section is built from the current Rise on every read, so a changed Rise is
                // always used.
                EggTableBasedSection section = new EggTableBasedSection(this.Rise);
                double area = section.CalculateFlowArea(this.Rise, this.Rise);
                return area;
            }
        }
    }
}
