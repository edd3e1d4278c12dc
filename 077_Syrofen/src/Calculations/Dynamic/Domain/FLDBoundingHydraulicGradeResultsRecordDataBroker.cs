/*
 * Supplies In and Out RENDATIA values, for one time step or as a series over all time steps, by
 * reading a scenario's DWOutputReader and choosing a source by element type. GetValue and
 * GetValuesOverTime first follow an outfall or headwall to its bounding element. They then branch:
 * headwalls by boundary type (pond, channel, outfall or node result), outfalls by the links
 * attached to them, and other elements as node or link results. Outfall values come from active
 * generic pipes' gutter flow width added to the node top, from a time-elevation curve interpolated
 * at the scenario's time steps, or from the simulated node result. The constructor builds a
 * FieldCache of field indexes, and IsBoltedManhole sets that cache's physical alternative before
 * each read. Depth helpers turn RENDATIA into depth above the node bottom, capping bolted manholes
 * at their height.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.Dynamic.OutputReader;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.Dynamic.Domain
{
	/// <summary>
	/// Passes the record name "BoundingHydraulicGradeResults" to the base constructor. Domain data
	/// and per-scenario output readers come from FLDResultDataConnection. Other result brokers and
	/// the time step list come from ResultDataConnection.
	/// </summary>
	public class FLDBoundingHydraulicGradeResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		#region Fields
		/// <summary>
		/// FieldCache index of the manhole Physical_IsBolted field. IsBoltedManhole reads it after
		/// setting the cache's physical alternative.
		/// </summary>
		private readonly int IS_BOLTED_FLD;

		/// <summary>
		/// FieldCache indexes of an outfall's boundary condition type and bounding element ID, both
		/// in the boundary condition alternative.
		/// </summary>
		private readonly int OUTFALL_TYPE_FLD;
		private readonly int BOUNDARY_ELEMENT_FLD;

		/// <summary>
		/// The same two boundary condition fields, registered for headwalls.
		/// </summary>
		private readonly int HW_OUTFALL_TYPE_FLD;
		private readonly int HW_BOUNDARY_ELEMENT_FLD;

		#endregion

		#region Public Methods
		/// <summary>
		/// Returns one RENDATIA value for a single time step. Unknown field names throw for nodes and
		/// headwalls but give NaN for links. NaN is also returned when the scenario has no open
		/// output or no branch applies.
		/// </summary>
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			// Each scenario has its own reader. If it is not open, NaN is returned before any
			// domain lookup is made.
			DWOutputReader reader = FLDResultDataConnection.OutputReader( scenarioID );

			if ( reader.IsOpen() == false )
			{
				return Double.NaN;
			}

			// See if this is a outfall a bounded by a headwall
			int outfallHeadwallID = BoundaryElementOutfall( elementID, scenarioID );
			// An outfall or headwall whose boundary is another headwall node reports that
			// headwall's RENDATIA. The ID is swapped before the type lookup, so all later branches see
			// the bounding element.
			if ( outfallHeadwallID > 0 )
			{
				elementID = outfallHeadwallID;
			}

			// The type is taken from the possibly swapped ID. The chain below tests headwall,
			// outfall and culvert first, and only then asks the reader whether the ID is a node or
			// a link.
			DomainElementType elementType = ( DomainElementType )FLDResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );
			if ( elementType == DomainElementType.Headwall )
			{
				// The boundary type comes from the headwall's derived results and is unboxed to
				// int, so that field must hold a value.
				IDomainElementManager hwmgr = FLDResultDataConnection.DomainDataSet.DomainElementManager( ( int )DomainElementType.Headwall );
				IField boundaryTypeField = hwmgr.ResultField( "HeadwallBoundaryType", "HeadwallNodeDerivedResults" );
				int headwallBoundaryType = ( int )boundaryTypeField.GetValue( elementID );
				// A pond boundary is answered from the link attached to the headwall, not from the
				// headwall itself.
				if ( headwallBoundaryType == ( int )Headwall.BoundaryTypeEnum.Pond ) //pond
				{
					IField upstreamPondField = hwmgr.DomainElementField( "Physical_UpstreamPondID", "Physical" );
					object upstreamPondID = upstreamPondField.GetValue( elementID );

					// Only an upstream pond ID stored as an int enables the lookup. With no pond
					// set, the result is NaN.
					if ( upstreamPondID != null && upstreamPondID is int )
					{
						// GetPondOuletLink picks the first outgoing link, or the first incoming
						// link if there are no outgoing ones.
						int pondID = GetPondOuletLink( scenarioID, elementID );
						if ( pondID > 0 )
						{
							// The recursive call passes a link ID, so BoundaryElementOutfall
							// returns 0 and the call ends in the link branches. The field name is
							// forced to In, so an Out request gets the link's In value too.
							return GetValue( pondID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep );
						}
					}
					return Double.NaN;
				}
				else if ( headwallBoundaryType == ( int )Headwall.BoundaryTypeEnum.Channel ) //channel - constant from channel
				{
					// For a channel boundary, the basic RENDATIA result of the same headwall is
					// returned unchanged for both In and Out.
					IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker( "BasicHydraulicGradeResults" );
					return broker.GetValue( elementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade", timeStep );
				}
				else if ( headwallBoundaryType == ( int )Headwall.BoundaryTypeEnum.Outfall ) //outfall
				{
					// An outfall-type headwall uses the same single-step outfall logic as an
					// outfall element.
					return GetRENDATIAAtOutfall( elementID, scenarioID, timeStep, reader );
				}
				else
				{
					// Get this from headwall downstream invert (section 0 result)
					IField physHasXSectField = hwmgr.DomainElementField( "Physical_HeadwallHasCrossSection", "Physical" );
					// With the flag true, In and Out both come from the node's own elevation
					// result, whatever field name was asked for.
					if ( ( bool )physHasXSectField.GetValue( elementID ) )
					{
						return reader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation );
					}
					else //it is not... meaning there is a six point cross section... look at the incoming vs outgoing value
					{
						switch ( fieldTypeName )
						{
							case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
								// In reads the node's upstream section. Out, below, reads the
								// node's own elevation result.
								return reader.NodeResults.GetDoubleNodeUpstreamSectionResult( timeStep, elementID, SectionResultFields.Elevation );
							case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
								return reader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation );
							default:
								// Any field name other than In or Out throws here.
								throw new IndexOutOfRangeException();
						}
					}
				}

			}
			else if ( elementType == DomainElementType.OutfallElementManager )
			{
				// Outfall elements go straight to the single-step outfall method, which looks at
				// the links touching the outfall.
				return GetRENDATIAAtOutfall( elementID, scenarioID, timeStep, reader );
			}
			else if ( elementType == DomainElementType.StormCulvert )
			{
				// Culverts return the node elevation result for any field name, so In and Out are
				// equal.
				return reader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation );
			}
			else
			{
				// Remaining elements are classified by the output file: first as a node, then as a
				// link, and only then by domain type as a reservoir or network pipe.
				if ( reader.IsNodeValid( elementID ) ) //a node
				{
					switch ( fieldTypeName )
					{
						case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
							{
								double nodeIn = reader.NodeResults.GetDoubleNodeUpstreamSectionResult( timeStep, elementID, SectionResultFields.Elevation );
								return nodeIn;
							}
						case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
							{
								double nodeOut = reader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation );
								return nodeOut;
							}
						default:
							// Nodes reject unknown field names by throwing.
							throw new IndexOutOfRangeException();
					}
				}
				else if ( reader.IsLinkValid( elementID ) ) //a pipe
				{
					switch ( fieldTypeName )
					{
						case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
							{
								// The In value of a link is its upstream section's RENDATIA. Out,
								// below, uses the downstream section.
								double pipeIn = reader.LinkResults.GetLinkUpstreamOrDownstreamSectionResult( timeStep, elementID, SectionResultFields.Elevation, UpstreamDownstreamSections.UpstreamSection );

								//if no value, then get it from the start node
								if ( Double.IsNaN( pipeIn ) )
								{
									// The fallback reads a stored result field of the start node
									// with no time step, so it gives the same value for every time
									// step.
									pipeIn = GetRENDATIAInValueFromStartNode( elementID );
								}

								return pipeIn;
							}
						case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
							{
								double pipeOut = reader.LinkResults.GetLinkUpstreamOrDownstreamSectionResult( timeStep, elementID, SectionResultFields.Elevation, UpstreamDownstreamSections.DownstreamSection );

								//if no value get it from the stop node
								if ( Double.IsNaN( pipeOut ) )
								{
									// As with In, the stop node's stored value carries no time
									// step.
									pipeOut = GetRENDATIAOutValueFromStopNode( elementID );
								}

								return pipeOut;
							}
						default:
							return Double.NaN; //no pipe, lets not be brave.
					}
				}
				else if ( ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ) == ( int )DomainElementType.ReservoirPipe ||
					ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ) == ( int )DomainElementType.NetworkPipe )
				{
					// Reservoir and network pipes that the output file does not hold as links take
					// both values from their end nodes' stored results.
					switch ( fieldTypeName )
					{
						case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
							{
								double pipeIn = GetRENDATIAInValueFromStartNode( elementID );
								return pipeIn;
							}
						case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
							{
								double pipeOut = GetRENDATIAOutValueFromStopNode( elementID );
								return pipeOut;
							}
						default:
							return Double.NaN; //no pipe, lets not be brave.
					}
				}
			}

			// Reached when an element is neither a reader node, a reader link, nor a reservoir or
			// network pipe.
			return Double.NaN;
		}

		/// <summary>
		/// Series form of GetValue, with the same ID swap and headwall handling. It has no culvert
		/// branch, so culverts fall through to the node and link checks. Link series have no
		/// fallback to the end nodes, and elements that are neither nodes nor links get a NaN
		/// array. Outfalls use GetRENDATIAAtOutfallsOverTime, which can also interpolate a tide
		/// curve.
		/// </summary>
		public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			DWOutputReader reader = FLDResultDataConnection.OutputReader( scenarioID );

			if ( reader.IsOpen() == false )
			{
				// NaNDoubleArray builds the scenario-length array of NaN used for every "no value"
				// result here.
				return NaNDoubleArray( scenarioID );
			}

			// See if this is a outfall a bounded by a headwall
			int outfallHeadwallID = BoundaryElementOutfall( elementID, scenarioID );
			if ( outfallHeadwallID > 0 )
			{
				elementID = outfallHeadwallID;
			}

			DomainElementType elementType = ( DomainElementType )FLDResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );
			if ( elementType == DomainElementType.Headwall )
			{
				IDomainElementManager hwmgr = FLDResultDataConnection.DomainDataSet.DomainElementManager( ( int )DomainElementType.Headwall );
				IField boundaryTypeField = hwmgr.ResultField( "HeadwallBoundaryType", "HeadwallNodeDerivedResults" );
				int headwallBoundaryType = ( int )boundaryTypeField.GetValue( elementID );
				if ( headwallBoundaryType == ( int )Headwall.BoundaryTypeEnum.Pond ) //pond
				{
					IField upstreamPondField = hwmgr.DomainElementField( "Physical_UpstreamPondID", "Physical" );
					object upstreamPondID = upstreamPondField.GetValue( elementID );

					if ( upstreamPondID != null && upstreamPondID is int )
					{
						int pondID = GetPondOuletLink( scenarioID, elementID );
						if ( pondID > 0 )
						{
							// As in GetValue, a pond headwall returns the outlet link's In series
							// for both field names.
							return GetValuesOverTime( pondID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn" );
						}
					}
					return NaNDoubleArray( scenarioID );
				}
				else if ( headwallBoundaryType == ( int )Headwall.BoundaryTypeEnum.Channel ) //channel - constant from channel
				{
					IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker( "BasicHydraulicGradeResults" );
					// A channel boundary uses the headwall's basic RENDATIA series for both In and Out.
					return broker.GetValuesOverTime( elementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade" );
				}
				else if ( headwallBoundaryType == ( int )Headwall.BoundaryTypeEnum.Outfall ) //outfall
				{
					// Outfall headwalls share the outfall series logic, including the
					// time-elevation curve case.
					return GetRENDATIAAtOutfallsOverTime( elementID, scenarioID, reader );
				}
				else
				{
					// Get this from headwall downstream invert (section 0 result)
					IField physHasXSectField = hwmgr.DomainElementField( "Physical_HeadwallHasCrossSection", "Physical" );
					if ( ( bool )physHasXSectField.GetValue( elementID ) )
					{
						// With the flag true, In and Out both return the node elevation series.
						return reader.NodeResults.GetDoubleNodeResultOverTime( elementID, SectionResultFields.Elevation );
					}
					else //it is not... meaning there is a six point cross section... look at the incoming vs outgoing value
					{
						switch ( fieldTypeName )
						{
							case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
								return reader.NodeResults.GetDoubleNodeUpstreamSectionResultOverTime( elementID, SectionResultFields.Elevation );
							case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
								return reader.NodeResults.GetDoubleNodeResultOverTime( elementID, SectionResultFields.Elevation );
							default:
								// Unknown field names throw for headwall nodes, as they do in
								// GetValue.
								throw new IndexOutOfRangeException();
						}
					}
				}
			}
			else if ( elementType == DomainElementType.OutfallElementManager )
			{
				//if it is outfall, get the time elevation curves and interpolate to times
				return GetRENDATIAAtOutfallsOverTime( elementID, scenarioID, reader );
			}
			else
			{
				// Non-headwall, non-outfall elements are classified by the reader. Unlike
				// GetValue, culverts also arrive here.
				if ( reader.IsNodeValid( elementID ) ) //a node
				{
					switch ( fieldTypeName )
					{
						case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
							return reader.NodeResults.GetDoubleNodeUpstreamSectionResultOverTime( elementID, SectionResultFields.Elevation );
						case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
							return reader.NodeResults.GetDoubleNodeResultOverTime( elementID, SectionResultFields.Elevation );
						default:
							throw new IndexOutOfRangeException();
					}
				}
				else if ( reader.IsLinkValid( elementID ) ) //a pipe
				{
					switch ( fieldTypeName )
					{
						case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
							return reader.LinkResults.GetLinkUpstreamOrDownstreamSectionResultOverTime( elementID, SectionResultFields.Elevation, UpstreamDownstreamSections.UpstreamSection );
						case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
							return reader.LinkResults.GetLinkUpstreamOrDownstreamSectionResultOverTime( elementID, SectionResultFields.Elevation, UpstreamDownstreamSections.DownstreamSection );
						default:
							// Unknown field names for links give a NaN series instead of throwing.
							return NaNDoubleArray( scenarioID );
					}
				}
			}

			// Elements the reader knows as neither a node nor a link get a NaN series.
			return NaNDoubleArray( scenarioID );
		}

		/// <summary>
		/// Reads the RENDATIA a pipe receives from its start node. Which result field is used depends on
		/// the node's type. All reads are single field values without a time step.
		/// </summary>
		protected double GetRENDATIAInValueFromStartNode( int pipeID )
		{
			// The pipe's own type picks the manager, so the topology field is read from the pipe's
			// element type.
			int pipeTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID( pipeID );
			IDomainElementManager curtype = ResultDataConnection.DomainDataSet.DomainElementManager( pipeTypeID );
			IField startnodeField = curtype.DomainElementField( "HMITopologyStartNodeID", "HMIDataSetTopology" );
			// The start node ID is unboxed to int, so the topology field must be set for this
			// pipe.
			int startnodeID = ( int )startnodeField.GetValue( pipeID );

			int startNodeTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID( startnodeID );
			switch ( startNodeTypeID )
			{
				// All three pump types read from the PumpElementManager manager. The downstream
				// head is the head leaving the pump into the pipe.
				case ( int )DomainElementType.PumpElementManager:
				case ( int )DomainElementType.PumpStation:
				case ( int )DomainElementType.PumpStationSinglePump:
				{
					IDomainElementManager pumpTypeMgr = ResultDataConnection.DomainDataSet.DomainElementManager( ( int )DomainElementType.PumpElementManager );
					IUnitizedField downstreamHeadField = ( IUnitizedField )pumpTypeMgr.ResultField( "PumpResults_DownstreamHead", "PumpResults" );
					return downstreamHeadField.GetDoubleValue( startnodeID );
				}
				// For these node types, the node's Out RENDATIA is the grade leaving into the pipe.
				case ( int )DomainElementType.ManholeElementManager:
				case ( int )DomainElementType.Junction:
				case ( int )DomainElementType.StormSewerInlet:
				{
					IDomainElementManager typeMgr = ResultDataConnection.DomainDataSet.DomainElementManager( startNodeTypeID );
					IUnitizedField outField = ( IUnitizedField )typeMgr.ResultField( "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults" );
					return outField.GetDoubleValue( startnodeID );
				}
				// Any other start node supplies its basic RENDATIA, which has no In/Out split.
				default:
				{
					// Uses the start node's own type manager to read its basic RENDATIA.
					IDomainElementManager typeMgr = ResultDataConnection.DomainDataSet.DomainElementManager( startNodeTypeID );
					IUnitizedField outField = ( IUnitizedField )typeMgr.ResultField( "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults" );
					return outField.GetDoubleValue( startnodeID );
				}
			}
		}

		/// <summary>
		/// Mirror of GetRENDATIAInValueFromStartNode. For a stop node, pumps give their upstream head
		/// and manhole-type nodes give their In RENDATIA.
		/// </summary>
		protected double GetRENDATIAOutValueFromStopNode( int pipeID )
		{
			// The stop node is found through the pipe's own type manager, as in the start node
			// version.
			int pipeTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID( pipeID );
			IDomainElementManager curtype = ResultDataConnection.DomainDataSet.DomainElementManager( pipeTypeID );
			IField stopnodeField = curtype.DomainElementField( "HMITopologyStopNodeID", "HMIDataSetTopology" );
			int stopnodeID = ( int )stopnodeField.GetValue( pipeID );

			int stopNodeTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID( stopnodeID );
			switch ( stopNodeTypeID )
			{
				// A pump at the downstream end gives its upstream head, the head arriving from the
				// pipe.
				case ( int )DomainElementType.PumpElementManager:
				case ( int )DomainElementType.PumpStation:
				case ( int )DomainElementType.PumpStationSinglePump:
				{
					IDomainElementManager pumpTypeMgr = ResultDataConnection.DomainDataSet.DomainElementManager( ( int )DomainElementType.PumpElementManager );
					IUnitizedField upstreamHeadField = ( IUnitizedField )pumpTypeMgr.ResultField( "PumpResults_UpstreamHead", "PumpResults" );
					return upstreamHeadField.GetDoubleValue( stopnodeID );
				}
				// For these types the In field is read, the grade arriving at the node from the
				// pipe. The local named outField holds that In field.
				case ( int )DomainElementType.ManholeElementManager:
				case ( int )DomainElementType.Junction:
				case ( int )DomainElementType.StormSewerInlet:
				{
					IDomainElementManager typeMgr = ResultDataConnection.DomainDataSet.DomainElementManager( stopNodeTypeID );
					IUnitizedField outField = ( IUnitizedField )typeMgr.ResultField( "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults" );
					return outField.GetDoubleValue( stopnodeID );
				}
				// Any other stop node type gives its basic RENDATIA.
				default:
				{
					IDomainElementManager typeMgr = ResultDataConnection.DomainDataSet.DomainElementManager( stopNodeTypeID );
					IUnitizedField outField = ( IUnitizedField )typeMgr.ResultField( "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults" );
					return outField.GetDoubleValue( stopnodeID );
				}
			}
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Each AddField call returns an index into FieldCache. The index is stored in a readonly
		/// field for later lookups by element type and alternative type.
		/// </summary>
		public FLDBoundingHydraulicGradeResultsRecordDataBroker( FLDResultDataConnection resultDataConnection ) :
			base( resultDataConnection, "BoundingHydraulicGradeResults" )
		{
			// Registered for the physical alternative. IsBoltedManhole sets the cache's current
			// physical alternative before using this index.
			IS_BOLTED_FLD = FieldCache.AddField( "Physical_IsBolted", AlternativeType.PhysicalAlternative, DomainElementType.ManholeElementManager );

			// Outfall boundary type and bounding element, both in the boundary condition
			// alternative.
			OUTFALL_TYPE_FLD = FieldCache.AddField( "BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager );
			BOUNDARY_ELEMENT_FLD = FieldCache.AddField( "BoundaryElementType_ElementID", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager );

			// The same two fields, registered separately for headwalls.
			HW_OUTFALL_TYPE_FLD = FieldCache.AddField( "BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, DomainElementType.Headwall );
			HW_BOUNDARY_ELEMENT_FLD = FieldCache.AddField( "BoundaryElementType_ElementID", AlternativeType.BoundaryConditionAlternative, DomainElementType.Headwall );
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Calls GetInvertElevationsInFeet and keeps only the upstream invert.
		/// </summary>
		private double GetUpstreamInvertElevationInFeet( int elementID, int scenarioID )
		{
			double downstreamInvert, upstreamInvert;
			GetInvertElevationsInFeet( elementID, scenarioID, out downstreamInvert, out upstreamInvert );

			return upstreamInvert;
		}

		/// <summary>
		/// Calls GetInvertElevationsInFeet and keeps only the downstream invert.
		/// </summary>
		private double GetDownstreamInvertElevationInFeet( int elementID, int scenarioID )
		{
			double downstreamInvert, upstreamInvert;
			GetInvertElevationsInFeet( elementID, scenarioID, out downstreamInvert, out upstreamInvert );

			return downstreamInvert;
		}

		/// <summary>
		/// Reads both inverts from the scenario's output file. The library call fills the upstream
		/// value first, so the out arguments appear in reverse order to this method's parameters.
		/// </summary>
		private void GetInvertElevationsInFeet( int elementID, int scenarioID, out double downstreamInvert, out double upstreamInvert )
		{
			DWOutputReader reader = FLDResultDataConnection.OutputReader( scenarioID );

			FLDResultLibrary.GetStartAndStopSectionInverts( reader, elementID, out upstreamInvert, out downstreamInvert );
		}

		/// <summary>
		/// Finds the link that GetValue and GetValuesOverTime follow for a pond headwall. It
		/// searches only link types, in the scenario's topology alternative. When several links
		/// qualify, their order in the collection decides which one is used.
		/// </summary>
		private int GetPondOuletLink( int scenarioID, int pondOutletHeadwallNodeID )
		{
			int pipeID = 0;
			HmIDCollection types = GetSupportedLinkTypes();

			// The topology alternative of this scenario decides which links count as connected.
			IScenario scenario = ( IScenario )FLDResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int alternativeID = scenario.AlternativeID( ( int )AlternativeType.HMIDataSetTopologyAlternative );
			IDomainDataSetSearch search = ( IDomainDataSetSearch )FLDResultDataConnection.DomainDataSet;
			HmIDCollection pipesOut = search.GetOutcomingLinkIDsFromNode( pondOutletHeadwallNodeID, alternativeID, types );

			if ( pipesOut.Count > 0 )
			{
				pipeID = pipesOut[ 0 ];
			}
			else
			{
				HmIDCollection pipesIn = search.GetIncomingLinkIDsToNode( pondOutletHeadwallNodeID, alternativeID, types );
				pipeID = pipesIn[ 0 ];
			}

			return pipeID;
		}

		/// <summary>
		/// Computes the RENDATIA range over all time steps for a set of nodes. Outfalls are routed to
		/// the over-time methods. When no value was seen, both bounds become zero.
		/// </summary>
		private bool GetRENDATIAMinMax( int scenarioID, HmIDCollection ids, out double max, out double min )
		{
			// Uses the same per-scenario reader as the public methods, so the file must be open
			// for the loop to read values.
			DWOutputReader reader = FLDResultDataConnection.OutputReader( scenarioID );
			max = double.MinValue;
			min = double.MaxValue;

			// Only the first ID's type is checked, so ids must hold at least one element, and the
			// whole set is treated as outfalls or as nodes.
			if ( IsOutfallCollection( ids ) )
			{
				return GetMinMaxFromOverTimeMethods( scenarioID, ids, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", out max, out min );
			}
			else
			{
				// Every time step in the file footer is scanned, one batch read per step for all
				// IDs.
				for ( int i = 0; i < reader.Footer.NumberOfTimeSteps; i++ )
				{
					IHmIDToDoubleDictionary nodeValues = null;
					// Output from version 108 on stores RENDATIA as a node result field. Older files
					// store it as a section result.
					if ( reader.Header.Version >= 108 )
						nodeValues = reader.NodeResults.GetDoubleNodeResults( i, ids, NodeResultFields.NodeRENDATIA );
					else
						nodeValues = reader.NodeResults.GetDoubleNodeResults( i, ids, SectionResultFields.Elevation );

					for ( int nodeIDIndex = 0; nodeIDIndex < ids.Count; nodeIDIndex++ )
					{
						// The dictionary is indexed by node ID, so each requested ID must be
						// present in the batch result.
						double value = nodeValues[ ids[ nodeIDIndex ] ];

						max = Math.Max( value, max );
						min = Math.Min( value, min );
					}
				}
			}

			if ( max == Double.MinValue )
				max = min = 0;

			// The node path returns true in every case. The outfall path returns whatever
			// GetMinMaxFromOverTimeMethods reports.
			return true;
		}

		/// <summary>
		/// Returns the bounding element ID when a headwall or outfall uses the BoundaryElementType
		/// condition with an element set. Otherwise it returns 0, and the public methods take a
		/// value above 0 as a redirect.
		/// </summary>
		private int BoundaryElementOutfall( int elementID, int scenarioID )
		{
			DomainElementType domainElementtype = ( DomainElementType )FLDResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );
			if ( domainElementtype == DomainElementType.Headwall || domainElementtype == DomainElementType.OutfallElementManager )
			{
                IDomainElementManager mgr = FLDResultDataConnection.DomainDataSet.DomainElementManager( ( int )domainElementtype );

				IField outfallTypeField = mgr.DomainElementField( "BoundaryConditionType", "BoundaryCondition" );
				// The boundary type is read from the element's own manager, in the
				// BoundaryCondition field group.
				BoundaryConditionTypeEnum boundaryEnum = ( BoundaryConditionTypeEnum )outfallTypeField.GetValue( elementID );

				if ( boundaryEnum == BoundaryConditionTypeEnum.BoundaryElementType )
				{
					IField boundaryElementField = mgr.DomainElementField( "BoundaryElementType_ElementID", "BoundaryCondition" );
					Object boundaryElementIDObject = boundaryElementField.GetValue( elementID );

					// A null element ID means no bounding element is set, so the method falls
					// through to 0.
					if ( boundaryElementIDObject != null )
						return ( int )boundaryElementIDObject;
				}
			}

			return 0;
		}

		/// <summary>
		/// Converts an RENDATIA series to depths, one per entry. Bolted manholes are capped at their
		/// full height.
		/// </summary>
		private double[] GetDepthsFromHGLs( int elementID, int scenarioID, double[] hgls )
		{
			double[] depths = new double[ hgls.Length ];

			// If bolted manhole...
			if ( IsBoltedManhole( elementID, scenarioID ) )
			{
				double bottom, top;
				// Top and bottom are read once, in feet, and used for every entry in the series.
				GarvivikLibrary.GetTopAndBottomOfNode( elementID, ResultDataConnection.DomainDataSet, UnitIndex.Feet, scenarioID, out bottom, out top );

				for ( int i = 0; i < depths.Length; i++ )
				{
					depths[ i ] = GetBoltedManholeDepth( top, bottom, hgls[ i ] );
				}
			}
			else
			{
				// For other nodes depth is RENDATIA minus the node bottom, which can be negative.
				// With a bottom of 90, an RENDATIA of 95.5 gives 5.5 and one of 88 gives -2.
				double bottom = GetInvertElevation( elementID, scenarioID );

				for ( int i = 0; i < depths.Length; i++ )
				{
					depths[ i ] = Convert.ToDouble( hgls[ i ], CultureInfo.InvariantCulture ) - bottom;
				}
			}

			return depths;
		}

		/// <summary>
		/// Single-value form of GetDepthsFromHGLs, with the same bolted cap and the same bottom in
		/// feet.
		/// </summary>
		private double GetDepthFromRENDATIA( int elementID, int scenarioID, double rendatia )
		{
			// If bolted manhole...
			if ( IsBoltedManhole( elementID, scenarioID ) )
			{
				double bottom, top;
				GarvivikLibrary.GetTopAndBottomOfNode( elementID, ResultDataConnection.DomainDataSet, UnitIndex.Feet, scenarioID, out bottom, out top );
				return GetBoltedManholeDepth( top, bottom, rendatia );
			}
			else
			{
				return rendatia - GetInvertElevation( elementID, scenarioID );
			}

		}

		/// <summary>
		/// Depth stops at the node height once the RENDATIA rises over the top. With top 100 and bottom
		/// 90, an RENDATIA of 103 gives 10 and an RENDATIA of 95 gives 5.
		/// </summary>
		private double GetBoltedManholeDepth( double top, double bottom, double rendatia )
		{
			// An RENDATIA exactly at the top takes the else branch and gives the same top minus
			// bottom. An RENDATIA below the bottom gives a negative depth.
			if ( rendatia > top )
			{
				return top - bottom;
			}
			else
			{
				return ( rendatia - bottom );
			}
		}

		/// <summary>
		/// Fills one invert per ID, in the same order, through GetInvertElevation.
		/// </summary>
		private void GetNodeInverts( HmIDCollection ids, int scenarioID, out double[] inverts )
		{
			// Get Inverts for Nodes...
			inverts = new double[ ids.Count ];
			for ( int i = 0; i < ids.Count; i++ )
			{
				inverts[ i ] = GetInvertElevation( ids[ i ], scenarioID );
			}
		}

		/// <summary>
		/// Each entry is the node top for a bolted manhole. double.MinValue marks entries that are
		/// not bolted manholes.
		/// </summary>
		private void GetBoltedManholeTops( HmIDCollection ids, int scenarioID, out double[] boltedTops )
		{
			boltedTops = new double[ ids.Count ];
			for ( int i = 0; i < ids.Count; i++ )
			{
				if ( IsBoltedManhole( ids[ i ], scenarioID ) )
				{
					boltedTops[ i ] = GetNodeTopElevation( ids[ i ], scenarioID );
				}
				else
				{
					boltedTops[ i ] = double.MinValue;
				}
			}
		}

		/// <summary>
		/// Non-manholes return false without touching FieldCache.
		/// </summary>
		private bool IsBoltedManhole( int elementID, int scenarioID )
		{
			DomainElementType domainElementtype = ( DomainElementType )FLDResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );
			if ( domainElementtype != DomainElementType.ManholeElementManager )
			{
				return false;
			}
			else
			{
				IScenario scenario = ( IScenario )FLDResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
				int alternateID = scenario.AlternativeID( ( int )AlternativeType.PhysicalAlternative );
				// The cached field reads from the cache's current alternative, so the alternative
				// must be set before reading. It stays set after this method returns.
				FieldCache.SetCurrentAlternativeID( AlternativeType.PhysicalAlternative, alternateID );

				IField bolted = FieldCache[ IS_BOLTED_FLD ];
				return ( bool )bolted.GetValue( elementID );
			}
		}

		/// <summary>
		/// Bottom of the node in feet for the given scenario, used as the invert in depth
		/// calculations.
		/// </summary>
		private double GetInvertElevation( int elementID, int scenarioID )
		{
			return GarvivikLibrary.GetBottomOfNode( elementID, ResultDataConnection.DomainDataSet, UnitIndex.Feet, scenarioID );
		}

		/// <summary>
		/// Top of the node in feet, used as the base of the gutter-width RENDATIA for outfalls.
		/// </summary>
		private double GetNodeTopElevation( int elementID, int scenarioID )
		{
			return GarvivikLibrary.GetTopOfNode( elementID, FLDResultDataConnection.DomainDataSet, UnitIndex.Feet, scenarioID );
		}

		/// <summary>
		/// Only the first ID is checked, so an empty collection cannot be passed.
		/// </summary>
		private bool IsOutfallCollection( HmIDCollection ids )
		{
			return FLDResultDataConnection.DomainDataSet.DomainElementTypeID( ids[ 0 ] ) == ( int )DomainElementType.OutfallElementManager;
		}
		#endregion

		#region Outfall depth methods
		/// <summary>
		/// Single-step outfall depth. Active generic pipes give the largest gutter flow width. Any
		/// network pipe, orifice or reservoir pipe switches to depth from the node RENDATIA.
		/// </summary>
		private double GetDepthAtOutfall( int elementID, int scenarioID, int timeStep, DWOutputReader outReader )
		{
			IScenario scenario = ( IScenario )FLDResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			// The topology alternative drives the link search. The active topology alternative
			// drives the active flag of generic pipes.
			int alternateID = scenario.AlternativeID( ( int )AlternativeType.HMIDataSetTopologyAlternative );
			int topoAlternateID = scenario.AlternativeID( ( int )AlternativeType.HMIActiveTopologyAlternative );

			IField activeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "HMIActiveTopologyIsActive", ( int )AlternativeType.HMIActiveTopologyAlternative, ( int )DomainElementType.GenericPipe, topoAlternateID );
            IDomainDataSet dataset = FLDResultDataConnection.DomainDataSet;
			HmIDCollection types = GetSupportedLinkTypes();
			IDomainDataSetSearch search = ( IDomainDataSetSearch )dataset;
			// Incoming and outgoing links are merged into one list, so the direction of a link
			// does not matter.
			HmIDCollection pipesFromOutfall = search.GetIncomingLinkIDsToNode( elementID, alternateID, types );
			HmIDCollection pipesOutOfOutfall = search.GetOutcomingLinkIDsFromNode( elementID, alternateID, types );
			pipesFromOutfall.AddRange( pipesOutOfOutfall );

			bool usesPipesForOutfall = true;
			ArrayList pipes = new ArrayList( pipesFromOutfall.Count );
			double max = double.NaN;
			for ( int i = 0; i < pipesFromOutfall.Count; i++ )
			{
				int pipeID = pipesFromOutfall[ i ];
				DomainElementType type = ( DomainElementType )dataset.DomainElementTypeID( pipeID );
				// The first network pipe, orifice or reservoir pipe ends the scan, and any widths
				// collected before it are ignored.
				if ( type == DomainElementType.NetworkPipe || type == DomainElementType.Orifice || type == DomainElementType.ReservoirPipe )
				{
					//This outfall is bounded by something different (via weir, orifice, pond), so use its RENDATIA instead of top of pipe
					usesPipesForOutfall = false;
					break;
				}
				else if ( type == DomainElementType.GenericPipe )
				{
					bool isActive = ( bool )activeField.GetValue( pipeID );
					if ( isActive )
					{
						pipes.Add( pipeID );
						double gutterWidth = outReader.LinkResults.GetDoubleGutterResult( timeStep, pipeID, GutterResultFields.FlowWidth );
						// The first active pipe seeds max, which replaces the NaN start value.
						// Later pipes only raise it.
						if ( pipes.Count == 1 )
						{
							max = gutterWidth;
						}
						else if ( gutterWidth > max )
						{
							max = gutterWidth;
						}
					}
				}

				if ( usesPipesForOutfall == false )
				{
					break;
				}
			}

			// If no active generic pipe is attached, max is still NaN and NaN is returned.
			if ( usesPipesForOutfall )
			{
				return max;
			}
			else
			{
				// Depth from the simulated node elevation uses GetDepthFromRENDATIA, so the bolted
				// manhole cap applies here as well.
				return GetDepthFromRENDATIA( elementID, scenarioID, outReader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation ) );
			}
		}

		private double[] GetDepthAtOutfallsOverTime( int elementID, int scenarioID, DWOutputReader outReader )
		{
			// Handle custom TEC

			IScenario scenario = ( IScenario )FLDResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int alternateID = scenario.AlternativeID( ( int )AlternativeType.HMIDataSetTopologyAlternative );
			// The boundary condition and physical alternatives supply the outfall's boundary type
			// and invert elevation.
			int boundaryTypeAlternateID = scenario.AlternativeID( ( int )AlternativeType.BoundaryConditionAlternative );
			int horizontalAlternateID = scenario.AlternativeID( ( int )AlternativeType.PhysicalAlternative );
			int topoAlternateID = scenario.AlternativeID( ( int )AlternativeType.HMIActiveTopologyAlternative );

			IField activeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "HMIActiveTopologyIsActive", ( int )AlternativeType.HMIActiveTopologyAlternative, ( int )DomainElementType.GenericPipe, topoAlternateID );
			// These fields are bound to the outfall element type, so this method reads outfall
			// boundary data only.
			IField boundaryTypeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "BoundaryConditionType", ( int )AlternativeType.BoundaryConditionAlternative, ( int )DomainElementType.OutfallElementManager, boundaryTypeAlternateID );
			IUnitizedField elevationField = ( IUnitizedField )FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "Physical_InvertElevation", ( int )AlternativeType.PhysicalAlternative, ( int )DomainElementType.OutfallElementManager, horizontalAlternateID );
			IDomainDataSet dataset = FLDResultDataConnection.DomainDataSet;
			HmIDCollection types = GetSupportedLinkTypes();
			IDomainDataSetSearch search = ( IDomainDataSetSearch )dataset;
			HmIDCollection pipesFromOutfall = search.GetIncomingLinkIDsToNode( elementID, alternateID, types );
			HmIDCollection pipesOutOfOutfall = search.GetOutcomingLinkIDsFromNode( elementID, alternateID, types );
			pipesFromOutfall.AddRange( pipesOutOfOutfall );

			bool usesPipesForOutfall = true;
			bool usesCustomTidalForOutfall = false;
			// A time-elevation boundary is checked first and returns early, before any link is
			// examined.
			usesCustomTidalForOutfall = ( BoundaryConditionTypeEnum )boundaryTypeField.GetValue( elementID ) == BoundaryConditionTypeEnum.TimeElevationType;
			ArrayList pipes;
			ArrayList depths;
			if ( usesCustomTidalForOutfall )
			{
				// Depth is the curve-based RENDATIA minus the invert elevation. For example, 104.2
				// against an invert of 100 gives 4.2.
				double elevation = elevationField.GetDoubleValue( elementID );
				double[] hgls = GetRENDATIAAtOutfallsOverTime( elementID, scenarioID, outReader );
				double[] depthss = new double[ hgls.Length ];
				for ( int i = 0; i < hgls.Length; i++ )
				{
					depthss[ i ] = hgls[ i ] - elevation;
				}
				return depthss;
			}
			else
			{
				pipes = new ArrayList( pipesFromOutfall.Count );
				depths = new ArrayList( pipesFromOutfall.Count );
			}

			// The link scan matches the single-step version: a non-generic bounding link stops it,
			// and each active generic pipe adds its whole gutter width series.
			for ( int i = 0; i < pipesFromOutfall.Count; i++ )
			{
				int pipeID = pipesFromOutfall[ i ];
				DomainElementType type = ( DomainElementType )dataset.DomainElementTypeID( pipeID );
				if ( type == DomainElementType.NetworkPipe || type == DomainElementType.Orifice || type == DomainElementType.ReservoirPipe )
				{
					//This outfall is bounded by something different (via weir, orifice, pond), so use its RENDATIA instead of top of pipe
					usesPipesForOutfall = false;
					break;
				}
				else if ( type == DomainElementType.GenericPipe )
				{
					bool isActive = ( bool )activeField.GetValue( pipeID );
					if ( isActive )
					{
						pipes.Add( pipeID );
						double[] gutterWidths = outReader.LinkResults.GetDoubleGutterResultOverTime( pipeID, GutterResultFields.FlowWidth );
						depths.Add( gutterWidths );
					}
				}

				if ( usesPipesForOutfall == false )
				{
					break;
				}
			}

			if ( usesPipesForOutfall )
			{
				//Get Max
				double[] max = new double[ ResultDataConnection.TimeStepsInSeconds( scenarioID ).Length ];
				if ( depths.Count > 0 )
				{
					for ( int timeStepIndex = 0; timeStepIndex < max.Length; timeStepIndex++ )
					{
						// The first pipe at each step seeds the maximum, so negative widths would
						// still be kept.
						double tempMax = 0;
						for ( int pipeIndex = 0; pipeIndex < depths.Count; pipeIndex++ )
						{
							//From a pipe
							double[] values = ( double[] )depths[ pipeIndex ];
							double currentValue = values[ timeStepIndex ];

							if ( pipeIndex == 0 ) // 1st value for this time step
							{
								tempMax = currentValue;
							}
							else if ( currentValue > tempMax )
							{
								tempMax = currentValue;
							}
						}
						max[ timeStepIndex ] = tempMax;
					}

					return max;
				}
				else
				{
					// Without active generic pipes, every entry is NaN.
					return NaNDoubleArray( scenarioID );
				}
			}
			else
			{
				// A bounding non-generic link converts the simulated elevation series to depths
				// through GetDepthsFromHGLs.
				return GetDepthsFromHGLs( elementID, scenarioID, outReader.NodeResults.GetDoubleNodeResultOverTime( elementID, SectionResultFields.Elevation ) );
			}
		}

		//This method is used elsewhere in the FLD (e.g. Depth at outfall)
		private double[] GetRENDATIAAtOutfallsOverTime( int elementID, int scenarioID, DWOutputReader outReader )
		{
			// Boundary and elevation fields use the element's own type, so the same code serves
			// both outfalls and outfall-type headwalls.
			int elementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );
			IScenario scenario = ( IScenario )FLDResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int alternateID = scenario.AlternativeID( ( int )AlternativeType.HMIDataSetTopologyAlternative );
			int boundaryTypeAlternateID = scenario.AlternativeID( ( int )AlternativeType.BoundaryConditionAlternative );
			int horizontalAlternateID = scenario.AlternativeID( ( int )AlternativeType.PhysicalAlternative );
			int topoAlternateID = scenario.AlternativeID( ( int )AlternativeType.HMIActiveTopologyAlternative );

			IField activeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "HMIActiveTopologyIsActive", ( int )AlternativeType.HMIActiveTopologyAlternative, ( int )DomainElementType.GenericPipe, topoAlternateID );
			IField boundaryTypeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "BoundaryConditionType", ( int )AlternativeType.BoundaryConditionAlternative, elementTypeID, boundaryTypeAlternateID );
			IUnitizedField elevationField = (IUnitizedField)FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "Physical_InvertElevation", ( int )AlternativeType.PhysicalAlternative, elementTypeID, horizontalAlternateID );

            IDomainDataSet dataset = FLDResultDataConnection.DomainDataSet;
			HmIDCollection types = GetSupportedLinkTypes();
			IDomainDataSetSearch search = ( IDomainDataSetSearch )dataset;
			HmIDCollection pipesFromOutfall = search.GetIncomingLinkIDsToNode( elementID, alternateID, types );
			HmIDCollection pipesOutOfOutfall = search.GetOutcomingLinkIDsFromNode( elementID, alternateID, types );
			pipesFromOutfall.AddRange( pipesOutOfOutfall );

			bool usesPipesForOutfall = true;
			bool usesCustomTidalForOutfall = false;
			// The tide flag is computed here but checked only after the link scan. When generic
			// pipes bound the outfall, or no bounding link exists, the curve is not used and a NaN
			// array can result. The curve applies only when a network pipe, orifice or reservoir
			// pipe is attached.
			usesCustomTidalForOutfall = ( BoundaryConditionTypeEnum )boundaryTypeField.GetValue( elementID ) == BoundaryConditionTypeEnum.TimeElevationType;

			ArrayList pipes = new ArrayList( pipesFromOutfall.Count );
			ArrayList depths = new ArrayList( pipesFromOutfall.Count );
			for ( int i = 0; i < pipesFromOutfall.Count; i++ )
			{
				int pipeID = pipesFromOutfall[ i ];
				DomainElementType type = ( DomainElementType )dataset.DomainElementTypeID( pipeID );
				if ( type == DomainElementType.NetworkPipe || type == DomainElementType.Orifice || type == DomainElementType.ReservoirPipe )
				{
					//This outfall is bounded by something different (via weir, orifice, pond), so use its RENDATIA instead of top of pipe
					usesPipesForOutfall = false;
					break;
				}
				else if ( type == DomainElementType.GenericPipe )
				{
					bool isActive = ( bool )activeField.GetValue( pipeID );
					if ( isActive )
					{
						pipes.Add( pipeID );
						double[] gutterWidths = outReader.LinkResults.GetDoubleGutterResultOverTime( pipeID, GutterResultFields.FlowWidth );
						depths.Add( gutterWidths );
					}
				}

				if ( usesPipesForOutfall == false )
				{
					break;
				}
			}

			if ( usesPipesForOutfall )
			{
				//Get Max
				if ( depths.Count > 0 )
				{
					// The node top is read once and added to every step's widest gutter width.
					double topOfNode = GetNodeTopElevation( elementID, scenarioID );
					double[] max = new double[ ResultDataConnection.TimeStepsInSeconds( scenarioID ).Length ];
					for ( int timeStepIndex = 0; timeStepIndex < max.Length; timeStepIndex++ )
					{
						// The first pipe at each step seeds the maximum. Later pipes replace it
						// only when larger.
						double tempMax = 0;
						for ( int pipeIndex = 0; pipeIndex < depths.Count; pipeIndex++ )
						{
							//From a pipe
							double[] values = ( double[] )depths[ pipeIndex ];
							double currentValue = values[ timeStepIndex ];

							if ( pipeIndex == 0 ) // 1st value for this time step
							{
								tempMax = currentValue;
							}
							else if ( currentValue > tempMax )
							{
								tempMax = currentValue;
							}
						}
						// RENDATIA is the widest gutter flow plus the node top. For example, widths 1.2
						// and 2.5 with a top of 100 give 102.5.
						max[ timeStepIndex ] = tempMax + topOfNode;
					}

					return max;
				}
				else
				{
					return NaNDoubleArray( scenarioID );
				}
			}
			else if ( usesCustomTidalForOutfall ) //do custom tec
			{
				// The curve is a collection field whose rows are read by index below.
				IField tecListField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "TimeElevationCurve", ( int )AlternativeType.BoundaryConditionAlternative, elementTypeID, boundaryTypeAlternateID );
				ICollectionFieldListManager cfListManager = ( ICollectionFieldListManager )tecListField.GetValue( elementID );

				int count = cfListManager.Count;
				IField timeField = cfListManager.Field( "TimeElevationCurve_TideTime" );
				( ( IUnitizedField )timeField ).WorkingUnitIndex = UnitIndex.Seconds;
				IField tideField = cfListManager.Field( "TimeElevationCurve_TideElevation" );
				( ( IUnitizedField )tideField ).WorkingUnitIndex = UnitIndex.Feet;

				double[] tecTimes = new double[ count ];
				double[] tecTides = new double[ count ];
				double[] returnValues = new double[ ResultDataConnection.TimeStepsInSeconds( scenarioID ).Length ];

				for ( int i = 0; i < count; i++ )
				{
					// Tide and time arrays are filled in row order, and Interpolator.Linear uses
					// them in that order.
					tecTides[ i ] = ( double )tideField.GetValue( i );
					tecTimes[ i ] = ( double )timeField.GetValue( i );
				}

				for ( int i = 0; i < returnValues.Length; i++ )
				{
					// Each simulation time in seconds is looked up on the curve. Only the first
					// value returned by reference is stored for that time.
					double value = ResultDataConnection.TimeStepsInSeconds( scenarioID )[ i ];
					double increment1 = Double.NaN;
					double increment2 = Double.NaN;

					Interpolator.Linear( tecTimes, tecTides, value, ref increment1, ref increment2 );
					returnValues[ i ] = increment1;
				}

				return returnValues;
			}
			else //does not have custom TEC for outfall and isn't using pipes, value is result most likely...
			{
				// With neither gutter pipes nor a tide curve, the simulated node RENDATIA series is
				// used as is.
				return outReader.NodeResults.GetDoubleNodeResultOverTime( elementID, SectionResultFields.Elevation );
			}
		}
		#endregion

		#region Outfall RENDATIA methods

		/// <summary>
		/// Single-step outfall RENDATIA. Active generic pipes give top of node plus the largest gutter
		/// flow width. A bounding network pipe, orifice or reservoir pipe gives the simulated node
		/// RENDATIA. Tide curves are not consulted here.
		/// </summary>
		private double GetRENDATIAAtOutfall( int elementID, int scenarioID, int timeStep, DWOutputReader outReader )
		{
			IScenario scenario = ( IScenario )FLDResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			// The topology alternative drives the link search. The active topology alternative
			// decides which generic pipes count.
			int alternateID = scenario.AlternativeID( ( int )AlternativeType.HMIDataSetTopologyAlternative );
			int topoAlternateID = scenario.AlternativeID( ( int )AlternativeType.HMIActiveTopologyAlternative );

			IField activeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "HMIActiveTopologyIsActive", ( int )AlternativeType.HMIActiveTopologyAlternative, ( int )DomainElementType.GenericPipe, topoAlternateID );
            IDomainDataSet dataset = FLDResultDataConnection.DomainDataSet;
			HmIDCollection types = GetSupportedLinkTypes();
			IDomainDataSetSearch search = ( IDomainDataSetSearch )dataset;
			HmIDCollection pipesFromOutfall = search.GetIncomingLinkIDsToNode( elementID, alternateID, types );
			HmIDCollection pipesOutOfOutfall = search.GetOutcomingLinkIDsFromNode( elementID, alternateID, types );
			// Incoming and outgoing links are merged, so a link is considered whatever its
			// direction.
			pipesFromOutfall.AddRange( pipesOutOfOutfall );

			bool usesPipesForOutfall = true;
			ArrayList pipes = new ArrayList( pipesFromOutfall.Count );
			double max = Double.NaN;
			for ( int i = 0; i < pipesFromOutfall.Count; i++ )
			{
				int pipeID = pipesFromOutfall[ i ];
				DomainElementType type = ( DomainElementType )dataset.DomainElementTypeID( pipeID );
				if ( type == DomainElementType.NetworkPipe || type == DomainElementType.Orifice || type == DomainElementType.ReservoirPipe )
				{
					//This outfall is bounded by something different (via weir, orifice, pond), so use its RENDATIA instead of top of pipe
					usesPipesForOutfall = false;
					break;
				}
				else if ( type == DomainElementType.GenericPipe )
				{
					bool isActive = ( bool )activeField.GetValue( pipeID );
					if ( isActive )
					{
						pipes.Add( pipeID );
						double gutterWidth = outReader.LinkResults.GetDoubleGutterResult( timeStep, pipeID, GutterResultFields.FlowWidth );
						// The first active pipe seeds max. Later pipes raise it only when their
						// width is larger.
						if ( pipes.Count == 1 )
						{
							max = gutterWidth;
						}
						else if ( gutterWidth > max )
						{
							max = gutterWidth;
						}
					}
				}

				if ( usesPipesForOutfall == false )
				{
					break;
				}
			}

			// With bounding generic pipes, the widest width is added to the node top. For example,
			// widths 0.8 and 1.6 with a top of 50 give 51.6.
			if ( usesPipesForOutfall && max != Double.NaN )
			{
				double topOfNode = GetNodeTopElevation( elementID, scenarioID );
				return max + topOfNode;
			}
			else if ( usesPipesForOutfall && max == Double.NaN )
			{
				return Double.NaN;
			}
			else
			{
				// This branch returns the simulated node elevation at this step for an outfall
				// bounded by a non-generic link.
				return outReader.NodeResults.GetDoubleNodeResult( timeStep, elementID, SectionResultFields.Elevation );
			}
		}
		#endregion

		#region Other
		/// <summary>
		/// Builds the set of link type IDs used to filter every link search in this class. A type
		/// counts as a link when its shape is a polyline. The set is rebuilt on each call.
		/// </summary>
		private HmIDCollection GetSupportedLinkTypes()
		{
			IDomainDataSet dataset = FLDResultDataConnection.DomainDataSet;
			DomainElementTypeCollection types = dataset.DomainDataSetType().DomainElementTypes( false );
			HmIDCollection linkTypes = new HmIDCollection();
			for ( int i = 0; i < types.Count; i++ )
			{
				if ( types[ i ].DomainElementShapeType() == DomainElementShapeType.Polyline )
				{
					linkTypes.Add( types[ i ].Id );
				}
			}
			return linkTypes;
		}
		#endregion
	}
}
