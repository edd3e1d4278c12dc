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
		m_pipeMgr = m_domainDataSet.DomainElementManager( (int) Syrofen.Domain.DomainElementType.PipeManager );
		m_startNodeField = (IEditField)m_pipeMgr.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
		m_stopNodeField = (IEditField)m_pipeMgr.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

		m_diameterField = (IEditField)m_pipeMgr.DomainElementField("Physical_PipeDiameter", "Physical");
		m_lengthField = (IEditField)m_pipeMgr.DomainElementField("Physical_UserDefinedLength", "Physical");
		m_isUserLengthField = (IEditField)m_pipeMgr.DomainElementField("Physical_IsUserDefinedLength", "Physical");
		
		m_isActiveField = (IEditField)m_pipeMgr.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
		
		IEditField lgNgKField = (IEditField) m_domainDataSet.FieldManager.DomainElementField( "HMIGeometry", 
			(int) AlternativeType.Geometry, (int) DomainElementType.PipeManager );
		m_linkGeometryField = lgNgKField;

		// Geometry is converted from the source storage unit into the working unit of the link
		// geometry field.
		Unit linkGeometryUnit = UnitConversionManager.Current.UnitAt( ((IUnitizedField) lgNgKField).WorkingUnitIndex );
		m_toGeometryUnit = linkGeometryUnit;
		m_fromGeometryUnit = ((EpanetImporterDataSource) m_importer.ImporterDataSource)
			.GetStorageUnit( linkGeometryUnit.Dimension );

		((IUnitizedField) m_diameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.ConduitDiameter;
		((IUnitizedField) m_lengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.ConduitLength;

		m_downStremLinkField = (IEditField)m_domainDataSet.FieldManager.DomainElementField(
			"HMITopologyDownstreamLinkID", (int) AlternativeType.Topology, (int) DomainElementType.DirectedNodeManager );

		m_directedNodeGeometryField = (IEditField)m_domainDataSet.FieldManager.DomainElementField("HMIGeometry",
			(int) AlternativeType.Geometry, (int) DomainElementType.DirectedNodeManager );

		m_directedNodeElevationField = (IEditField)m_domainDataSet.FieldManager.DomainElementField(
			"Physical_NodeElevation", (int) AlternativeType.Physical, (int) DomainElementType.DirectedNodeManager );

		m_nodeGeometryField = (IEditField)m_domainDataSet.FieldManager.DomainElementField("HMIGeometry",
			(int) AlternativeType.Geometry, (int) DomainElementType.NodeManager );

		m_nodeElevationField = (IEditField)m_domainDataSet.FieldManager.DomainElementField(
			"Physical_NodeElevation", (int) AlternativeType.Physical, (int) DomainElementType.NodeManager );

		m_inpConversionField = (IEditField) m_domainDataSet.FieldManager.DomainElementField( "AddedForINPConversion",
			(int) DomainElementType.PipeManager );

		m_labelField = (IEditField) m_domainDataSet.FieldManager.ModelingElementField( "Label",
			Syrofen.Domain.ModelingElementType.Undefined, 0 );

		// Additional attributes based on the current link/pipe this vertex is within
		m_verticesAttributes = new Hashtable(3);
		// These attributes let the vertex data be read as a collection from the Coordinates field
		// of the Vertices section.
		m_verticesAttributes.Add( "sourcesection", "Vertices" );
		m_verticesAttributes.Add( "sourcefield", "Coordinates" );
		m_verticesAttributes.Add( "sourcecollection", "true" );
	}
}
}
