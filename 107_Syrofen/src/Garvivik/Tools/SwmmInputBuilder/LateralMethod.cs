/*
 * Base class for adding one lateral link to a SWMM input. IsValid records the lateral's start and
 * stop nodes, may swap them, and then hands the final orientation to a subclass check.
 * BuildLateral stores the lateral ID and the current input row, then calls the subclass builder.
 * Shared helpers read bounding node IDs from link data, count a node's connecting links by kind,
 * raise user notifications, and create or reuse tap nodes in the shared network map. The start and
 * stop node fields are set only inside IsValid, so subclasses see them only after that call.
 */
using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.NetworkBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;
using DataChunk = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public abstract class LateralMethod {
		public const int NOT_SET = -1;
		private int _LatID;
		private int _LatStartNodeID;
		private DomainElementType _LatStartNodeType;
																	// this must be determined during isValid and holds Start/Stop IDs for the final, valid lateral connections
		private int _LatStopNodeID;
		private DomainElementType _LatStopNodeType;
		private DataChunk _LinkData;
		private DataChunk _TapData;
		private GarvivikSwmmInputBuilder _Builder;
		private SwmmInputRow _CxInputRow;
		/// <summary>
		/// Holds the links of whichever node is queried first after ResetConnectingLinks. Later
		/// queries for any node reuse this list until the next reset.
		/// </summary>
		private List<int> _ConnectingLinks;
		private Syrofen.Domain.IDomainElementManager _TapManager;
		private Syrofen.Support.Support.IField _HeadwallBoundaryTypeField;
		#region properties
		protected GarvivikSwmmInputBuilder Builder { get { return _Builder; } }
		protected DataChunk LinkData { get { return _LinkData; } }
		protected int LatID { get { return _LatID; } set { _LatID = value; } }
		protected SwmmInputRow CurrentCxInputRow { get { return _CxInputRow; } }
		protected DataChunk TapData { get { return _TapData; } }
		protected int LateralStartNodeID { get { return _LatStartNodeID; } }
		protected DomainElementType LatStartNodeType { get { return _LatStartNodeType; } }
		protected int LateralStopNodeID { get { return _LatStopNodeID; } }
		protected DomainElementType LatStopNodeType { get { return _LatStopNodeType; } }
		/// <summary>
		/// Fetched from the shared SwmmDataHelper data set on first use, then kept for the life of
		/// this instance.
		/// </summary>
		protected Syrofen.Domain.IDomainElementManager TapManager {
			get {
				if (_TapManager == null) {
					_TapManager = SwmmDataHelper.Instance.DataSet.DomainElementManager( (int) DomainElementType.FDOTTap );
				}
				return _TapManager;
			}
		}
		/// <summary>
		/// Looked up once by field, table and engine name, then kept for the life of this instance.
		/// </summary>
		private Syrofen.Support.Support.IField HeadwallBoundaryTypeField {
			get {
				if (_HeadwallBoundaryTypeField == null) {
					_HeadwallBoundaryTypeField = SwmmDataHelper.Instance.GetResultField( "HeadwallBoundaryType", "HeadwallNodeDerivedResults", "GravityDerivedEngine" );
				}
				return _HeadwallBoundaryTypeField;
			}
		}
		#endregion

		public LateralMethod( GarvivikSwmmInputBuilder builder, DataChunk linkData, DataChunk tapData ) {
			_LinkData = linkData;
			_TapData = tapData;
			_Builder = builder;
		}

		public void	BuildLateral( int lateralID, SwmmInputRow cxInputRow ) {
			_CxInputRow = cxInputRow;
			_LatID = lateralID;
			BuildLateralImpl();
		}

		/// <summary>
		/// The order matters: the link cache is cleared, the raw endpoints are stored,
		/// EstablishConnectivity may swap them, and only then does IsValidImpl judge the final
		/// orientation.
		/// </summary>
		public bool	IsValid( int latID, int startNodeID, DomainElementType startNodeType, int stopNodeID, DomainElementType stopNodeType ) {
			ResetConnectingLinks();
			_LatID = latID;
			_LatStartNodeID = startNodeID;
			_LatStartNodeType = startNodeType;
			_LatStopNodeID = stopNodeID;
			_LatStopNodeType = stopNodeType;
			EstablishConnectivity();
			return IsValidImpl();
		}

		private void	EstablishConnectivity() {
			// Common logic here
			if ( _LatStartNodeType == DomainElementType.FDOTTap ) {
				ReverseLateral();
				return;
			}
			// Example: the stop node is a type not accepted by IsValidStopNode and it has exactly
			// one connecting link. The ends are swapped, and the subclass connectivity step is
			// skipped.
			if ( !IsValidStopNode( _LatStopNodeType, _LatStopNodeID ) && NodeIsIsolated( _LatStopNodeID ) ) {
				ReverseLateral();
				return;
			}
			// Reached only when no swap happened above.
			EstablishMethodSpecificConnectivity();
		}

		private bool	IsValidStopNode( DomainElementType nodeType, int nodeID ) {
			switch ( nodeType ) {
			case DomainElementType.CatchBasinElementManager:
			case DomainElementType.deStructure:
			case DomainElementType.deJunction:
			case DomainElementType.FDOTTap:
				return true;
			// A headwall counts as a valid stop only when its derived boundary type is Outlet or
			// PondOutlet. Any other headwall type is rejected.
			case DomainElementType.Headwall:
				return IsBoundaryHeadwallType( nodeID );
			default:
				return false;
			}
		}

		private bool	IsBoundaryHeadwallType( int hwID ) {
			HeadwallNetworkConnectionType type = GetHeadwallBoundaryType( hwID );
			return type == HeadwallNetworkConnectionType.Outlet || type == HeadwallNetworkConnectionType.PondOutlet;
		}

		protected HeadwallNetworkConnectionType	GetHeadwallBoundaryType( int hwID ) {
			return (HeadwallNetworkConnectionType) HeadwallBoundaryTypeField.GetValue( hwID );
		}

		virtual protected void	EstablishMethodSpecificConnectivity() {}

		/// <summary>
		/// True only for exactly one connecting link. A node with zero links returns false.
		/// </summary>
		protected bool	NodeIsIsolated( int nodeID ) {
			List<int> connLinks = SwmmDataHelper.Instance.GetConnectingLinksForNode( nodeID );
			return connLinks.Count == 1;
		}

		protected void	ReverseLateral() {
			int tempID = _LatStartNodeID;
			DomainElementType tempType = _LatStartNodeType;

			_LatStartNodeID = _LatStopNodeID;
			_LatStartNodeType = _LatStopNodeType;

			_LatStopNodeID = tempID;
			_LatStopNodeType = tempType;
		}

		/// <summary>
		/// Problems are reported as user notifications, not exceptions. Trench drains count as
		/// gutters and lateral culverts as laterals. Example: a junction with one lateral and one
		/// trench drain has 0 remaining links and 1 gutter, so the connected-lateral notification
		/// fires. An outfall with the same links does not get that notification, because outfalls
		/// ignore gutters.
		/// </summary>
		protected void	ValidateLateralInflowNode( int nodeID, DomainElementType nodeType, out int guttersCount ) {
			int lateralCount = 0;
			guttersCount = 0;
			int remainingLinksCount = 0;
			FindConnectingLinkCountsForNode( nodeID, out guttersCount, out lateralCount, out remainingLinksCount );
			if ( nodeType == DomainElementType.OutfallElementManager ) {
				if ( remainingLinksCount > 0 ) {
					SwmmValidatorLibrary.Instance[MessageKeys.Validation_ConnectedLateralToLateralInflowNode].ApplyUserNotificationWithoutValidating( new ValidatorArgs( "", nodeID, (int) nodeType ) );
				}
			} else if ( remainingLinksCount + guttersCount > 0 ) {
				SwmmValidatorLibrary.Instance[MessageKeys.Validation_ConnectedLateralToLateralInflowNode].ApplyUserNotificationWithoutValidating( new ValidatorArgs( "", nodeID, (int) nodeType ) );
			}

			// Fires for two or more lateral culverts on the node, whatever the node type.
			if ( lateralCount > 1 ) {
				SwmmValidatorLibrary.Instance[MessageKeys.Validation_MultipleLateralsConnectedToNode].ApplyUserNotificationWithoutValidating( new ValidatorArgs( "", nodeID, (int) nodeType ) );
			}

		}

		protected void	ResetConnectingLinks() {
			_ConnectingLinks = null;
		}

		/// <summary>
		/// Does nothing if a list is already cached, even when nodeID differs from the node that
		/// filled it.
		/// </summary>
		protected void	InitializeConnectingLinksForNode( int nodeID ) {
			if ( _ConnectingLinks == null ) {
				_ConnectingLinks = SwmmDataHelper.Instance.GetConnectingLinksForNode( nodeID );
			}
		}

		protected void	FindConnectingLinkCountsForNode( int nodeID, out int gutterCount, out int lateralCount, out int remainingLinksCount ) {
			InitializeConnectingLinksForNode( nodeID );
			gutterCount = 0;
			lateralCount = 0;
			remainingLinksCount = 0;
			foreach ( int linkID in _ConnectingLinks ) {
				// Link IDs in the list may carry a sign, so the magnitude is used for the type
				// lookup.
				DomainElementType type = SwmmDataHelper.Instance.GetDomainElementTypeForID( Math.Abs( linkID ) );
				switch ( type ) {
				case DomainElementType.TrenchDrain:
					++gutterCount;
					break;
				case DomainElementType.deLatCulvert:
					++lateralCount;
					break;
				default:
					++remainingLinksCount;
					break;
				}
			}
		}

		protected int?	GetReferenceConduitForTap( int tapID ) {
			bool success;
			// Returns null when validation of the reference link ID fails, rather than an
			// unchecked value.
			int? referenceConduit = (int?) TapData.GetValueAndValidate( @"HMITopologyReferenceNodeLinkID", tapID, (int)DomainElementType.FDOTTap, out success );
			return success ? referenceConduit : null;
		}

		protected void	GetStartNodeTypeData( out int nodeID, out DomainElementType nodeType ) {
			GetBoundingNodeData( @"HMITopologyStartNodeID", out nodeID, out nodeType );
		}

		protected void	GetStopNodeTypeData( out int nodeID, out DomainElementType nodeType ) {
			GetBoundingNodeData( @"HMITopologyStopNodeID", out nodeID, out nodeType );
		}

		protected void	GetBoundingNodeData( string fieldName, out int nodeID, out DomainElementType nodeType ) {
			// Reads the field for the current LatID, so LatID must be set before this is called.
			nodeID = (int) LinkData.GetValue( fieldName, LatID );
			nodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID( nodeID );
		}

		/// <summary>
		/// Only segmented channels and segmented conduits yield data, fetched through the builder's
		/// caching adapters. Any other element type gives null.
		/// </summary>
		protected ConduitData GetConduitData( int elementID ) {
			DomainElementType nodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID( elementID );
			if ( nodeType == DomainElementType.SegmentedChannel ) {
				return Builder.SegmentedChannelAdapter.GetAndCacheConduitData( elementID );
			}
			if ( nodeType == DomainElementType.SegmentedConduit ) {
				return Builder.SegmentedConduitAdapter.GetAndCacheConduitData( elementID );
			}
			return null;
		}

		protected TapNode GetTapNodeData( int tapID ) {
			var tapDataset = TapManager.Element( tapID ) as Syrofen.Domain.IDomainElement;
			return GetTapNodeData( tapDataset );
		}
		
		/// <summary>
		/// Each tap is built once. If the elevation handler already has it, that node is returned.
		/// Otherwise the node is built from the reference conduit, the distance from the end point
		/// and the connection elevation. It is then registered in both the network map and the
		/// handler, so later calls return the same node.
		/// </summary>
		protected TapNode GetTapNodeData( Syrofen.Domain.IDomainElement tap ) {
			if ( Builder.TapElevationHandler.TapAlreadyCreated( tap.Id ) ) {
				return Builder.TapElevationHandler.GetTap( tap.Id );
			}
			var conduitData = GetConduitDataForTap( tap );
			var distanceFromConnectedPipe = (double) TapData.GetValue( "HMIGeometryReferenceNodeDistanceFromEndPoint", tap.Id );
			var elevation = (double) TapData.GetValue( "TapNodeDerivedResults_ConnectionElevation", tap.Id);
			TapNode newTapNode = new TapNode( tap.Id, tap.Label, conduitData, elevation, distanceFromConnectedPipe );
			SwmmDataHelper.Instance.NetworkMap.AddNode( newTapNode );
			Builder.TapElevationHandler.AddTapData( newTapNode );
			return newTapNode;
		}

		private ConduitData	GetConduitDataForTap( Syrofen.Domain.IDomainElement tap ) {
			// Yields null when the reference link is missing or invalid, or when it is not a
			// segmented channel or conduit.
			int? conduitID = GetReferenceConduitForTap( tap.Id );
			return conduitID != null ? GetConduitData( (int) conduitID ) : null;
		}

		#region abstract methods
		/// <summary>
		/// Called by BuildLateral after the lateral ID and current input row are stored.
		/// </summary>
		abstract protected void	BuildLateralImpl();
		/// <summary>
		/// Called by IsValid after the endpoints are stored and possibly swapped.
		/// </summary>
		abstract protected bool	IsValidImpl();
		public abstract int	GetStartNodeID();
		public abstract int	GetStopNodeID();
		#endregion
	}
}
