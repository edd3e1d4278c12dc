using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.Zendadex
{
    public partial class PatternDataReader
    {
        /// <summary>
        /// The infiltration hydrograph of a conduit whose infiltration follows a pattern (its caller is
        /// the sewer conduit reader): each point of the pattern curve, in
        /// hours from the start, times the conduit's infiltration base flow in cubic feet per second.
        /// The pattern id is the one the curve was loaded from.
        /// </summary>
        public ArrayList ProcessInfiltrationPattern(ArrayList patternCurve, int patternId, int linkId, IUnitizedField baseFlowField)
        {
            baseFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
            double baseFlow = baseFlowField.GetDoubleValue(linkId);
            ArrayList infiltrationCurve = new ArrayList(patternCurve == null ? 0 : patternCurve.Count);
            if (patternCurve != null)
            {
                foreach (Point point in patternCurve)
                {
                    infiltrationCurve.Add(new Point(point.X, point.Y * baseFlow));
                }
            }
            return infiltrationCurve;
        }
    }
}
