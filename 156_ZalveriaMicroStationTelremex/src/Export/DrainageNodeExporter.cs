/*
 * Fills DrainageNetworkNode objects from storm-sewer drop elements so they can be written to a
 * TelreMex library, either by loading all drops or by syncing against nodes already known.
 * LoadData builds a new node for each drop element except pipe connections and stores it in the
 * shared ProjectData.NodeMap by name. SyncHMIDs and SyncData instead match drops to existing nodes
 * by label and refresh their HMIDs, and SyncData also rereads their data. Each public entry point
 * first calls InitializeFields when the base processor is not yet initialized, and SyncData runs
 * its pass at most once per exporter. The helpers translate catch-basin, outfall and manhole
 * fields into TelreMex node properties, raising warnings through ProjectData for unsupported or
 * invalid input.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Units;
using Syrofen.WaterModels.Forms.Hydraulics;
using Syrofen.StormSewer;
using Syrofen.Support.Diagnostics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Zalveria.MicroStation.Telremex.Data;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Utilities;
using Syrofen.Support.Extensions;

namespace Zalveria.MicroStation.Telremex.Export
{
    /// <summary>
    /// Reads storm-sewer node data into DrainageNetworkNode objects for the TelreMex library. It maps
    /// each element type, outfall boundary, inlet catalog type, headloss method and gutter shape
    /// onto TelreMex values.
    /// </summary>
    public class DrainageNodeExporter : DrainageNodeProcessor
    {
        /// <summary>
        /// Set after the first full SyncData pass; later SyncData calls on the same exporter return
        /// without rereading any node.
        /// </summary>
        private bool m_isDataSynched;
        /// <summary>
        /// The width given to the roadway segment of a conventional gutter's spread cross-section.
        /// </summary>
        private static double DEFAULT_SPREAD_CROSS_SECTION_WIDTH = 99;

        public DrainageNodeExporter(DrainageExporterProject pProj)
            : base(pProj)
        {
        }

        /// <summary>
        /// Rereads every node already in ProjectData.NodeMap with UDX enabled, initialising fields
        /// with UDX first if needed; an empty map does nothing.
        /// </summary>
        public void GetData()
        {
            if (!Initialized)
            {
                InitializeFields(true);
            }

            IDictionaryEnumerator pEnumer = ProjectData.NodeMap.GetEnumerator();
            if ((pEnumer != null) && (pEnumer.MoveNext() == true))
            {
                do
                {
                    DrainageNetworkNode node = pEnumer.Value as DrainageNetworkNode;
                    GetData(node, true);
                }
                while (pEnumer.MoveNext() == true);
            }
        }
        
        //
        // Read in from StormCAD
        //
        public bool LoadData(bool useUDX)
        {
            // Fields are initialised with the caller's useUDX only if nothing has initialised them
            // earlier; a processor that is already set up keeps its earlier choice.
            if (!Initialized)
            {
                InitializeFields(useUDX);
            }

            Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode pNode;

            // Taps are not converted, and only one warning is raised, naming the first tap,
            // however many taps exist.
            IDomainElementManager pManager = TapManager as IDomainElementManager;
            HmIDCollection pTapIds = pManager.ElementIDs();
            if (pTapIds.Count > 0)
            {
                ProjectData.AddNotification((int)DomainElementType.Tap, pTapIds[0],
                    NotificationLevel.Warning, "GPKTapNotSupported");
            }

            pManager = PipeConnectionManager as IDomainElementManager;
            HmIDCollection pPipeConnectionIds = pManager.ElementIDs();
            // Pipe connections likewise get a single warning that names the first ID.
            int connectionCount = pPipeConnectionIds.Count;
            if (connectionCount > 0)
            {
                ProjectData.AddNotification((int)DomainElementType.Detail, pPipeConnectionIds[0],
                    NotificationLevel.Warning, "GPKPCNotSupported");
            }

            HmIDCollection pDropIds = DropManager.ElementIDs();

            // Each pipe connection ID is removed from the drop IDs so that it is never turned into
            // a node.
            for (int i = 0; i < connectionCount; i++)
            {
                int id = pPipeConnectionIds[i];
                pDropIds.Remove(id);
            }

            int dropCount = pDropIds.Count;
            for (int i = 0; i < dropCount; i++)
            {
                int id = pDropIds[i];
                // Each remaining drop starts as a Junction with IsHeadwall false, and element
                // types not matched below keep that default.
                pNode = new DrainageNetworkNode(ProjectData.Flags);
                pNode.IsHeadwall = false;

                // The element type ID chooses the TelreMex node type. Outfall, Manhole and Inlet
                // map one-to-one, and a SanitarySewerJunction stays a Junction.
                int lType = ProjectData.DomainDataSet.DomainElementTypeID(id);
                pNode.DomainElementTypeId = lType;
                pNode.TelreMexType = (int)TelreMexNodeType.Junction;

                if (lType == (int) DomainElementType.Outfall)
                {
                    pNode.TelreMexType = (int)TelreMexNodeType.Outfall;
                }
                else if (lType == (int) DomainElementType.Manhole)
                {
                    pNode.TelreMexType = (int)TelreMexNodeType.Manhole;
                }
                else if (lType == (int) DomainElementType.Inlet)
                {
                    pNode.TelreMexType = (int)TelreMexNodeType.Inlet;
                }

                else if (lType == (int) DomainElementType.HeadWall)
                {
                    // Headwalls map by boundary type: Energy and Normal give Headwall, Free gives
                    // Junction, and Known and Rating give Outfall. Any other value keeps the
                    // Junction default, and IsHeadwall is set in every case.
                    int bType = (int)HeadwallBoundaryTypeField.GetValue(id);

                    pNode.IsHeadwall = true;
                    switch (bType)
                    {
                        case ((int)HeadwallBoundaryType.Energy):
                            {
                                pNode.TelreMexType = (int)TelreMexNodeType.Headwall;
                                break;
                            }
                        case ((int)HeadwallBoundaryType.Free):
                            {
                                pNode.TelreMexType = (int)TelreMexNodeType.Junction;
                                break;
                            }
                        case ((int)HeadwallBoundaryType.Known):
                        case ((int)HeadwallBoundaryType.Rating):
                            {
                                pNode.TelreMexType = (int)TelreMexNodeType.Outfall;
                                break;
                            }
                        case ((int)HeadwallBoundaryType.Normal):
                            {
                                pNode.TelreMexType = (int)TelreMexNodeType.Headwall;
                                break;
                            }
                    }
                }
                else if (lType == (int) DomainElementType.SanitarySewerJunction)
                {
                    pNode.TelreMexType = (int)TelreMexNodeType.Junction;
                }

                // GetData runs after HMId is set, and the node is then keyed by its Name. A name
                // already in the map keeps its first node, so the later node with that name is
                // dropped.
                pNode.HMId = id;
                GetData(pNode, useUDX);
                if (!ProjectData.NodeMap.Contains(pNode.Name))
                    ProjectData.NodeMap.Add(pNode.Name, pNode);
            }

            // Returns true on every path that completes; unsupported items are reported through
            // notifications instead.
            return true;
        }

        /// <summary>
        /// Refreshes node data with UDX through SyncData, which reads once per exporter, then
        /// writes with UDX and returns WriteData's result.
        /// </summary>
        public bool SyncAll()
        {
            if (!Initialized)
            {
                InitializeFields(true);
            }

            SyncData();
            return WriteData(true);
        }

        /// <summary>
        /// Matches each drop element to an existing node by its label and updates that node's HMId;
        /// no other node data is read.
        /// </summary>
        public void SyncHMIDs()
        {
            if (!Initialized)
            {
                InitializeFields(true);
            }

            Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node;

            foreach (int nid in DropManager.ElementIDs())
            {
                string name = LabelField.GetValue(nid) as string;

                node = ProjectData.Node(name);
                if (node != null)
                {
                    node.HMId = nid;
                }
                else
                {
                    DrainageNetworkNode newNode = new DrainageNetworkNode(ProjectData.Flags);
                    newNode.HMId = nid;
                }
            }
        }

        //
        // Catch-all method to read in all node data.
        // 
        public void SyncData()
        {
            // The flag makes this pass run once per exporter instance, so repeated SyncAll or
            // SyncData calls read the node data only once.
            if (m_isDataSynched == false)
            {
                if (!Initialized)
                {
                    InitializeFields(true);
                }

                Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node;
                foreach (int nid in DropManager.ElementIDs())
                {
                    String name = LabelField.GetValue(nid) as string;

                    node = ProjectData.Node(name);
                    if (node != null)
                    {
                        node.HMId = nid;
                    }
                    else
                    {
                        // A drop with no node of that label gets a new node, which GetData fills;
                        // this loop does not add it to NodeMap.
                        node = new DrainageNetworkNode(ProjectData.Flags);
                        node.HMId = nid;
                    }
                    GetData(node, true);
                }

                m_isDataSynched = true;
            }
        }

        /// <summary>
        /// Returns the catalog label of the inlet's library item. It returns null when there is no
        /// library field, when the stored catalog ID is negative, or when the label is not a
        /// string.
        /// </summary>
        protected string GetLibraryItemName(int id)
        {
            if (InletLibraryField == null)
            {
                return null;
            }

            int lId = (int) InletLibraryField.GetValue(id);
            if (lId > -1)
            {
                ISupportElementManager pManager = ProjectData.DomainDataSet.SupportElementManager((int)ElementManagerType.CatchBasinInletCatalog);
                object value = pManager.ModelingElementField("Label").GetValue(lId);

                string name = value as string;
                if (name != null)
                {
                    return (name);
                }
            }
            return null;
        }

        //
        // Catch-basins are stored within TelreMex as Inlets
        //
        protected void GetCatchBasinData(Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node, int CurrentId)
        {
            // A warning is raised when no active catchment names this catch basin as its outflow
            // node, and reading continues either way.
            if (GetCatchBasinNodeHasActiveAndAttachedCatchment(CurrentId) == false)
            {
                ProjectData.AddNotification(node.DomainElementType(), node.HMId,
                    NotificationLevel.Warning, "TelremexCatchBasinDoesNotLinkToActiveCatchment");
            }

            // Longitudinal slope is read only for in-line inlets; other location types leave the
            // node's value as it was.
            node.InletLocationType = (InletLocation)GetValue(ProfileTypeField, CurrentId);
            if (InletLocation.InLine == node.InletLocationType)
            {
                node.LongitudinalSlope = (double)GetValue(LongitudinalSlopeField, CurrentId);
            }

            node.OnGradeManningsN = (double)GetValue(OnGradeManningsN, CurrentId);
            //
            // Catch-basin specific
            //
            if (SetBypassTarget(CurrentId, node) == true)
            {
                // Gutter cross slope, gutter width and catalog data are read only when
                // SetBypassTarget returns true for this node.
                node.GutterCrossSlope = (double)GetValue(GutterCrossSlopeField, CurrentId);
                node.GutterWidth = (double)GetValue(GutterWidthField, CurrentId);

                // A catalog ID below 0 means there is no catalog item, so LibraryItem and the
                // inlet-type override are skipped.
                int libId = (int)GetValue(InletLibraryField, CurrentId);
                if (libId > -1)
                {
                    ISupportElementManager pManager = ProjectData.DomainDataSet.SupportElementManager((int)ElementManagerType.CatchBasinInletCatalog);

                    node.LibraryItem = pManager.ModelingElementField("Label").GetValue(libId) as string;
                    int inletType = (int)((InletType)pManager.SupportElementField("InletType").GetValue(libId));
                    // TelreMexType is overwritten with an InletFlowType value for combination, curb
                    // and grate inlets. Any other catalog type falls back to the Inlet node type.
                    switch (inletType)
                    {
                        case ((int)InletType.Combination):
                            {
                                node.TelreMexType = (int)InletFlowType.Both;
                                break;
                            }

                        case ((int)InletType.Curb):
                            {
                                node.TelreMexType = (int)InletFlowType.Curb;
                                break;
                            }

                        case ((int)InletType.Grate):
                            {
                                node.TelreMexType = (int)InletFlowType.OnGrade;
                                break;
                            }

                        default:
                            {
                                node.TelreMexType = (int)TelreMexNodeType.Inlet;
                                break;
                            }
                    }
                }
            }

            // Spread cross-section segments, and for sag inlets the left and right slope and
            // discharge splits, are added after the catalog data.
            GetCatchBasinShapeDataForSpreadCriteria(node, CurrentId);
            GetLeftAndRightSideSlopeValues(node, CurrentId);

            node.RoadCrossSlope = (double)GetValue(RoadCrossSlopeField, CurrentId);
            // Ponded width and depth come from the local constraints only when these are enabled.
            // A depth of zero or less raises a warning but is still stored.
            bool localInletConstraints = (bool)GetValue(SpecifyLocalInletConstraintsField, CurrentId);
            if (localInletConstraints == true)
            {
                double depthInSag = (double)GetValue(DepthInSagField, CurrentId);
                if ((depthInSag <= 0.0))
                {
                    ProjectData.AddNotification(node.DomainElementType(), node.HMId,
                        NotificationLevel.Warning, "TelremexInvalidMaxDepthInSag");
                }
                node.PondedWidth = (double)GetValue(SpreadInSagField, CurrentId);
                node.PondedDepth = depthInSag;
            }

            // Headloss methods map as follows: Absolute gives a Fixed loss with the absolute
            // headloss, FormLoss uses the upstream coefficient, and Convergence uses the headloss
            // coefficient. Any other method warns and sets None without changing
            // JunctionLossValue.
            int hlType = (int)GetValue(HeadlossType, CurrentId);
            switch (hlType)
            {
                case ((int)HeadlossMethodType.Absolute):
                    {
                        node.JunctionLossType = (int)TelreMexJunctionLossType.Fixed;
                        node.JunctionLossValue = (double)GetValue(AbsoluteHeadloss, CurrentId);
                        break;
                    }

                case ((int)HeadlossMethodType.FormLoss):
                    {
                        node.JunctionLossType = (int)TelreMexJunctionLossType.FormLoss;
                        node.JunctionLossValue = (double)GetValue(HeadlossUpstreamCoefficient, CurrentId);
                        break;
                    }

                case ((int)HeadlossMethodType.Convergence):
                    {
                        node.JunctionLossType = (int)TelreMexJunctionLossType.Convergence;
                        node.JunctionLossValue = (double)GetValue(HeadlossCoefficient, CurrentId);
                        break;
                    }

                default:
                    {
                        this.ProjectData.AddNotification((int)DomainElementType.Inlet, CurrentId, NotificationLevel.Warning, "StormCADInvalidHeadloss");
                        node.JunctionLossType = (int)TelreMexJunctionLossType.None;
                        break;
                    }
            }
        }

        //
        // Reads in rating curve, elevation, and boundary type.
        //
        protected void GetOutfallData(Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node, int CurrentId)
        {
            // The user-defined tailwater flag is reset before the boundary type is read, so only a
            // Known boundary turns it back on.
            node.HasUserDefinedTailwater = false;

            ((DrainageExporterProject)ProjectData).AddNetworkOutfall(CurrentId);

            int lType = ProjectData.DomainDataSet.DomainElementTypeID(CurrentId);
            int bType;

            // Headwalls keep their boundary condition and tailwater in separate headwall fields,
            // so the element type decides which fields are read.
            if (lType == (int)DomainElementType.HeadWall)
            {
                bType = (int)GetValue(BoundaryConditionHeadwallField, CurrentId);
            }
            else
            {
                bType = (int)GetValue(BoundaryConditionField, CurrentId);
            }

            // Critical and Free boundaries both become CriticalDepth, and Stage becomes Stage.
            // Normal, Super, Rating, Zero, Undefined and any unlisted value leave
            // node.BoundaryType unchanged.
            switch (bType)
            {
                case ((int)BoundaryType.Critical):
                    {
                        node.BoundaryType = (int)TelreMexOutfallType.CriticalDepth;
                        break;
                    }

                case ((int)BoundaryType.Normal):
                    {
                        // Do Nothing.
                        break;
                    }
                        
                case ((int)BoundaryType.Known):
                    {
                        node.HasUserDefinedTailwater = true;
                        //
                        // Headwalls have a different calcmanager interface.
                        //
                        if (lType == (int)DomainElementType.HeadWall)
                        {
                            node.Tailwater = (double)GetValue(TailwaterHeadwallField, CurrentId);
                        }
                        else
                        {
                            node.Tailwater = (double)GetValue(TailwaterField, CurrentId);
                        }
                        break;
                    }

                case ((int)BoundaryType.Free):
                    {
                        node.BoundaryType = (int)TelreMexOutfallType.CriticalDepth;
                        break;
                    }

                case ((int)BoundaryType.Super):
                    {
                        // Do Nothing.
                        break;
                    }

                case ((int)BoundaryType.Rating):
                    {
                        // Do Nothing.
                        break;
                    }

                case ((int)BoundaryType.Zero):
                    {
                        // Do Nothing.
                        break;
                    }

                case ((int)BoundaryType.Undefined):
                    {
                        // Do Nothing.
                        break;
                    }

                case ((int)BoundaryType.Stage):
                    {
                        node.BoundaryType = (int)TelreMexOutfallType.Stage;
                        break;
                    }
            }
        }

        //
        // Manholes only have junction loss data in TelreMex.  Inlets, headwalls, and outfalls are supported.
        //
        protected void GetManholeData(Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node, int CurrentId)
        {
            // Only manholes are processed, and for other node types the call does nothing. The
            // headloss mapping matches the one in GetCatchBasinData.
            if (node.DomainElementTypeId == ((int)DomainElementType.Manhole))
            {
                int hlType = (int)GetValue(HeadlossType, CurrentId);
                switch (hlType)
                {
                    case ((int)HeadlossMethodType.Absolute):
                        {
                            node.JunctionLossType = (int)TelreMexJunctionLossType.Fixed;
                            node.JunctionLossValue = (double)GetValue(AbsoluteHeadloss, CurrentId);
                            break;
                        }

                    case ((int)HeadlossMethodType.FormLoss):
                        {
                            node.JunctionLossType = (int)TelreMexJunctionLossType.FormLoss;
                            node.JunctionLossValue = (double)GetValue(HeadlossUpstreamCoefficient, CurrentId);
                            break;
                        }

                    case ((int)HeadlossMethodType.Convergence):
                        {
                            node.JunctionLossType = (int)TelreMexJunctionLossType.Convergence;
                            node.JunctionLossValue = (double)GetValue(HeadlossCoefficient, CurrentId);
                            break;
                        }

                    default:
                        {
                            this.ProjectData.AddNotification((int)DomainElementType.Inlet, CurrentId, 
                                NotificationLevel.Warning, "StormCADInvalidHeadloss");
                            node.JunctionLossType = (int)TelreMexJunctionLossType.None;
                            break;
                        }
                }
            }
        }

        //
        // Check and record if a node is set as a physical outfall.
        // comparisons happen in TelreMex to translate into HMI outfalls.
        //
        protected void SetNetworkOutfall(int id)
        {
            ((DrainageExporterProject)ProjectData).AddNetworkOutfall(id);
        }

        //
        // Trapezoidal and Conventional Gutter Data
        //
        private void GetCatchBasinShapeDataForSpreadCriteria(Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node, int CurrentId)
        {
            // Conventional and trapezoidal gutters append segments to the node's spread
            // cross-section lists; any other shape appends none and raises one warning.
            int gutterShapeType = (int)GetValue(GutterShapeField, CurrentId);
            switch (gutterShapeType)
            {
                case ((int)GutterShapeTypeEnum.Conventional):
                    {
                        GetCatchBasinConverntionalGutterShapeData(node, CurrentId);
                        break;
                    }
                case ((int)GutterShapeTypeEnum.Trapezoidal):
                    {
                        GetCatchBasinTrapezoidalGutterShapeData(node, CurrentId);
                        break;
                    }
                default:
                    {
                        ProjectData.AddNotification((int)DomainElementType.Inlet, CurrentId,
                            NotificationLevel.Warning, "CatchBasinGutterShapeNotSupported");
                        break;
                    }
            }
        }

        //
        // An optional depressed segment with defined Width and Slope
        // followed by a roadway segment with a defined Width and Slope.
        //
        private void GetCatchBasinConverntionalGutterShapeData(Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node, int CurrentId)
        {
            // The current working units are saved so they can be put back once the percent reads
            // are done.
            var gutterSlopeUnit = ((IUnitizedField)GutterCrossSlopeField).WorkingUnitIndex;
            var roadSlopeUnit = ((IUnitizedField)RoadCrossSlopeField).WorkingUnitIndex;
            ((IUnitizedField)GutterCrossSlopeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentUnit;
            ((IUnitizedField)RoadCrossSlopeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentUnit;

            // The working unit of both cross-slope fields has been switched to percent, so these
            // reads return percent; the previous units are restored afterwards.
            bool isDepressed = (bool)GetValue(DepressedGutterField, CurrentId);
            // A depressed gutter appends its own segment first, so the lists hold either a single
            // road segment or a gutter segment followed by a road segment.
            if (isDepressed == true)
            {
                double gutterWidth = (double)GetValue(GutterWidthField, CurrentId);
                double gutterCrossSlope = (double)GetValue(GutterCrossSlopeField, CurrentId);

                node.SpreadCrossSectionWidth.Add(gutterWidth);
                node.SpreadCrossSectionSlope.Add(gutterCrossSlope);
            }

            // The roadway segment always uses the fixed default width, and only its slope comes
            // from the model. For example, a depressed gutter of width 2 at 8% with a 2% road
            // gives widths [2, 99] and slopes [8, 2]; without a depressed gutter the result is
            // widths [99] and slopes [2].
            double roadWidth = DrainageNodeExporter.DEFAULT_SPREAD_CROSS_SECTION_WIDTH;
            double roadCrossSlope = (double)GetValue(RoadCrossSlopeField, CurrentId);

            node.SpreadCrossSectionWidth.Add(roadWidth);
            node.SpreadCrossSectionSlope.Add(roadCrossSlope);

            ((IUnitizedField)GutterCrossSlopeField).WorkingUnitIndex = gutterSlopeUnit;
            ((IUnitizedField)RoadCrossSlopeField).WorkingUnitIndex = roadSlopeUnit;
        }

        //
        // Gutter shape type ... Right Side Slope               (TP : R)
        //                      ... Left Side Slope             (TP : L)
        //                      ... Ditch Bottom Width          (TP : BW # ATP : BW#)
        //                      ... Gutter Max Gutter Depth     (TP : DMAX # ATP : OMAX)
        //
        private void GetCatchBasinTrapezoidalGutterShapeData(Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node, int CurrentId)
        {
            ((IUnitizedField)GutterShapeTypeRightSideSlopeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentUnit;
            ((IUnitizedField)GutterShapeTypeLeftSideSlopeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentUnit;

            // Both side slopes are read in percent, after the working-unit switch above.
            double rightSide = (double)GetValue(GutterShapeTypeRightSideSlopeField, CurrentId);
            double leftSide = (double)GetValue(GutterShapeTypeLeftSideSlopeField, CurrentId);
            double bottomWidth = (double)GetValue(DitchBottomWidthField, CurrentId);
            double maxDepth = (double)GetValue(GutterMaxDepthField, CurrentId);
            // A maximum depth of zero or less is replaced by 0.0001 after a warning, which keeps
            // the derived side widths above zero.
            if (maxDepth <= 0)
            {
                ProjectData.AddNotification(node.DomainElementType(), node.HMId,
                    NotificationLevel.Warning, "TelremexInvalidMaxGutterDepth");
                maxDepth = 0.0001;
            }

            // Three segments are added. The first side's width is the horizontal run of maxDepth
            // at the right slope, paired with the left slope. The bottom uses a fixed 0.01 slope.
            // The last side's width is the run at the left slope, paired with the right slope.
            // Example: maxDepth 0.5, right 50, left 25 and bottom 2 give widths [1, 2, 2] and
            // slopes [25, 0.01, 50]. A side slope of 0 makes the matching width infinite.
            node.SpreadCrossSectionWidth.Add(maxDepth / (rightSide / 100));
            node.SpreadCrossSectionSlope.Add(leftSide);

            node.SpreadCrossSectionWidth.Add(bottomWidth);
            node.SpreadCrossSectionSlope.Add(.01);

            node.SpreadCrossSectionWidth.Add(maxDepth / (leftSide / 100));
            node.SpreadCrossSectionSlope.Add(rightSide);
        }

        /// <summary>
        /// True when at least one catchment is active in the active topology and has this element
        /// as its hydrologic outflow node.
        /// </summary>
        private bool GetCatchBasinNodeHasActiveAndAttachedCatchment(int CurrentId)
        {
            FilterContextCollection pFilters = new FilterContextCollection();
            IDomainElementManager pCatchmentMgr = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.Catchment);
            IField pActiveState = pCatchmentMgr.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField pOutflow = pCatchmentMgr.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");

            pFilters.Add(pActiveState, ComparisonOperator.ComparisonOperatorEquals, true);
            pFilters.Add(pOutflow, ComparisonOperator.ComparisonOperatorEquals, CurrentId);
            SortContextCollection pSort = new SortContextCollection();

            HmIDCollection pTempIds = pCatchmentMgr.SelectElementIDs(pSort, pFilters) as HmIDCollection;

            return (pTempIds.Count > 0 ? true : false);
        }

        private void GetLeftAndRightSideSlopeValues(Zalveria.MicroStation.Telremex.Data.DrainageNetworkNode node, int CurrentId)
        {
            // Only sag inlets get slope and discharge splits, and only when there are one or two
            // incoming SanitarySewerPipe links; otherwise the node's percentage values are left
            // unchanged.
            if (node.InletLocationType == InletLocation.SAG)
            {
                Syrofen.Support.Support.HmIDCollection conduitIds = GetIncomingLinkIds((int)DomainElementType.SanitarySewerPipe, CurrentId);
                if ((conduitIds.Count > 0) &&  // There must be links
                    (conduitIds.Count <= 2))   // There must be two or less pipes
                {
                    IDomainElementManager mgr = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.SanitarySewerPipe);
                    IUnitizedField pSlopeField = mgr.ResultField("DerivedLinkResults_Slope", 
                                "DerivedLinkResults") as IUnitizedField;

                    IUnitizedField pFlowField = mgr.ResultField("GutterFlowResults_StartFlow",
                                "GutterFlowResults") as IUnitizedField;
                    
                    // Slopes are read in percent.
                    pSlopeField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentUnit;

                    double qRight;
                    double qLeft;
                    double slopeRight;
                    double slopeLeft;

                    double ratio;

                    double pSlope = 0.0;
                    double pLeftSlope = 0.0;
                    double pRightSlope = 0.0;
                    double pQLeft = 0.0;
                    double pQRight = 0.0;

                    // A single pipe gives the left side its slope and the whole discharge (100),
                    // leaving the right slope and right discharge at 0.
                    if (conduitIds.Count == 1)
                    {
                        pSlope = pSlopeField.GetDoubleValue(conduitIds[0]);
                        pQRight = 100;
                    }
                    else if (conduitIds.Count == 2)
                    {
                        double pSlopeOne = pSlopeField.GetDoubleValue(conduitIds[0]);
                        double pSlopeTwo = pSlopeField.GetDoubleValue(conduitIds[1]);

                        double pFlowOne = pFlowField.GetDoubleValue(conduitIds[0]);
                        double pFlowTwo = pFlowField.GetDoubleValue(conduitIds[1]);

                        // The pipe with the smaller start flow is labelled left and the larger one
                        // right; when the flows are equal, pipe two goes on the left.
                        if ((pFlowOne) < (pFlowTwo))
                        {
                            qLeft = pFlowOne;
                            qRight = pFlowTwo;

                            slopeLeft = pSlopeOne;
                            slopeRight = pSlopeTwo;
                        }
                        else
                        {
                            qLeft = pFlowTwo;
                            qRight = pFlowOne;

                            slopeLeft = pSlopeTwo;
                            slopeRight = pSlopeOne;
                        }
                        pSlope = slopeRight;
                        pLeftSlope = slopeLeft;

                        // Percentages are computed only when both flows are finite numbers;
                        // otherwise both stay 0 while the slopes are still set. A total flow of
                        // zero splits 50/50.
                        if (!double.IsInfinity(qRight) && !double.IsNaN(qRight) && !double.IsInfinity(qLeft) && !double.IsNaN(qLeft))
                        {
                            ratio = qRight / qLeft;

                            pQRight = (qRight + qLeft) != 0 ? 100 * qRight / (qRight + qLeft) : 50;
                            pQLeft = (100 - pQRight);
                        }
                    }

                    // Values are stored crosswise: the node's left side gets the larger-flow
                    // pipe's slope and discharge share, and the right side gets the smaller. For
                    // example, flows 3 and 1 with slopes 2 and 1.5 give left slope 2, right slope
                    // 1.5, left discharge 75 and right discharge 25.
                    node.PercentageSlopeLeft = pSlope;
                    node.PercentageSlopeRight = pLeftSlope;
                    node.PercentageDischargeLeft = pQRight;
                    node.PercentageDischargeRight = pQLeft;
                }
            }
        }

        /// <summary>
        /// A private accessor for the flag that limits SyncData to one run.
        /// </summary>
        private bool IsSynched
        {
            get
            {
                return m_isDataSynched;
            }

            set
            {
                m_isDataSynched = value;
            }
        }
    }
}
