/*
 * Turns one air valve into SWMM input as a junction node. It registers the valve in the builder's
 * manhole list and in the shared network map. It then writes a JUNCTIONS row with invert, maximum
 * depth and surcharge depth, and a COORDINATES row with its location. The constructor looks up
 * both sections and prepares a data chunk of elevations and geometry, which BuildSwmmInputSections
 * queries for the current element.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class AirValveSwmmInputAdapter : GarvivikElementSwmmInputAdapter
	{
		#region Fields (3) 

		readonly SwmmJunctionInputSection _JunctionSection;
		readonly SwmmCoordinateInputSection _CoordinatesSection;
		SwmmDataHelper.DataChunk _AirValveDataChunk;

		#endregion Fields 

		#region Constructors (1) 

		public AirValveSwmmInputAdapter( DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder )
			: base( domainDataSet, file, hhRunner, builder )
		{
			_JunctionSection = ( SwmmJunctionInputSection )InputFile.GetSection( "JUNCTIONS" );
			_CoordinatesSection = ( SwmmCoordinateInputSection )InputFile.GetSection( "COORDINATES" );
			InitializeFields();
		}

		#endregion Constructors 

		#region BaseAdapterOverriden Methods 

		void InitializeFields()
		{
			SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();
			dataManager.AddEntry( "Physical_AirValveElevation", DomainElementType.AirValveElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk );
			dataManager.AddEntry( "Physical_GroundElevation", DomainElementType.AirValveElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk );
			dataManager.AddEntry( "HMIGeometry", DomainElementType.AirValveElementManager, AlternativeType.HmiDataSetGeometryAlternative, false, DataChunkletType.Bulk );

			// The chunk is built once per adapter and then read per element ID for every valve the
			// adapter maps.
			_AirValveDataChunk = SwmmDataHelper.Instance.GetDataChunk( dataManager );
		}
		public override void BuildSwmmInputSections()
		{
			// The notification is applied without validating, so each air valve raises the message
			// but is still written out as a junction.
			SwmmValidatorLibrary.Instance[ MessageKeys.MapAirValveUnsupported ].ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
			Builder.Manholes.Add( CurrentID );
			NetworkNode node = new NetworkNode(CurrentID, GetSwmmElementLabel(), DomainElementType.AirValveElementManager);
			// Registering the node lets link adapters find it by ID through
			// NetworkMap.GetNodeIfExists when they compute their inverts.
			SwmmDataHelper.Instance.NetworkMap.AddNode( node );

			// New section rows:
			SwmmInputRow junctionRow = _JunctionSection.NewInputRow();           
			junctionRow.SetValue( "Name", GetSwmmElementLabel() );

			// Node's inverts
			node.BottomElevation = MapUnitizedValueToSection( _AirValveDataChunk, junctionRow, "Physical_AirValveElevation", "Invert", Unit.Feet);
			node.TopElevation = (double)_AirValveDataChunk.GetValue( "Physical_GroundElevation", IDomainElement.Id );
			// Depth runs from invert to ground, e.g. ground 105 and invert 100 give a MaxDepth of
			// 5 ft.
			double maxDepth = node.TopElevation - node.BottomElevation;
			MapUnitizedValueToSection( maxDepth, junctionRow, "MaxDepth", Unit.Feet );

			// Set the surcharge depth.
			MapUnitizedValueToSection(1000.0,  junctionRow, "SurchargeDepth", Unit.Feet);

			// Get Pipe X,Y location, without the vertices
			GeometryPoint location = (GeometryPoint)_AirValveDataChunk.GetValue( "HMIGeometry", CurrentID );

			// New Coordinate row
			SwmmInputRow coordinatesRow = _CoordinatesSection.NewInputRow();

			coordinatesRow.SetValue( "Node", GetSwmmElementLabel() );
			// Coordinates are stored in feet and converted to the input file's unit system as they
			// are written.
			coordinatesRow.SetValue( "X-Coord", location.X, Unit.Feet, InputFile.UnitSystem );
			coordinatesRow.SetValue( "Y-Coord", location.Y, Unit.Feet, InputFile.UnitSystem );

		}
		#endregion 

		/// <summary>
		/// The element type is passed to validator notifications and used by the base adapter.
		/// </summary>
		protected override int ElementType
		{
			get { return (int)DomainElementType.AirValveElementManager; }
		}
	}
}
