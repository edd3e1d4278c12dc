/*
 * Reports depth results for nodes and outfalls from a dynamic-analysis output reader. It answers
 * four kinds of request: one element at one time step, one element over time, a batch of IDs at
 * one step, and a min/max range over all steps. Each public entry first redirects an outfall that
 * is bound to a boundary element to that element's ID. It then checks that the reader is open and
 * the node is known, and picks a source field by the file header version. The node's invert is
 * subtracted from that grade; for bolted manholes the depth is capped at the node's full height
 * instead. Outfalls take their own path: they scan the attached polyline links and use the deepest
 * gutter depth of active circular culverts, or fall back to the section elevation when a weir,
 * orifice or channel culvert is attached. The bolted flag is read through a shared field cache
 * whose physical alternative is switched to the scenario's before each read.
 */
namespace Syrofen.Calculations.Dynamic.Domain
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Collections;
    using System.Collections.Generic;
    using Calcs = Syrofen.Calculations.Dynamic;
	using NetOutputReader = Syrofen.Calculations.Dynamic.OutputReader;

	using Syrofen.Framework;
	using Syrofen.Support.User;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Domain.ModelingObjects.Dynamic;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.NumericalMethods;
	using Syrofen.Support.NumericalMethods.Interpolation;
    #endregion

    /// <summary>
    /// Broker registered with the base class under the record name "BasicDepthResults". It answers
    /// the field "BasicDepthResults_Depth" for single values, series and batches, and the fields
    /// "StandardNodeResults_NodeDepth" and "StandardNodeResults_HydraulicGrade" for min/max ranges.
    /// </summary>
    public sealed class StandardNodeRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        #region Public Methods

        /// <summary>
        /// Returns one depth at one time step. The result is NaN when the reader is closed or the
        /// node is not valid and is not an outfall. Any field name other than
        /// "BasicDepthResults_Depth" throws IndexOutOfRangeException.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            NetOutputReader.DWOutputReader reader =
                FLDResultDataConnection.OutputReader(scenarioID);
            // A return of 0 means no redirection. A positive ID replaces elementID, so the type
            // lookup, the validity check and the result read that follow all use the boundary
            // element.
            int test = BoundaryElementOutfall(elementID, scenarioID);
            if (test > 0)
            {
                elementID = test;
            }
            DomainElementType elementTypeID =  (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            // Because && binds tighter than ||, this reads as (open and valid) or (open and
            // outfall). An outfall is therefore accepted even when the reader does not list it as
            // a valid node.
            if ((reader.IsOpen() && reader.IsNodeValid(elementID) || reader.IsOpen() && elementTypeID == DomainElementType.OutfallStructure))
            {
                if (fieldTypeName == "BasicDepthResults_Depth")
                {
                    if (elementTypeID == DomainElementType.OutfallStructure)
                    {
                        // Outfalls are answered from the links attached to them rather than from a
                        // single node grade.
                        return GetDepthAtOutfall(elementID, scenarioID, timeStep, reader);
                    }
                    // From file version 108 on, ordinary nodes read the node-level NodeRENDATIA field.
                    // Older files, and internal drop manholes in any version, read the section
                    // Elevation field. Both values are treated as a grade here, and the invert is
                    // subtracted from them.
                    if(reader.Header.Version >= 108)
                    {
                        if(elementTypeID != DomainElementType.InternalDropManhole)
                        {
                            // The grade read at this step is turned into a depth by subtracting
                            // the invert, or by capping at the node height when the node is a
                            // bolted manhole.
                            return GetDepthFromRENDATIA(elementID, scenarioID, reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NetOutputReader.NodeResultFields.NodeRENDATIA));
                        }
					}
                    // Reached for files older than version 108, and for internal drop manholes in
                    // any version.
                    return GetDepthFromRENDATIA(elementID, scenarioID, reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NetOutputReader.SectionResultFields.Elevation));
                }
                else
                {
                    // Only the depth field is served here; any other name is treated as out of
                    // range.
                    throw new IndexOutOfRangeException();
                }
            }
            // A closed reader, or a node the reader does not know that is not an outfall, gives
            // NaN rather than an exception.
            return Double.NaN;
        }

        /// <summary>
        /// Time-series counterpart of GetValue. It applies the same boundary redirection, validity
        /// test, version switch and field-name rule, and returns one depth per stored time step.
        /// </summary>
        public override System.Array GetValuesOverTime(
            int elementID,
            int scenarioID,
            string fieldTypeName)
        {
            NetOutputReader.DWOutputReader reader =
                FLDResultDataConnection.OutputReader(scenarioID);
            int test = BoundaryElementOutfall(elementID, scenarioID);
            if (test > 0)
            {
                elementID = test;
            }
            DomainElementType elementTypeID = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if ((reader.IsOpen() && reader.IsNodeValid(elementID) || reader.IsOpen() && elementTypeID == DomainElementType.OutfallStructure))
            {
                if (fieldTypeName == "BasicDepthResults_Depth")
                {
                    if (elementTypeID == DomainElementType.OutfallStructure)
                    {
                        // Outfall series come from the link scan, or from a tide or water-surface
                        // path, instead of the node grade series.
                        return GetDepthAtOutfallsOverTime(elementID, scenarioID, reader);
                    }
                    if (reader.Header.Version >= 108)
                    {
                        if (elementTypeID != DomainElementType.InternalDropManhole)
                        {
                            // The whole grade series is converted in one pass; the bolted check
                            // and the top, bottom or invert lookups run once, not once per step.
                            return GetDepthsFromHGLs(elementID, scenarioID, reader.NodeResults.GetDoubleNodeResultOverTime(elementID, NetOutputReader.NodeResultFields.NodeRENDATIA));
                        }
                    }
                    return GetDepthsFromHGLs(elementID, scenarioID, reader.NodeResults.GetDoubleNodeResultOverTime(elementID, NetOutputReader.SectionResultFields.Elevation));
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }
            // When the reader is closed or the node is invalid, the caller gets the array from
            // NaNDoubleArray in place of depths.
            return NaNDoubleArray(scenarioID);
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Batch read of depths for a collection of IDs at one time step. Any other field name
        /// returns null, and so does a collection whose first ID is an outfall. Unlike the
        /// single-element path, this one does no reader-open check and no boundary redirection.
        /// </summary>
        protected override IHmIDToDoubleDictionary
            GetValuesForValidElementIDs(
                HmIDCollection elementIDs,
                int scenarioID,
                string fieldTypeName,
                int timeStep)
        {
            NetOutputReader.DWOutputReader reader = 
                FLDResultDataConnection.OutputReader(scenarioID);
            IHmIDToDoubleDictionary values = null;
            if (fieldTypeName == "BasicDepthResults_Depth")
            {
                values = GetNodeDepths(reader, elementIDs, scenarioID, timeStep);
            }
            return values;
        }

        /// <summary>
        /// Dispatches on the field name to one of the two range scans. An unrecognised name returns
        /// false and leaves max and min as they were passed in.
        /// </summary>
        protected override bool GetMinMaxValues(
            int scenarioID,
            HmIDCollection ids,
            string fieldTypeName,
            HmIDCollection domainElementTypeIDs,
            ref double max,
            ref double min)
        {
            bool bSuccessful = false;

            switch (fieldTypeName)
            {
                case "StandardNodeResults_NodeDepth":
                    // Depth range across all steps, with bolted capping applied.
                    bSuccessful = GetNodeMinMax(scenarioID, ids, out max, out min);
                    break;

                case "StandardNodeResults_HydraulicGrade":
                    // Range of the raw grade values, with no invert subtracted and no capping.
                    bSuccessful = GetRENDATIAMinMax(scenarioID, ids, out max, out min);
                    break;
            }
            return bSuccessful;
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Registers three fields in the base field cache and keeps the returned indices in the
        /// readonly fields below. IS_BOLTED_FLD is later used by IsBoltedManhole to read the bolted
        /// flag for manholes.
        /// </summary>
        public StandardNodeRecordDataBroker(
            FLDResultDataConnection resultDataConnection)
        :
            base(resultDataConnection, "BasicDepthResults")
        {
            IS_BOLTED_FLD = 
                base.FieldCache.AddField(
                "Physical_IsBolted",
                AlternativeType.PhysicalAlternative,
                DomainElementType.ManholeElementManager);
            OUTFALL_TYPE_FLD = 
                base.FieldCache.AddField(
                "BoundaryConditionType",
                AlternativeType.BoundaryConditionAlternative,
                DomainElementType.OutfallStructure);
            BOUNDARY_ELEMENT_FLD = 
                base.FieldCache.AddField(
                "BoundaryElementType_ElementID",
                AlternativeType.BoundaryConditionAlternative,
                DomainElementType.OutfallStructure);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// If the first ID is an outfall, the whole collection is treated as outfalls and null is
        /// returned. Otherwise the bolted tops and the inverts are gathered into arrays aligned by
        /// index with ids before the per-step conversion runs.
        /// </summary>
        private IHmIDToDoubleDictionary GetNodeDepths(
            NetOutputReader.DWOutputReader reader,
            HmIDCollection ids,
            int scenarioID,
            int timeStep)
        {
            if (IsOutfallCollection(ids))
            {
                return null;
            }

            double[] boltedManholeTops;
            GetBoltedManholeTops(ids, scenarioID, out boltedManholeTops);
            double[] inverts;
            GetNodeInverts(ids, scenarioID, out inverts);
            return
                GetNodeDepths(
                reader,
                ids,
                timeStep, 
                boltedManholeTops,
                inverts);
        }

        /// <summary>
        /// Reads the grade for every ID at the given step, then overwrites each entry in place with
        /// a depth. Unlike the single-element path, version 108 and later reads NodeRENDATIA for
        /// every node in the batch, with no internal drop manhole exception. The arrays
        /// boltedManholeTops and inverts must have the same length and order as ids.
        /// </summary>
        private IHmIDToDoubleDictionary GetNodeDepths(
            NetOutputReader.DWOutputReader reader,
            HmIDCollection ids,
            int timeStep,
            double[] boltedManholeTops,
            double[] inverts)
        {
            IHmIDToDoubleDictionary nodeDepths = null;
            if (reader.Header.Version >= 108)
            {
                nodeDepths =
                       reader.NodeResults.GetDoubleNodeResults(
                       timeStep,
                       ids,
                       NetOutputReader.NodeResultFields.NodeRENDATIA);
            }
            else
            {
                nodeDepths =
                    reader.NodeResults.GetDoubleNodeResults(
                    timeStep,
                    ids,
                    NetOutputReader.SectionResultFields.Elevation);
            }
            for (int i = 0; i < ids.Count; i++)
            {
                // double.MinValue is the sentinel GetBoltedManholeTops writes for nodes that are
                // not bolted. Example: grade 103.4 and invert 100.0 give a depth of 3.4.
                if (boltedManholeTops[i] == double.MinValue)
                {
                    nodeDepths[ids[i]] -= inverts[i];
                }
                else
                {
                    // Bolted node: the stored top acts as the cap. Example: top 105.0, invert
                    // 100.0 and grade 106.0 give 5.0.
                    nodeDepths[ids[i]] =
                        GetBoltedManholeDepth(
                        boltedManholeTops[i],
                        inverts[i],
                        nodeDepths[ids[i]]);
                }
            }
            return nodeDepths;
        }

        /// <summary>
        /// Finds the overall depth range over every time step in the reader footer. Outfall
        /// collections are handed to the base class's over-time method. For other nodes, tops and
        /// inverts are looked up once outside the loop, so each step only reads grades and converts
        /// them.
        /// </summary>
        private bool GetNodeMinMax(
            int scenarioID,
            HmIDCollection ids,
            out double max,
            out double min)
        {
            NetOutputReader.DWOutputReader reader =
                FLDResultDataConnection.OutputReader(scenarioID);
            // These start values are sentinels, so the first real depth replaces both of them.
            max = double.MinValue;
            min = double.MaxValue;
            if (IsOutfallCollection(ids))
            {
                return 
                    base.GetMinMaxFromOverTimeMethods(
                    scenarioID, 
                    ids, 
                    "StandardNodeResults_NodeDepth", 
                    out max, 
                    out min);
            }

            double[] boltedManholeTops;
            GetBoltedManholeTops(ids, scenarioID, out boltedManholeTops);
            double[] inverts;
            GetNodeInverts(ids, scenarioID, out inverts);

            // Each pass reads and converts the whole collection at step t. Example: depths 1.2,
            // 0.8 at t=0 and 2.5, 0.3 at t=1 give max 2.5 and min 0.3.
            for (int t = 0; t<reader.Footer.NumberOfTimeSteps; t++)
            {
                // At this time step, calculate and store each node's depth.

                IHmIDToDoubleDictionary nodeDepths = 
                    GetNodeDepths(
                    reader, 
                    ids, 
                    t,
                    boltedManholeTops,
                    inverts);

                // Update the overall min and max as necessary.

                for (int i = 0; i < ids.Count; i++)
                {
                    double depth = nodeDepths[ids[i]];
                    max = Math.Max(depth, max);
                    min = Math.Min(depth, min);
                }
            } // for (int t = 0...

            if (max == double.MinValue)
            {
                // Either reader was empty, or no nodes were found.
                max = min = 0;
            }
            // Every non-outfall path returns true, including the case where the range was forced
            // to zero.
            return true;
        }

        /// <summary>
        /// Same scan as GetNodeMinMax, but it records the grade values as read. No invert is
        /// subtracted and no bolted cap is applied, so the range is in elevation units rather than
        /// depth.
        /// </summary>
        private bool GetRENDATIAMinMax(
            int scenarioID,
            HmIDCollection ids,
            out double max,
            out double min)
        {
               NetOutputReader.DWOutputReader reader =
                FLDResultDataConnection.OutputReader(scenarioID);
            max = double.MinValue;
            min = double.MaxValue;
            if (IsOutfallCollection(ids))
            {
                return
                    base.GetMinMaxFromOverTimeMethods(
                    scenarioID,
                    ids,
                    "StandardNodeResults_HydraulicGrade",
                    out max,
                    out min);
            }

            // The version switch matches the batch depth path: version 108 and later reads
            // NodeRENDATIA, older files read the section Elevation field.
            for (int t = 0; t< reader.Footer.NumberOfTimeSteps; t++)
            {
                // At this time step, read each node's hydraulic grade.

                IHmIDToDoubleDictionary nodeElevations = null;
                if (reader.Header.Version >= 108)
                {
                    nodeElevations =
                           reader.NodeResults.GetDoubleNodeResults(
                           t,
                           ids,
                           NetOutputReader.NodeResultFields.NodeRENDATIA);
                }
                else
                {
                    nodeElevations =
                        reader.NodeResults.GetDoubleNodeResults(
                        t,
                        ids,
                        NetOutputReader.SectionResultFields.Elevation);
                }

                // Update the overall min and max as necessary.

                for (int i = 0; i < ids.Count; i++)
                {
                    double elev = nodeElevations[ids[i]];
                    max = Math.Max(elev, max);
                    min = Math.Min(elev, min);
                }
            } // for (int t = 0...

            // The sentinels are replaced so callers never receive double.MinValue or
            // double.MaxValue as a range.
            if (max == double.MinValue)
            {
                // Either reader was empty, or no nodes were found.
                max = min = 0;
            }
            return true;
        }

        /// <summary>
        /// Returns the ID of the boundary element an outfall points to, or 0 when there is none.
        /// Only elements whose type is 800 or OutfallStructure are examined. Their
        /// BoundaryConditionType must equal BoundaryElementType, and the linked ID must be
        /// non-null.
        /// </summary>
        private int BoundaryElementOutfall(int elementID, int scenarioID)
        {
            DomainElementType elementTypeID = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if ((int)elementTypeID == 800 || elementTypeID == DomainElementType.OutfallStructure)
            {
                // Fields are fetched from the element manager of the element's own type, under the
                // "BoundaryCondition" label.
                IDomainElementManager doi = ResultDataConnection.DomainDataSet.DomainElementManager((int)elementTypeID);
                IField outfallType = doi.DomainElementField("BoundaryConditionType", "BoundaryCondition");
                BoundaryConditionTypeEnum type = (BoundaryConditionTypeEnum)outfallType.GetValue(elementID);
                if (type == BoundaryConditionTypeEnum.BoundaryElementType)
                {
                    IField boundaryID = doi.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
                    object id = boundaryID.GetValue(elementID);
                    if (id != null)
                    {
                        // The stored object is unboxed straight to int, so it must hold a boxed
                        // int.
                        return (int)id;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Converts a grade series into a depth series for one element. A bolted manhole caps every
        /// step at top minus bottom. Any other element subtracts its invert from each grade. The
        /// returned array has the same length as hgls.
        /// </summary>
        private double[] GetDepthsFromHGLs(
            int elementID,
            int scenarioID,
            double[] hgls)
        {
            double[] depths = new double[hgls.Length];
            if (IsBoltedManhole(elementID, scenarioID))
            {
                double top;
                double bottom;
                // The library fills bottom before top, and the out arguments are written in that
                // order. Both values are in feet.
                GarvivikLibrary.GetTopAndBottomOfNode(
                    elementID,
                    ResultDataConnection.DomainDataSet,
                    UnitConversionManager.UnitIndex.Feet,
                    scenarioID,
                    out bottom,
                    out top);
                for (int i = 0; i < depths.Length; i++)
                {
                    // Example: top 105.0, bottom 100.0 and grades 102.0, 107.0 give 2.0, 5.0.
                    depths[i] = GetBoltedManholeDepth(top, bottom, hgls[i]);
                }
            }
            else
            {
                double invert = GetInvertElevation(elementID, scenarioID);
                for (int i = 0; i < depths.Length; i++)
                {
					// Example: grade 101.75 minus invert 99.5 gives 2.25.
					depths[i] = Convert.ToDouble(hgls[i], CultureInfo.InvariantCulture) - invert;
                }
            }
            return depths;
        }

        /// <summary>
        /// Single-value form of GetDepthsFromHGLs. It uses the same bolted test, the same top and
        /// bottom lookup, and the same invert subtraction for other nodes.
        /// </summary>
        private double GetDepthFromRENDATIA(
            int elementID,
            int scenarioID,
            double rendatia)
        {
            if (IsBoltedManhole(elementID, scenarioID))
            {
                double top;
                double bottom;
                GarvivikLibrary.GetTopAndBottomOfNode(
                    elementID,
                    ResultDataConnection.DomainDataSet,
                    UnitConversionManager.UnitIndex.Feet,
                    scenarioID,
                    out bottom,
                    out top);
                return GetBoltedManholeDepth(top, bottom, rendatia);
            }
            return rendatia - GetInvertElevation(elementID, scenarioID);
        }

        /// <summary>
        /// Parameters come in the order top, bottom, grade. Every caller passes the node top first
        /// and the invert or bottom second.
        /// </summary>
        private double GetBoltedManholeDepth(double top, double bottom, double rendatia)
        {
            // Worked example: top 105.0, bottom 100.0, RENDATIA 107.2 gives a capped depth of 5.0; with
            // RENDATIA 103.0 the depth is 3.0. The cap applies only above the top, so a grade below the
            // bottom still gives a negative depth.
            if (rendatia > top)
            {
                return top - bottom;
            }
            return rendatia - bottom;
        }

        /// <summary>
        /// Fills an array in the same order as ids, with each node's bottom elevation in feet.
        /// </summary>
        private void GetNodeInverts(
            HmIDCollection ids,
            int scenarioID,
            out double[] inverts)
        {
            inverts = new double[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                inverts[i] = GetInvertElevation(ids[i], scenarioID);
            }
        }

        /// <summary>
        /// Fills an array in the same order as ids. It holds the top elevation for bolted manholes
        /// and double.MinValue for every other node, and GetNodeDepths uses that sentinel to choose
        /// a branch.
        /// </summary>
        private void GetBoltedManholeTops(
            HmIDCollection ids,
            int scenarioID,
            out double[] boltedTops)
        {
            boltedTops = new double[ids.Count];
            for (int i = 0; i < ids.Count; ++i)
            {
                if (IsBoltedManhole(ids[i], scenarioID))
                {
                    boltedTops[i] = GetNodeTopElevation(ids[i], scenarioID);
                }
                else
                {
                    boltedTops[i] = double.MinValue;
                }
            }
        }

        /// <summary>
        /// Only manhole elements can be bolted; any other type returns false without touching the
        /// cache. For manholes, the scenario's physical alternative is made current on the shared
        /// field cache, so the flag read comes from that scenario.
        /// </summary>
        private bool IsBoltedManhole(int elementID, int scenarioID)
        {
            DomainElementType elementTypeID = (DomainElementType)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (elementTypeID != DomainElementType.ManholeElementManager)
            {
                // outfalls are never bolted.
                return false;
            }
            IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int physicalAlternative = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            // This changes state shared through the base field cache; any later cache read uses
            // this physical alternative until it is set again.
            base.FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, physicalAlternative);
            // The field value is unboxed to bool, so it must be stored as a boxed bool.
            return (bool)FieldCache[IS_BOLTED_FLD].GetValue(elementID);
        }

        /// <summary>
        /// Bottom of the node in feet for the given scenario; this is used as the invert everywhere
        /// in this class.
        /// </summary>
        private double GetInvertElevation(int elementID, int scenarioID)
        {
            return GarvivikLibrary.GetBottomOfNode(
                elementID,
                base.ResultDataConnection.DomainDataSet,
                UnitConversionManager.UnitIndex.Feet,
                scenarioID);
        }

        /// <summary>
        /// Top of the node in feet for the given scenario.
        /// </summary>
        private double GetNodeTopElevation(int elementID, int scenarioID)
        {
            return GarvivikLibrary.GetTopOfNode(elementID, ResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID);
        }

        /// <summary>
        /// Only the first ID is examined, so a mixed collection is classified by its first member.
        /// </summary>
        private bool IsOutfallCollection(HmIDCollection ids)
        {
            return ((DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(ids[0]) == DomainElementType.OutfallStructure);
        }

        /// <summary>
        /// Depth at an outfall for one time step. It gathers the links attached to the outfall in
        /// the scenario's topology alternative. A weir, an orifice or a channel culvert stops the
        /// scan and falls back to the section elevation converted by GetDepthFromRENDATIA.
        /// Otherwise it returns the greatest gutter depth among circular culverts flagged active.
        /// It returns NaN when no such culvert exists, and other link types are ignored.
        /// </summary>
        private double GetDepthAtOutfall(
            int elementID,
            int scenarioID,
            int timeStep,
            NetOutputReader.DWOutputReader outReader)
        {
            IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int activeTopologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            // The active flag is read from the active-topology alternative of the scenario, keyed
            // to the circular culvert element type.
            IField activeTopologyField =
                this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive",
                (int)AlternativeType.HMIActiveTopologyAlternative,
                (int)DomainElementType.CircularCulvert,
                activeTopologyAlternative);
            IDomainDataSet dds = this.ResultDataConnection.DomainDataSet;
            HmIDCollection domainLinkTypes = GetSupportedLinkTypes();
            IDomainDataSetSearch search = dds as IDomainDataSetSearch;
            // Only polyline element types are searched, so node-shaped elements never appear among
            // the links.
            HmIDCollection incoming = search.GetIncomingLinkIDsToNode(elementID, topologyAlternative, domainLinkTypes);
            HmIDCollection outgoing = search.GetOutcomingLinkIDsFromNode(elementID, topologyAlternative, domainLinkTypes);
            // Outgoing links are appended to the incoming list, so one loop covers both
            // directions.
            incoming.AddRange(outgoing);

            bool valid = true;
            ArrayList linksInActiveTopology = new ArrayList(incoming.Count);
            // Stays NaN when no active circular culvert is found, and NaN is what the method then
            // returns.
            double maxDepthAtNode = double.NaN;
            for (int i = 0; i < incoming.Count; i++)
            {
                int id = incoming[i];
                DomainElementType type = (DomainElementType)dds.DomainElementTypeID(id);
                switch(type)
                {
                    case DomainElementType.FreeOutfallWeir:
                    case DomainElementType.InFlowOutfallOrifice:
                        valid = false;
                        break;
                    case DomainElementType.ChannelCulvert:
                        valid = false;
                        break;
                    case DomainElementType.CircularCulvert:
                        bool inActiveTopolgy = (bool)activeTopologyField.GetValue(id);
                        if (inActiveTopolgy)
                        {
                            linksInActiveTopology.Add(id);
                            double d = outReader.LinkResults.GetDoubleGutterResult(timeStep, id, NetOutputReader.GutterResultFields.Depth);
                            // The first active link seeds the maximum, because d > NaN is always
                            // false. Example: gutter depths 0.4, 1.1, 0.7 give 1.1.
                            if (linksInActiveTopology.Count == 1)
                            {
                                maxDepthAtNode = d;

                            }
                            else if(d > maxDepthAtNode)
                            {
                                maxDepthAtNode = d;
                            }
                        }
                        break;
                }

                // The switch break only leaves the switch; this second break ends the loop at the
                // first link that blocks the gutter path.
                if (!valid)
                {
                    break;
                }
            }

            if (valid)
            {
                return maxDepthAtNode;
            }
            else
            {
                // Fallback: the section Elevation at this step, converted to a depth against the
                // invert or the bolted cap.
                return GetDepthFromRENDATIA(
                    elementID,
                    scenarioID,
                    outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NetOutputReader.SectionResultFields.Elevation));
            }
        }

        /// <summary>
        /// Series form of GetDepthAtOutfall. A water-surface boundary is answered first from the
        /// grade series minus the invert of the physical alternative. Otherwise the same link scan
        /// runs, and the depth at each step is the maximum across the active culverts' gutter
        /// series.
        /// </summary>
        private double[] GetDepthAtOutfallsOverTime(
            int elementID,
            int scenarioID,
            NetOutputReader.DWOutputReader outReader)
        {
            IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int boundaryAlternative = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int invertAlternative = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int activeTopologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            IField activeTopologyField =
                this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive",
                (int)AlternativeType.HMIActiveTopologyAlternative,
                (int)DomainElementType.CircularCulvert,
                activeTopologyAlternative);
            IField conditionTypeField =
                this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "BoundaryConditionType",
                (int)AlternativeType.BoundaryConditionAlternative,
                (int)DomainElementType.OutfallStructure,
                boundaryAlternative);
            IUnitizedField invertElevation =
                (IUnitizedField)this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_InvertElevation",
                (int)AlternativeType.PhysicalAlternative,
                (int)DomainElementType.OutfallStructure,
                invertAlternative);

            IDomainDataSet dds = this.ResultDataConnection.DomainDataSet;
            HmIDCollection domainLinkTypes = GetSupportedLinkTypes();
            IDomainDataSetSearch search = dds as IDomainDataSetSearch;
            HmIDCollection incoming = search.GetIncomingLinkIDsToNode(elementID, topologyAlternative, domainLinkTypes);
            HmIDCollection outgoing = search.GetOutcomingLinkIDsFromNode(elementID, topologyAlternative, domainLinkTypes);
            incoming.AddRange(outgoing);

            bool valid = true;
            BoundaryConditionTypeEnum type = BoundaryConditionTypeEnum.BoundaryElementType;
            // The initial value on the line above is always overwritten by the stored boundary
            // type.
            type = (BoundaryConditionTypeEnum)conditionTypeField.GetValue(elementID);
            // A water-surface boundary derives the depth from the outfall RENDATIA series minus the
            // outfall invert from the physical alternative. The link scan is skipped.
            bool isWaterSurface = (type == BoundaryConditionTypeEnum.WaterSurfaceElev);
            ArrayList activeLinks;
            ArrayList gutterDepths;
            if (isWaterSurface)
            {
                // Example: invert 98.0 and grades 101.5, 99.0 give depths 3.5, 1.0.
                double invert = invertElevation.GetDoubleValue(elementID);
                // GetRENDATIAAtOutfallsOverTime repeats its own link scan and boundary check to
                // build this series.
                double[] hgls = GetRENDATIAAtOutfallsOverTime(elementID, scenarioID, outReader);
                double[] depths = new double[hgls.Length];
                for (int i = 0; i < hgls.Length; i++)
                {
                    depths[i] = hgls[i] - invert;
                }
                return depths;
            }
            else
            {
                activeLinks = new ArrayList(incoming.Count);
                gutterDepths = new ArrayList(incoming.Count);
            }
            for (int i = 0; i < incoming.Count; i++)
            {
                int id = incoming[i];
                DomainElementType linkType = (DomainElementType)dds.DomainElementTypeID(id);
                switch (linkType)
                {
                    case DomainElementType.FreeOutfallWeir:
                    case DomainElementType.InFlowOutfallOrifice:
                        valid = false;
                        break;
                    case DomainElementType.ChannelCulvert:
                        valid = false;
                        break;
                    case DomainElementType.CircularCulvert:
                        bool inActiveTopolgy = (bool)activeTopologyField.GetValue(id);
                        if (inActiveTopolgy)
                        {
                            activeLinks.Add(id);
                            // Each active culvert contributes one full gutter-depth series; all
                            // are combined per step below.
                            double[] gutterDepth = outReader.LinkResults.GetDoubleGutterResultOverTime(id, NetOutputReader.GutterResultFields.Depth);
                            gutterDepths.Add(gutterDepth);

                        }
                        break;
                }
                if (!valid)
                {
                    break;
                }
            }
           
            if (valid)
            {
                // The result length comes from the scenario's time steps in seconds, and each
                // gutter series is indexed up to that length.
                double[] maxDepthAtNode = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
                if (gutterDepths.Count > 0)
                {
                    for (int t = 0; t < maxDepthAtNode.Length; t++)
                    {
                        double value = 0.0;
                        for (int i = 0; i < gutterDepths.Count; i++)
                        {
                            // Example at one step: series values 0.3, 0.9, 0.5 give 0.9.
                            double d = ((double[])gutterDepths[i])[t];
                            if (i == 0)
                            {
                                value = d;
                            }
                            else if (d > value)
                            {
                                value = d;
                            }
                        }
                        maxDepthAtNode[t] = value;
                    }
                    return maxDepthAtNode;
                }
                else
                {
                    // No active culvert is attached, so NaNDoubleArray supplies the result.
                    return this.NaNDoubleArray(scenarioID);
                }
            }
            else
            {
                // A blocking link was found: the section Elevation series is converted through the
                // same invert or bolted rules used for nodes.
                return GetDepthsFromHGLs(elementID,
                    scenarioID,
                    outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, NetOutputReader.SectionResultFields.Elevation));
            }
        }

        /// <summary>
        /// Builds a grade series for an outfall. With no blocking link and at least one active
        /// culvert, it adds the value from GetNodeTopElevation to the per-step maximum gutter
        /// depth. With a blocking link, a water-surface boundary is interpolated from its
        /// time-elevation table, and any other boundary uses the section Elevation series.
        /// </summary>
        private double[] GetRENDATIAAtOutfallsOverTime(
            int elementID,
            int scenarioID,
            NetOutputReader.DWOutputReader outReader)
        {
            IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int boundaryAlternative = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int invertAlternative = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int activeTopologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            IField activeTopologyField =
                this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive",
                (int)AlternativeType.HMIActiveTopologyAlternative,
                (int)DomainElementType.CircularCulvert,
                activeTopologyAlternative);
            IField conditionTypeField =
                this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "BoundaryConditionType",
                (int)AlternativeType.BoundaryConditionAlternative,
                (int)DomainElementType.OutfallStructure,
                boundaryAlternative);
            IUnitizedField invertElevation =
                (IUnitizedField)this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Physical_InvertElevation",
                (int)AlternativeType.PhysicalAlternative,
                (int)DomainElementType.OutfallStructure,
                invertAlternative);

            IDomainDataSet dds = this.ResultDataConnection.DomainDataSet;
            HmIDCollection domainLinkTypes = GetSupportedLinkTypes();
            IDomainDataSetSearch search = dds as IDomainDataSetSearch;
            HmIDCollection incoming = search.GetIncomingLinkIDsToNode(elementID, topologyAlternative, domainLinkTypes);
            HmIDCollection outgoing = search.GetOutcomingLinkIDsFromNode(elementID, topologyAlternative, domainLinkTypes);
            incoming.AddRange(outgoing);

            ArrayList activeLinks;
            ArrayList gutterDepths;
            bool valid = true;
            bool isTideTable = false;
            BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)conditionTypeField.GetValue(elementID);
            // The flag only matters in the blocked branch below; the link scan itself runs for
            // every boundary type.
            isTideTable = (boundaryConditionType == BoundaryConditionTypeEnum.WaterSurfaceElev);
            activeLinks = new ArrayList(incoming.Count);
            gutterDepths = new ArrayList(incoming.Count);

            for (int i = 0; i < incoming.Count; i++)
            {
                int id = incoming[i];
                DomainElementType type = (DomainElementType)dds.DomainElementTypeID(id);
                switch (type)
                {
                    case DomainElementType.FreeOutfallWeir:
                    case DomainElementType.InFlowOutfallOrifice:
                        valid = false;
                        break;
                    case DomainElementType.ChannelCulvert:
                        valid = false;
                        break;
                    case DomainElementType.CircularCulvert:
                        bool inActiveTopolgy = (bool)activeTopologyField.GetValue(id);
                        if (inActiveTopolgy)
                        {
                            activeLinks.Add(id);
                            double[] depth = outReader.LinkResults.GetDoubleGutterResultOverTime(id, NetOutputReader.GutterResultFields.Depth);
                            gutterDepths.Add(depth);

                        }
                        break;
                }
                if (!valid)
                {
                    break;
                }
            }
           
            if (valid)
            {
                if (gutterDepths.Count > 0)
                {
                    double invert = GetNodeTopElevation(elementID, scenarioID);
                    double[] hydGrades = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
                    for (int t = 0; t < hydGrades.Length; t++)
                    {
                        double value = 0.0;
                        for (int i = 0; i < gutterDepths.Count; i++)
                        {
                            double d = ((double[])gutterDepths[i])[t];
                            if (i == 0)
                            {
                                value = d;
                            }
                            else if (d > value)
                            {
                                value = d;
                            }
                        }
                        // Example: a maximum gutter depth of 0.6 and a value of 100.0 from
                        // GetNodeTopElevation give 100.6.
                        hydGrades[t] = value + invert;
                    }
                    return hydGrades;
                }
                else
                {
                    // Valid but with no active culvert: NaNDoubleArray supplies the result.
                    return this.NaNDoubleArray(scenarioID);
                }
            }
            else
            {
                if (isTideTable)
                {
                    IField tideTimeField =
                        this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                        "TimeElevationCurve",
                        (int)AlternativeType.BoundaryConditionAlternative,
                        (int)DomainElementType.OutfallStructure,
                        boundaryAlternative);
                    // The curve is a collection field whose rows hold paired time and elevation
                    // values.
                    ICollectionFieldListManager mgr = (ICollectionFieldListManager)tideTimeField.GetValue(elementID);
                    int count = mgr.Count;
                    IField timeField = mgr.Field("TimeElevationCurve_TideTime");
                    ((IUnitizedField)timeField).WorkingUnitIndex = 
                        Syrofen.Support.Units.UnitConversionManager.UnitIndex.Seconds;
                    IField elevField = mgr.Field("TimeElevationCurve_TideElevation");
                    ((IUnitizedField)elevField).WorkingUnitIndex = 
                        UnitConversionManager.UnitIndex.Feet;
                    double[] tideElevations = new double[count];
                    double[] tideTimes = new double[count];
                    double[] hydraulicGrade = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
                    for (int i = 0; i < count; i++)
                    {
                        // Rows are copied into parallel arrays in table order, and the
                        // interpolation reads them in that order.
                        tideElevations[i] = (double)elevField.GetValue(i);
                        tideTimes[i] = (double)timeField.GetValue(i);
                    }
                    for (int t = 0; t < hydraulicGrade.Length; t++)
                    {
                        double time = ResultDataConnection.TimeStepsInSeconds(scenarioID)[t];
                        double minDiff = double.NaN;
                        double elevValue = double.NaN;
                        // Linear interpolation in the tide table at this step's time. Example:
                        // rows (0 s, 10.0) and (3600 s, 12.0) at 1800 s give 11.0. elevValue
                        // starts as NaN before each call.
                        Interpolator.Linear(tideTimes, tideElevations, time, ref elevValue, ref minDiff);
                        hydraulicGrade[t] = elevValue;
                    }
                    return hydraulicGrade;
                }
                // Any other boundary with a blocking link uses the section Elevation series as
                // read.
                return outReader.NodeResults.GetDoubleNodeResultOverTime(elementID, NetOutputReader.SectionResultFields.Elevation);
            }
        }

        /// <summary>
        /// Single-step grade at an outfall. It uses the same link scan as GetDepthAtOutfall and
        /// returns the maximum active gutter depth plus the value from GetNodeTopElevation. It
        /// returns NaN when no active culvert is attached, and the raw section Elevation when a
        /// blocking link is found. There is no tide-table branch here.
        /// </summary>
        private double GetRENDATIAAtOutfall(
            int elementID,
            int scenarioID,
            int timeStep,
            NetOutputReader.DWOutputReader outReader)
        {
            IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int activeTopologyAlternative = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            IField activeTopologyField =
                this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive",
                (int)AlternativeType.HMIActiveTopologyAlternative,
                (int)DomainElementType.CircularCulvert,
                activeTopologyAlternative);
            IDomainDataSet dds = this.ResultDataConnection.DomainDataSet;
            HmIDCollection domainLinkTypes = GetSupportedLinkTypes();
            IDomainDataSetSearch search = dds as IDomainDataSetSearch;
            HmIDCollection incoming = search.GetIncomingLinkIDsToNode(elementID, topologyAlternative, domainLinkTypes);
            HmIDCollection outgoing = search.GetOutcomingLinkIDsFromNode(elementID, topologyAlternative, domainLinkTypes);
            incoming.AddRange(outgoing);

            bool valid = true;
            ArrayList linksInActiveTopology = new ArrayList(incoming.Count);
            double maxDepthAtNode = double.NaN;
            for (int i = 0; i < incoming.Count; i++)
            {
                int id = incoming[i];
                DomainElementType type = (DomainElementType)dds.DomainElementTypeID(id);
                switch (type)
                {
                    case DomainElementType.FreeOutfallWeir:
                    case DomainElementType.InFlowOutfallOrifice:
                        valid = false;
                        break;
                    case DomainElementType.ChannelCulvert:
                        valid = false;
                        break;
                    case DomainElementType.CircularCulvert:
                        bool inActiveTopolgy = (bool)activeTopologyField.GetValue(id);
                        if (inActiveTopolgy)
                        {
                            linksInActiveTopology.Add(id);
                            double d = outReader.LinkResults.GetDoubleGutterResult(timeStep, id, NetOutputReader.GutterResultFields.Depth);
                            if (linksInActiveTopology.Count == 1)
                            {
                                maxDepthAtNode = d;

                            }
                            else if (d > maxDepthAtNode)
                            {
                                maxDepthAtNode = d;
                            }
                        }
                        break;
                }
                if (!valid)
                {
                    break;
                }
            }
            // NaN in maxDepthAtNode separates the case with no active culvert from the case where
            // one was found.
            if (valid && !double.IsNaN(maxDepthAtNode))
            {
                double invert = GetNodeTopElevation(elementID, scenarioID);
                return maxDepthAtNode + invert;
            }
            else if (valid && double.IsNaN(maxDepthAtNode))
            {
                return double.NaN;
            }
            else
            {
                return outReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NetOutputReader.SectionResultFields.Elevation);
            }
        }

        /// <summary>
        /// Collects the ID of every domain element type whose shape is a polyline. The searches
        /// pass this list so that only link elements attached to a node are returned.
        /// </summary>
        private HmIDCollection GetSupportedLinkTypes()
        {
            IDomainDataSet dds = this.ResultDataConnection.DomainDataSet;
            DomainElementTypeCollection dets = dds.DomainDataSetType().DomainElementTypes(false);
            HmIDCollection linkTypeIDs = new HmIDCollection();
            for (int i = 0; i < dets.Count; i++)
            {
                if (dets[i].DomainElementShapeType() == DomainElementShapeType.Polyline)
                {
                    linkTypeIDs.Add(dets[i].Id);
                }
            }
            return linkTypeIDs;
        }

        #endregion


        #region Private Fields

        /// <summary>
        /// Cache index of "Physical_IsBolted" for manholes, read by IsBoltedManhole after it sets
        /// the physical alternative.
        /// </summary>
        private readonly int IS_BOLTED_FLD;
        /// <summary>
        /// Cache index of "BoundaryConditionType" for outfalls, assigned in the constructor.
        /// </summary>
        private readonly int OUTFALL_TYPE_FLD;
        /// <summary>
        /// Cache index of "BoundaryElementType_ElementID" for outfalls, assigned in the
        /// constructor.
        /// </summary>
        private readonly int BOUNDARY_ELEMENT_FLD;

        #endregion
    }
}
