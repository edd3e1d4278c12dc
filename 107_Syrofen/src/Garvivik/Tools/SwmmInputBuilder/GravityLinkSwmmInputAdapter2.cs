/*
 * Base class for gravity conduit adapters. For a physical link, BuildSwmmInputSections resets
 * state and resolves end nodes and control connectivity, then creates CONDUITS and XSECTIONS rows
 * and fills them in a fixed order. Conduit data is built by InitializeConduitData: length, then
 * shape and rise, then inverts and offsets. GetAndCacheConduitData can keep that data per element
 * ID. Subclasses supply shape, roughness, cross-section and link-specific mapping through the
 * abstract methods. Inverts are resolved against nodes already in the shared NetworkMap, and
 * adverse-slope and outfall-crown warnings are raised during that step.
 */
using System;
using System.Collections.Generic;

// Swmm.Calculations Namespaces
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

// Framework Namespaces
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public abstract class GravityLinkSwmmInputAdapter2 : ControlStructureLinkSwmmInputAdapter2
	{
		#region Fields (8) 

		SwmmInputRow _CurrentConduitRow;
		SwmmInputRow _CurrentXSectionRow;
		IDomainElementManager _LinkElementManager;
		SwmmConduitInputSection _ConduitInputSection;
		SwmmXSectionInputSection _CXInputSection;
		ConduitData _CurrentConduitData;
		double _ConduitRise;

		/// <summary>
		/// Keyed by element ID, this cache is filled only through GetAndCacheConduitData.
		/// BuildSwmmInputSections reads from it but never adds to it.
		/// </summary>
		Dictionary<int, ConduitData> _ConduitDataMap = new Dictionary<int, ConduitData>();

		#endregion Fields 

		public GravityLinkSwmmInputAdapter2( DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder )
			: base(domainDataSet, file, hhRunner, builder)
		{
		}

		#region BaseAdapterOverriden Methods 

		public override void BuildSwmmInputSections()
		{
			ResetState();
			InitializeBoundingNodeLabels();
			EstablishControlConnectivity();

			// Non-physical links only get control connectivity and produce no conduit or
			// cross-section rows.
			if( IsPhysicalConduit )
			{
				// The rows must exist first, because every later mapping step writes into
				// CurrentConduitRow or CurrentCxRow.
				InitializeConduitRows();
				MapConnectivity();
				// SetCurrentConduitData must run before MapCurrentConduitData, which reads its
				// offsets and length.
				SetCurrentConduitData();
				MapCurrentConduitData();
				MapMaxFlow( CurrentConduitRow );
				MapInitialFlow( CurrentConduitRow );

				double manningsN;
				double leftMannings;
				double chanMannings;
				double rightMannings;
				bool isHorizontalSegment = false;
				// The Manning values produced here are the inputs to MapSectionData on the next
				// line.
				MapRoughnessData( out manningsN, out leftMannings, out chanMannings, out rightMannings, out isHorizontalSegment );
				MapSectionData( leftMannings, rightMannings, chanMannings, isHorizontalSegment );
				SetRiseToBoundingOutfall();
				ApplyVertices();
				SetWaterQualityData();
				MapLinkSpecificData();
			}
		}
		#endregion

		#region Properties
		protected IDomainElementManager LinkElementManager
		{
			get
			{
				if (_LinkElementManager == null)
				{ 
					_LinkElementManager = SwmmDataHelper.Instance.DataSet.DomainElementManager(ElementType);
				}
				return _LinkElementManager;
			}
		}

		protected override double GetCurrentConduitRise()
		{
			return _ConduitRise;
		}
		#endregion Properties
		#region Protected Properties

		protected SwmmConduitInputSection ConduitInputSection
		{
			get
			{
				if ( _ConduitInputSection == null )
				{
					_ConduitInputSection = (SwmmConduitInputSection)InputFile.GetSection( "CONDUITS" );
				}
				return _ConduitInputSection;
			}
		}

		protected SwmmXSectionInputSection CxInputSection
		{
			get
			{
				if ( _CXInputSection == null )
				{
					_CXInputSection = (SwmmXSectionInputSection)InputFile.GetSection( "XSECTIONS" );
				}
				return _CXInputSection;
			}
		}

		protected double ConduitRise
		{
			get { return _ConduitRise; }
			set { _ConduitRise = value; }
		}

		protected SwmmInputRow CurrentConduitRow
		{
			get { return _CurrentConduitRow; }
			set { _CurrentConduitRow = value; }
		}
		
		protected SwmmInputRow CurrentCxRow
		{
			get { return _CurrentXSectionRow; }
			set { _CurrentXSectionRow = value; }
		}

		protected ConduitData CurrentConduitData
		{
			get { return _CurrentConduitData; }
		}
		#endregion 
		#region Public Methods 

		public ConduitData GetAndCacheConduitData( int conduitID )
		{
			// Repoints the adapter's IDomainElement at the requested conduit, so the data built
			// next comes from that element's values.
			IDomainElement = LinkElementManager.Element( conduitID ) as IDomainElement;
			SetCurrentConduitData( true );

			return _CurrentConduitData;
		}
		#endregion Public Methods 

		#region Private Methods
		private void SetCurrentConduitData(bool cache = false)
		{
			// Cached data is reused as is. Otherwise fresh data is built, and it is stored only
			// when cache is true, so each ID is added at most once.
			if ( _ConduitDataMap.ContainsKey( CurrentID ) )
			{
				_CurrentConduitData = _ConduitDataMap[ CurrentID ];
			}
			else
			{
				InitializeConduitData( CurrentID, IDomainElement.Label );
				if ( cache )
				{
					_ConduitDataMap.Add( CurrentID, _CurrentConduitData );
				}
			}
		}

		/// <summary>
		/// The order matters. MapInverts needs the length for the slope check, and MapInvert reads
		/// StartRise and StopRise, which SetShapeAndRiseToConduitData must set first.
		/// </summary>
		private void InitializeConduitData( int id, string label )
		{
			_CurrentConduitData = new ConduitData( id, label );
			double linkLength = MapLength();
			SetShapeAndRiseToConduitData();
			MapInverts( linkLength );
		}

		protected virtual void MapInverts( double conduitLength )
		{
			int startNodeID;
			double inlet;
			double inletOffset;

			MapInvert( "HMITopologyStartNodeID", 
						"Physical_SetInvertToUpstream", 
						"Physical_UpstreamInvert",
						true,
					   out inlet, out inletOffset, out startNodeID );

			int stopNodeID;
			double outlet;
			double outletOffset;

			MapInvert( "HMITopologyStopNodeID", 
						"Physical_SetInvertToDownstream", 
						"Physical_DownstreamInvert",
						false,
					   out outlet, out outletOffset, out stopNodeID );

			CurrentConduitData.StartInvert = inlet;
			CurrentConduitData.StartOffset = inletOffset;
			CurrentConduitData.StopInvert = outlet;
			CurrentConduitData.StopOffset = outletOffset;
			int force = 3;
			AdverseSlopeValidatior.AdverseSlopeValidatorArgs adverseSlopeValidtorArgs
				= new AdverseSlopeValidatior.AdverseSlopeValidatorArgs( IDomainElement.Id, force, CurrentConduitData.StartInvert, CurrentConduitData.StopInvert, conduitLength, (global::CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue( "SwmmRoutingMethod" ) );
			SwmmValidatorLibrary.Instance[MessageKeys.AdverseSlopeWarning].Validate( adverseSlopeValidtorArgs );
		}

		private void MapInvert( string nodeIDField, string setInvertToNodeField, string invertField, bool isStart, out double invert, out double offset, out int nodeID )
		{
			// The end node ID comes from topology, while the invert flag and value come from the
			// link's physical data.
			nodeID = (int)BaseLinkData.GetValue( nodeIDField, CurrentID );
			bool setInvertToBoCdAtNode = (bool)PhysicalLinkData.GetValue( setInvertToNodeField, CurrentID );
			double nodeInvert = (double)PhysicalLinkData.GetValue( invertField, CurrentID );

			NetworkNode networkNode = SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists( nodeID );
			// An ID absent from NetworkMap is treated as an external boundary: invert and offset
			// become zero and no crown check is made.
			if ( networkNode == null )
			{
				// This is an "External Boundary".  Those can't have invert, so we'll just return.
				invert = 0.0;
				offset = 0.0;
				return;
			}

			GetInvertAndOffsetHeight( networkNode, setInvertToBoCdAtNode, nodeInvert, isStart, out invert, out offset );
				
			// Check the pipe inverts, to see if they are properly notching outfalls.
			double rise = (isStart) ? CurrentConduitData.StartRise : CurrentConduitData.StopRise;
			// The pipe's crown (RSI) is invert plus rise, e.g. invert 100 and rise 2 give 102.
			double pipeRSI = invert + rise;
			// MaxValue means no check unless one of the two cases below supplies a real crown
			// elevation.
			double pipeCrownElev = Double.MaxValue;
			// An outfall with a target takes its crown from the target node's top elevation.
			if ( networkNode.DomType == DomainElementType.OutfallElementManager && networkNode.HasATarget ) 
			{
				// It doesn't have its own elevation, use the outfall pipe.
				pipeCrownElev = networkNode.GetTargetNode().TopElevation;
			}
			else if ( !networkNode.HasATarget && networkNode.DomType != DomainElementType.GeneralStructure ) 
			{
				// It has its own elevation, use it.
				pipeCrownElev = networkNode.TopElevation;
			}
			
			// Example: a crown of 101.5 against an RSI of 102 raises a notification carrying the
			// 0.5 excess, labelled for the start or stop node.
			if ( pipeCrownElev < pipeRSI )
			{
				// Data Loading displays all the warnings at once, this will throw up a warning for each individual structure.
				if ( isStart )
				{
					SwmmValidatorLibrary.Instance[ MessageKeys.OutfallLessThanConnectingPipeRSI ].ApplyUserNotificationWithoutValidating(
						new ValidatorArgs( "domainTopologyStartNodeIDLabel", CurrentID, ElementType, pipeRSI - pipeCrownElev ) );
				}
				else
				{
					SwmmValidatorLibrary.Instance[ MessageKeys.OutfallLessThanConnectingPipeRSI ].ApplyUserNotificationWithoutValidating(
						new ValidatorArgs( "domainTopologyStopNodeIDLabel", CurrentID, ElementType, pipeRSI - pipeCrownElev ) );
				}
			}
		}

		/// <summary>
		/// SWMM heights are offsets above the node invert, so the stored offsets are written, not
		/// the absolute inverts.
		/// </summary>
		protected virtual void MapCurrentConduitData()
		{
			// Set the inverts.
			CurrentConduitRow.SetValue( "InletHeight", _CurrentConduitData.StartOffset, Unit.Feet, InputFile.UnitSystem );
			CurrentConduitRow.SetValue( "OutletHeight", _CurrentConduitData.StopOffset, Unit.Feet, InputFile.UnitSystem );
			CurrentConduitRow.SetValue( "Length", _CurrentConduitData.ActiveLength, Unit.Feet, InputFile.UnitSystem );
		}

		protected virtual void MapConnectivity()
		{
			// "*" is written when an end node is missing.
			string topologyNodeLabel = "*";
			if ( NodeList[ 0 ] != null )
				topologyNodeLabel = (NodeList[ 0 ] ).ToString();
			CurrentConduitRow.SetValue( "InletNode", topologyNodeLabel );
			
			// The label is reset to "*" explicitly because it may still hold the inlet label.
			if ( NodeList[ 1 ] != null )
				topologyNodeLabel = (NodeList[ 1 ] ).ToString();
			else
				topologyNodeLabel = "*";
			CurrentConduitRow.SetValue( "OutletNode", topologyNodeLabel );
		}

		protected virtual double MapLength()
		{
			// All three length inputs are stored before ActiveLength is read, so the returned
			// length reflects them.
			CurrentConduitData.ScaledLength = (double)BaseLinkData.GetValue( "HMIGeometryScaledLength", CurrentID);
			CurrentConduitData.IsUserDefinedLength = (bool)BaseLinkData.GetValue( "Physical_IsUserDefinedLength", CurrentID);
			CurrentConduitData.UserDefinedLength = (double)BaseLinkData.GetValue( "Physical_UserDefinedLength", CurrentID);
			return CurrentConduitData.ActiveLength;
		}

		protected abstract void MapLinkSpecificData();

		protected abstract void MapRoughnessData(out double manningsN, 
												out double leftMannings, 
												out double chanMannings, 
												out double rightMannings, 
												out bool isHorizontalSegment);

		protected abstract void MapSectionData( double leftMannings,
										double rightMannings,
										double channelMannings,
										bool isHorizontalSegment );
	   
		protected abstract void SetShapeAndRiseToConduitData();
		
		protected virtual void InitializeConduitRows()
		{
			// Both the XSECTIONS and CONDUITS rows use the same label, which ties the
			// cross-section to its conduit.
			string conduitName = GetSwmmElementLabel();

			// New Xsection row
			_CurrentXSectionRow = CxInputSection.NewInputRow();
			_CurrentXSectionRow.SetValue( "Link", conduitName );

			// New Conduit row
			_CurrentConduitRow = ConduitInputSection.NewInputRow();
			_CurrentConduitRow.Description = IDomainElement.Label;
			_CurrentConduitRow.SetValue( "Name", conduitName );
			// The conduit ID is recorded in the builder's Conduits collection, alongside the
			// manholes registered by the node adapters.
			Builder.Conduits.Add(CurrentID);
		}
		#endregion
	}
}
