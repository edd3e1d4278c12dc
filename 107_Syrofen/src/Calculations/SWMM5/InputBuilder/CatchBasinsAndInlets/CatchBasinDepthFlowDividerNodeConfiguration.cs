/*
 * Builds a catch basin's tabular divider node for a SWMM input file from a depth-based capture
 * curve, by turning each depth into the gutter inflow that produces it. SolveInlets must run
 * first: it loads the curve and creates and initializes the gutter solver. ConstructOutletCurve
 * then uses both and records the largest depth, which SetMaximumDepth later writes.
 */
using System;
using System.Collections;
using System.Linq;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Domain;
using Syrofen.Framework;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
    public class CatchBasinDepthFlowDividerNodeConfiguration : CatchBasinDividerNodeConfiguration
    {
        /// <summary>
        /// Largest depth found in the capture curve, written in feet by SetMaximumDepth; an empty
        /// curve leaves it at Double.MinValue.
        /// </summary>
        private Double _MaxDepth;
        /// <summary>
        /// Pairs of boxed doubles, depth first and percent capture second, taken from the inlet in
        /// SolveInlets.
        /// </summary>
        private ArrayList _DepthFlowCurve;
        private SwmmGvfGutterSolver _GutterSolver;

        public CatchBasinDepthFlowDividerNodeConfiguration(SwmmInputFile file, GarvivikSwmmInputBuilder builder, IHydrologyHydraulicsRunner hhRunner, IDomainDataSet domainDataSet)
            :base(file, builder, hhRunner, domainDataSet)
        {
           
        }

        protected override void ConstructOutletCurve()
        {
            SurfaceRow.SetValue("DividerType", "TABULAR");
            SurfaceRow.SetValue("DCurve", OutletCurveLabel);
            
            _MaxDepth = Double.MinValue;

            Curve fc = new Curve(default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));
            foreach (Pair p in _DepthFlowCurve)
            {
                Double depth = (Double)p.First;
                Double percentCapture = (Double)p.Second;

                // Keys the curve by flow rather than depth: pairs (0.1, 80) and (0.3, 60) become
                // points (inflow at 0.1, 80) and (inflow at 0.3, 60), leaving a maximum depth of
                // 0.3.
                SwmmGvfInletDataPoint gritDataPoint = _GutterSolver.GetGutterPointFromDepth(depth);
                fc.AddPoint(gritDataPoint.Inflow, percentCapture);

                _MaxDepth = Math.Max(depth, _MaxDepth);
            }

            ExportSwmmCurve(fc);

        }

        protected override void SetMaximumDepth()
        {
            SurfaceRow.SetValue("MaxDepth", _MaxDepth, Unit.Feet, InputFile.UnitSystem);
        }

        protected override bool SolveInlets()
        {
            GVFInlet currentInlet = InletBuilder.GetGvfInlet(CatchBasinID);
            _DepthFlowCurve = currentInlet.CaptureCurve;
            // Reading through the property creates the solver, which ConstructOutletCurve then
            // reads through the field directly.
            GutterSolver.InitializeGutterSolver(currentInlet.InterceptGutter, currentInlet.LocalDepression, currentInlet.DepressionWidth);
            return InletBuilder.IsCurrentlyValid;
        }

        private SwmmGvfGutterSolver GutterSolver
        {
            get
            {
                if (_GutterSolver == null)
                {
                    _GutterSolver = new SwmmGvfGutterSolver();
                }
                return _GutterSolver;
            }
        }
    }
}
