/*
 * Builds per-field value dictionaries for links, so the LandXML link exporter can look values up
 * by field name and element ID. The constructor records the link element type and registers the
 * invert flags, the invert elevations and both length sources for it. The parameterless setup
 * registers geometry, start and stop node IDs, library items and roughness for all base links.
 * Inverts are registered in the elevation unit and lengths in the linear unit, while flags and IDs
 * carry no unit. Roughness comes from the conduit type when the data set has one, otherwise from
 * the project type.
 */
using System.Collections;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	public class LandXmlLinkDataLoader : DomainElementDataLoader
		{
		/// <summary>
		/// Link element type given at construction; the same value drives the invert and length
		/// registration.
		/// </summary>
		private DomainElementType _BaseLinkType;

		public LandXmlLinkDataLoader( IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, DomainElementType baseLinkType, string calcEngine )
			: base( dataSet, units, hasResults, calcEngine )
			{
			_BaseLinkType = baseLinkType;
			// This virtual call runs from the constructor, so a derived override executes before
			// the derived constructor body and cannot rely on fields that body sets.
			InitializeFieldsAndReaders( baseLinkType );
			}

		protected virtual void InitializeFieldsAndReaders( DomainElementType baseLinkType )
			{
			int physicalAlternativeId = GetAlternativeID( AlternativeType.PhysicalAlternative );
			int hmiGeometryAlternativeId = GetAlternativeID( AlternativeType.HmiDataSetGeometryAlternative );

			// One reader serves all four fields. The two flags are registered without a unit and
			// the two inverts in the elevation unit.
			string[] roughnessElevFields = new string[] { "Physical_SetInvertToUpstream", "Physical_SetInvertToDownstream", "Physical_UpstreamInvert", "Physical_DownstreamInvert" };
			IAlternativeRecordDataReader roughnessElevDataReader = GetDomainElementDataReader( AlternativeType.PhysicalAlternative, baseLinkType, roughnessElevFields, physicalAlternativeId );
			AddDictionary( "Physical_SetInvertToUpstream", roughnessElevDataReader );
			AddDictionary( "Physical_SetInvertToDownstream", roughnessElevDataReader );
			AddDictionary( "Physical_UpstreamInvert", roughnessElevDataReader, Units.ElevationUnit );
			AddDictionary( "Physical_DownstreamInvert", roughnessElevDataReader, Units.ElevationUnit );

			// The scaled length comes from the geometry alternative for a fixed element type
			// number rather than baseLinkType, while the user-defined length and its flag use
			// baseLinkType.
			IUnitizedField lengthField = (IUnitizedField) DomainDataSet.FieldManager.AlternativeField( "HMIGeometryScaledLength", (int) AlternativeType.HmiDataSetGeometryAlternative, 240, hmiGeometryAlternativeId );
			IField isUserDefinedLength = DomainDataSet.FieldManager.AlternativeField( "Physical_IsUserDefinedLength", (int) AlternativeType.PhysicalAlternative, ( int ) baseLinkType, physicalAlternativeId );
			IUnitizedField userDefinedLength = (IUnitizedField) DomainDataSet.FieldManager.AlternativeField( "Physical_UserDefinedLength", (int) AlternativeType.PhysicalAlternative, ( int ) baseLinkType, physicalAlternativeId );
			// Working units are assigned before GetValues is called, so the length dictionaries
			// are filled in the linear unit.
			lengthField.WorkingUnitIndex = Units.LinearUnit;
			userDefinedLength.WorkingUnitIndex = Units.LinearUnit;
			IDictionary lengthValues = lengthField.GetValues();
			IDictionary isUserDefinedLengthValues = isUserDefinedLength.GetValues();
			IDictionary userDefinedLengthValues = userDefinedLength.GetValues();

			// Both length sources are kept, and the exporter chooses one per element by the
			// Physical_IsUserDefinedLength flag.
			AddDictionary( "HMIGeometryScaledLength", lengthValues );
			AddDictionary( "Physical_IsUserDefinedLength", isUserDefinedLengthValues );
			AddDictionary( "Physical_UserDefinedLength", userDefinedLengthValues );
			}

		protected override void InitializeFieldsAndReaders()
			{
			int hmiGeometryAlternativeId = GetAlternativeID( AlternativeType.HmiDataSetGeometryAlternative );
			int physicalAlternativeId = GetAlternativeID( AlternativeType.PhysicalAlternative );
			int hmiTopologyAlternativeId = GetAlternativeID( AlternativeType.HMIDataSetTopologyAlternative );
			// Geometry is read for the base link type, so every kind of link shares one dictionary
			// of point arrays.
			IField geomField = DomainDataSet.FieldManager.AlternativeField( "HMIGeometry", ( int ) AlternativeType.HmiDataSetGeometryAlternative, ( int ) DomainElementType.BaseLinkElementManager, hmiGeometryAlternativeId );
			IDictionary geometryValues = geomField.GetValues();
			AddDictionary( "HMIGeometry", geometryValues );

			// The start and stop node IDs let the exporter find the link's bounding nodes and
			// their labels.
			string[] topologyFields = new string[] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" };
			IAlternativeRecordDataReader topologyElementReader = GetDomainElementDataReader( AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseLinkElementManager, topologyFields, hmiTopologyAlternativeId );
			AddDictionary( "HMITopologyStartNodeID", topologyElementReader );
			AddDictionary( "HMITopologyStopNodeID", topologyElementReader );

			// Library item values are registered through the existence-checking helper, with an
			// empty string as the default.
			AddDictionaryCheckingIfExists<string>( DomainElementType.BaseLinkElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItem", string.Empty );
			AddDictionaryCheckingIfExists<string>( DomainElementType.BaseLinkElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItemDescription", string.Empty );

			InitializeRoughnessFieldsAndReaders();
			}

		protected virtual void InitializeRoughnessFieldsAndReaders()
			{
			int physicalAlternativeId = GetAlternativeID( AlternativeType.PhysicalAlternative );
			string[] roughnessFields = new string[] { "Physical_Material", "Physical_ManningsN", "Physical_HazenWilliamsC", "Physical_KuttersN", "Physical_DarcyWeisbachE" };
			IAlternativeRecordDataReader roughnessReader;
			// Conduit roughness is preferred and the project type is the fallback; with neither
			// type present, no roughness keys are registered.
			if ( DomainDataSet.DomainDataSetType().DomainElementTypeExists( ( int ) DomainElementType.ConduitElementManager ) )
				{
				roughnessReader = GetDomainElementDataReader( AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, roughnessFields, physicalAlternativeId );
				}
			else if ( DomainDataSet.DomainDataSetType().DomainElementTypeExists( ( int ) DomainElementType.DomainProject ) )
				{
				roughnessReader = GetDomainElementDataReader( AlternativeType.PhysicalAlternative, DomainElementType.DomainProject, roughnessFields, physicalAlternativeId );
				}
			else
				{
				roughnessReader = null;
				}

			if ( roughnessReader != null )
				{
				AddDictionary( "Physical_Material", roughnessReader );
				AddDictionary( "Physical_ManningsN", roughnessReader );
				AddDictionary( "Physical_HazenWilliamsC", roughnessReader );
				AddDictionary( "Physical_KuttersN", roughnessReader );
				// Only the Darcy-Weisbach roughness is a length, so only it gets the linear unit;
				// the material and the other coefficients are registered without one.
				AddDictionary( "Physical_DarcyWeisbachE", roughnessReader, Units.LinearUnit );
				}
			}
		}
	}
