/*
 * Supplies the pond-route solver with an outlet link that runs from a pond, through a pond outlet
 * structure node, to a downstream node. ReadHeaders lists what must be loaded: the upstream pond,
 * the stop node of the owner node's first outgoing link and, for a composite outlet, the outlet
 * structure header plus the headers its own loader reports. ReadDataImpl builds the OutletLink
 * itself from the topology given to the constructor. ReadPondOutletDataSetting then attaches the
 * outlet structure or marks the link as tailwater. Topology problems become user notifications;
 * some end the read early with partial results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Loading.PondRoute.Network.Links
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using PondOutletDataTypeEnum = Syrofen.Domain.StormSewer.PondOutletDataTypeEnum;
    /// <summary>
    /// Data reader for pond route outlet structure link
    /// </summary>
    public class PondRouteOutletLinkDataLoader : OutletLinkDataLoader
    {
        #region Constants

        /// <summary>
        /// Element type reported with pond outlet notifications.
        /// </summary>
        private const int PondOutletNotificationElementTypeID = 500;

        #endregion

        #region Constructor

        /// <summary>
        /// The topology is required, because it supplies the outlet structure node and the link id
        /// used by ReadDataImpl and the overridden helpers.
        /// </summary>
        public PondRouteOutletLinkDataLoader(int ownerId,
                                                    int id,
                                                    IDomainDataSet domainDataSet,
                                                    INumericalEngineInput engineInput,
                                                    IDataLoaderFactory dataReader,
                                                    IOutletStructureTopologyData topology,
                                                    IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
        {
            this.Topology = topology;
            // The check comes after the assignment. A null topology makes construction fail with
            // InvalidOperationException rather than failing later when
            // GetPondOutletStructureNodeID or GetDownstreamNodeHeader dereferences it.
            if (this.Topology == null)
            {
                throw new InvalidOperationException();
            }
        }

        #endregion

        #region IDataReader Members

        /// <summary>
        /// Main logic for reading link data in header format
        /// </summary>
        /// <param name="args">Link ID</param>
        /// <returns>Header information</returns>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            // Header order is fixed: the pond first, the downstream node second, then the outlet
            // structure and its nested headers when present.
            List<IDataHeader> headers = new List<IDataHeader>();

            // get upstream link (pond) header
            int id = this.OwnerID;
            int nDomElemTypeID = this.EngineInput.GetDomainElementTypeID(id);
            string strDomElemType = StandardDomainElementTypeName.GetStandardDomainElementTypeName(nDomElemTypeID);
            // OwnerID is taken as the outlet structure node; its Physical_UpstreamPondID reference
            // gives the pond that becomes the FRMNODEPOND header.
            int upstreamNode = this.GetDomainElementReferencedID(strDomElemType, "Physical","Physical_UpstreamPondID", id);

            
            IDataHeader headerUpStreamNode = new DataHeader(DataType.FRMNODEPOND,
                                                            (int)ModelingElementType.DomainElement,
                                                            (int)DomainElementType.PondElementManager,
                                                            upstreamNode,
                                                            upstreamNode,
                                                            (string)LabelField.GetValue(upstreamNode),
                                                            string.Empty);

            headers.Add(headerUpStreamNode);

            // get downstream link(Node or Link) header
            int outletStructureNodeId = id;
            // Only the first outgoing link of the owner node is followed. That link's
            // HMITopologyStopNodeID, passed through GetStopNodeID, gives the downstream node.
            HmIDCollection outcomingLinks = (this.DomainDataSet as IDomainDataSetSearch).GetOutcomingLinkIDsFromNode(outletStructureNodeId);
            strDomElemType = StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.EngineInput.GetDomainElementTypeID(outcomingLinks[0]));

            int stopNodeID = GetDomainElementReferencedID(strDomElemType, "HMIDataSetTopology", "HMITopologyStopNodeID", outcomingLinks[0]);
            stopNodeID = GetStopNodeID(stopNodeID);
            // A positive stop node id that is not a valid domain element ends the read with an
            // empty list, which discards the pond header already added. An id of zero or below
            // skips this check.
            if ((stopNodeID > 0) && !this.EngineInput.IsValidElementID(ModelingElementType.DomainElement, stopNodeID))
            {
                this.AddUserNotification(this.DomainDataSet.DomainElementTypeID(this.ID),
                     NotificationLevel.Error, "NetworkTopologyDownstreamNodeNoExist".ToString(), PreCalculationSource, this.ID, this.EngineInput.ActiveScenario);

                return new List<IDataHeader>();
            }
            DataType dataType = DataType.FRMNODEJCT;

            nDomElemTypeID = this.EngineInput.GetDomainElementTypeID(stopNodeID);
            // Only outfalls get FRMNODEOUT. The listed node types fall through to default along
            // with every other type, so all of them become FRMNODEJCT.
            switch ((DomainElementType)nDomElemTypeID)
            {
                case DomainElementType.OutfallElementManager:
                    {
                        dataType = DataType.FRMNODEOUT;
                        break;
                    }
                case DomainElementType.Junction:
                case DomainElementType.Inlet:
                case DomainElementType.StorageNode:
                case DomainElementType.SWMMNetworkJunction:
                case DomainElementType.SWMMNetworkGenericNode:
                case DomainElementType.SWMMNetworkInletNode:
                case DomainElementType.SWMMNetworkStorageNode:
                default:
                    {
                        dataType = DataType.FRMNODEJCT;
                        break;
                    }
            }

            IDataHeader headerDwStreamNode = new DataHeader(dataType,
                                                            (int)ModelingElementType.DomainElement,
                                                            nDomElemTypeID,
                                                            stopNodeID,
                                                            stopNodeID,
                                                            (string)LabelField.GetValue(stopNodeID),
                                                            string.Empty);

            headers.Add(headerDwStreamNode);

            // get outlet structure data header
            nDomElemTypeID = this.EngineInput.GetDomainElementTypeID(id);
            // Outlet structure headers are added only when the owner is a pond outlet structure
            // element; any other owner type ends with just the two node headers.
            if (nDomElemTypeID == (int)DomainElementType.PondOutletStructureElementManager)
            {
                PondOutletDataTypeEnum pondOutletDataType = (PondOutletDataTypeEnum)GetDomainElementValue("PondOutletStructure", "Physical", "PondOutletDataType", id);

                switch (pondOutletDataType)
                {
                    // composite outlet
                    case PondOutletDataTypeEnum.Composite:
                        {
                            // A composite outlet refers to a support element. The topology built
                            // here carries the owner node, the first outgoing link and its type,
                            // the pond and the stop node to that element's loader through the
                            // header's Tag.
                            int outletStructureId = this.GetDomainElementReferencedID("PondOutletStructure", "Physical", "PondCompositeOutletType_CompositeOutletStrucuteID", id);                            

                            IOutletStructureTopologyData topology = new OutletStructureTopologyData(true, false, OwnerID, outletStructureId,
                            outcomingLinks[0], (DomainElementType)this.EngineInput.GetDomainElementTypeID(outcomingLinks[0]), upstreamNode, OwnerID, stopNodeID);

                            // load outlet structure
                            if (outletStructureId > 0 && this.EngineInput.IsValidElementID(ModelingElementType.SupportElement, outletStructureId))
                            {
                                IDataHeader header = new DataHeader(DataType.FRMOUTLETS, (int)ModelingElementType.SupportElement, (int)SupportElementType.CompositeOutletStructureElementManager, outletStructureId, outletStructureId,
                                                                            (string)LabelField.GetValue(outletStructureId), string.Empty);
                                header.Tag = topology;
                                headers.Add(header);

                                // The outlet structure's own loader is fetched for the new header,
                                // and its headers are appended after it with IsValidating passed
                                // on.
                                IDataInput inputData = DataReader.GetDataLoader(header) as IDataInput;
                                headers.AddRange(inputData.ReadHeaders(this.IsValidating));
                            }
                        }
                        break;
                        // tailwater
                    case PondOutletDataTypeEnum.Tailwater:
                        // Tailwater and any other data type add no further headers.
                        break;
                    default:
                        break;
                }
            }
             return headers;
        }

        /// <summary>
        /// Primary data reading method
        /// </summary>
        /// <param name="args">optional arguments to set the temporal context of the data being read</param>
        /// <returns>Outlet Link data</returns>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Unlike ReadHeaders, which starts from OwnerID, this method starts from
            // Topology.PondOutletStructureNodeId to find the pond.
            OutletLink outletLink = new OutletLink(this.OwnerID, this.ID);

            int upstreamNode = this.GetPondOutletStructureNodeID();
            string strDomElemType = StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.EngineInput.GetDomainElementTypeID(upstreamNode));

            int upstreamPondId = this.GetDomainElementReferencedID(strDomElemType, "Physical", "Physical_UpstreamPondID", upstreamNode);

            // outgoing link from the outlet structure node
            outletLink.UpstreamNode = new DataHeader(DataType.FRMNODEPOND,
                 (int)ModelingElementType.DomainElement, (int)DomainElementType.PondElementManager, upstreamPondId, upstreamPondId,
                 (string)LabelField.GetValue(upstreamPondId), string.Empty);

            // Null means the topology has no link (LinkId of zero or less). In that case the link
            // is returned with only its upstream node set.
            IDataHeader downStreamNode = this.GetDownstreamNodeHeader();
            if (downStreamNode == null)
            {
                this.AddUserNotification(PondOutletNotificationElementTypeID,
                        NotificationLevel.Error, "SWGPondOutletStructureHasMoreThanOneLink",
                        PreCalculationSource, this.ID, this.DomainDataSet.ScenarioManager.ActiveScenarioID);

                return outletLink;
            }

            outletLink.DownstreamNode = downStreamNode;

            int downStreamNodeId = outletLink.DownstreamNode.ID;

            // A link whose two ends are the same node is reported but is still completed.
            if (outletLink.UpstreamNode.ID == outletLink.DownstreamNode.ID)
            {
                this.AddUserNotification(PondOutletNotificationElementTypeID,
                     NotificationLevel.Error, "NetworkTopologyPondOutletUpstreamDownstreamSame",
                     PreCalculationSource, this.ID, this.DomainDataSet.ScenarioManager.ActiveScenarioID);
            }

            // if downstream node is tailwater, tailwater data needs to be processed
            this.ReadPondOutletDataSetting(outletLink, upstreamPondId, downStreamNodeId);

            return outletLink;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The node id comes from the constructor's topology, not from the domain data.
        /// </summary>
        protected override int GetPondOutletStructureNodeID()
        {
            return this.Topology.PondOutletStructureNodeId;
        }

        /// <summary>
        /// For a composite outlet, a valid referenced structure gives the link an FRMOUTLETS header
        /// and ICPR 0; an invalid one gives a notification against OwnerID and no header. Tailwater
        /// sets ICPR 2. Any other type leaves the link unchanged.
        /// </summary>
        protected override void ReadPondOutletDataSetting(OutletLink link, int pondID, int stopNodeID)
        {
            PondOutletDataTypeEnum pondOutletDataType = GetPondOutletDataType();

            switch (pondOutletDataType)
            {
                // composite outlet
                case PondOutletDataTypeEnum.Composite:
                    {
                        int outletStructureID = this.GetOutletStructureID();
                        if (this.EngineInput.IsValidElementID(ModelingElementType.SupportElement, outletStructureID))
                        {
                            link.OutletStructure = new DataHeader(DataType.FRMOUTLETS, (int)ModelingElementType.SupportElement,
                                                                 (int)SupportElementType.CompositeOutletStructureElementManager, outletStructureID,
                                                                 outletStructureID, (string)LabelField.GetValue(outletStructureID), string.Empty);

                            link.ICPR = 0;
                        }
                        else
                        {
                            AddUserNotification(PondOutletNotificationElementTypeID, NotificationLevel.Error, "POSOutletStructureInvalid",
                            PreCalculationSource, this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID);
                        }
                    }
                    break;
                case PondOutletDataTypeEnum.Tailwater:
                    {
                        link.ICPR = 2;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the composite outlet reference from the topology's outlet structure node;
        /// ReadPondOutletDataSetting checks whether the id is valid.
        /// </summary>
        protected override int GetOutletStructureID()
        {
            int outletStructureID = this.GetDomainElementReferencedID("PondOutletStructure",
                                                                      "Physical",
                                                                      "PondCompositeOutletType_CompositeOutletStrucuteID",
                                                                      this.Topology.PondOutletStructureNodeId);
            return outletStructureID;
        }

        /// <summary>
        /// A Headwall node is always treated as tailwater without reading any field. Any other node
        /// type is resolved from its stored PondOutletDataType value.
        /// </summary>
        protected override PondOutletDataTypeEnum GetPondOutletDataType()
        {
            string strDomElemType = StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.EngineInput.GetDomainElementTypeID(this.Topology.PondOutletStructureNodeId));

            if (strDomElemType == "Headwall")
            {
                return PondOutletDataTypeEnum.Tailwater;
            }
            else
            {
                PondOutletDataTypeEnum pondOutletDataType = (PondOutletDataTypeEnum)GetDomainElementValue("PondOutletStructure", "Physical", "PondOutletDataType", this.Topology.PondOutletStructureNodeId);

                return pondOutletDataType;
            }
        }

        /// <summary>
        /// Returns the SWMM member of OutletLinkElevationVsAreaIDs as the table type.
        /// </summary>
        protected override int GetPondEQTWTableType()
        {
            // EQTW table for SWMM 
            return (int)OutletLinkElevationVsAreaIDs.SWMM;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set in the constructor, which throws if it is null, so later members can dereference it.
        /// </summary>
        private IOutletStructureTopologyData Topology { get; set; }
        #endregion

        /// <summary>
        /// Builds the downstream header from the topology's link: the node is that link's
        /// HMITopologyStopNodeID, passed through GetStopNodeID. Outfalls map to FRMNODEOUT, ponds
        /// to FRMNODEPOND, and everything else, storage nodes included, to FRMNODEJCT. For example,
        /// a link ending in a pond yields an FRMNODEPOND header carrying that pond's element type,
        /// id and label.
        /// </summary>
        protected override IDataHeader GetDownstreamNodeHeader()
        {
            // linked ID can only be a hydraulic structure or tailwater
            if (this.Topology.LinkId <= 0)
            {
                return null;
            }

            // find the node connecting to link
            int linkTypeId = this.EngineInput.GetDomainElementTypeID(this.Topology.LinkId);
            string strDomElemType = StandardDomainElementTypeName.GetStandardDomainElementTypeName(linkTypeId);
            int intLinkDetailID = GetDomainElementReferencedID(strDomElemType, "HMIDataSetTopology", "HMITopologyStopNodeID", this.Topology.LinkId);
            intLinkDetailID = GetStopNodeID(intLinkDetailID);
            DataType dataType = DataType.FRMNODEJCT;

            switch ((DomainElementType)this.DomainDataSet.DomainElementTypeID(intLinkDetailID))
            {
                case DomainElementType.OutfallElementManager:
                    {
                        dataType = DataType.FRMNODEOUT;
                        break;
                    }
                case DomainElementType.PondElementManager:
                    {
                        dataType = DataType.FRMNODEPOND;
                        break;
                    }
                case DomainElementType.StorageNode:
                default:
                    {
                        dataType = DataType.FRMNODEJCT;
                        break;
                    }
            }

            IDataHeader downstreamHeader = new DataHeader(dataType,
                                                          (int)ModelingElementType.DomainElement,
                                                          this.DomainDataSet.DomainElementTypeID(intLinkDetailID),
                                                          intLinkDetailID,
                                                          intLinkDetailID,
                                                          (string)LabelField.GetValue(intLinkDetailID),
                                                          string.Empty);

            return downstreamHeader;
        }
    }
}
