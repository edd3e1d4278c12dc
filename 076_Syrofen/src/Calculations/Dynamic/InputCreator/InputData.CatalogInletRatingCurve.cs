// The rating curve of a catch basin's HEC-22 catalog inlet, for its callers
// (NodeInputCreatorBase.WriteMHSOData and CatchbasinValidation). It builds the solver inlet from
// the referenced catalog inlet (GetGVFInletFromReferencedCatalogInlet) and runs the GVF inlet
// calculator (ComputeInletEfficiency) over the 151 inflows the map writer keeps per catch basin
// (MapWriter.AppendCatalogInletInflows).
using System.Collections;
using Syrofen.Calculations.GVFSolver;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    public partial class InputData
    {
        /// <summary>Number of points in a catalog inlet's rating curve (the map writer's 151 values).</summary>
        private const int CatalogInletRatingCurvePointCount = 151;

        /// <summary>Total inflow step between rating curve points, in cfs (0 to 150 cfs).</summary>
        private const double CatalogInletRatingCurveFlowStep = 1.0;

        /// <summary>
        /// Returns the captured and total flows (cfs) of the catch basin's catalog inlet, with the
        /// gutter spread and depth and the ditch top width and depth at each total flow, and the
        /// catalog inlet's type. When the catalog reference fails validation, the arrays are empty.
        /// </summary>
        public SupportInletTypeEnum GetCatchBasinInletRatingCurveFromCatalogInlet(int nodeId,
            out double[] capturedFlows, out double[] totalFlows,
            out double[] gutterSpreads, out double[] gutterDepths,
            out double[] ditchTopWidths, out double[] ditchDepths,
            bool inCalculation, IList auserNotificationList)
        {
            GVFInlet inlet = GetGVFInletFromReferencedCatalogInlet(nodeId, inCalculation, auserNotificationList);
            int count = inlet == null ? 0 : CatalogInletRatingCurvePointCount;

            capturedFlows = new double[count];
            totalFlows = new double[count];
            gutterSpreads = new double[count];
            gutterDepths = new double[count];
            ditchTopWidths = new double[count];
            ditchDepths = new double[count];

            if (inlet == null)
                return default(SupportInletTypeEnum);

            // The first point is no flow: nothing captured and a dry gutter.
            for (int i = 1; i < count; i++)
            {
                double inflow = i * CatalogInletRatingCurveFlowStep;
                double efficiency = ComputeInletEfficiency(inlet, inflow, out gutterDepths[i], out gutterSpreads[i], out ditchTopWidths[i], out ditchDepths[i]);
                totalFlows[i] = inflow;
                capturedFlows[i] = inflow * efficiency;
            }

            return (SupportInletTypeEnum)inlet.InletType;
        }
    }
}
