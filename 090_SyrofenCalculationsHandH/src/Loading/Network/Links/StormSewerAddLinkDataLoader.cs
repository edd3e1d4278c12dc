/*
 * Builds the data headers that tie a storm-sewer link to its start and stop nodes, and resolves
 * some stop elements through boundary-condition references before the header is made.
 * GetStartNodeHeader handles a catchment start node. It picks a hydrograph or subarea form from
 * the catchment's runoff method and marks that method as a used feature through the license
 * manager passed to the constructor. GetStopNodeHeader picks a junction form for the node kinds it
 * knows. It calls GetStopNodeID to follow headwall and catchment-junction references, and writes
 * the resolved ID back through its ref parameter.
 */
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;

namespace Syrofen.Calculations.HandH.Loading.Network.Links
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using UnitHydrographMethodTypeEnum = Syrofen.Domain.StormSewer.UnitHydrographMethodTypeEnum;
    public class StormSewerAddLinkDataLoader : AddLinkDataLoader
    {
        #region Member Variables

        private const int PONDINLET = 1;
        private const int PONDOUTLET = 2;

        #endregion

        #region Constructor

        /// <summary>
        /// A null license manager is accepted; it only turns off feature tracking in
        /// TrackRunoffMethod.
        /// </summary>
        public StormSewerAddLinkDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, IStormSewerLicenseManager licenseManager, IDataLoaderCache dataLoaderCache) :
            base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
        {
            LicenseManager = licenseManager;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns null when the start ID is not positive or its element is neither a catchment nor
        /// type code 701. Otherwise the header carries the node category as start, the element type
        /// code as stop, and the start ID as both owner and element.
        /// </summary>
        protected override IDataHeader GetStartNodeHeader(ref int startNodeID)
        {
            IDataHeader nodeHeader = null;

            if (startNodeID > 0)
            {
                DomainElementType nodeElementType = (DomainElementType)EngineInput.GetDomainElementTypeID(startNodeID);
                int start = ElementCategory.Node;
                int stop = (int)nodeElementType;
                DataType fType = DataType.FRMNONE;

                if (nodeElementType == DomainElementType.CatchmentElementManager)
                {
                    // A user-defined hydrograph or no runoff method reads a node hydrograph. Every
                    // other method reads a subarea, and for those the unit hydrograph method is
                    // also fetched.
                    RunoffMethodTypeEnum runoffMethod = (RunoffMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", "RunoffMethodType", startNodeID);
                    // TrackRunoffMethod receives this starting value in the two hydrograph cases.
                    // It only matters for Unit_Hydrograph, where the default branch has already
                    // replaced it.
                    UnitHydrographMethodTypeEnum unitHydrographMethod = UnitHydrographMethodTypeEnum.Scs;

                    switch (runoffMethod)
                    {
                        case RunoffMethodTypeEnum.UserDefinedHydrograph:
                        case RunoffMethodTypeEnum.NoRunoffMethod:
                            fType = DataType.FRMNODEHYD;
                            break;
                        default:
                            fType = DataType.FRMNODESUBAREA;
                            unitHydrographMethod = (UnitHydrographMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", "UnitHydrographMethodType", startNodeID);
                            break;
                    }
                    if (fType != DataType.FRMNONE)
                    {
                        // Tracking is a side effect of building the header and runs on each call
                        // that starts at a catchment.
                        TrackRunoffMethod(runoffMethod, unitHydrographMethod);
                    }
                }
                else if ((int)nodeElementType == 701)
                {
                    fType = DataType.FRMNODEJCT;
                }

                if (fType != DataType.FRMNONE && startNodeID > 0)
                {
                    string label = DataLoaderCache.GetLabel(startNodeID);
                    nodeHeader = new DataHeader(fType, start, stop, startNodeID, startNodeID, label, string.Empty);
                }
            }

            return nodeHeader;
        }

        /// <summary>
        /// Returns null when the stop ID is not positive, the element kind is unlisted, or
        /// resolution leaves a non-positive ID. Because stopNodeID is passed by reference, a
        /// headwall or catchment junction that GetStopNodeID redirects hands the new ID back to the
        /// caller.
        /// </summary>
        protected override IDataHeader GetStopNodeHeader(ref int stopNodeID)	
        {
            IDataHeader nodeHeader = null;
			
			if (stopNodeID > 0)
			{
                DomainElementType nodeElementType = (DomainElementType)EngineInput.GetDomainElementTypeID(stopNodeID);
				int sign = 1;
				DataType fType = DataType.FRMNONE;

				switch(nodeElementType)
				{
                    case DomainElementType.CatchBasinElementManager:
                    case DomainElementType.ManholeElementManager:
                    case DomainElementType.PondElementManager:
                    case DomainElementType.DropInlet:
                    case DomainElementType.GravityStormlessInlet:
                    case DomainElementType.Inlet_Basket:
                    case DomainElementType.OutfallElementManager:
                        fType = DataType.FRMNODEJCT;
                        break;
                    case DomainElementType.Headwall:
                        fType = DataType.FRMNODEJCT;
                        // fType is set before the call because GetStopNodeID only reassigns it on
                        // some paths, and it returns the headwall's own ID when nothing redirects.
                        stopNodeID = GetStopNodeID(stopNodeID, ref fType);
						break;
                    case DomainElementType.CatchmentJunction:
                        fType = DataType.FRMNODEJCT;
						stopNodeID = GetStopNodeID(stopNodeID, ref fType);
                        break;
					case DomainElementType.CatchmentElementManager:
                        fType = DataType.FRMNODEJCT;
                        // The sign is applied below to the header's owner and element IDs. For
                        // example, stop ID 42 gives -42 for both, while the label is still looked
                        // up under 42.
                        sign = -1;
                        break;
				}

				if (fType != DataType.FRMNONE && stopNodeID > 0)
				{
                    string label = DataLoaderCache.GetLabel(stopNodeID);
					// The stop slot keeps the original element's type code even when stopNodeID
					// now names a referenced node.
					nodeHeader = new DataHeader( fType, ElementCategory.Node,(int)nodeElementType, stopNodeID, stopNodeID, label, string.Empty);
                    ((DataHeader)nodeHeader).SetOwnerId(Math.Abs(stopNodeID)*sign);
                    ((DataHeader)nodeHeader).SetId(Math.Abs(stopNodeID)*sign);
                }
            }

            return nodeHeader;
        }


        #region Inlet Variable Only 

        /// <summary>
        /// Follows an element's boundary condition to the node a link should end at, recursing
        /// through headwalls connected as inlets and through catchment junctions. A referenced
        /// element of a listed node kind returns the referenced ID with a junction form. A missing
        /// or invalid reference goes to ValidateBoundaryElement, and an unlisted kind falls
        /// through; both end by returning the original ID. A headwall with no such reference but
        /// connected as a pond outlet returns its upstream pond ID.
        /// </summary>
        protected override int GetStopNodeID(int id, ref DataType fType)
		{
            DomainElementType elementType = (DomainElementType)EngineInput.GetDomainElementTypeID(id);
            string stdType = StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)elementType);
            BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)GetDomainElementValue(stdType, "BoundaryCondition", "BoundaryConditionType", id);
            // The headwall connection type is a derived result for the active scenario. It is
            // fetched once here and used by both the referenced-headwall path and the
            // direct-headwall path.
            IResultNonTimeVariantField headwallBoundaryTypeResultField = DomainDataSet.FieldManager.ResultField("HeadwallBoundaryType", "GravityDerivedEngine", "HeadwallNodeDerivedResults") as IResultNonTimeVariantField;

            if (boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
            {
                // Referenced Node conditions:
                int refID = GetDomainElementReferencedID(stdType, "BoundaryCondition", "BoundaryElementType_ElementID", id);

                if (refID > 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, refID))
                {
                    int refTypeID = EngineInput.GetDomainElementTypeID(refID);
                    DomainElementType refType = (DomainElementType)refTypeID;
                    switch (refType)
                    {
                        // Valid nodes.
                        case DomainElementType.CatchBasinElementManager:
                        case DomainElementType.ManholeElementManager:
                        case DomainElementType.PondElementManager:
                        case DomainElementType.DropInlet:
                        case DomainElementType.GravityStormlessInlet:
                        case DomainElementType.Inlet_Basket:
                        case DomainElementType.OutfallElementManager:
                            fType = DataType.FRMNODEJCT;
                            return refID;		// Fall through this node induced condition
                        case DomainElementType.Headwall:
                            fType = DataType.FRMNODEJCT;
                            // A referenced headwall connected as an inlet is followed on to its
                            // own boundary condition; a headwall with any other connection is
                            // where the link stops.
                            int upstream = (int)headwallBoundaryTypeResultField.GetValue(refID, EngineInput.ActiveScenario);
                            if (upstream == (int)Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.Inlet)
                            {
                                return GetStopNodeID(refID, ref fType); // Look for a node when it references a headwall connected to the storm network
                            }
                            return refID;
                        case DomainElementType.CatchmentJunction:
                            return GetStopNodeID(refID, ref fType);	// Look for a node when it references a catchment junction
                        default: // invalid node for boundary condition link reference.
                            // Handled at the end of this function.
                            break;
                    }
                }
                else
                {
                    // After validation the method falls to the end and returns the original ID.
                    ValidateBoundaryElement(id, refID);
                }
            }
            else if (elementType == DomainElementType.Headwall)
            {
                int headwallBoundaryType = (int)headwallBoundaryTypeResultField.GetValue(id, EngineInput.ActiveScenario);
                if (headwallBoundaryType == (int)Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.PondOutlet)
                {
                    // A pond-outlet headwall ends at the pond upstream of it, so the link connects
                    // to the pond rather than to the headwall.
                    int toID = GetDomainElementReferencedID("Headwall", "Physical", "Physical_UpstreamPondID", id);

                    if (toID > 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, toID))
                    {
                        fType = DataType.FRMNODEJCT;
                        return toID;
                    }
                    ValidateBoundaryElement(id, toID);
                }
            }

            // Reached when no reference resolves, including an unlisted referenced kind, so the
            // caller keeps the element it started with.
            return id;
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Marks the runoff method as a used feature, and does nothing while a test unit runs or
        /// when no manager was given. Each method maps to one tracking GUID, and Unit_Hydrograph is
        /// split further by its sub-method. A method or sub-method without a case leaves the GUID
        /// empty, so no mark is sent.
        /// </summary>
        private void TrackRunoffMethod(RunoffMethodTypeEnum runoffMethod, UnitHydrographMethodTypeEnum unitHydrographMethodType)
        {
            if (TestUnitPermission.IsTestUnitRunning())
                return;
            if (LicenseManager == null)
                return;
            
            // send usage message for runoff method.
            Guid guid = Guid.Empty;            
            switch (runoffMethod)
            {
                case RunoffMethodTypeEnum.UserDefinedHydrograph:
                    guid = FeatureTrackingGUIDs.RunoffMethodType_UserDefinedHydrograph;
                    break;
                case RunoffMethodTypeEnum.ILSAX:
                    guid = FeatureTrackingGUIDs.RunoffMethodType_ILSAXMethod;
                    break;
                case RunoffMethodTypeEnum.NoRunoffMethod:
                    guid = FeatureTrackingGUIDs.RunoffMethodType_NoRunoffMethod;
                    break;
                case RunoffMethodTypeEnum.Rational:
                     guid = FeatureTrackingGUIDs.RunoffMethodType_RationalMethod;                     
                     break;
                case RunoffMethodTypeEnum.ModifiedRational:
                      guid = FeatureTrackingGUIDs.RunoffMethodType_ModifiedRationalMethod;                      
                      break;
                case RunoffMethodTypeEnum.SWMM_EPA:
                      guid = FeatureTrackingGUIDs.RunoffMethodType_EpaSwmmRunoffMethod;
                      break;
                case RunoffMethodTypeEnum.Time_Area_Method:
                      guid = FeatureTrackingGUIDs.RunoffMethodType_TimeAreaMethod;
                      break;
                case RunoffMethodTypeEnum.Unit_Hydrograph:
                    {
                        switch (unitHydrographMethodType)
                        {
                            case UnitHydrographMethodTypeEnum.Generic:
                                guid = FeatureTrackingGUIDs.RunoffMethodType_GenericUnitHydrograph;
                                break;
                            case UnitHydrographMethodTypeEnum.Scs:
                                guid = FeatureTrackingGUIDs.RunoffMethodType_ScsUnitHydrographMethod;
                                break;
                            case UnitHydrographMethodTypeEnum.RTK:
                                guid = FeatureTrackingGUIDs.RunoffMethodType_RTKUnitHydrographMethod;
                                break;
                        }
                    }
                    break;
            }
            if (guid != Guid.Empty)
               LicenseManager.FeatureTrackingMark(guid);
        }

        #endregion

        #region Properties
       
        /// <summary>
        /// Set once by the constructor and read only by TrackRunoffMethod.
        /// </summary>
        private IStormSewerLicenseManager LicenseManager { get; set; }
        #endregion Properties
    }
}
