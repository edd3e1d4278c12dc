/*
 * Static helpers that turn raw link and node results from a DWOutputReader into values for display
 * and analysis. They split ID lists into valid and invalid elements, find section inverts and the
 * elevation offsets that turn stored values into depths, and cap those depths at a closed link's
 * rise to get min and max depth over all time steps. They also compute Froude numbers, with NaN
 * where the status bits flag overtopping, and build node-to-link topology maps from a scenario's
 * topology fields. Other helpers decide which culvert conduits have an overtopping weir. Each
 * element's type ID is read from the domain data set and selects the rule that applies.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    /// <summary>
    /// Only static members; the private constructor keeps it from being instantiated.
    /// </summary>
    public class FLDResultLibrary
    {
        private const int GutterElementTypeID = 10;
        private const int ConduitElementTypeID = 3;
        private const int PressurePipeElementTypeID = 14;
        private const int LinkElementTypeID = 21;
        private const int PhysicalAlternativeTypeID = 4;
        private const int TopologyAlternativeTypeID = 2;
        /// <summary>
        /// Standard gravity in US units (ft/s²), used in the Froude number.
        /// </summary>
        private const double GravitationalAcceleration = 32.174;

        private FLDResultLibrary()
        {
        }

        /// <summary>
        /// Reads the section bottom elevations along the link: the first is the start invert and
        /// the last the stop invert. Returns the section count. Assumes at least one section is
        /// returned.
        /// </summary>
        public static int GetStartAndStopSectionInverts(DWOutputReader reader, int elementID, out double startInvert, out double stopInvert)
        {
            double[] bottoms = reader.LinkResults.GetLinkSectionBottomElevations(elementID);
            startInvert = bottoms[0];
            stopInvert = bottoms[bottoms.Length - 1];
            return bottoms.Length;
        }

        /// <summary>
        /// Splits the IDs by the reader's link check. The returned collection holds the IDs the
        /// reader rejects; the out collection holds the accepted ones. Both keep input order.
        /// </summary>
        public static HmIDCollection PurgeInvalidLinkIDs(HmIDCollection ids, DWOutputReader reader, out HmIDCollection purgedElementIDs)
        {
            HmIDCollection purgedIDs = new HmIDCollection();
            purgedElementIDs = new HmIDCollection(ids.Count);
            for (int i = 0; i < ids.Count; ++i)
            {
                if (!reader.IsLinkValid(ids[i]))
                {
                    purgedIDs.Add(ids[i]);
                }
                else
                {
                    purgedElementIDs.Add(ids[i]);
                }
            }
            return purgedIDs;
        }
        /// <summary>
        /// Same split as the link version, but using the reader's node check.
        /// </summary>
        public static HmIDCollection PurgeInvalidNodeIDs(HmIDCollection ids, DWOutputReader reader, out HmIDCollection purgedElementIDs)
        {
            HmIDCollection purgedIDs = new HmIDCollection();
            purgedElementIDs = new HmIDCollection(ids.Count);
            for (int i = 0; i < ids.Count; ++i)
            {
                if (!reader.IsNodeValid(ids[i]))
                {
                    purgedIDs.Add(ids[i]);
                }
                else
                {
                    purgedElementIDs.Add(ids[i]);
                }
            }
            return purgedIDs;
        }
        /// <summary>
        /// An ID is moved to the returned collection only when the reader accepts it neither as a
        /// link nor as a node; passing either check keeps it.
        /// </summary>
        public static HmIDCollection PurgeInvalidIDs(HmIDCollection ids, DWOutputReader reader, out HmIDCollection purgedElementIDs)
        {
            HmIDCollection purgedIDs = new HmIDCollection();
            purgedElementIDs = new HmIDCollection(ids.Count);
            for (int i = 0; i < ids.Count; ++i)
            {
                if (!reader.IsLinkValid(ids[i]) && !reader.IsNodeValid(ids[i]))
                {
                    purgedIDs.Add(ids[i]);
                }
                else
                {
                    purgedElementIDs.Add(ids[i]);
                }
            }
            return purgedIDs;
        }

        /// <summary>
        /// Middle-section bottom elevation. With an odd count it takes the centre entry (5 sections
        /// give index 2). With an even count it averages the two centre entries (4 sections average
        /// indexes 1 and 2). Assumes at least one section.
        /// </summary>
        public static double GetLinkMiddleElevation(DWOutputReader reader, int elementID)
        {
            double[] bottoms = reader.LinkResults.GetLinkSectionBottomElevations(elementID);

            int len = bottoms.Length;
            int mod;
            Math.DivRem(len, 2, out mod);
            if (mod == 1)
            {
                int middleIndex = len/2;
                return bottoms[middleIndex];
            }
            int top = len / 2;
            int bottom = top - 1;
            return (bottoms[bottom] + bottoms[top]) / 2;
        }

        /// <summary>
        /// Fills one offset per ID for the chosen section, to be subtracted from the reader's depth
        /// values. The type of the first ID decides the branch for the whole list, so the list must
        /// hold one element type.
        /// </summary>
        public static void GetElevationOffsets(FLDResultDataConnection resultConnection, int scenarioID, HmIDCollection ids, SectionPositions section, out double[] elevationOffsets)
        {
            elevationOffsets = new double[ids.Count];
            if (ids.Count <= 0)
            {
                return;
            }

            DWOutputReader reader = resultConnection.OutputReader(scenarioID);
            int type = resultConnection.DomainDataSet.DomainElementTypeID(ids[0]);
            // Gutters get a zero offset, so their depth values are used as read.
            if (type == GutterElementTypeID)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    elevationOffsets[i] = 0;
                }
                return;
            }

            if (section == SectionPositions.StartSection)
            {
                double dummy;
                for (int i = 0; i < ids.Count; i++)
                {
                    GetStartAndStopSectionInverts(reader, ids[i], out elevationOffsets[i], out dummy);
                }
            }
            else if (section == SectionPositions.MiddleSection)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    elevationOffsets[i] = FLDResultLibrary.GetLinkMiddleElevation(reader, ids[i]);
                }
            }
            else
            {
                double dummy;
                for (int i = 0; i < ids.Count; i++)
                {
                    GetStartAndStopSectionInverts(reader, ids[i], out dummy, out elevationOffsets[i]);
                }
            }
        }

        /// <summary>
        /// Scans every time step and every ID for the extreme depths at the given section. Each
        /// depth is the reader value minus the element's offset, capped at its rise. Example: a
        /// value of 105.3 with offset 100 and rise 4 gives 5.3, capped to 4.
        /// </summary>
        public static void GetDepthMinMax(FLDResultDataConnection resultConnection, int scenarioID, HmIDCollection ids, SectionPositions section, out double max, out double min)
        {
            // Start at opposite extremes so the first depth read sets both values.
            max = double.MinValue;
            min = double.MaxValue;

            if (ids.Count > 0)
            {
                DWOutputReader reader = resultConnection.OutputReader(scenarioID);
                int type = resultConnection.DomainDataSet.DomainElementTypeID(ids[0]);
                double[] elevationOffsets;

                FLDResultLibrary.GetElevationOffsets(resultConnection, scenarioID, ids, section, out elevationOffsets);

                double[] rises;
                FLDResultLibrary.GetClosedLinkRises(resultConnection, scenarioID, ids, out rises);

                for (int t = 0; t < reader.Footer.NumberOfTimeSteps; t++)
                {
                    IHmIDToDoubleDictionary depthDictionary;
                    // Gutters are read from the gutter result set; other links are read from
                    // section results at the requested section. The choice follows the type of the
                    // first ID.
                    if (type == GutterElementTypeID)
                    {
                        depthDictionary = reader.LinkResults.GetDoubleGutterResults(t, ids, GutterResultFields.Depth);
                    }
                    else
                    {
                        depthDictionary = reader.LinkResults.GetDoubleLinkResults(t, ids, SectionResultFields.Depth, section);
                    }

                    for (int i = 0; i < ids.Count; i++)
                    {
                        double depth = depthDictionary[ids[i]] - elevationOffsets[i];
                        if (depth > rises[i])
                        {
                            depth = rises[i];  //cap the depth at the rise for closed conduits.
                        }
                        max = Math.Max(depth, max);
                        min = Math.Min(depth, min);
                    }
                }
            }
            // No depth was read, because there were no IDs or no time steps, so both results
            // collapse to 0 instead of leaving the sentinels.
            if (max == double.MinValue)
            {
                max = min = 0;
            }
        }


        /// <summary>
        /// One rise per ID, in the same order as the IDs, for use as depth caps.
        /// </summary>
        public static void GetClosedLinkRises(FLDResultDataConnection resultConnection, int scenarioID, HmIDCollection ids, out double[] rises)
        {
            rises = new double[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                rises[i] = FLDResultLibrary.GetClosedLinkRise(resultConnection, scenarioID, ids[i]);            
            }
        }

        /// <summary>
        /// Returns double.MaxValue, meaning no cap, for any type other than conduits and pressure
        /// pipes. Conduits take their rise from GarvivikLibrary.GetRiseForClosedConduit for the
        /// scenario; pressure pipes use their diameter.
        /// </summary>
        public static double GetClosedLinkRise(FLDResultDataConnection resultConnection, int scenarioID, int elementID)
        {
            int type = resultConnection.DomainDataSet.DomainElementTypeID(elementID);
            double rise = double.MaxValue;
            if (type == ConduitElementTypeID)
            {
                ConduitElement element = (ConduitElement)resultConnection.DomainDataSet.DomainElementManager(type).Element(elementID);
                GarvivikLibrary.GetRiseForClosedConduit(element, scenarioID, out rise);
            }
            else if (type == PressurePipeElementTypeID)
            {
                rise = GetRiseForPressurePipe(resultConnection, elementID, scenarioID);
            }
            return rise;
        }

        /// <summary>
        /// Reads Physical_PipeDiameter from the scenario's physical alternative and uses it as the
        /// pipe's rise.
        /// </summary>
        public static double GetRiseForPressurePipe(FLDResultDataConnection resultConnection, int elementID, int scenarioID)
        {
            IDomainDataSet ds = resultConnection.DomainDataSet;
            IScenario scenario = (IScenario)ds.ScenarioManager.Element(scenarioID);
            int alternativeID = scenario.AlternativeID(PhysicalAlternativeTypeID);
            IField field = ds.FieldManager.AlternativeField("Physical_PipeDiameter", PhysicalAlternativeTypeID, PressurePipeElementTypeID, alternativeID);
            return (double)field.GetValue(elementID);
        }

        /// <summary>
        /// Froude number = |v| / sqrt(g · A / W), where A / W is the hydraulic depth. Example: v =
        /// 2, A = 4, W = 2 gives sqrt(32.174 · 2) ≈ 8.02, so Fr ≈ 0.25. The absolute value gives
        /// reverse flow the same number; overtopping gives NaN.
        /// </summary>
        public static double CalculateFroude(double velocity, double flowWidth, double flowArea, bool isOverflowing)
        {
            if (isOverflowing)
            {
                return Double.NaN;
            }

            return Math.Abs(velocity) / Math.Sqrt(GravitationalAcceleration * (flowArea / flowWidth));
        }


        /// <summary>
        /// Checks the overtopping status first, so velocity, width and area are only read when the
        /// number will be computed.
        /// </summary>
        public static double GetFroudeNumber(DWOutputReader reader, int elementID, int scenarioID, int timeStep, SectionPositions sectionIndex)
        {
            if (GetIsOverToppingStatus(reader, elementID, scenarioID, timeStep, sectionIndex))
            {
                return Double.NaN;
            }

            double velocity = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Velocity, sectionIndex);
            double flowWidth = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowWidth, sectionIndex);
            double flowArea = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowArea, sectionIndex);
            return CalculateFroude(velocity, flowWidth, flowArea, false);
        }

        /// <summary>
        /// True when either bit of IsOverToppingBitMask is set in the section's permanent status
        /// bits at this step.
        /// </summary>
        public static bool GetIsOverToppingStatus(DWOutputReader reader, int elementID, int scenarioID, int timeStep, SectionPositions sectionIndex)
        {
            int statusBits = reader.LinkResults.GetInt32LinkResult(timeStep, elementID, SectionResultFields.PermanentStatusBits, sectionIndex);
            return (statusBits & FLDResultLibrary.IsOverToppingBitMask) != 0;
        }

        /// <summary>
        /// Applies the same bit test to each step of the status series, giving one flag per time
        /// step.
        /// </summary>
        public static bool[] GetIsOverToppingStatusOverTime(DWOutputReader reader, int elementID, int scenarioID, SectionPositions sectionIndex)
        {
            int[] statusBits = reader.LinkResults.GetInt32LinkResultOverTime(elementID, SectionResultFields.PermanentStatusBits, sectionIndex);
            bool[] overtoppingStatusFlags = new bool[statusBits.Length];
            for (int i = 0; i < statusBits.Length; i++)
            {
                overtoppingStatusFlags[i] = (statusBits[i] & FLDResultLibrary.IsOverToppingBitMask) != 0;
            }
            return overtoppingStatusFlags;
        }

        /// <summary>
        /// Reads the three hydraulic series and the overtopping flags, then combines them step by
        /// step. All four series are indexed with the velocity series' positions, so they must be
        /// the same length.
        /// </summary>
        public static double[] GetFroudeNumberOverTime(DWOutputReader reader, int elementID, int scenarioID, SectionPositions sectionIndex)
        {
            double[] velocities = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Velocity, sectionIndex);
            double[] flowWidths = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowWidth, sectionIndex);
            double[] flowAreas = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowArea, sectionIndex);
            bool[] isOverFlowingOverTime = FLDResultLibrary.GetIsOverToppingStatusOverTime(reader, elementID, scenarioID, sectionIndex);

            double[] froudes = new double[velocities.Length];
            for (int i = 0; i < velocities.Length; i++)
            {
                froudes[i] = CalculateFroude(velocities[i], flowWidths[i], flowAreas[i], isOverFlowingOverTime[i]);
            }

            return froudes;
        }

        /// <summary>
        /// Combined mask of two status bits; the test treats a match on either bit as overtopping.
        /// </summary>
        public static int IsOverToppingBitMask
        {
            get
            {
                return 1 + 16;
            }
        }


		/// <summary>
		/// Builds two maps from the scenario's topology alternative. Each link's start node maps to
		/// the links leaving it, and each stop node maps to the links entering it. Example: link 7
		/// from node 3 to node 5 is added to outgoing[3] and incoming[5].
		/// </summary>
		public static void GetTopologyForAllNodes(IDomainDataSet dataSet, int scenarioId, 
			out IHmIDToObjectDictionary nodesToIncomingLinksMap, out IHmIDToObjectDictionary nodesToOutgoingLinksMap)
		{
			nodesToIncomingLinksMap = new HmIDToObjectHashtable();
			nodesToOutgoingLinksMap = new HmIDToObjectHashtable();

			IScenario dScenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);

			int normAltID = dScenario.AlternativeID(TopologyAlternativeTypeID);

			IAlternative dAlt = (IAlternative)dataSet.AlternativeManager("HMIDataSetTopology").Element(normAltID);

			IDomainElementManager linkManager = dataSet.DomainElementManager(LinkElementTypeID);

            IField startField = linkManager.DomainElementField("HMITopologyStartNodeID",
                "HMIDataSetTopology");

            IField stopField = linkManager.DomainElementField("HMITopologyStopNodeID", 
                "HMIDataSetTopology");

			// Both field reads return a map from link ID to node ID; links with a null node value
			// are skipped below.
			IHmIDToObjectDictionary linksToStartNodesMap = (IHmIDToObjectDictionary)startField.GetValues();
			IHmIDToObjectDictionary linksToStopNodesMap = (IHmIDToObjectDictionary)stopField.GetValues();

            IHmIDToObjectDictionaryEnumerator enumerator = linksToStartNodesMap.GetEnumerator();

			while (enumerator.MoveNext())
			{
                if (enumerator.Value != null)
                {
                    int linkID = enumerator.Int32Key;
                    int outgoingNodeID = (int)enumerator.Value;

                    // The collection for a node is created on first use, so nodes with no links of
                    // that direction get no entry at all.
                    if (!nodesToOutgoingLinksMap.Contains(outgoingNodeID))
                    {
                        nodesToOutgoingLinksMap[outgoingNodeID] = new HmIDCollection();
                    }
                    ((HmIDCollection) nodesToOutgoingLinksMap[outgoingNodeID]).Add(linkID);
                }
			}
			enumerator = linksToStopNodesMap.GetEnumerator();
			while (enumerator.MoveNext())
			{
                if (enumerator.Value != null)
                {
                    int linkID = enumerator.Int32Key;
                    int incomingNodeID = (int)enumerator.Value;

                    if (!nodesToIncomingLinksMap.Contains(incomingNodeID))
                    {
                        nodesToIncomingLinksMap[incomingNodeID] = new HmIDCollection();
                    }
                    ((HmIDCollection)nodesToIncomingLinksMap[incomingNodeID]).Add(linkID);
                }
			}
		}

        /// <summary>
        /// Only conduits can report true, and only when the isCulvert field is set; otherwise the
        /// Physical_HasOvertoppingWeir value is not read.
        /// </summary>
        public static bool HasOvertoppingWeir(IDomainDataSet dataSet, int elementID, int scenarioID)
        {
            int type = dataSet.DomainElementTypeID(elementID);
            if (type != ConduitElementTypeID)
            {
                return false;
            }

            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
            // Here the alternative is looked up by the name "Physical", while the field lookups
            // below use the numeric physical alternative type.
            int alternativeID = scenario.AlternativeID("Physical");

            IField field = dataSet.FieldManager.AlternativeField("isCulvert", PhysicalAlternativeTypeID, ConduitElementTypeID, alternativeID);
            bool isCulvert = (bool)field.GetValue(elementID);
            
            if (isCulvert)
            {
                IField overtoppingField = dataSet.FieldManager.AlternativeField("Physical_HasOvertoppingWeir", PhysicalAlternativeTypeID, ConduitElementTypeID, alternativeID);
                bool hasOvertoppingWeir = (bool)overtoppingField.GetValue(elementID);
                return hasOvertoppingWeir;
            }
            return false;
        }

        /// <summary>
        /// Maps each ID to its weir flag and counts the IDs that have one. A duplicated ID keeps a
        /// single map entry but is counted each time it appears.
        /// </summary>
        public static IHmIDToObjectDictionary GetOvertoppingWeirBooleanMap(IDomainDataSet dataSet, HmIDCollection ids, int scenarioID, out int numElementsWithWeir)
        {
            IHmIDToObjectDictionary elementToStatusMap = new HmIDToObjectHashtable(ids.Count);
            numElementsWithWeir = 0;
            for (int i = 0; i < ids.Count; i++)
            {
                bool hasOvertoppingWeir = FLDResultLibrary.HasOvertoppingWeir(dataSet, ids[i], scenarioID);
                elementToStatusMap[ids[i]] = hasOvertoppingWeir;
                if (hasOvertoppingWeir)
                {
                    numElementsWithWeir += 1;
                }
            }
            return elementToStatusMap;
        }
    }
}
