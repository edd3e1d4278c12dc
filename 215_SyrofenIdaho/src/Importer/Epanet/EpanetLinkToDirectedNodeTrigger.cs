using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Idaho.Importer.Epanet
{
/// <summary>This Trigger performs the following: 
/// Duplicate the link start and end nodes into 2 pieces (start/end) of piece chains.
/// This Trigger also reverse the start and end of the line for the pipe
/// to the correct flow direction.
/// </summary>
public class EpanetLinkToDirectedNodeTrigger : OnAddTriggerBase
{
	#region Fields
	IDomainElementManager m_pipeMgr;		// store the Hmi manager to grab the new guids

	IEditField m_startNodeField;			// store the reversed data - Start node field
	IEditField m_stopNodeField;			// store the reversed data - Stop node field
	IEditField m_downStremLinkField;		// store the reversed data - downstream link field

	IEditField m_diameterField;			// store the source element field - diameter field
	IEditField m_isUserLengthField;		// store the source element field - is user length field
	IEditField m_lengthField;			// store the source element field - length field
	
	IEditField m_directedNodeGeometryField;	// store the directed geometry field

	IEditField m_nodeGeometryField;		// store the source geometry data
	
	IEditField m_isActiveField;			// store the element is active field
	
	IEditField m_linkGeometryField;		// Link geometry field source fields
	
	IEditField m_directedNodeElevationField;
	IEditField m_nodeElevationField;

	IEditField m_inpConversionField;		// Additional field to add to allow for the conversion from previous-current transformation

	IEditField m_labelField;				// Label field within (original) where the hydraulic element should be located.

	IDictionary m_verticesAttributes;		// Additional information for the link geometry

	Support.Units.Unit m_fromGeometryUnit;
	Support.Units.Unit m_toGeometryUnit;	// In this instance they should be the same.
	#endregion

	/// <summary>
	/// All fields are looked up once here and reused for every added link.
	/// </summary>
	public EpanetLinkToDirectedNodeTrigger( Syrofen.Domain.IDomainDataSet ds, Syrofen.Domain.DataExchange.DataExchangeBase importer, 
		System.Collections.IDictionary managerAttributes ) 
		:base( ds, importer, managerAttributes )
	{
		m_pipeMgr = m_domainDataSet.DomainElementManager( (int) Syrofen.Domain.DomainElementType.IdahoPipeElementManager );
		m_startNodeField = (IEditField)m_pipeMgr.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
		m_stopNodeField = (IEditField)m_pipeMgr.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

		m_diameterField = (IEditField)m_pipeMgr.DomainElementField("Physical_PipeDiameter", "Physical");
		m_lengthField = (IEditField)m_pipeMgr.DomainElementField("Physical_UserDefinedLength", "Physical");
		m_isUserLengthField = (IEditField)m_pipeMgr.DomainElementField("Physical_IsUserDefinedLength", "Physical");
		
		m_isActiveField = (IEditField)m_pipeMgr.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
		
		IEditField lgNgKField = (IEditField) m_domainDataSet.FieldManager.DomainElementField( "HMIGeometry", 
			(int) AlternativeType.HmiDataSetGeometryAlternative, (int) DomainElementType.IdahoPipeElementManager );
		m_linkGeometryField = lgNgKField;

		// Geometry is converted from the source storage unit into the working unit of the link
		// geometry field.
		Unit linkGeometryUnit = UnitConversionManager.Current.UnitAt( ((IUnitizedField) lgNgKField).WorkingUnitIndex );
		m_toGeometryUnit = linkGeometryUnit;
		m_fromGeometryUnit = ((EpanetImporterDataSource) m_importer.ImporterDataSource)
			.GetStorageUnit( linkGeometryUnit.Dimension );

		((IUnitizedField) m_diameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
		((IUnitizedField) m_lengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

		m_downStremLinkField = (IEditField)m_domainDataSet.FieldManager.DomainElementField(
			"HMITopologyDownstreamLinkID", (int) AlternativeType.HMIDataSetTopologyAlternative, (int) DomainElementType.BaseDirectedNodeElementManager );

		m_directedNodeGeometryField = (IEditField)m_domainDataSet.FieldManager.DomainElementField("HMIGeometry",
			(int) AlternativeType.HmiDataSetGeometryAlternative, (int) DomainElementType.BaseDirectedNodeElementManager );

		m_directedNodeElevationField = (IEditField)m_domainDataSet.FieldManager.DomainElementField(
			"Physical_NodeElevation", (int) AlternativeType.PhysicalAlternative, (int) DomainElementType.BaseDirectedNodeElementManager );

		m_nodeGeometryField = (IEditField)m_domainDataSet.FieldManager.DomainElementField("HMIGeometry",
			(int) AlternativeType.HmiDataSetGeometryAlternative, (int) DomainElementType.BaseIdahoNodeElementManager );

		m_nodeElevationField = (IEditField)m_domainDataSet.FieldManager.DomainElementField(
			"Physical_NodeElevation", (int) AlternativeType.PhysicalAlternative, (int) DomainElementType.BaseIdahoNodeElementManager );

		m_inpConversionField = (IEditField) m_domainDataSet.FieldManager.DomainElementField( "AddedForINPConversion",
			(int) DomainElementType.IdahoPipeElementManager );

		m_labelField = (IEditField) m_domainDataSet.FieldManager.ModelingElementField( "Label",
			Syrofen.Domain.ModelingElementType.All, 0 );

		// Additional attributes based on the current link/pipe this vertex is within
		m_verticesAttributes = new Hashtable(3);
		// These attributes let the vertex data be read as a collection from the Coordinates field
		// of the Vertices section.
		m_verticesAttributes.Add( "sourcesection", "Vertices" );
		m_verticesAttributes.Add( "sourcefield", "Coordinates" );
		m_verticesAttributes.Add( "sourcecollection", "true" );
	}

	/// <summary>
	/// The link (pump or valve) just added as a directed node gets its place half way along the
	/// link from its start node to its stop node, and two pipes marked AddedForINPConversion join
	/// it to them: the start node's pipe ends at it and the stop node's pipe, its downstream link,
	/// begins at it. The pipes are short (1 ft) and as wide as the valve (a pump's are 12 in).
	/// </summary>
	public override void OnAdd( DataTransformationContext context )
	{
		EpanetImporterDataSource dataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
		object link = dataSource.GetLinkSectionItem( context.OldElementID );
		string linkLabel = (string) EpanetLibrary.GetSectionValue( link, "LinkID" );
		int startNodeID = m_importer.GetAssignedIDForSourceID( dataSource.GetNodeID( (string) EpanetLibrary.GetSectionValue( link, "StartNodeID" ) ) );
		int stopNodeID = m_importer.GetAssignedIDForSourceID( dataSource.GetNodeID( (string) EpanetLibrary.GetSectionValue( link, "StopNodeID" ) ) );

		// All points are worked in the link geometry's unit, which the vertices are converted to.
		UnitConversionManager.UnitIndex geometryUnit = UnitConversionManager.Current.UnitIndexFor( m_toGeometryUnit );
		((IUnitizedField) m_nodeGeometryField).WorkingUnitIndex = geometryUnit;
		((IUnitizedField) m_directedNodeGeometryField).WorkingUnitIndex = geometryUnit;
		((IUnitizedField) m_linkGeometryField).WorkingUnitIndex = geometryUnit;

		// The link's polyline: its start node, its vertices, its stop node.
		ArrayList points = new ArrayList();
		points.Add( ((IGeometryPointField) OnTargetAlternative( m_nodeGeometryField )).GetPoint( startNodeID ) );
		IList vertices = (IList) dataSource.GetModelingElementFieldValueFor( context.OldElementID, m_verticesAttributes );
		for( int i = 0; vertices != null && i < vertices.Count; i++ )
		{
			double[] xy = (double[]) ((object[]) vertices[i])[0];
			points.Add( new GeometryPoint( m_toGeometryUnit.ConvertFrom( xy[0], m_fromGeometryUnit ), m_toGeometryUnit.ConvertFrom( xy[1], m_fromGeometryUnit ) ) );
		}
		points.Add( ((IGeometryPointField) OnTargetAlternative( m_nodeGeometryField )).GetPoint( stopNodeID ) );

		int middle = points.Count / 2;
		GeometryPoint place;
		if( points.Count % 2 == 1 )
		{
			place = (GeometryPoint) points[middle];
		}
		else
		{
			GeometryPoint before = (GeometryPoint) points[middle - 1];
			GeometryPoint after = (GeometryPoint) points[middle];
			place = new GeometryPoint( ( before.X + after.X ) / 2, ( before.Y + after.Y ) / 2 );
			points.Insert( middle, place );
		}
		((IGeometryPointField) OnTargetAlternative( m_directedNodeGeometryField )).SetPoint( context.ElementID, place );
		OnTargetAlternative( m_directedNodeElevationField ).SetValue( context.ElementID,
			OnTargetAlternative( m_nodeElevationField ).GetValue( startNodeID ) );

		ValvesItem valve = link as ValvesItem;
		double diameter = valve == null ? 12.0 : dataSource.UnitsAreSI() ? Unit.Inches.ConvertFrom( valve.Diameter, Unit.Millimeters ) : valve.Diameter;
		AddPipe( linkLabel + "-A", startNodeID, context.ElementID, points.GetRange( 0, middle + 1 ), diameter );
		int downstreamPipeID = AddPipe( linkLabel + "-B", context.ElementID, stopNodeID, points.GetRange( middle, points.Count - middle ), diameter );
		OnTargetAlternative( m_downStremLinkField ).SetValue( context.ElementID, downstreamPipeID );
	}

	private int AddPipe( string label, int startNodeID, int stopNodeID, ArrayList points, double diameterInInches )
	{
		int pipeID = m_pipeMgr.Add();
		m_labelField.SetValue( pipeID, label );
		m_inpConversionField.SetValue( pipeID, true );
		OnTargetAlternative( m_isActiveField ).SetValue( pipeID, true );
		OnTargetAlternative( m_startNodeField ).SetValue( pipeID, startNodeID );
		OnTargetAlternative( m_stopNodeField ).SetValue( pipeID, stopNodeID );
		((IGeometryPolylineField) OnTargetAlternative( m_linkGeometryField )).SetPoints( pipeID, (GeometryPoint[]) points.ToArray( typeof( GeometryPoint ) ) );
		OnTargetAlternative( m_diameterField ).SetValue( pipeID, diameterInInches );
		OnTargetAlternative( m_isUserLengthField ).SetValue( pipeID, true );
		OnTargetAlternative( m_lengthField ).SetValue( pipeID, 1.0 );
		return pipeID;
	}

	/// <summary>
	/// The field, working on the target alternative that the source's alternative of its type
	/// was imported as.
	/// </summary>
	private IEditField OnTargetAlternative( IEditField field )
	{
		IAlternativeField alternativeField = field as IAlternativeField;
		if( alternativeField != null )
		{
			HmIDCollection sourceAlternativeIDs = m_importer.ImporterDataSource.AlternativeIDs( alternativeField.AlternativeType.Name );
			alternativeField.ActiveAlternativeID = m_importer.GetAssignedIDForSourceID( sourceAlternativeIDs[0] );
		}
		return field;
	}
}
}
