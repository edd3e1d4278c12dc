/*
 * Checks a lateral link's two end nodes and the active links around them, and builds error or
 * warning notifications for lateral taps that reference disallowed elements. ValidateLateral first
 * reports end nodes that are pressure, outfall-like headwall, outfall or tee types. It then counts
 * each end node's active links by kind and fails when the start node has more than one lateral or
 * when both ends have other active links. Link activity comes from one dictionary, loaded on first
 * use and shared by all calls on the instance. All notifications go through the base class, so an
 * Error outside validation throws.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.StormSewer.Validation
{
        /// <summary>
        /// Validates lateral connections and tap references.
        /// </summary>
        public class LateralValidation : ElementValidationBase
        {
                #region Fields

                private IDomainDataSet				m_domainDataSet;
                /// <summary>
                /// Maps link id to a boxed bool for activity. It stays null until LinkActiveDic is
                /// first read.
                /// </summary>
                private IDictionary					m_linkActiveDic;

                #endregion

                #region Initialization

                /// <summary>
                /// Passes null as the modeling element manager, so the base ModelingElementManager
                /// property returns null here; lookups go through the domain data set instead.
                /// </summary>
                public LateralValidation(int scenarioId, IList userNotifications, IDomainDataSet domainDataSet) : base( scenarioId, userNotifications, null )
                {
                        m_domainDataSet = domainDataSet;
                }
                #endregion

                #region Methods

                /// <summary>
                /// The type checks form one else-if chain, so at most one end-type notification is
                /// added. Adding it does not stop the method, and link counting still runs. The
                /// return value reflects only the two link-count rules, so true can come back after
                /// an end-type error was recorded in validation mode.
                /// </summary>
                public bool ValidateLateral( int lateralId, int startId, int stopId, bool isValidating )
                {
                        int upTypeID	= DomainDataSet.DomainElementTypeID( startId ); 
                        int downTypeID	= DomainDataSet.DomainElementTypeID( stopId );

                        if ( IsPressureElementType((DomainElementType) upTypeID)  || IsPressureElementType((DomainElementType) downTypeID) )
                        {
                                CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.SupplyBranchCannotConnectToPressurePipe.ToString(), isValidating );
                        }
                        else if( upTypeID == (int) DomainElementType.Headwall && IsHeadwallEndNodeLikeAnOutfall( startId ) )
                        {
                                // Reached only for a headwall start node whose boundary type makes
                                // it act like an outfall. A headwall with a crown depth or
                                // specified depth boundary falls through to the later checks.
                                CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.SupplyBranchCannotConnectOutfall.ToString(), isValidating );
                        }
                        else if( downTypeID == (int) DomainElementType.Headwall && IsHeadwallEndNodeLikeAnOutfall( stopId ) )
                        {
                                CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.SupplyBranchCannotConnectOutfall.ToString(), isValidating );
                        }
                        else if( upTypeID == (int)DomainElementType.OutfallElementManager || downTypeID == (int)DomainElementType.OutfallElementManager )
                        {
                                CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.SupplyBranchCannotConnectOutfall.ToString(), isValidating );
                        }
                        else if( upTypeID == (int)DomainElementType.SewerTee || downTypeID == (int)DomainElementType.SewerTee )
                        {
                                CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.SupplyBranchCannotConnectDrainageStructure.ToString(), isValidating );
                        }

                        int upActiveNonGutterLinks;
                        int upActiveGutters;
                        int upActiveLinks;
                        int downActiveNonGutterLinks;
                        int downActiveGutters;
                        int downActiveLinks;

                        // The second out argument receives the count of active lateral links, and
                        // the third receives active links that are neither gutters nor laterals.
                        // So upActiveNonGutterLinks holds laterals and upActiveLinks holds the
                        // rest. Gutter counts are collected but not tested below.
                        FindConnectingLinkCountsForNode( startId, out upActiveGutters, out upActiveNonGutterLinks, out upActiveLinks );
                        FindConnectingLinkCountsForNode( stopId, out downActiveGutters, out downActiveNonGutterLinks, out downActiveLinks );

                        //Gutters can be collocated between supply and user, and any number non-gutter links are allowed

                        if( upActiveNonGutterLinks > 1 ) //allow any number of (sequential or collocated) gutters and any number of user network links
                        { //Exceed one non-gutter link invalid for supply branch
                                // Reported on the start node, not the lateral. Example: a start
                                // node with two active laterals fails here, whatever its gutters;
                                // one lateral with five gutters passes.
                                CreateUserNotification( NotificationLevel.Error, startId, MessageKeys.SupplyBranchCannotLinkToLateral.ToString(), isValidating );
                                return false;
                        }
                        // Fails when each end has at least one active link that is neither a
                        // gutter nor a lateral, for example a pipe on the start node and another
                        // on the stop node. Gutters and laterals alone never trigger it.
                        if( upActiveLinks > 0 && downActiveLinks > 0 ) //allow any number of gutters, but not multiple user networks
                        {
                                CreateUserNotification( NotificationLevel.Error, lateralId, MessageKeys.LateralOnly2UserNetworks.ToString(), isValidating );
                                return false;
                        }
                        return true;
                }

                /// <summary>
                /// Inactive links are skipped entirely, and each active link is added to exactly
                /// one of the three counts by its element type. Every connected link id must be a
                /// key in LinkActiveDic with a boxed bool value, or the cast fails.
                /// </summary>
                protected void FindConnectingLinkCountsForNode( int nodeID, out int gutterCount, out int lateralCount, out int remainingLinksCount )
                {
                        //Get all the links connected to the node
                        HmIDCollection nodeConnectedLinks = GetNodeConnectedLinks( nodeID );
                        gutterCount = 0;
                        lateralCount = 0;
                        remainingLinksCount = 0;
                        foreach( int endId in nodeConnectedLinks )
                        {
                                if( (bool)LinkActiveDic[endId] ) //active
                                {
                                        DomainElementType linkConnectedtype = (DomainElementType)DomainDataSet.DomainElementTypeID( endId );

                                        switch( linkConnectedtype )
                                        {
                                                case DomainElementType.GutterLinkElementManager:
                                                        gutterCount++;
                                                        break;
                                                case DomainElementType.LateralLinkElementManager:
                                                        lateralCount++;
                                                        break;
                                                default:
                                                        remainingLinksCount++;
                                                        break;
                                        }
                                }
                        }
                }

                /// <summary>
                /// Each tap notification helper uses the tap's id as the element. The not-a-link,
                /// pressure and diversion ones are Error level and can throw outside validation;
                /// the isolated-tap and culvert ones are Warning level and never throw.
                /// </summary>
                public void CreateTapNodeNotReferenceLinkUserNotification( int tapId, bool isValidating )
                {
                        CreateUserNotification( NotificationLevel.Error, tapId, MessageKeys.LateralTapReferencedNodeNotALink.ToString(), isValidating );
                }

                public void CreateTapReferencePressureGutterUserNotification( int tapId, bool isValidating )
                {
                        CreateUserNotification( NotificationLevel.Error, tapId, MessageKeys.NotAllowedToTapPressurized.ToString(), isValidating );
                }

                public void CreateIsolatedTapNodeUserNotification( int tapId, bool isvalidating )
                {
                        CreateUserNotification( NotificationLevel.Warning, tapId, MessageKeys.LateralTapNotConnectedToSystem.ToString(), isvalidating );
                }

                public void CreateTapReferenceDiversionLinkUserNotification( int tapId, bool isValidating )
                {
                        CreateUserNotification( NotificationLevel.Error, tapId, MessageKeys.NotAllowedToTapDiversion.ToString(), isValidating );
                }

                public void CreateTapReferenceCulvertLinkUserNotification( int tapId, bool isValidating )
                {
                        CreateUserNotification( NotificationLevel.Warning, tapId, MessageKeys.NotAllowedToTapCulvert.ToString(), isValidating );
                }

                #region Private Members

                /// <summary>
                /// Gets the nodes incoming and outgoing links.
                /// </summary>
                private HmIDCollection GetNodeConnectedLinks( int nodeId )
                {
                        // The data set must implement IDomainDataSetSearch, or this cast fails.
                        HmIDCollection allConnectedIds = ((IDomainDataSetSearch)DomainDataSet).GetIncomingLinkIDsToNode( nodeId );
                        HmIDCollection outcomingLinkIds = ((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode( nodeId );
                        // Outgoing ids are appended to the incoming collection, so the result
                        // lists the incoming links first.
                        allConnectedIds.AddRange( outcomingLinkIds );

                        return allConnectedIds;
                }

                /// <summary>
                /// Counts active non-gutter links and returns true as soon as a second one is seen,
                /// without scanning the rest. Example: [active pipe, inactive pipe, active gutter,
                /// active pipe] returns true at the fourth id, while [active pipe, active gutter]
                /// returns false.
                /// </summary>
                private bool NumberOfNonGutterActiveLinksGreaterThanOne( HmIDCollection connectedLinks )
                {
                        int activeLinkNumber = 0;
                        foreach( int id in connectedLinks )
                        {
                                // is link active?
                                if( (bool)LinkActiveDic[id] ) //active
                                {
                                        int type = DomainDataSet.DomainElementTypeID( id );
                                        if( type == (int)DomainElementType.GutterLinkElementManager ) //gutter
                                                continue; //this supports old and new data

                                        activeLinkNumber++;
                                }

                                if( activeLinkNumber > 1 )
                                        return true;
                        }
                        return false;
                }

                private bool IsHeadwallEndNodeLikeAnOutfall( int endNodeID )
                {
                        // Reads the headwall boundary type from the Headwall manager's derived
                        // result field for this node on every call; nothing is cached.
                        IField boundaryTypeField = DomainDataSet.DomainElementManager( (int)DomainElementType.Headwall ).ResultField( "HeadwallBoundaryType", "HeadwallNodeDerivedResults" );

                        // Invert depth, pipe tailwater and flap gate boundaries count as
                        // outfall-like; crown depth, specified depth and any other value do not.
                        switch( (HeadwallEndNodeBoundaryType)boundaryTypeField.GetValue( endNodeID ) )
                        {
                                case HeadwallEndNodeBoundaryType.InvertDepth:
                                case HeadwallEndNodeBoundaryType.PipeTailwater:
                                case HeadwallEndNodeBoundaryType.FlapGate:
                                        return true;
                                case HeadwallEndNodeBoundaryType.CrowndDepth:
                                case HeadwallEndNodeBoundaryType.SpecifiedDepth:
                                default:
                                        return false;
                        }
                }

                /// <summary>
                /// Five element types count as pressure here. An end node of any of them gets the
                /// pressure-pipe error in ValidateLateral, ahead of every other end-type check.
                /// </summary>
                private bool IsPressureElementType( DomainElementType elementType )
                {
                        //NOTE SewerClack included defensively at some point - should currently not occur (model no longer visible)
                        if( ( elementType == DomainElementType.PressurePipeElementManager ) ||
                                ( elementType == DomainElementType.PumpElementManager ) ||
                                ( elementType == DomainElementType.SewerClackValve ) ||
                                ( elementType == DomainElementType.PressureJunctionElementManager ) ||
                                ( elementType == DomainElementType.DischargeClass3 ) )
                                return true;

                        return false;
                }
                #endregion

                #region Properties

                private IDictionary LinkActiveDic
                {
                        get
                        {
                                // Loaded once from the base link manager's
                                // HMIActiveTopologyIsActive field, then reused for every later
                                // lookup on this instance.
                                if( m_linkActiveDic == null )
                                {
                                        IField linkActiveValuesField = DomainDataSet.DomainElementManager( (int)
                                                    DomainElementType.BaseLinkElementManager ).DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );
                                        m_linkActiveDic = linkActiveValuesField.GetValues();
                                }

                                return m_linkActiveDic;
                        }
                }

                private IDomainDataSet DomainDataSet
                {
                        get
                        {
                                return m_domainDataSet;
                        }
                }

                #endregion
                #endregion
        }
}
