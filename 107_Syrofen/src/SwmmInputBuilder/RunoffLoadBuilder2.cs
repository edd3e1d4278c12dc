/*
 * Sums the runoff hydrographs of all catchments mapped to a node, without relying on
 * LoadBuilderBase. HasNonEpaCatchmentLoads tells whether a node has an entry in the map.
 * GetHydrographLoadsForNode then reads the first catchment's curve and adds each further one with
 * CurveAdder.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.SWMM5.Helper;

namespace Syrofen.SwmmInputBuilder
{
    public class RunoffLoadBuilder2
    {
        private ICatchmentCalculator _CatchmentCalculator;
        private Hashtable _NodeToCatchmentsMap;
        private int _ScenarioID;

        public RunoffLoadBuilder2(ICatchmentCalculator CatchmentCalculator, Hashtable nodeIdToCatchments, int activeScenarioID)
        {
            _CatchmentCalculator = CatchmentCalculator;
            _NodeToCatchmentsMap = nodeIdToCatchments;
            _ScenarioID = activeScenarioID;
        }

        public bool HasNonEpaCatchmentLoads(int elementID)
        {
            return _CatchmentCalculator != null && _NodeToCatchmentsMap != null && _NodeToCatchmentsMap.Contains(elementID);
        }

        /// <summary>
        /// The node must be in the map with at least one catchment, because subClist[0] is read
        /// directly; a key missing from a Hashtable yields null. Call HasNonEpaCatchmentLoads
        /// first.
        /// </summary>
        public ICurve GetHydrographLoadsForNode(int nodeID)
        {
            IList subClist = (IList)_NodeToCatchmentsMap[nodeID];

            ICurve mergedCurve = GetHydrographForCatchmentID((int)subClist[0]);

            for (int index = 1; index < subClist.Count; index++)
            {
                mergedCurve = CurveAdder.Instance.AddCurves(mergedCurve, GetHydrographForCatchmentID((int)subClist[index]));
            }

            return mergedCurve;
        }

        /// <summary>
        /// Always reads a single-catchment hydrograph and tags the curve with cubic metres per
        /// second and hours units.
        /// </summary>
        private ICurve GetHydrographForCatchmentID(int catchmentID)
        {
            object[] hydData = _CatchmentCalculator.CatchmentOutputReader.GetCatchmentHydrograph(catchmentID, _ScenarioID);
            return new Curve((double[])hydData[0], (double[])hydData[1], Support.Units.UnitConversionManager.UnitIndex.CubicMetersPerSecond, Support.Units.UnitConversionManager.UnitIndex.Hours);
        }
    }
}
