/*
 * Gives subarea calculators a shared subarea reference and a way to split an area into equal
 * per-time-step segments. Derived classes supply Compute, which produces the subarea's time
 * series.
 */
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.ILSAX
{
          public abstract class SubareaCalculatorBase
    {
        public SubareaCalculatorBase(ISubarea subarea)
        {
            Subarea = subarea;
        }

        public abstract ITimeSeries Compute(ILSAXArguments args);  
        protected double[] setAreaSeg(double timeStep, double Tc, double Area)
        {
           double[] AreaSeg;

            int i = 1;

            if (Tc <= timeStep)
            {
                AreaSeg = new double[i];
                AreaSeg[0] = Area;
                return AreaSeg;
            }
            else
            {
                // Example: step 60, Tc 150 gives seg 2.5 and 3 segments of 0.4, 0.4 and 0.2 of
                // Area. Tc 120 gives 3 segments of 0.5, 0.5 and 0, so the segments always sum to
                // Area.
                double seg = Tc / timeStep;
                i = (int)seg + 1;
                AreaSeg = new double[i];
                double A = Area/seg;
                for (int j = 0; j < i - 1; j++)
                {
                    AreaSeg[j] = A;
                   
                }
                AreaSeg[i - 1] = Area - A * (i - 1);
            }
            return AreaSeg;  
        }

        protected ISubarea Subarea { get; private set; }
       
    }
}
