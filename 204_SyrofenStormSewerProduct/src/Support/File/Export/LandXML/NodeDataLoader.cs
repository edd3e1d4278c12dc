/*
 * Abstract loader for the node data used by the node and link exporters.
 * InitializeFieldsAndReaders registers geometry, the ground and invert elevations in the elevation
 * unit, the active-topology flag and library items. It also resolves the linear unit that point
 * coordinates are converted to. ConvertPointValToWorkingUnit depends on that unit, so it can only
 * be used after initialization or after NodePointUnit has been set.
 */
using System.Collections;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;

using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	public abstract class NodeDataLoader : DomainElementDataLoader
		{
		private Unit m_NodePointUnit;
		/// <summary>
		/// Node coordinates are taken as stored in feet, and every conversion starts from this
		/// unit.
		/// </summary>
		private Unit m_NodePointBaseUnit		= Unit.Feet;

		public NodeDataLoader( IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine )
			: base( dataSet, units, hasResults, calcEngine )
			{
			}

		/// <summary>
		/// Example: with a linear unit of meters, 100 becomes 30.48.
		/// </summary>
		public double ConvertPointValToWorkingUnit( double val )
			{
			return m_NodePointUnit.ConvertFrom( val, m_NodePointBaseUnit );
			}

		public bool NodeIsActive( int elementID )
			{
			// Reads the active flag registered by AddIsActiveFieldForType; the unboxing cast
			// throws if the value is null.
			return ( bool ) GetValue( "HMIActiveTopologyIsActive", elementID );
			}

		protected override void InitializeFieldsAndReaders()
			{
			int hmiGeometryAlternativeId	= GetAlternativeID( AlternativeType.HmiDataSetGeometryAlternative );
			int physicalAlternativeId		= GetAlternativeID( AlternativeType.PhysicalAlternative );

			IField geom					= DomainDataSet.FieldManager.AlternativeField(
			"HMIGeometry", ( int ) AlternativeType.HmiDataSetGeometryAlternative, ( int ) DomainElementType.BaseNodeElementManager, hmiGeometryAlternativeId );
			// The ground elevation is read for the base node type, as the geometry; the invert for the
			// gravity node type, which holds it in a storm-sewer model (139), as the LandXML node importer writes it.
			IField groundElv			= DomainDataSet.FieldManager.AlternativeField(
			"Physical_GroundElevation", ( int ) AlternativeType.PhysicalAlternative, ( int ) DomainElementType.BaseNodeElementManager, physicalAlternativeId );
			IField invertElv			= DomainDataSet.FieldManager.AlternativeField(
			"Physical_InvertElevation", ( int ) AlternativeType.PhysicalAlternative, ( int ) DomainElementType.GravityNodeElementManager, physicalAlternativeId );
			( ( IUnitizedField ) groundElv ).WorkingUnitIndex = base.Units.ElevationUnit;
			( ( IUnitizedField ) invertElv ).WorkingUnitIndex = base.Units.ElevationUnit;
			IDictionary geometryValues	= geom.GetValues();
			IDictionary groundElvValues	= groundElv.GetValues();
			IDictionary invertElvValues	= invertElv.GetValues();
			AddDictionary( "HMIGeometry", geometryValues );
			AddDictionary( "Physical_GroundElevation", groundElvValues );
			AddDictionary( "Physical_InvertElevation", invertElvValues );
			// The active flag is registered for the base node type, so it covers every kind of
			// node.
			AddIsActiveFieldForType( DomainElementType.BaseNodeElementManager );
			AddDictionaryCheckingIfExists<string>( DomainElementType.BaseNodeElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItem", string.Empty );
			AddDictionaryCheckingIfExists<string>( DomainElementType.BaseNodeElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItemDescription", string.Empty );
			// Resolved last, from the same linear unit index that the link loader uses for
			// lengths.
			m_NodePointUnit = UnitConversionManager.Current.UnitAt( Units.LinearUnit );
			}

		protected void  AddIsActiveFieldForType( DomainElementType domType )
			{
			// Lets a derived loader register the active flag for another element type under the
			// same key.
			int hmiActiveTopologyAltID		= GetAlternativeID( AlternativeType.HMIActiveTopologyAlternative );
			IField isActive				= DomainDataSet.FieldManager.AlternativeField(
			"HMIActiveTopologyIsActive", ( int ) AlternativeType.HMIActiveTopologyAlternative, ( int ) domType, hmiActiveTopologyAltID );
			AddDictionary( "HMIActiveTopologyIsActive", isActive.GetValues() );
			}

		/// <summary>
		/// The setter lets a derived loader replace the unit used for point conversion.
		/// </summary>
		protected Unit NodePointUnit
			{
			get { return m_NodePointUnit; }
			set { m_NodePointUnit = value; }
			}
		}
	}
