/*
 * Builds one node's inflow hydrograph by summing the runoff hydrographs of the catchments mapped
 * to that node. The caller sets the node with SetElementID. CycleThroughLoads, an override of
 * LoadBuilderBase, then reads each mapped ID and fetches a single catchment hydrograph or a summed
 * one, depending on the element's domain type. It adds each result into the inherited Hydrograph.
 * Every load type counts as a hydrograph, no pattern applies, and the label properties used for
 * load collections throw NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.SWMM5.Helper;

namespace Syrofen.SwmmInputBuilder
{
    public class RunoffLoadBuilder : LoadBuilderBase
    {
        private ICatchmentCalculator _CatchmentCalculator;
        /// <summary>
        /// Keys are node IDs, and each value is cast to an IList of catchment IDs that the foreach
        /// reads as int.
        /// </summary>
        private Hashtable _NodeToCatchmentsMap;
        private int _ScenarioID;
        /// <summary>
        /// The node whose loads CycleThroughLoads gathers; it must be set with SetElementID before
        /// loads are cycled.
        /// </summary>
        private int _CurrentElementID;
        #region Constructors

        public RunoffLoadBuilder(ICatchmentCalculator CatchmentCalculator, Hashtable nodeIdToCatchments, int activeScenarioID, IDomainDataSet domainDataSet)
            : base(domainDataSet)
        {
            _CatchmentCalculator = CatchmentCalculator;
            _NodeToCatchmentsMap = nodeIdToCatchments;
            _ScenarioID = activeScenarioID;
        }

        #endregion Constructors

        public void SetElementID(int nodeID)
        {
            _CurrentElementID = nodeID;
        }

        #region Overridden Methods

        protected override void InitializeFields()
        {
        }

        protected override void InitializeHydrographs()
        {
            
        }

        protected override void InitializeCollectionFields()
        {
            //Initialize hydrographs list in base class. Here it not needed.
        }
        #endregion Overridden Methods

        /// <summary>
        /// True when both a calculator and a map exist and the map has an entry for the node; an
        /// entry holding an empty list still counts.
        /// </summary>
        public bool HasNonEpaCatchmentLoads(int elementID)
        {
            return _CatchmentCalculator != null && _NodeToCatchmentsMap != null && _NodeToCatchmentsMap.Contains(elementID);
        }

        protected override void CycleThroughLoads()
        {
            // Same test as HasNonEpaCatchmentLoads; when it fails, Hydrograph is left untouched.
            if (_CatchmentCalculator != null && _NodeToCatchmentsMap != null && _NodeToCatchmentsMap.Contains(_CurrentElementID))
            {
                IList subClist = (IList)_NodeToCatchmentsMap[_CurrentElementID];
                foreach (int catchmentID in subClist)
                {
                    object[] hydData = null;
                    // IDs of catchment elements use their own hydrograph; any other element type
                    // uses GetSummedHydrograph.
                    if (DomainDataSet.DomainElementTypeID(catchmentID) == (int)DomainElementType.CatchmentElementManager)
                    {
                        hydData = _CatchmentCalculator.CatchmentOutputReader.GetCatchmentHydrograph(catchmentID, _ScenarioID);
                    }
                    else
                    {
                        hydData = _CatchmentCalculator.CatchmentOutputReader.GetSummedHydrograph(catchmentID, _ScenarioID, false);
                    }

                    // hydData[0] supplies the X values and hydData[1] the Y values, and no units
                    // are attached.
                    Curve catchmentHydrograph = new Curve((double[])hydData[0], (double[])hydData[1], Support.Units.UnitConversionManager.UnitIndex.None, Support.Units.UnitConversionManager.UnitIndex.None);
                    // The first hydrograph is taken as it is, and later ones are added with
                    // CurveAdder, so catchments A, B and C give A + B + C.
                    if (Hydrograph.Count == 0)
                    {
                        Hydrograph = catchmentHydrograph;
                    }
                    else
                    {
                        this.Hydrograph = CurveAdder.Instance.AddCurves(Hydrograph, catchmentHydrograph);
                    }
                }
            }
        }

        /// <summary>
        /// No load type counts as a pattern and every type counts as a hydrograph, so
        /// ValidateSwmmPatternForLoadType also returns false.
        /// </summary>
        protected override bool IsPatternType(int loadType)
        {
            return false;
        }

        protected override bool IsHydrograph(int loadType)
        {
            return true;
        }
        /// <summary>
        /// These labels have no use for runoff loads, so reading any of them throws.
        /// </summary>
        protected override string HydrographIndex
        {
            get { throw new System.NotSupportedException(); }
        }
        protected override string PatternBaseFlow
        {
            get { throw new System.NotSupportedException(); }
        }
        protected override string PatternID
        {
            get { throw new System.NotSupportedException(); }
        }
        protected override string LoadType
        {
            get { throw new System.NotSupportedException(); }
        }
        protected override bool ValidateSwmmPatternForLoadType(CachedPattern patternData)
        {
            return false;
        }
        protected override string Hydrograph_Index
        {
            get { throw new System.NotSupportedException(); }
        }
        protected override string Hydrograph_Time
        {
            get { throw new System.NotSupportedException(); }
        }
        protected override string LoadCollectionName
        {
            get { throw new System.NotSupportedException(); }
        }
        protected override string Hydrograph_Flow
        {
            get { throw new System.NotSupportedException(); }
        }
    }
}
