/*
 * Builds the upstream and downstream node headers for an add-link, then produces an AddLink
 * element that carries them. ReadHeaders starts from OwnerID and ID as start and stop IDs and lets
 * GetVirtualLinkStartStopNodeID rewrite them. It then turns each ID into a header whose data type
 * depends on the node's domain element type. Both headers go into the base class properties, which
 * ReadDataImpl later copies onto the link. Outfall stop nodes are followed through their boundary
 * condition to a referenced element, and validation notifications are raised along the way.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links
{
    /// <summary>
    /// Relies on ReadHeaders running before ReadDataImpl, since the element is assembled only from
    /// the header properties set there.
    /// </summary>
    public class AddLinkDataLoader : LinkDataLoaderBase
    {
        #region Constructors

        public AddLinkDataLoader(int ownerId, int id,
                                 Syrofen.Domain.IDomainDataSet domainDataSet,
                                 Calculations.Support.INumericalEngineInput engineInput,
                                 IDataLoaderFactory dataReader,
                                 IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) { }

        #endregion


        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            // Counts one more add-link in the calculation configuration; the method changes
            // nothing else on it.
            configuration.nAddLink++;
        }

        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            // An optional single bool argument marks a validation pass; null, several values or a
            // non-bool value leave it false, so fatal errors are then checked.
            bool isValidating = false;
            if (args != null && args.Length == 1)
            {
                if (args[0] is bool)
                {
                    isValidating = (bool)args[0];
                }
            }

            //Read upstream node
            IList<IDataHeader> dataHeaders = new List<IDataHeader>();
            // The IDs start as OwnerID and ID; when they are equal the link may be a pressure
            // conduit whose real ends are looked up next.
            int startNodeID = OwnerID;
            int stopNodeID = ID;

            // Must run before the headers are built, because it may replace both IDs with the
            // conduit's topology start and stop nodes.
            GetVirtualLinkStartStopNodeID(ref startNodeID, ref stopNodeID);

            // Both calls take the IDs by reference; GetStopNodeHeader may swap an outfall's ID for
            // a pond's, and the updated value is what the validation below compares.
            UpstreamNodeHeader = GetStartNodeHeader(ref startNodeID);
            DownstreamNodeHeader = GetStopNodeHeader(ref stopNodeID);

            //Validate
            ValidateUpstreamDownstreamNodes(startNodeID, stopNodeID);

            // A header can be null when its node ID is not positive or, for the stop node, not a
            // valid domain element, and the null is still added to the list.
            dataHeaders.Add(UpstreamNodeHeader);
            dataHeaders.Add(DownstreamNodeHeader);

            // Outside a validation pass, errors raised while resolving the nodes are checked right
            // after the headers are built.
            if (isValidating == false) CheckFatalErrors();

            return dataHeaders;
        }

        /// <summary>
        /// Load an add-link element.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Uses only the header properties, so ReadHeaders must have run on this loader first
            // or both nodes stay null.
            AddLink link = new AddLink(OwnerID, ID);

            link.UpstreamNode = UpstreamNodeHeader;
            link.DownstreamNode = DownstreamNodeHeader;
            return link;

        }

        protected override void ValidateImpl(bool isComputing)
        {

        }

        /// <summary>
        /// Example: a pressure conduit with OwnerID 10 and ID 10 takes its start and stop from
        /// conduit 10's topology fields; if that stop is an outfall whose boundary references
        /// another element, that element's ID becomes the stop.
        /// </summary>
        protected virtual void GetVirtualLinkStartStopNodeID(ref int startNodeID, ref int stopNodeID)
        {

            // Only a link whose owner and own ID coincide is rewritten; a non-pressure conduit
            // keeps equal IDs, which ValidateUpstreamDownstreamNodes then reports.
            if (startNodeID == stopNodeID)
            {
                ConduitTypeEnum conduitType = (ConduitTypeEnum)GetDomainElementValue(
                    "Conduit", "Physical", "ConduitType", OwnerID);

                //If Pressure type then this link is actually stored as a single node toward the inlet.
                //We need to handle the case of Pressure conduits the same as virtual conduits:
                //transform data from True topology to Virtual topology
                if (conduitType == ConduitTypeEnum.Pressure)
                {
                    startNodeID = GetDomainElementReferencedID(
                        "Conduit", "HMIDataSetTopology", "HMITopologyStartNodeID", OwnerID);
                    stopNodeID = GetDomainElementReferencedID(
                        "Conduit", "HMIDataSetTopology", "HMITopologyStopNodeID", OwnerID);

                    //If the boundary element ends up being an outfall, we need to get the outfall node ID
                    if (EngineInput.GetDomainElementTypeID(stopNodeID) == (int)DomainElementType.OutfallElementManager)
                        stopNodeID = GetOutfallNodeID(stopNodeID);
                }
            }
        }

        protected virtual IDataHeader GetStartNodeHeader(ref int startNodeID)
        {
            IDataHeader upstreamDataHeader = null;
            // A non-positive start ID yields a null header without querying the engine.
            if (startNodeID > 0)
            {
                DomainElementType elementType = (DomainElementType)EngineInput.GetDomainElementTypeID(startNodeID);
                int engineElementType = (int)ModelingElementType.DomainElement;
                int engineElementFieldType = (int)elementType;
                DataType dataType = DataType.FRMNONE;
                // Catchments map to a sub-area or hydrograph node type by their runoff method,
                // junctions to the junction type, and any other element keeps FRMNONE.
                if (elementType == DomainElementType.CatchmentElementManager)
                {
                    // The runoff method is read for startNodeID, so it describes the start node
                    // catchment itself.
                    RunoffMethodTypeEnum type =
                        (RunoffMethodTypeEnum)GetDomainElementValue("Catchment",
                            "Hydrologic", "RunoffMethodType", startNodeID);

                    if (type == RunoffMethodTypeEnum.RatioOfNode)
                        dataType = DataType.FRMNODESUBAREA;
                    else
                        dataType = DataType.FRMNODEHYD;
                }
                else if (elementType == DomainElementType.IdahoJunctionElementManager)
                {
                    dataType = DataType.FRMNODEJCT;
                }

                // The node ID fills both ID slots of the header, and the label is read from the
                // engine with the element type as field type.
                upstreamDataHeader = new DataHeader(dataType, engineElementType, engineElementFieldType, startNodeID, startNodeID);
                upstreamDataHeader.Label = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.DomainElement, engineElementFieldType, startNodeID);
            }

            return upstreamDataHeader;
        }

        protected virtual IDataHeader GetStopNodeHeader(ref int stopNodeID)
        {
            IDataHeader downstreamDataHeader = null;

            // The stop node must also be a valid domain element, unlike the start node, which only
            // needs a positive ID.
            if (stopNodeID > 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, stopNodeID))
            {
                DomainElementType elementID = (DomainElementType)EngineInput.GetDomainElementTypeID(stopNodeID);
                DataType dataType = DataType.FRMNONE;

                if (elementID == DomainElementType.PondElementManager)
                    dataType = DataType.FRMNODEPOND;
                else if (elementID == DomainElementType.IdahoJunctionElementManager)
                    dataType = DataType.FRMNODEJCT;
                else if (elementID == DomainElementType.OutfallElementManager)
                {
                    dataType = DataType.FRMNODEOUT;
                    // For an outfall, GetStopNodeID may substitute a pond referenced by its
                    // boundary and switch the data type to FRMNODEPOND; the field type below is
                    // still taken from the element type read before that call.
                    stopNodeID = GetStopNodeID(stopNodeID, ref dataType);
                }

                int engineElementType = (int)ModelingElementType.DomainElement;
                int engineElementFieldType = (int)elementID;

                downstreamDataHeader = new DataHeader(dataType,
                                                     engineElementType,
                                                     engineElementFieldType, stopNodeID, stopNodeID);

                downstreamDataHeader.Label = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.DomainElement, engineElementFieldType, stopNodeID);
            }

            return downstreamDataHeader;
        }

        /// <summary>
        /// Resolves an outfall to the pond it names as its tailwater boundary element and changes
        /// fType to FRMNODEPOND in that case; another boundary type, an invalid reference or a
        /// non-pond target returns the outfall ID with fType unchanged.
        /// </summary>
        protected virtual int GetStopNodeID(int id, ref DataType fType)
        {
            //Boundary == Tailwater Element : TailwaterElementID points to stop node
            //Boundary == Normal depth : return outfall ID
            BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition",
                                                                                                      "BoundaryConditionType", id);

            if (boundaryType == BoundaryConditionTypeEnum.BoundaryElementType)
            {
                //TailwaterElement is a pointer to a link element: 
                //virtual node - upstream == downstream
                //pressure conduit - upstream != downstream
                int tailwaterElementID = GetDomainElementReferencedID("Outfall", "BoundaryCondition",
                                                                      "BoundaryElementType_ElementID", id);

                if (EngineInput.IsValidElementID(ModelingElementType.DomainElement, tailwaterElementID))
                {
                    if (EngineInput.GetDomainElementTypeID(tailwaterElementID) == (int)DomainElementType.PondElementManager)
                    {
                        fType = DataType.FRMNODEPOND;
                        return tailwaterElementID;
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Raises notification 5 against the outfall, not the referenced element, when the
        /// reference is not a valid domain element or is not a pond; the first failing check
        /// returns, so at most one error is added.
        /// </summary>
        protected virtual void ValidateBoundaryElement(int outfallID, int id)
        {
            //Validate elementRefence pointer
            if (!EngineInput.IsValidElementID(ModelingElementType.DomainElement, id))
            {
                AddUserNotification(5, NotificationLevel.Error, "OutfallBoundaryElementNotDefined", "PreCalculationSource", outfallID, EngineInput.ActiveScenario);
                return;
            }

            int etypeID = EngineInput.GetDomainElementTypeID(id);
            if (etypeID != (int)DomainElementType.PondElementManager)
            {
                AddUserNotification(5, NotificationLevel.Error, "NetworkOutfallBoundaryElementInvalid", "PreCalculationSource", outfallID, EngineInput.ActiveScenario);
                return;
            }
        }

        /// <summary>
        /// Example: OwnerID 7 and ID 7 whose resolved start and stop are both 12 add error 3; when
        /// OwnerID differs from ID nothing is checked.
        /// </summary>
        protected virtual void ValidateUpstreamDownstreamNodes(int startNodeID, int stopNodeID)
        {
            if (OwnerID == ID)
            {
                if (startNodeID == stopNodeID)
                {
                    AddUserNotification(3, NotificationLevel.Error,
                                                 "NetworkTopologyUpstreamDownstreamSame".ToString(), "PreCalculationSource", OwnerID, EngineInput.ActiveScenario);
                }
            }
        }

        /// <summary>
        /// Unlike GetStopNodeID, this returns the referenced element ID for an element boundary
        /// whatever the element's type, after validating it; a normal-depth or other boundary
        /// returns the outfall ID itself.
        /// </summary>
        protected virtual int GetOutfallNodeID(int id)
        {
            //Boundary == Tailwater Element : TailwaterElementID points to stop node
            //Boundary == Normal depth : return outfall ID
            BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition",
                                                                                                      "BoundaryConditionType", id);

            if (boundaryType == BoundaryConditionTypeEnum.BoundaryElementType)
            {
                //TailwaterElement is a pointer to a link element: 
                //virtual node - upstream == downstream
                //pressure conduit - upstream != downstream
                int tailwaterElementID = GetDomainElementReferencedID("Outfall", "BoundaryCondition",
                                                                      "BoundaryElementType_ElementID", id);

                ValidateBoundaryElement(id, tailwaterElementID);
                return tailwaterElementID;
            }
            else
            {
                return id;
            }
        }

    }
}
