/*
 * Computes derived results for headwall nodes: the network boundary type, whether the headwall
 * starts a culvert, and a localized name for the shape of the connected barrel. GetValue routes a
 * result field name to one of three private lookups. The culvert checks look at the first link
 * leaving or entering the node and read its isCulvert flag from the scenario's physical
 * alternative. The barrel shape lookup reuses those checks to pick that same first link, then
 * turns its conduit shape into a text key for TextManager.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Calculations.GravityDerived
{
    public class DerivedHeadwallNodeResultsDataBroker : GravityDerivedResultRecordDataBrokerBase
    {
        public DerivedHeadwallNodeResultsDataBroker(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection, "HeadwallNodeDerivedResults")
        {

        }

        /// <summary>
        /// Dispatches on the result field name; elementID is the headwall node, and timeStep is not
        /// used because none of these values change over time.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            switch (fieldTypeName)
            {
                case "HeadwallBoundaryType":
                    return GetHeadwallNetworkBoundaryType(elementID, scenarioID);
                case "HeadwallNodeDerivedResults_HeadwallIsInlet":
                    return IsHeadwallStartNodeToCulvert(elementID, scenarioID);
                case "HeadwallNodeDerivedResults_HeadwallBarrelShape":
                    return GetConnectedBarrelShapeString(elementID, scenarioID);
                default:
                    return new IndexOutOfRangeException(fieldTypeName);
            }
        }


        #region Initialize

        /// <summary>
        /// Registers each field name with the element type and alternative type it belongs to; the
        /// GetFieldValue calls below read isCulvert and ConduitShape by these names.
        /// </summary>
        protected override void InitializeFieldMap()
        {
            AddAlternativeField("Hydrologic_OutflowNode", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
            AddAlternativeField("HMITopologyStartNodeID", DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative);
            AddAlternativeField("HMITopologyStopNodeID", DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative);
            AddAlternativeField("Physical_UpstreamPondID", DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative);
            AddAlternativeField("isCulvert", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            AddAlternativeField("ConduitShape", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
            AddAlternativeField("BoundaryElementType_ElementID", DomainElementType.PondElementManager, AlternativeType.BoundaryConditionAlternative);
            AddAlternativeField("BoundaryConditionType", DomainElementType.PondElementManager, AlternativeType.BoundaryConditionAlternative);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// The boundary type is worked out entirely by NetworkBuilderLibrary from the domain data
        /// set and comes back as an int.
        /// </summary>
        private int GetHeadwallNetworkBoundaryType(int elementID, int scenarioID)
        {
            return NetworkBuilder.NetworkBuilderLibrary.GetHeadwallNetworkConnectionType(ResultDataConnection.DomainDataSet, elementID, scenarioID);
        }

        /// <summary>
        /// Returns the localized "none" text when the headwall neither starts nor ends a culvert,
        /// or when the chosen link ID is not positive.
        /// </summary>
        private string GetConnectedBarrelShapeString(int elementID, int scenarioID)
        {
            int connectedLinkID = 0;

            // The start check wins: a headwall that both starts and ends culverts reports the
            // shape of its first outgoing link.
            if (IsHeadwallStartNodeToCulvert(elementID, scenarioID))
            {
                HmIDCollection connectedLinks = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);

                if (connectedLinks.Count > 0)
                {
                    connectedLinkID = connectedLinks[0];
                }
            }
            else if(IsHeadwallStopNodeToCulvert(elementID, scenarioID))
            {
                HmIDCollection connectedLinks = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);

                if (connectedLinks.Count > 0)
                {
                    connectedLinkID = connectedLinks[0];
                }
            }

            if (connectedLinkID > 0)
            {
                int physicalAlternativeID = GetAlternativeID(scenarioID, AlternativeType.PhysicalAlternative);
                ConduitShapeTypeEnum conditionShapeTypeEnum = (ConduitShapeTypeEnum)GetFieldValue("ConduitShape", connectedLinkID, physicalAlternativeID);

                // Builds a text key from the lower-cased enum name, so a shape whose enum name is
                // CircularPipe gives "conduitshape_circularpipetype".
                string altString = "conduitshape_" + conditionShapeTypeEnum.ToString().ToLowerInvariant() + "type";

                // Three conduit shapes are mapped to barrel-shape text keys; every other shape
                // keeps its conduitshape_ key.
                if (altString == "conduitshape_rectangularchanneltype")
                {
                    altString = "barrelshape_boxtype";
                }
                else if (altString == "conduitshape_circularpipetype")
                {
                    altString = "barrelshape_circulartype";
                }
                else if (altString == "conduitshape_parabolicchanneltype")
                {
                    altString = "barrelshape_irregularclosedtype";
                }

                return TextManager.Current[altString];
            }

            return TextManager.Current["reporttype_nonetype"];
        }

        /// <summary>
        /// True only when the node's first outgoing link is a conduit whose isCulvert flag is set
        /// in the scenario's physical alternative; any other outgoing links are not checked.
        /// </summary>
        private bool IsHeadwallStartNodeToCulvert(int elementID, int scenarioID)
        {
            HmIDCollection connectedLinks = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);

            int connectedLinkID = 0;

            if (connectedLinks.Count > 0)
            {
                connectedLinkID = connectedLinks[0];

                // The element type check keeps non-conduit links from reaching the isCulvert read,
                // which is registered only for conduits.
                if (connectedLinkID > 0 && ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedLinkID) == (int)DomainElementType.ConduitElementManager)
                {
                    int physicalAlternativeID = GetAlternativeID(scenarioID, AlternativeType.PhysicalAlternative);

                    return (bool)GetFieldValue("isCulvert", connectedLinkID, physicalAlternativeID);
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the start check, but on the node's first incoming link, so it answers whether
        /// the headwall ends a culvert.
        /// </summary>
        private bool IsHeadwallStopNodeToCulvert(int elementID, int scenarioID)
        {
            HmIDCollection connectedLinks = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);

            int connectedLinkID = 0;

            if (connectedLinks.Count > 0)
            {
                connectedLinkID = connectedLinks[0];

                if (connectedLinkID > 0 && ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedLinkID) == (int)DomainElementType.ConduitElementManager)
                {
                    int physicalAlternativeID = GetAlternativeID(scenarioID, AlternativeType.PhysicalAlternative);

                    return (bool)GetFieldValue("isCulvert", connectedLinkID, physicalAlternativeID);
                }
            }

            return false;
        }

        #endregion
    }
}
