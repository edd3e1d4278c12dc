/*
 * Reads hydraulic grade results for one element, either at a single time step or as a whole time
 * series, from a scenario's dynamic output reader, and reports the minimum and maximum grade over
 * a set of nodes. GetValue and GetValuesOverTime follow the same steps. They first replace the
 * element with the one its boundary condition points at, if any. They then branch on element type:
 * headwalls, outfalls and other valid nodes each read their own result fields. Outfalls and tidal
 * or weir headwalls go through a scan of their connected links, so a node joined only by gutters
 * takes its grade from gutter depths. IsBoltedManhole changes the current physical alternative
 * held in the shared FieldCache before it reads the bolted flag.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Support.Support;
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Domain.StormSewer;
using System.Globalization;

using DomainModelingElementManager = Syrofen.Domain.ModelingObjects.ModelingElementManagerBase;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.Calculations.Dynamic.Domain
{

    /// <summary>
    /// Result broker registered under the result group name "BasicHydraulicGradeResults". Grades
    /// come from the output reader opened for the requested scenario, and a closed reader gives
    /// NaN.
    /// </summary>
    public sealed class FLDBasicHydraulicGradeResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// FieldCache index of the manhole "Physical_IsBolted" field. IsBoltedManhole reads it
        /// after it has set the physical alternative.
        /// </summary>
        readonly int IS_BOLTED_FLD;
        readonly int OUTFALL_TYPE_FLD;
        readonly int BOUNDARY_ELEMENT_FLD;

        /// <summary>
        /// Registers three alternative fields with the base FieldCache and keeps the index each
        /// registration returns, so later reads go through the cache by index rather than by field
        /// name.
        /// </summary>
        public FLDBasicHydraulicGradeResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "BasicHydraulicGradeResults")
        {
            // The physical alternative is not fixed here. IsBoltedManhole sets it for each
            // scenario just before it reads this field.
            IS_BOLTED_FLD = FieldCache.AddField("Physical_IsBolted", AlternativeType.PhysicalAlternative, DomainElementType.ManholeElementManager);
            OUTFALL_TYPE_FLD = FieldCache.AddField("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
            BOUNDARY_ELEMENT_FLD = FieldCache.AddField("BoundaryElementType_ElementID", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
        }

        /// <summary>
        /// Returns the grade of one element at one time step as a boxed double. Missing results
        /// give NaN, and an unknown field name on a valid node throws IndexOutOfRangeException. A
        /// headwall whose boundary type is UpstreamPond recurses with the pond's ID, so the pond's
        /// result is returned in place of the headwall's.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outReader = FLDResultDataConnection.OutputReader(scenarioID);

            // The redirect happens before the element type is read. The branch taken below
            // therefore depends on the referenced element's type, not on the type of the element
            // that was asked for. A return of 0 means there is no reference, and the original ID
            // is kept.
            int ownerFlapGateOutfallID = BoundaryElementOutfall(elementID, scenarioID);
            if (ownerFlapGateOutfallID > 0)
            {
                elementID = ownerFlapGateOutfallID;
            }
            // Element type IDs are cast straight to DomainElementType, so the comparisons below
            // rely on the two sets of values matching.
            DomainElementType elementType = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            // The check comes after the redirect and type lookup, so those domain lookups run even
            // when no results are available.
            if (!outReader.IsOpen())
            {
                return double.NaN; // missing results
            }

            // For headwalls, the boundary type is read from a derived result field, not from an
            // input field, and that value picks one of three ways to get the grade.
            if (elementType == DomainElementType.Headwall)
            {
                IDomainElementManager headwallElementManager = FLDResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);

                const string headwallNodeResultGroupTypeID = "HeadwallNodeDerivedResults";

                // Group "HeadwallNodeDerivedResults" is the result group under which the boundary
                // type is stored for headwalls.
                IField headwallElementTypeField = headwallElementManager.ResultField("HeadwallBoundaryType", headwallNodeResultGroupTypeID);
                int headwallElementType = (int)headwallElementTypeField.GetValue(elementID);

                // For UpstreamPond, the grade reported is the pond's, found through the headwall's
                // "Physical_UpstreamPondID" field.
                if (headwallElementType == (int)HeadwallBoundaryTypeEnum.UpstreamPond)
                {
                    IField upstreamPondIDField = headwallElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
                    int upstreamPondID = 0;
                    // The pond ID is accepted only when the stored value is a boxed int. Null or
                    // any other type leaves it at 0, and 0 leads to NaN below.
                    object pondIDobject = upstreamPondIDField.GetValue(elementID);
                    if (pondIDobject != null && pondIDobject is int)
                    {
                        upstreamPondID = (int)pondIDobject;
                    }
                    // The recursion applies the whole of GetValue to the pond, including the
                    // pond's own boundary-element redirect and its type branch.
                    if (upstreamPondID > 0)
                    {
                        return this.GetValue(upstreamPondID, scenarioID, fieldTypeName, timeStep);
                    }
                    else
                    {
                        return double.NaN; // mising pond connection
                    }
                }
                else if (headwallElementType == (int)HeadwallBoundaryTypeEnum.TidalBoundary || headwallElementType == (int)HeadwallBoundaryTypeEnum.WeirOutlet)
                {
                    // Tidal and weir headwalls share the outfall path, so a headwall joined only
                    // by gutters reports gutter depth plus node top elevation.
                    return GetRENDATIAAtOutfall(elementID, scenarioID, timeStep, outReader);
                }
                else
                {
                    // Any other headwall picks its result field from its cross-section flag:
                    // section elevation when the flag is set, the node RENDATIA field otherwise.
                    // The field value is unboxed straight to bool.
                    IField headwallHasCrossSectionField = headwallElementManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                    if ((bool)headwallHasCrossSectionField.GetValue(elementID))
                    {
                        return outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);
                    }

                    return outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.NodeRENDATIA);
                }
            }
            
            else if (elementType == DomainElementType.OutfallElementManager)
            {
                // Outfalls never reach the IsNodeValid check. Their grade always comes from the
                // gutter scan or from the section elevation inside GetRENDATIAAtOutfall.
                return GetRENDATIAAtOutfall(elementID, scenarioID, timeStep, outReader);

            }
            else if (outReader.IsNodeValid(elementID))
            {
                // Only the one full field name is served for ordinary nodes. The comparison is
                // ordinal and case-sensitive.
                if (fieldTypeName == "BasicHydraulicGradeResults_HydraulicGrade")
                {
                    // Reader header version 108 or later gives non-inlet nodes the NodeRENDATIA
                    // field. Inlets, and every node in older output, use the section elevation.
                    // For example, an inlet in version 110 output still reads Elevation.
                    if (outReader.Header.Version >= 108 && elementType != DomainElementType.Inlet)
                    {
                        return outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.NodeRENDATIA);
                    }

                    return outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);
                }
                else
                {
                    // Any other field name on a valid node is reported by throwing, not by
                    // returning NaN.
                    throw new IndexOutOfRangeException();
                }

            }
            // Reached when the element is not a headwall or outfall and the reader does not report
            // it as a valid node.
            return double.NaN; //missing results
        }

        #region overrides

        /// <summary>
        /// Time-series counterpart of GetValue, with the same redirect, the same type branches and
        /// the same version rule. Single values are replaced by arrays: missing results give the
        /// base class's NaN array for the scenario, and the outfall path gives a series built by
        /// GetRENDATIAAtOutfallsOverTime.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
        DWOutputReader outReader = FLDResultDataConnection.OutputReader(scenarioID);

        // The redirect must come first here too, because the element type read on the next line
        // decides which branch is taken.
        int ownerFlapGateOutfallID = BoundaryElementOutfall(elementID, scenarioID);
        if (ownerFlapGateOutfallID > 0)
        {
            elementID = ownerFlapGateOutfallID;
        }
        DomainElementType elementType = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

        // The NaN array comes from the base class, so its length is set there for the scenario and
        // not by this method.
        if (!outReader.IsOpen())
        {
            return NaNDoubleArray(scenarioID); // missing results
        }

        // Same headwall rules as GetValue, but every branch returns a whole series.
        if (elementType == DomainElementType.Headwall)
        {
            IDomainElementManager headwallElementManager = FLDResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
			const string headwallNodeResultGroupTypeID = "HeadwallNodeDerivedResults";
			IField headwallElementTypeField = headwallElementManager.ResultField("HeadwallBoundaryType", headwallNodeResultGroupTypeID);
            int headwallElementType = (int)headwallElementTypeField.GetValue(elementID);

            // An upstream pond recurses through GetValuesOverTime, so the pond's own branch
            // decides how its series is built.
            if (headwallElementType == (int)HeadwallBoundaryTypeEnum.UpstreamPond)
            {
                IField upstreamPondIDField = headwallElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
                int upstreamPondID = 0;
                object pondIDobject = upstreamPondIDField.GetValue(elementID);
                if (pondIDobject != null && pondIDobject is int)
                {
                    upstreamPondID = (int)pondIDobject;
                }
                if (upstreamPondID > 0)
                {
                    return this.GetValuesOverTime(upstreamPondID, scenarioID, fieldTypeName);
                }
                else
                {
                    return NaNDoubleArray(scenarioID); // mising pond connection
                }
            }
            else if (headwallElementType == (int)HeadwallBoundaryTypeEnum.TidalBoundary || headwallElementType == (int)HeadwallBoundaryTypeEnum.WeirOutlet)
            {
                // Tidal and weir headwalls get the outfall series. Because
                // GetRENDATIAAtOutfallsOverTime reads fields by the element's actual type, the
                // series can follow gutter depths, a tide curve or the section elevations.
                return GetRENDATIAAtOutfallsOverTime(elementID, scenarioID, outReader);
            }
            else
            {
                // The cross-section flag picks Elevation or NodeRENDATIA for the whole series. It
                // is not decided step by step.
                IField headwallHasCrossSectionField = headwallElementManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                if ((bool)headwallHasCrossSectionField.GetValue(elementID))
                {
                    return outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
                }

                return outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.NodeRENDATIA);
            }

        }

        else if (elementType == DomainElementType.OutfallElementManager)
        {
            // Outfall series come from the gutter scan, a tide curve, or the reader's section
            // elevations, in that order of precedence.
            return GetRENDATIAAtOutfallsOverTime(elementID, scenarioID, outReader);
            
        }

        else if (outReader.IsNodeValid(elementID))
        {
            if (fieldTypeName == "BasicHydraulicGradeResults_HydraulicGrade")
            {
                // Same version rule as the single-step path: version 108 or later and not an inlet
                // gives NodeRENDATIA, otherwise Elevation.
                if (outReader.Header.Version >= 108 && elementType != DomainElementType.Inlet)
                {
                    return outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.NodeRENDATIA);
                }

                return outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
            }
            else
            {
                throw new IndexOutOfRangeException();
            }
            
        }

        // Elements that are neither headwall, outfall nor valid node get a NaN series, not an
        // exception.
        return NaNDoubleArray(scenarioID); // missing results
    }

        /// <summary>
        /// Base-class hook for the range of a field over a set of elements. It returns true only
        /// when it has filled max and min itself. For any other field name it returns false and
        /// leaves both ref values as they were passed in, so the caller's own handling applies.
        /// </summary>
        protected override bool GetMinMaxValues(int scenarioID, HmIDCollection ids, string fieldTypeName, HmIDCollection domainElementTypeIDs, ref double max, ref double min)
        {
            bool handled = false;

            // Only the hydraulic grade field is handled. The domainElementTypeIDs argument is not
            // consulted.
            if (fieldTypeName == "BasicHydraulicGradeResults_HydraulicGrade")
            {
                handled = GetRENDATIAMinMax(scenarioID, ids, out max, out min);
            }

            // When handled is true, max and min have been overwritten by GetRENDATIAMinMax through
            // out parameters.
            return handled;
        }
        #endregion


        #region private methods
        /// <summary>
        /// Scans every time step and every ID for the highest and lowest grade. It returns true on
        /// every path. Outfall collections are sent to the base over-time scan instead, so they
        /// follow the same outfall rules as GetValuesOverTime.
        /// </summary>
        private bool GetRENDATIAMinMax(int scenarioID, HmIDCollection ids, out double max, out double min)
        {
            DWOutputReader outReader = FLDResultDataConnection.OutputReader(scenarioID);
            // Starting values chosen so that the first value read replaces both bounds.
            max = double.MinValue;
            min = double.MaxValue;

            // Only the first ID's type is checked, so a mixed collection that starts with an
            // outfall is handled as all outfalls. The check indexes ids[0], so it needs a
            // non-empty collection.
            if (IsOutfallCollection(ids))
            {
                return GetMinMaxFromOverTimeMethods(scenarioID, ids, "BasicHydraulicGradeResults_HydraulicGrade", out max, out min);
            }

            // The number of steps comes from the reader footer, not from the scenario's time-step
            // list.
            for (int i = 0; i < outReader.Footer.NumberOfTimeSteps; i++)
            {
                IHmIDToDoubleDictionary hmaIDToRENDATIADict = null;
                // The version choice applies to every ID alike. Unlike GetValue, inlets are not
                // set apart here, so in version 108 or later output an inlet's range comes from
                // NodeRENDATIA.
                if (outReader.Header.Version >= 108)
                {
                    hmaIDToRENDATIADict = outReader.NodeResults.GetDoubleNodeResults(i, ids, NodeResultFields.NodeRENDATIA);
                }
                else
                {
                    hmaIDToRENDATIADict = outReader.NodeResults.GetDoubleNodeResults(i, ids, SectionResultFields.Elevation);
                }

                // Each ID in ids is looked up in the returned dictionary for each step. For
                // example, IDs 5 and 7 with grades 10.2 and 11.0 at step 0, and 9.8 and 12.1 at
                // step 1, end with max 12.1 and min 9.8.
                for (int j = 0; j < ids.Count; j++)
                {
                    double rendatia = hmaIDToRENDATIADict[ids[j]];
                    max = Math.Max(rendatia, max);
                    min = Math.Min(rendatia, min);
                }
            }


            // Max still at MinValue means nothing was read, for example zero time steps. Both
            // bounds then become 0 instead of keeping the starting values.
            if (max == double.MinValue)
            {
                max = min = 0;
            }

            return true;
        }

        #region Boundary Condition
        /// <summary>
        /// Returns the element named by a headwall's or outfall's boundary condition when its type
        /// is BoundaryElementType, and 0 in every other case. GetValue and GetValuesOverTime treat
        /// 0 as "no redirect".
        /// </summary>
        private int BoundaryElementOutfall(int elementID, int scenarioID)
        {
            DomainElementType elementType = (DomainElementType)this.FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            // Other element types have no boundary condition field here, so they return 0 without
            // any field lookup.
            if (elementType == DomainElementType.Headwall || elementType == DomainElementType.OutfallElementManager)
            {
                IDomainElementManager elementManager = this.FLDResultDataConnection.DomainDataSet.DomainElementManager((int)elementType);

                IField boundaryTypeField = elementManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
                // The boundary type is read through the element's own manager, so headwalls and
                // outfalls each use their own "BoundaryCondition" field.
                BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)boundaryTypeField.GetValue(elementID);

                if (boundaryType == BoundaryConditionTypeEnum.BoundaryElementType)
                {
                    IField boundaryElementField = elementManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
                    object boundaryElementID = boundaryElementField.GetValue(elementID);
                    // A null reference returns 0. A non-null value is unboxed straight to int.
                    if (boundaryElementID != null)
                    {
                        return (int)boundaryElementID;
                    }
                }
            }
            return 0;
        }
        #endregion

        #region Depth From RENDATIA

        /// <summary>
        /// Converts a series of grades into depths at the node, one result per entry in hgls. A
        /// bolted manhole uses its top and bottom, so depth is capped at the structure height. Any
        /// other node subtracts its bottom elevation, read in meters.
        /// </summary>
        private double[] GetDepthsFromHGLs(int elementID, int scenarioID, double[] hgls)
        {
            double[] depths = new double[hgls.Length];

            // The bolted check also sets the FieldCache physical alternative for this scenario, as
            // a side effect, before it reads the flag.
            if (this.IsBoltedManhole(elementID, scenarioID))
            {
                double boltedTop, boltedBottom;
                // The out arguments are passed in bottom, top order, matching the names given to
                // them here.
                GarvivikLibrary.GetTopAndBottomOfNode(elementID, this.FLDResultDataConnection.DomainDataSet, UnitIndex.Meters, scenarioID, out boltedBottom, out boltedTop);

                for (int i = 0; i < depths.Length; i++)
                {
                    depths[i] = GetBoltedManholeDepth(boltedTop, boltedBottom, hgls[i]);
                }
            }
            else
            {
                // The invert is read once and used for every entry. For example, grades 101.0 and
                // 100.4 over an invert of 100.0 give depths 1.0 and 0.4.
                double invert = this.GetInvertElevation(elementID, scenarioID);

                for (int i = 0; i < depths.Length; i++)
                {
                    depths[i] = Convert.ToDouble(hgls[i], CultureInfo.InvariantCulture) - invert;
                }
            }

            return depths;
        }

        /// <summary>
        /// Single-value form of GetDepthsFromHGLs with the same bolted and non-bolted rules. Only
        /// GetDepthAtOutfall calls it.
        /// </summary>
        private double GetDepthFromRENDATIA(int elementID, int scenarioID, double rendatia)
        {
            if (this.IsBoltedManhole(elementID, scenarioID))
            {
                double boltedTop, boltedBottom;
                GarvivikLibrary.GetTopAndBottomOfNode(elementID, this.FLDResultDataConnection.DomainDataSet, UnitIndex.Meters, scenarioID, out boltedBottom, out boltedTop);
                return GetBoltedManholeDepth(boltedTop, boltedBottom, rendatia);
            }
            else
            {
                return rendatia - this.GetInvertElevation(elementID, scenarioID);
            }
        }

        /// <summary>
        /// Depth inside a bolted manhole. A grade above the top gives the full height, top minus
        /// bottom. For example, top 102 and bottom 100 give 2 when the grade is 103 and 1.5 when it
        /// is 101.5.
        /// </summary>
        private double GetBoltedManholeDepth(double top, double bottom, double rendatia)
        {
            if (rendatia > top)
            {
                return top - bottom;
            }
            else
            {
                // No lower bound is applied, so a grade below the bottom gives a negative depth.
                return rendatia - bottom;
            }
        }


        /// <summary>
        /// Fills one bottom elevation, in meters, per ID, in the same order as ids.
        /// </summary>
        private void GetNodeInverts(HmIDCollection ids, int scenarioID, out double[] inverts)
        {
            inverts = new double[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                inverts[i] = GetInvertElevation(ids[i], scenarioID);
            }
        }

        /// <summary>
        /// Builds one entry per ID: the node top elevation for bolted manholes and double.MinValue
        /// for all other nodes. MinValue lets any later comparison against a grade treat the node
        /// as having no top.
        /// </summary>
        private void GetBoltedManholeTops(HmIDCollection ids, int scenarioID, out double[] boltedTops)
        {
            boltedTops = new double[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                if (IsBoltedManhole(ids[i], scenarioID))
                {
                    boltedTops[i] = GetNodeTopElevation(ids[i], scenarioID);
                }
                else
                {
                    // MinValue marks nodes that are not bolted, so callers can tell them apart
                    // without a second lookup.
                    boltedTops[i] = double.MinValue;
                }
            }
        }
          
        #endregion

        #region Quick one-off methods

        /// <summary>
        /// True only for manholes whose bolted flag is set in the scenario's physical alternative.
        /// Any other element type returns false before the cache is touched.
        /// </summary>
        private bool IsBoltedManhole(int elementID, int scenarioID)
        {
            DomainElementType elementType = (DomainElementType)this.FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            // Non-manholes return early, so the FieldCache alternative is left unchanged for them.
            if (elementType != DomainElementType.ManholeElementManager)
            {
                return false;
            }

            IScenario scenario = (IScenario)this.FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            // The cached field is read relative to the current alternative, so this call must come
            // before the read. It also leaves that alternative set for later users of FieldCache.
            FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, alternativeID);
            return (bool)FieldCache[IS_BOLTED_FLD].GetValue(elementID);
        }

        /// <summary>
        /// Bottom of the node in meters for the scenario. Callers use it as the invert when they
        /// convert grade to depth.
        /// </summary>
        private double GetInvertElevation(int elementID, int scenarioID)
        {
            return Syrofen.Domain.ModelingObjects.Dynamic.GarvivikLibrary.GetBottomOfNode(elementID, this.ResultDataConnection.DomainDataSet, UnitIndex.Meters, scenarioID);
        }

        /// <summary>
        /// Top of the node in meters for the scenario. It is used both for bolted tops and as the
        /// reference added to gutter depths for outfalls.
        /// </summary>
        private double GetNodeTopElevation(int elementID, int scenarioID)
        {
            return Syrofen.Domain.ModelingObjects.Dynamic.GarvivikLibrary.GetTopOfNode(elementID, this.FLDResultDataConnection.DomainDataSet, UnitIndex.Meters, scenarioID);
        }

        #endregion

        #region Outfalls
        /// <summary>
        /// Decides from the type of the first ID alone. An empty collection cannot be checked.
        /// </summary>
        private bool IsOutfallCollection(HmIDCollection ids)
        {
            return this.FLDResultDataConnection.DomainDataSet.DomainElementTypeID(ids[0]) == (System.Int32)DomainElementType.OutfallElementManager;
        }

        /// <summary>
        /// Depth at an outfall for one time step. When every connected link is a gutter, it is the
        /// deepest depth among the active gutters, and NaN when none is active. Once a conduit,
        /// channel or pressure pipe is found, it is worked out from the node's section elevation
        /// through GetDepthFromRENDATIA.
        /// </summary>
        private double GetDepthAtOutfall(int elementID, int scenarioID, int timeStep, DWOutputReader outReader)
        {
            IScenario scenario = (IScenario)this.FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            // Connectivity is searched in the dataset topology alternative. Whether a gutter is
            // active is read separately from the active topology alternative.
            int inactiveAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int activeTopAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);

            IField linkActiveField = this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, activeTopAltID);

            IDomainDataSet dataSet = this.FLDResultDataConnection.DomainDataSet;
            HmIDCollection supportedLinkTypes = this.GetSupportedLinkTypes();
            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch)dataSet;

            // Only link types with a polyline shape are searched, as chosen by
            // GetSupportedLinkTypes.
            HmIDCollection incomingElements = dataSetSearch.GetIncomingLinkIDsToNode(elementID, inactiveAltID, supportedLinkTypes);
            HmIDCollection outgoingElements = dataSetSearch.GetOutcomingLinkIDsFromNode(elementID, inactiveAltID, supportedLinkTypes);
            // Outgoing links are appended to the incoming list, so the loop below sees all
            // connected links in one pass.
            incomingElements.AddRange(outgoingElements);

            // Starts true and turns false at the first conduit, channel or pressure pipe met in
            // the scan.
            bool guttersOnly = true;
            ArrayList activeLinkIds = new ArrayList(incomingElements.Count);
            double maxDepth = Double.NaN;
            // A conduit, channel or pressure pipe anywhere in the list stops the scan, even if
            // active gutters came before it. The result then ignores gutter depths entirely.
            for (int i = 0; i < incomingElements.Count; i++)
            {
                int connectedElementID = incomingElements[i];
                DomainElementType testType = (DomainElementType)dataSet.DomainElementTypeID(connectedElementID);
                if (testType == DomainElementType.ConduitElementManager || testType == DomainElementType.ChannelElementManager ||
                    testType == DomainElementType.PressurePipeElementManager)
                {
                    guttersOnly = false;
                    break;
                }
                // Polyline links that are neither gutters nor the three pipe types are skipped.
                // They do not change guttersOnly.
                if (testType != DomainElementType.GutterLinkElementManager)
                {
                    continue;
                }
                // The active flag is unboxed straight to bool, and only active gutters add a
                // depth.
                bool isActive = (bool)linkActiveField.GetValue(connectedElementID);
                if (isActive)
                {
                    activeLinkIds.Add(connectedElementID);

                    double depth = outReader.LinkResults.GetDoubleGutterResult(timeStep, connectedElementID, GutterResultFields.Depth);
                    // The first active gutter sets the running maximum, replacing the NaN start.
                    // For example, depths 0.12, 0.30 and 0.25 end with 0.30.
                    if (activeLinkIds.Count == 1)
                    {
                        maxDepth = depth;
                    }
                    else if (depth > maxDepth)
                    {
                        maxDepth = depth;
                    }
                }
            }
            // If no active gutter was found, maxDepth is still NaN and that is what is returned.
            if (guttersOnly)
            {
                return maxDepth;
            }
            else
            {
                // The node's section elevation at this step becomes a depth through the bolted or
                // invert rules.
                return this.GetDepthFromRENDATIA(elementID, scenarioID, outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation));
           }
        }

        /// <summary>
        /// Time-series depth at an outfall. A WSEtimeSeries boundary gives the grade series minus
        /// the outfall's "Physical_InvertElevation". Otherwise, for gutters only, each step takes
        /// the largest active gutter depth. When a pipe-type link is present, the section elevation
        /// series is converted through GetDepthsFromHGLs.
        /// </summary>
        private double[] GetDepthAtOutfallsOverTime(int elementID, int scenarioID, DWOutputReader outReader)
        {

            IScenario scenario = (IScenario)this.FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int inactiveAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int baseConditionsID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int physicalAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int activeTopAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);

            IField linkActiveField = this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, activeTopAltID);

            IField boundaryConditionField = this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallElementManager, baseConditionsID);
            IUnitizedField invertField = (IUnitizedField)this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.OutfallElementManager, physicalAltID);
            
            IDomainDataSet dataSet = this.FLDResultDataConnection.DomainDataSet;
            HmIDCollection supportedLinkTypes = this.GetSupportedLinkTypes();
            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch)dataSet;

            HmIDCollection incomingElements = dataSetSearch.GetIncomingLinkIDsToNode(elementID, inactiveAltID, supportedLinkTypes);
            HmIDCollection outgoingElements = dataSetSearch.GetOutcomingLinkIDsFromNode(elementID, inactiveAltID, supportedLinkTypes);
            incomingElements.AddRange(outgoingElements);

            bool guttersOnly = true;

            // The tailwater check comes before the link scan, so a tailwater outfall never uses
            // gutter depths here.
            bool isTailWater = (BoundaryConditionTypeEnum)boundaryConditionField.GetValue(elementID) == BoundaryConditionTypeEnum.WSEtimeSeries;
            if (isTailWater)
            {
                // The invert is read through the unitized field's double accessor in whatever
                // working unit the field has, while GetRENDATIAAtOutfallsOverTime's tide branch
                // works in meters.
                double invertElev = invertField.GetDoubleValue(elementID);
                double[] hglsOverTime = this.GetRENDATIAAtOutfallsOverTime(elementID, scenarioID, outReader);
                double[] depthsOverTime = new double[hglsOverTime.Length];
                for (int i = 0; i < hglsOverTime.Length; i++)
                {
                    depthsOverTime[i] = hglsOverTime[i] - invertElev;
                }
                return depthsOverTime;
            }


            // One depth array is held for each active gutter, in the order the gutters were met.
            ArrayList activeLinkIds = new ArrayList(incomingElements.Count);
            ArrayList depthsOverTimeArrList = new ArrayList(incomingElements.Count);

            for (int i = 0; i < incomingElements.Count; i++)
            {
                int connectedElementID = incomingElements[i];
                DomainElementType testType = (DomainElementType)dataSet.DomainElementTypeID(connectedElementID);
                if (testType == DomainElementType.ConduitElementManager || testType == DomainElementType.ChannelElementManager ||
                    testType == DomainElementType.PressurePipeElementManager)
                {
                    guttersOnly = false;
                    break;
                }
                if (testType != DomainElementType.GutterLinkElementManager)
                {
                    continue;
                }
                bool isActive = (bool)linkActiveField.GetValue(connectedElementID);
                if (isActive)
                {
                    activeLinkIds.Add(connectedElementID);
                    double[] depthsOverTime = outReader.LinkResults.GetDoubleGutterResultOverTime(connectedElementID, GutterResultFields.Depth);
                    depthsOverTimeArrList.Add(depthsOverTime);
                }
            }

            // For gutters only, each time step takes the largest depth across the stored gutter
            // arrays.
            if (guttersOnly)
            {
                // The result length comes from the scenario's time steps. Each gutter array is
                // indexed up to that length, so each needs at least that many entries.
                double[] maxDepthsOverTime = new double[(this.ResultDataConnection.TimeStepsInSeconds(scenarioID)).Length];
                if (depthsOverTimeArrList.Count > 0)
                {
                    for (int i = 0; i < maxDepthsOverTime.Length; i++)
                    {
                        // The zero start is overwritten by the first gutter at j 0, so it only
                        // shows up if the list is empty, and that case is handled by the branch
                        // below.
                        double maxDepth = 0;
                        for (int j = 0; j < depthsOverTimeArrList.Count; j++)
                        {
                            double depth = ((double[])depthsOverTimeArrList[j])[i];
                            // For example, gutter series [0.1, 0.4] and [0.3, 0.2] give [0.3,
                            // 0.4].
                            if (j == 0)
                            {
                                maxDepth = depth;
                            }
                            else if (depth > maxDepth)
                            {
                                maxDepth = depth;
                            }
                        }

                        maxDepthsOverTime[i] = maxDepth;
                    }
                    return maxDepthsOverTime;
                }
                else
                {
                    // No active gutter and no pipe-type link: the whole series is NaN.
                    return this.NaNDoubleArray(scenarioID);
                }
            }
            else
            {
                // Section elevations over time turn into depths by the same rules used at a single
                // step.
                return GetDepthsFromHGLs(elementID, scenarioID, outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation));
            }
        }

        /// <summary>
        /// Grade series at an outfall or a tidal or weir headwall. For gutters only, it is the
        /// largest active gutter depth at each step plus the node top elevation. For a
        /// WSEtimeSeries boundary, it is the tide curve interpolated at each simulation time.
        /// Otherwise it is the reader's section elevation series.
        /// </summary>
        private double[] GetRENDATIAAtOutfallsOverTime(int elementID, int scenarioID, DWOutputReader outReader)
        {
            // The element's actual type is used to look up the boundary and invert fields, so
            // headwalls passed in from GetValue read their own fields.
            int elementType = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            IScenario scenario = (IScenario)this.FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int inactiveAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int baseConditionsID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int physicalAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int activeTopAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);

            IField linkActiveField = this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, activeTopAltID);

            // The boundary type is read in the scenario's boundary condition alternative for this
            // element's type.
            IField boundaryConditionField = this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, elementType, baseConditionsID);
            IUnitizedField invertField = (IUnitizedField)this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, elementType, physicalAltID);

            IDomainDataSet dataSet = this.FLDResultDataConnection.DomainDataSet;
            HmIDCollection supportedLinkTypes = this.GetSupportedLinkTypes();
            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch)dataSet;

            HmIDCollection incomingElements = dataSetSearch.GetIncomingLinkIDsToNode(elementID, inactiveAltID, supportedLinkTypes);
            HmIDCollection outgoingElements = dataSetSearch.GetOutcomingLinkIDsFromNode(elementID, inactiveAltID, supportedLinkTypes);
            incomingElements.AddRange(outgoingElements);

            // Gutters-only is tested before tailwater below, so a tailwater node joined only by
            // gutters still gets the gutter-based grade.
            bool guttersOnly = true;

            // Tailwater means the boundary type is WSEtimeSeries. It is used only when a pipe-type
            // link turned guttersOnly to false.
            bool isTailWater = (BoundaryConditionTypeEnum)boundaryConditionField.GetValue(elementID) == BoundaryConditionTypeEnum.WSEtimeSeries;


            ArrayList activeLinkIds = new ArrayList(incomingElements.Count);
            ArrayList depthsOverTimeArrList = new ArrayList(incomingElements.Count);

            // Same scan as the single-step path: the first pipe-type link stops it, other
            // non-gutter links are skipped, and each active gutter adds its whole depth series.
            for (int i = 0; i < incomingElements.Count; i++)
            {
                int connectedElementID = incomingElements[i];
                DomainElementType testType = (DomainElementType)dataSet.DomainElementTypeID(connectedElementID);
                if (testType == DomainElementType.ConduitElementManager || testType == DomainElementType.ChannelElementManager ||
                    testType == DomainElementType.PressurePipeElementManager)
                {
                    guttersOnly = false;
                    break;
                }
                if (testType != DomainElementType.GutterLinkElementManager)
                {
                    continue;
                }
                bool isActive = (bool)linkActiveField.GetValue(connectedElementID);
                if (isActive)
                {
                    activeLinkIds.Add(connectedElementID);
                    double[] depthsOverTime = outReader.LinkResults.GetDoubleGutterResultOverTime(connectedElementID, GutterResultFields.Depth);
                    depthsOverTimeArrList.Add(depthsOverTime);
                }
            }

            // Gutters only: each step's grade is the largest gutter depth at that step plus a
            // fixed reference elevation.
            if (guttersOnly)
            {
                if (depthsOverTimeArrList.Count > 0)
                {
                    // This is the node top elevation despite the variable name. The single-step
                    // GetRENDATIAAtOutfall uses the same reference, so the time series and the single
                    // step stay consistent.
                    double invertElev = GetNodeTopElevation(elementID, scenarioID);
                    double[] maxDepthsOverTime = new double[(this.ResultDataConnection.TimeStepsInSeconds(scenarioID)).Length];
                    for (int i = 0; i < maxDepthsOverTime.Length; i++)
                    {
                        double maxDepth = 0;
                        for (int j = 0; j < depthsOverTimeArrList.Count; j++)
                        {
                            double depth = ((double[])depthsOverTimeArrList[j])[i];
                            if (j == 0)
                            {
                                maxDepth = depth;
                            }
                            else if (depth > maxDepth)
                            {
                                maxDepth = depth;
                            }
                        }

                        // For example, a largest depth of 0.2 over a node top of 100.5 gives a
                        // grade of 100.7.
                        maxDepthsOverTime[i] = maxDepth + invertElev;
                    }
                    return maxDepthsOverTime;
                }
                else
                {
                    return this.NaNDoubleArray(scenarioID);
                }
            }
            else if (isTailWater)
            {
                // The tide curve is always read through the outfall element type, whatever the
                // element's own type is.
                IField timeElevationCurveField = this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("TimeElevationCurve", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallElementManager, baseConditionsID);
                ICollectionFieldListManager tideManager = (ICollectionFieldListManager)timeElevationCurveField.GetValue(elementID);
                int count = tideManager.Count;
                // Setting the working units makes GetValue on the two curve fields return hours
                // and meters.
                IField tideTimeField = tideManager.Field("TimeElevationCurve_TideTime");
                ((IUnitizedField)tideTimeField).WorkingUnitIndex = UnitIndex.Hours;
                IField tideElevationField = tideManager.Field("TimeElevationCurve_TideElevation");
                ((IUnitizedField)tideElevationField).WorkingUnitIndex = UnitIndex.Meters;
                double[] tideElevValues = new double[count];
                double[] tideTimeValues = new double[count];
                // The array has one slot per scenario time step and is filled with interpolated
                // elevations, despite its name.
                double[] simTimeValues = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
                for (int i = 0; i < count; i++)
                {
                    tideElevValues[i] = (double)tideElevationField.GetValue(i);
                    tideTimeValues[i] = (double)tideTimeField.GetValue(i);
                }

                // Curve points are copied by index in the order the curve manager returns them.
                for (int i = 0; i < simTimeValues.Length; i++)
                {
                    // The scenario time list is fetched again on every pass. For example, a step
                    // at 5400 s becomes 1.5 h.
                    double stepTime = ResultDataConnection.TimeStepsInSeconds(scenarioID)[i] / 3600.0;
                    double output1 = double.NaN;
                    double output2 = double.NaN;
                    // Tide times are set to hours, and stepTime is converted from
                    // TimeStepsInSeconds to hours. The tide curve points are read in their stored order,
                    // and only the first output of the interpolation is kept as the grade.
                    Interpolator.Linear(tideTimeValues, tideElevValues, stepTime, ref output1, ref output2, false);
                    simTimeValues[i] = output1;
                }
                return simTimeValues;
            }
            else
            {
                // A pipe-type link is present and there is no tide curve: the reader's section
                // elevation series is returned as it is.
                return outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
            }
        }

        /// <summary>
        /// Grade at an outfall or a tidal or weir headwall for one time step. When every connected
        /// link is a gutter, it is the largest active gutter depth plus the node top elevation.
        /// When a conduit, channel or pressure pipe is connected, it is the node's section
        /// elevation read from the output.
        /// </summary>
        private double GetRENDATIAAtOutfall(int elementID, int scenarioID, int timeStep, DWOutputReader outReader)
        {
            IScenario scenario = (IScenario)this.FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int inactiveAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int activeTopAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);

            IField linkActiveField = this.FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, activeTopAltID);

            IDomainDataSet dataSet = this.FLDResultDataConnection.DomainDataSet;
            HmIDCollection supportedLinkTypes = this.GetSupportedLinkTypes();
            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch)dataSet;

            // Incoming and outgoing polyline links are searched in the dataset topology
            // alternative and merged into one list.
            HmIDCollection incomingElements = dataSetSearch.GetIncomingLinkIDsToNode(elementID, inactiveAltID, supportedLinkTypes);
            HmIDCollection outgoingElements = dataSetSearch.GetOutcomingLinkIDsFromNode(elementID, inactiveAltID, supportedLinkTypes);
            incomingElements.AddRange(outgoingElements);

            bool guttersOnly = true;
            ArrayList activeLinkIds = new ArrayList(incomingElements.Count);
            // NaN start value. The first active gutter overwrites it, and after that only a larger
            // depth does.
            double maxDepth = Double.NaN;
            for (int i = 0; i < incomingElements.Count; i++)
            {
                int connectedElementID = incomingElements[i];
                DomainElementType testType = (DomainElementType)dataSet.DomainElementTypeID(connectedElementID);
                if (testType == DomainElementType.ConduitElementManager || testType == DomainElementType.ChannelElementManager ||
                    testType == DomainElementType.PressurePipeElementManager)
                {
                    guttersOnly = false;
                    break;
                }
                if (testType != DomainElementType.GutterLinkElementManager)
                {
                    continue;
                }
                bool isActive = (bool)linkActiveField.GetValue(connectedElementID);
                if (isActive)
                {
                    activeLinkIds.Add(connectedElementID);

                    // The gutter depth for this time step is read from the reader's link results.
                    double depth = outReader.LinkResults.GetDoubleGutterResult(timeStep, connectedElementID, GutterResultFields.Depth);
                    if (activeLinkIds.Count == 1)
                    {
                        maxDepth = depth;
                    }
                    else if (depth > maxDepth)
                    {
                        maxDepth = depth;
                    }
                }
            }

            if (guttersOnly && maxDepth != Double.NaN)
            {
                // For example, a largest depth of 0.15 over a top of 98.40 gives 98.55. If no
                // gutter was active, maxDepth is NaN and so is the sum.
                double invert = Syrofen.Domain.ModelingObjects.Dynamic.GarvivikLibrary.GetTopOfNode(elementID, this.FLDResultDataConnection.DomainDataSet, UnitIndex.Meters, scenarioID);
                return (maxDepth + invert);
            }
            else if (guttersOnly && maxDepth == Double.NaN) 
            {
                return Double.NaN;
            }

            // Reached when a pipe-type link stopped the scan. The node's section elevation at this
            // step is used.
            return outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);
        }

            #endregion
    
        /// <summary>
        /// Collects the IDs of every element type in the dataset type whose shape is a polyline.
        /// These are the link types the connectivity searches are limited to. The list is built
        /// anew on each call.
        /// </summary>
        private HmIDCollection GetSupportedLinkTypes()
        {
            IDomainDataSet dataSet = this.FLDResultDataConnection.DomainDataSet;

            // The element type list is read from the dataset's type definition, not from the
            // elements present in the model.
            DomainElementTypeCollection dedTypes = dataSet.DomainDataSetType().DomainElementTypes(false);

            HmIDCollection linkTypes = new HmIDCollection();
            for (int i = 0; i < dedTypes.Count; i++)
            {
                // Only the shape decides, so gutters, conduits, channels and pressure pipes are
                // included when they are polylines, along with any other polyline type.
                if (dedTypes[i].DomainElementShapeType() == DomainElementShapeType.Polyline)
                {
                    linkTypes.Add(dedTypes[i].Id);
                }
            }


            return linkTypes;
        }
        #endregion
            }
}
