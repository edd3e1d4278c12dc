/*
 * Registers the data a lateral link needs for LandXML export, reading every field from the lateral
 * element type rather than from a base link type. Each field is added with its own alternative,
 * that alternative's ID and a unit. Inverts use the elevation unit, lengths the linear unit and
 * diameter the diameter unit, while flags, node IDs, geometry, Manning's n and material carry
 * none. Material and Manning's n use lateral-specific keys, while the invert, length, topology and
 * geometry keys match those of the general link loader.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
	{
	public class LateralDataLoader : StormSewerProductLandXMLLinkDataLoader
		{
		public LateralDataLoader( IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults,
								DomainElementType baseLinkType, string calcEngine )
			: base( dataSet, units, hasResults, baseLinkType, calcEngine )
			{
			}

		protected override void InitializeFieldsAndReaders()
			{
			// The three alternative IDs are fetched once and reused for every field in their
			// alternative.
			int physicalAlternativeId = GetAlternativeID( AlternativeType.PhysicalAlternative );
			int hmiGeometryAlternativeId = GetAlternativeID( AlternativeType.HmiDataSetGeometryAlternative );
			int hmiTopologyAlternativeId = GetAlternativeID( AlternativeType.HMIDataSetTopologyAlternative );

			// Manning's n is registered without a unit, so its value passes through as stored.
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_LateralManningsN", physicalAlternativeId, UnitConversionManager.UnitIndex.None );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_LateralDiameter", physicalAlternativeId, Units.DiameterUnit );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_LateralMaterial", physicalAlternativeId, UnitConversionManager.UnitIndex.None );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_SetInvertToUpstream", physicalAlternativeId, UnitConversionManager.UnitIndex.None );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_SetInvertToDownstream", physicalAlternativeId, UnitConversionManager.UnitIndex.None );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_UpstreamInvert", physicalAlternativeId, Units.ElevationUnit );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_DownstreamInvert", physicalAlternativeId, Units.ElevationUnit );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_UserDefinedLength", physicalAlternativeId, Units.LinearUnit );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.PhysicalAlternative, "Physical_IsUserDefinedLength", physicalAlternativeId, UnitConversionManager.UnitIndex.None );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, "HMITopologyStopNodeID", hmiTopologyAlternativeId, UnitConversionManager.UnitIndex.None );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, "HMITopologyStartNodeID", hmiTopologyAlternativeId, UnitConversionManager.UnitIndex.None );
			// Geometry carries no unit; point coordinates are converted later, when they are
			// written.
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.HmiDataSetGeometryAlternative, "HMIGeometry", hmiGeometryAlternativeId, UnitConversionManager.UnitIndex.None );
			AddDictionary( DomainElementType.LateralLinkElementManager, AlternativeType.HmiDataSetGeometryAlternative, "HMIGeometryScaledLength", hmiGeometryAlternativeId, Units.LinearUnit );

			// Library item fields use the existence-checking helper with an empty-string default,
			// here for the lateral type.
			AddDictionaryCheckingIfExists<string>( DomainElementType.LateralLinkElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItem", string.Empty );
			AddDictionaryCheckingIfExists<string>( DomainElementType.LateralLinkElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItemDescription", string.Empty );
			}

		/// <summary>
		/// Empty, so the base-link-type invert and length registration is not done for laterals;
		/// the same keys are registered for the lateral type above.
		/// </summary>
		protected override void InitializeFieldsAndReaders( DomainElementType baseLinkType )
			{
			}	
		}
	}
