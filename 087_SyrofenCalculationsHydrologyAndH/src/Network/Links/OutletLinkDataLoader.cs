using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links
{
    /// <summary>
    /// Loads the link from a pond outlet structure to its downstream node. The upstream end is
    /// always the pond that the outlet structure belongs to, not the structure node itself.
    /// </summary>
    public class OutletLinkDataLoader : LinkDataLoaderBase
    {
        #region Constructors

        public OutletLinkDataLoader(int ownerId, int id,
                                  IDomainDataSet domainDataSet,
                                  INumericalEngineInput engineInput,
                                  IDataLoaderFactory dataReader,
                                  IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) { }

        #endregion

        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            if ((args != null) && ((args.Length == 1) && (args[0] is bool)))
            {
                base.IsValidating = (bool)args[0];
            }
            List<IDataHeader> headers = new List<IDataHeader>();
            // The route's start node is the outlet structure. The pond is resolved from that
            // structure's upstream pond reference.
            int pondOutletStructureNodeID = this.GetPondOutletStructureNodeID();
            int pondID = base.GetDomainElementReferencedID("PondOutletStructure", "Physical", "Physical_UpstreamPondID", pondOutletStructureNodeID);
            IDataHeader header = new DataHeader(DataType.FRMNODEPOND, 3, 7, pondID, pondID, (string)this.LabelField.GetValue(pondID), string.Empty);
            headers.Add(header);
            int nodeID = this.GetDomainElementReferencedID("PondRoute", "HMIDataSetTopology", "HMITopologyStopNodeID", base.ID);
            // An outfall whose tailwater points elsewhere is followed, so the header names the
            // final target. See GetStopNodeID.
            nodeID = this.GetStopNodeID(nodeID);
            DataType nodeType = DataType.FRMNONE;
            switch (this.DomainDataSet.DomainElementTypeID(nodeID))
            {
                case (int)DomainElementType.Outfall:
                    nodeType = DataType.FRMNODEOUT;
                    break;

                case (int)DomainElementType.Junction:
                    nodeType = DataType.FRMNODEJCT;
                    break;

                case (int)DomainElementType.Pond:
                    nodeType = DataType.FRMNODEPOND;
                    break;
            }
            header = new DataHeader(nodeType, 3, this.DomainDataSet.DomainElementTypeID(nodeID), nodeID, nodeID, (string)this.LabelField.GetValue(nodeID), string.Empty);
            headers.Add(header);
            PondOutletDataTypeEnum pondOutletDataType = this.GetPondOutletDataType();
            // Table type 0 is the only one for which a tailwater table header is emitted.
            // ReadPondOutletDataSetting uses the same test.
            int pondEQTWTableType = this.GetPondEQTWTableType();
            if (pondOutletDataType == PondOutletDataTypeEnum.Composite)
            {
                int outletStructureID = this.GetOutletStructureID();
                if (base.EngineInput.IsValidElementID(ModelingElementType.Support, outletStructureID))
                {
                    IDataHeader structureHeader = new DataHeader(DataType.FRMOUTLETS, 4, 2, outletStructureID, outletStructureID, (string)this.LabelField.GetValue(outletStructureID), string.Empty);
                    headers.Add(structureHeader);
                    // Headers of the composite structure's own dependencies are appended after its
                    // header. The validation flag is passed through so nested loaders behave
                    // consistently.
                    IHHDataLoader dataLoader = this.DataReader.GetDataLoader(structureHeader, new object[0]);
                    headers.AddRange(dataLoader.ReadHeaders(new object[] { base.IsValidating }));
                }
            }
            else if ((pondOutletDataType == PondOutletDataTypeEnum.EQTW) && (pondEQTWTableType == 0))
            {
                IDataHeader tableHeader = null;
                int eqtwTableID = this.GetDomainElementReferencedID("PondRoute", "Physical", "EQTWTableType_EQTWTableID", base.ID);
                string tableLabel = string.Empty;
                if ((eqtwTableID > 0) && base.EngineInput.IsValidElementID(ModelingElementType.Support, eqtwTableID))
                {
                    tableLabel = (string)this.LabelField.GetValue(eqtwTableID);
                }
                // The header is added even when the table ID is not positive or not valid. It then
                // carries an empty label.
                tableHeader = new DataHeader(DataType.FRMOTLEQS, 4, 0x75, eqtwTableID, eqtwTableID, tableLabel, string.Empty);
                if (tableHeader != null)
                {
                    headers.Add(tableHeader);
                }
            }
            return headers;
        }

        protected virtual int GetPondOutletStructureNodeID()
        {
            return base.GetDomainElementReferencedID("PondRoute", "HMIDataSetTopology", "HMITopologyStartNodeID", base.ID);
        }

        /// <summary>
        /// Load an outlet link element.
        /// 1. Find the pond upstream link going to.
        /// 2. Find the outlet structure from the nodeView Outlet structure.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            //Create a outlet link
            OutletLink outletLink = new OutletLink(OwnerID, ID);
            // This mirrors ReadHeaders. The upstream node is always built as a pond header from
            // the structure's upstream pond reference.
            int upstreamNodeID = GetPondOutletStructureNodeID();
            int pondID = GetDomainElementReferencedID("PondOutletStructure", "Physical", "Physical_UpstreamPondID", upstreamNodeID);
            outletLink.UpstreamNode = new DataHeader(DataType.FRMNODEPOND, (int)ModelingElementType.Node, (int)DomainElementType.Pond,
                                                    pondID, pondID, (string)LabelField.GetValue(pondID), String.Empty);

            outletLink.DownstreamNode = GetDownstreamNodeHeader();
            int stopNodeID = outletLink.DownstreamNode.ID;

            //Validate
            if (outletLink.UpstreamNode.ID == outletLink.DownstreamNode.ID)
            {
                AddUserNotification(500,
                             NotificationLevel.Error,
                             "NetworkTopologyPondOutletUpstreamDownstreamSame".ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }

            ReadPondOutletDataSetting(outletLink, pondID, stopNodeID);

            return outletLink;
        }

        /// <summary>
        /// Sets ICPR and UseEQTW from the outlet configuration. ICPR 1 means tailwater is coupled,
        /// UseEQTW 1 means a table is used, and ICPR 2 is set when no table applies. Any other data
        /// type leaves both at their defaults.
        /// </summary>
        protected virtual void ReadPondOutletDataSetting(OutletLink link, int pondID, int stopNodeID)
        {
            //Outlet Structure is Tailwater type or EQTW
            PondOutletDataTypeEnum pondOutletDataType = GetPondOutletDataType();

            if (pondOutletDataType == PondOutletDataTypeEnum.Composite)
            {
                //Get Outlet structure
                int outletStructureID = GetOutletStructureID();
                if (EngineInput.IsValidElementID(ModelingElementType.Support, outletStructureID))
                {
                    link.OutletStructure = new DataHeader(DataType.FRMOUTLETS, 4,
                                                    2,
                                                    outletStructureID, outletStructureID, (string)LabelField.GetValue(outletStructureID), String.Empty);

                    //Check if using EQTW
                    TailwaterTypeEnum type = (TailwaterTypeEnum)GetSupportElementValue("CompositeOutletStructure",
                                                                                        "TailwaterType",
                                                                                        outletStructureID);
                    if (type == TailwaterTypeEnum.StormEQTW)
                    {
                        link.ICPR = 1;
                        link.UseEQTW = 0;
                        if ((int)GetSupportElementValue("CompositeOutletStructure",
                                                                         "StormEQTW",
                                                                         outletStructureID) == (int)TailwaterUsingEQTWEnum.EQTW)
                        {
                            link.UseEQTW = 1;
                            // The structure loader is shared through DataReader, so it is read
                            // only if not already loaded. The EQTW is cloned so the link does not
                            // share the structure's tailwater object.
                            IHHDataLoader structureLoader = DataReader.GetDataLoader(link.OutletStructure);
                            if (!structureLoader.HasData)
                            {
                                structureLoader.ReadData();
                            }

                            ICompositeOutletStructure compositeOutletStructure = (ICompositeOutletStructure)structureLoader.Element;
                            link.EQTW = compositeOutletStructure.Tailwater.EQTW.Clone();
                        }
                    }
                    else
                    {
                        link.ICPR = 0;
                    }
                }
                else
                {
                    AddUserNotification(500,
                                  NotificationLevel.Error, "POSOutletStructureInvalid".ToString(),
                                  "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID);
                }
            }
            else if (pondOutletDataType == PondOutletDataTypeEnum.EQTW)
            {
                if (GetDomainElementReferencedID("PondRoute", "Physical", "PondEQTWTableType", ID) == 0)
                {
                    link.ICPR = 1;
                    link.UseEQTW = 1;
                    int eqtwTableId = GetDomainElementReferencedID("PondRoute", "Physical", "EQTWTableType_EQTWTableID", ID);
                    if (EngineInput.IsValidElementID(ModelingElementType.Support, eqtwTableId))
                    {
                        link.EQTW = new DataHeader(DataType.FRMOTLEQS, 4, 117,
                                                    eqtwTableId, eqtwTableId, (string)LabelField.GetValue(eqtwTableId), String.Empty);
                    }
                    else if ((eqtwTableId > 0) && (!DomainDataSet.Exists(eqtwTableId)))
                    {
                        AddUserNotification(500,
                                        NotificationLevel.Error, "POSEqtwTableIDInvalid".ToString(),
                                        "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID);
                    }
                    else
                    {
                        link.ICPR = 2;
                        link.UseEQTW = 0;
                    }
                }
                else
                {
                    link.ICPR = 2;
                }
            }

            //Validate if downstream node is apropriate
            if ((link.ICPR == 1 && link.UseEQTW == 0) ||
               (link.ICPR == 1 && link.UseEQTW == 1))
            {
                switch (link.DownstreamNode.FormType)
                {
                    case DataType.FRMNODEJCT:
                        AddUserNotification(500,
                                          NotificationLevel.Error, "POSConnectionInvalid".ToString(),
                                          "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                          new object[] { link.UpstreamNode.Label.Trim(), link.DownstreamNode.Label.Trim() }, new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                        break;

                    case DataType.FRMNODEOUT:
                        // stopNodeID has already been resolved through outfall tailwater
                        // redirection. It is still passed here as the outfall ID to inspect.
                        ValidateOutfallNode(link, pondID, stopNodeID);
                        break;

                    default:
                        return;
                }
            }
        }

        protected virtual int GetOutletStructureID()
        {
            return GetDomainElementReferencedID("PondRoute", "Physical",
                                       "PondCompositeOutletType_CompositeOutletStrucuteID", ID);
        }

        protected virtual PondOutletDataTypeEnum GetPondOutletDataType()
        {
            return (PondOutletDataTypeEnum)GetDomainElementValue("PondRoute", "Physical",
                                                    "PondOutletDataType", ID);
        }

        /// <summary>
        /// Downstream node can be an outfall, a junction or a pond
        /// </summary>        
        protected virtual IDataHeader GetDownstreamNodeHeader()
        {
            //Read downstream node
            int stopNodeID = GetDomainElementReferencedID("PondRoute", "HMIDataSetTopology",
                                                  "HMITopologyStopNodeID", ID);

            stopNodeID = GetStopNodeID(stopNodeID);

            DataType nType = DataType.FRMNONE;
            switch (DomainDataSet.DomainElementTypeID(stopNodeID))
            {
                case (int)DomainElementType.Outfall:
                    nType = DataType.FRMNODEOUT;
                    break;
                case (int)DomainElementType.Junction:
                    nType = DataType.FRMNODEJCT;
                    break;
                case (int)DomainElementType.Pond:
                    nType = DataType.FRMNODEPOND;
                    break;

            }
            return new DataHeader(nType, (int)ModelingElementType.Node, DomainDataSet.DomainElementTypeID(stopNodeID), stopNodeID, stopNodeID,
                                 (string)LabelField.GetValue(stopNodeID), String.Empty);
        }

        protected override void ValidateImpl(bool isComputing)
        {
            ReadData();
        }       

        /// <summary>
        /// Follows an outfall's tailwater chain until it reaches a pond or a non-tailwater node.
        /// For example, outfall A pointing to outfall B, which points to pond P, returns P. A cycle
        /// of outfalls pointing at each other recurses without end.
        /// </summary>
        protected int GetStopNodeID(int id)
        {
            //Boundary == Tailwater Element : TailwaterElementID points to stop node
            //Boundary == Normal depth : return outfall ID
            if ((int)DomainElementType.Outfall == DomainDataSet.DomainElementTypeID(id))
            {
                BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition",
                                                                                                        "BoundaryConditionType", id);

                if (boundaryType == BoundaryConditionTypeEnum.BoundaryElementType)
                {
                    //TailwaterElement is a pointer to a link element: 
                    //virtual node - upstream == downstream
                    //pressure conduit - upstream != downstream
                    int tailwaterElementID = GetDomainElementReferencedID("Outfall", "BoundaryCondition",
                                                                          "BoundaryElementType_ElementID", id);
                    if ((int)DomainElementType.Pond == DomainDataSet.DomainElementTypeID(tailwaterElementID))
                        return tailwaterElementID;

                    // A target that is not an outfall passes through the outer check and is
                    // returned unchanged.
                    return GetStopNodeID(tailwaterElementID);
                }
                else
                {
                    return id;
                }
            }

            return id;
        }

        protected virtual int GetPondEQTWTableType()
        {
            return (int)GetDomainElementValue("PondRoute", "Physical", "PondEQTWTableType", ID);
        }

        /// <summary>
        /// Validate outfall and notifiy if invalid.
        /// </summary>
        private void ValidateOutfallNode(INetworkPondRouteLink link, int posID, int outfallID)
        {
            BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition",
                                                                                                       "BoundaryConditionType", outfallID);

            switch (boundaryType)
            {
                case BoundaryConditionTypeEnum.BoundaryElementType:
                    {
                        int tailwaterObjectID = GetDomainElementReferencedID("Outfall", "BoundaryCondition",
                                                                             "BoundaryElementType_ElementID", outfallID);

                        //Validate elementRefence pointer
                        if (!EngineInput.IsValidElementID(ModelingElementType.Node, tailwaterObjectID))
                        {
                            AddUserNotification(5, NotificationLevel.Error, "OutfallBoundaryElementNotDefined".ToString(), "PreCalculationSource", outfallID, DomainDataSet.ScenarioManager.ActiveScenarioID);
                            return;
                        }

                        DomainElementType etype = (DomainElementType)DomainDataSet.DomainElementTypeID(tailwaterObjectID);
                        if (etype != DomainElementType.Outfall)
                        {
                            return;
                        }

                        ValidateOutfallNode(link, posID, tailwaterObjectID);
                        return;
                    }

                // An unspecified boundary is accepted without notification, because missing
                // boundary data is common and is not treated as an error here.
                case BoundaryConditionTypeEnum.FreeOutfallType: // No data was found...this may or may not be an error condition.  Oftentimes, the user just didn't supply boundary conditions for a network
                    break;
                case BoundaryConditionTypeEnum.BoundaryNormalType: //Normal depth, critical depth
                    break;
                default:
                    AddUserNotification(500, NotificationLevel.Error, "POSConnectionInvalid".ToString(),
                                  "PreCalculationSource", OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                  new object[] { link.UpstreamNode.Label.Trim(), link.DownstreamNode.Label.Trim() }, new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                    break;
            }
        }
    }
}
