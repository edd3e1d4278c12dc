/*
 * Builds the standard metadata schemas for two engineering libraries, catalog gutters and LID
 * controls, and turns a finished cache back into field type objects. Each schema method creates a
 * SchemaVersion, registers one support element type in its MetaDataCache, then declares field
 * types through the AddFieldType family. That family records the data type, storage unit,
 * serialized default and the parent of each field. A field's parents decide where it is linked:
 * fields with no collection parent, including those under an enumeration that is not itself in a
 * collection, attach to the first support element type, and fields inside a collection go to the
 * collection table. Fields that apply to several enumeration members are added once through
 * AddSharedEnumFieldType and linked to each member separately, and FieldTypesFor reads the
 * top-level links back and wires each field type to a parent it has already built.
 */
using System;
using System.Collections;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.LibraryObjects
{
	#region StandardLibrarySchemaBuilder
	internal partial class StandardEngineeringTypeSchemaBuilder
	{
		#region GutterCatalogMetaData
		/// <summary>
		/// Declares the gutter catalog schema: common material and roughness fields, a GutterShape
		/// enumeration, and the fields each shape adds. Shapes are told apart only through parent
		/// links, so a field meant for one shape must name that shape's member row; the returned
		/// SchemaVersion carries the filled cache.
		/// </summary>
		private SchemaVersion GutterCatalogMetaData()
		{
			SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 8);
			// Every row declared below goes into this one cache; the helpers receive it as an
			// argument rather than holding it in a field.
			MetaDataCache metaDataCache = schemaVersion.MetaDataCache;

			// The support element type must be added before any field type, because AddFieldType
			// links top-level fields to SupportElementType[0]; added later, that lookup would have
			// no row to find.
			metaDataCache.SupportElementType.AddSupportElementTypeRow("CatalogGutterLibrary", string.Empty, string.Empty, true, string.Empty, string.Empty);

			// 
			// CatalogGutter...
			// These are the standard types that most if not all libraries should have.
			// 
			AddFieldType(metaDataCache, "CatalogGutter_Material",				FieldDataType.Text,			UnitConversionManager.UnitIndex.None, "CatalogGutter_Material");
			// These roughness and material fields have no parent, so they apply to every gutter
			// shape and are linked straight to the support element type. Only the Darcy-Weisbach
			// value carries a length unit (Feet); the others are stored unitless.
			AddFieldType(metaDataCache, "CatalogGutter_ManningsN",				FieldDataType.Real,			UnitConversionManager.UnitIndex.None, "CatalogGutter_ManningsN");
			AddFieldType(metaDataCache, "CatalogGutter_DarcyWeisbachE",			FieldDataType.Real,			UnitConversionManager.UnitIndex.Feet, "CatalogGutter_DarcyWeisbachE");
			AddFieldType(metaDataCache, "CatalogGutter_HazenWilliamsC",			FieldDataType.Real,			UnitConversionManager.UnitIndex.None, "CatalogGutter_HazenWilliamsC");
			AddFieldType(metaDataCache, "CatalogGutter_KuttersN",				FieldDataType.Real,			UnitConversionManager.UnitIndex.None, "CatalogGutter_KuttersN");
			
			//
			// GutterShape enumerated over catalog gutter.
			MetaDataCache.FieldTypeRow gutterShapeEnumFieldTypeRow = AddEnumeratedFieldType
				(metaDataCache
					, "GutterShape"
					, typeof(GutterShapeType)
					, "GutterShape"
					, out MetaDataCache.EnumeratedTypeMemberRow[] gutterShapeEnumMemberRows);
			{
				// Conventional and VShaped both need depression, cross slopes and width, so each
				// is declared once as a shared field and linked to both members instead of being
				// repeated per shape. The shared row itself has no parent IDs, which keeps it at
				// the top level.
				AddSharedEnumFieldType
					(metaDataCache
						,"ConventionalGutterType_GutterDepression"
						, FieldDataType.Real
						, UnitConversionManager.UnitIndex.None
						, new MetaDataCache.EnumeratedTypeMemberRow[]{
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.Conventional),
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.VShaped)},
						"ConventionalGutterType_GutterDepression");

				// Cross slopes here are stored in the PercentPercent unit, unlike the trapezoidal
				// side slopes below, which use FootPerFoot.
				AddSharedEnumFieldType
					(metaDataCache
						, "ConventionalGutterType_GutterCrossSlope"
						, FieldDataType.Real
						, UnitConversionManager.UnitIndex.PercentPercent
						, new MetaDataCache.EnumeratedTypeMemberRow[]{
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.Conventional),
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.VShaped)},
						"ConventionalGutterType_GutterCrossSlope");
				
				AddSharedEnumFieldType
					(metaDataCache
						, "ConventionalGutterType_RoadCrossSlope"
						, FieldDataType.Real
						, UnitConversionManager.UnitIndex.PercentPercent
						, new MetaDataCache.EnumeratedTypeMemberRow[]{
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.Conventional),
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.VShaped)},
						"ConventionalGutterType_RoadCrossSlope");

				AddSharedEnumFieldType
					(metaDataCache
						, "ConventionalGutterType_GutterWidth"
						, FieldDataType.Real
						, UnitConversionManager.UnitIndex.Feet
						, new MetaDataCache.EnumeratedTypeMemberRow[]{
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.Conventional),
							LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.VShaped)},
						"ConventionalGutterType_GutterWidth");
			}
			

			//
			// GutterShapeType trapezoidal side slopes
			{
				// A field tied to a single shape is passed the member row as its enumeration
				// parent and null as its collection parent; since GutterShape itself is not inside
				// a collection, the field still links to the support element type.
				AddFieldType
					(metaDataCache
						, "GutterShapeType_RightSideSlope"
						, FieldDataType.Real
						, UnitConversionManager.UnitIndex.FootPerFoot
						, null
						, LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.Trapezoidal)
						, "GutterShapeType_RightSideSlope");

				AddFieldType
					(metaDataCache
						, "GutterShapeType_LeftSideSlope"
						, FieldDataType.Real
						, UnitConversionManager.UnitIndex.FootPerFoot
						, null
						, LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.Trapezoidal)
						, "GutterShapeType_LeftSideSlope");
			}

			//
			// VShaped 
			{
				// The curb cross slope belongs only to VShaped, which therefore carries five
				// fields: the four shared ones plus this one.
				AddFieldType
					(metaDataCache
						, "VShapedGutterType_CurbCrossSlope"
						, FieldDataType.Real
						, UnitConversionManager.UnitIndex.PercentPercent
						, null
						, LookUpEnumeratedTypeMemberRow(gutterShapeEnumMemberRows, (int)GutterShapeType.VShaped)
						, "VShapedGutterType_CurbCrossSlope");
			}
			
			//
			// Trapezoidal
			GutterShapeTrapezoidalGutterLibraryMetaData(ref metaDataCache, gutterShapeEnumMemberRows[(int)GutterShapeType.Trapezoidal]);
		
			//
			// Irregular cross section:
			MetaDataCache.FieldTypeRow irregularGutterEnumMemberRow = AddFieldType
				(metaDataCache
					, "IrregularGutterCrossSection"
					, FieldDataType.Collection
					, UnitConversionManager.UnitIndex.None
					, null
					, gutterShapeEnumMemberRows[(int)GutterShapeType.Irregular]
					, "IrregularGutterCrossSection");

			// The element count sits beside the collection as a plain Integer under the same
			// Irregular member, not inside the collection. Like the collection above, it indexes
			// the member rows array directly by the enum's integer value, which requires each
			// member's array position to equal its value.
			AddFieldType
				(metaDataCache
					, "IrregularGutterCrossSectionCount"
					, FieldDataType.Integer
					, UnitConversionManager.UnitIndex.None
					, null
					, gutterShapeEnumMemberRows[(int)GutterShapeType.Irregular]
					, "IrregularGutterCrossSectionCount");

			// The collection's child fields take the collection row as their parent, so they are
			// routed to the collection table rather than to the support element type. This call
			// must come after the collection row is created, since the children store its
			// FieldTypeID.
			IrregularGutterCrossSectionCollectionLibraryMetaData(ref metaDataCache, irregularGutterEnumMemberRow);
			
			// 
			// Parabolic 
			GutterShapeParabolicGutterLibraryMetaData(ref metaDataCache, gutterShapeEnumMemberRows[(int)GutterShapeType.Parabolic]);
		
			
			return schemaVersion;
		}
		/// <summary>
		/// Adds the bottom width for the trapezoidal member; with the two side slopes declared
		/// earlier, Trapezoidal carries three fields of its own.
		/// </summary>
		private void GutterShapeTrapezoidalGutterLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "TrapezoidalGutterType_BottomWidth",		FieldDataType.Real,			UnitConversionManager.UnitIndex.Feet, null, parentMemberRow, "TrapezoidalGutterType_BottomWidth");
		}
		/// <summary>
		/// Adds the per-point fields of the irregular cross section; parentMemberRow is the
		/// Collection field row, passed in the collection parent slot with no enumeration parent.
		/// Example: the station field gets CollectionFieldTypeID equal to that row's ID, fails the
		/// top-level test in AddFieldType and is added to CollectionFieldType.
		/// </summary>
		private void IrregularGutterCrossSectionCollectionLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.FieldTypeRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "IrregularGutterCrossSection_RelativeElevation",	FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, parentMemberRow, null, "IrregularGutterCrossSection_RelativeElevation");
			AddFieldType(metaDataCache, "IrregularGutterCrossSection_Station",				FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, parentMemberRow, null, "IrregularGutterCrossSection_Station");
		}
		/// <summary>
		/// Adds height and width, both in Feet, under the parabolic member; the parabolic shape is
		/// linked to none of the shared fields.
		/// </summary>
		private void GutterShapeParabolicGutterLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "ParabolicGutterType_Height",	FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, null, parentMemberRow, "ParabolicGutterType_Height");
			AddFieldType(metaDataCache, "ParabolicGutterType_Width",		FieldDataType.Real,	UnitConversionManager.UnitIndex.Feet, null, parentMemberRow, "ParabolicGutterType_Width");
		}
		#endregion GutterCatalogMetaData
	
		#region LIDControlLibraryMetaData
		/// <summary>
		/// Declares the LID control schema: a LIDControlType enumeration and the parameters each
		/// control type needs. Fields used by several control types are shared, and fields used by
		/// one are parented to that member; for example, the four surface fields are shared by four
		/// types, while GreenRoof receives only the three drainage mat fields.
		/// </summary>
		private SchemaVersion LIDControlLibraryMetaData()
		{
			SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 4);
			MetaDataCache metaDataCache = schemaVersion.MetaDataCache;
			// Added before any field type for the same reason as in the gutter schema: top-level
			// fields link to SupportElementType[0].
			metaDataCache.SupportElementType.AddSupportElementTypeRow("LIDControlsLibrary", string.Empty, string.Empty, true, string.Empty, string.Empty);
			// The enumeration field is created first because every later field needs a row from
			// memberRows to name its parent or its sharing members.
			MetaDataCache.FieldTypeRow lIDControlTypeEnumFieldTypeRow = AddEnumeratedFieldType(
				metaDataCache,
				"LIDControlType",
				typeof(LIDControlType),
				"LIDControlType",
				out MetaDataCache.EnumeratedTypeMemberRow[] memberRows);
			{
				// The surface group is shared by BioRetentionCell, InfiltrationTrench,
				// PorousPavement and VegetativeSwale; RainBarrel and GreenRoof are not linked to
				// it.
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_SurfaceStorageDepth",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Feet,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.VegetativeSwale)
											 },
					"LIDControl_SurfaceStorageDepth");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_VegetativeCoverFraction",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.VegetativeSwale)
											 },
					"LIDControl_VegetativeCoverFraction");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_SurfaceManningsN",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.VegetativeSwale)
											 },
					"LIDControl_SurfaceManningsN");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_SurfaceSlope",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.PercentPercent,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.VegetativeSwale)
											 },
					"LIDControl_SurfaceSlope");
				// Soil layer fields apply to BioRetentionCell alone, so they use plain
				// AddFieldType with that member as enumeration parent instead of a one-element
				// shared list.
				AddFieldType(
					metaDataCache,
					"LIDControl_SoilThickness",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Feet,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
					"LIDControl_SoilThickness");
				AddFieldType(
					metaDataCache,
					"LIDControl_SoilPorosity",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
					"LIDControl_SoilPorosity");
				AddFieldType(
					metaDataCache,
					"LIDControl_FieldCapacity",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
					"LIDControl_FieldCapacity");
				AddFieldType(
					metaDataCache,
					"LIDControl_WiltingPoint",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
					"LIDControl_WiltingPoint");
				// Soil conductivity is stored in InchesPerHour, while soil depths such as
				// thickness and suction head are stored in Feet.
				AddFieldType(
					metaDataCache,
					"LIDControl_SoilConductivity",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.InchesPerHour,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
					"LIDControl_SoilConductivity");
				AddFieldType(
					metaDataCache,
					"LIDControl_SoilConductivitySlope",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
					"LIDControl_SoilConductivitySlope");
				AddFieldType(
					metaDataCache,
					"LIDControl_SuctionHead",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Feet,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
					"LIDControl_SuctionHead");
				// The underdrain group swaps VegetativeSwale for RainBarrel: it is shared by
				// BioRetentionCell, InfiltrationTrench, PorousPavement and RainBarrel. The
				// coefficient uses its own DrainCoeffInchesPerHour unit.
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_UnderdrainCoefficient",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.DrainCoeffInchesPerHour,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.RainBarrel)
											 },
					"LIDControl_UnderdrainCoefficient");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_UnderdrainExponent",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.RainBarrel)
											 },
					"LIDControl_UnderdrainExponent");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_UnderdrainHeights",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Feet,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.BioRetentionCell),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.RainBarrel)
											 },
					"LIDControl_UnderdrainHeights");
				// Storage height narrows to three members (InfiltrationTrench, PorousPavement,
				// RainBarrel), and the void ratio, conductivity and clogging factor below narrow
				// again to the first two.
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_StorageHeight",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Feet,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.RainBarrel)
											 },
					"LIDControl_StorageHeight");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_StorageVoidRatio",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
											 },
					"LIDControl_StorageVoidRatio");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_StorageConductivity",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.InchesPerHour,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
											 },
					"LIDControl_StorageConductivity");
				AddSharedEnumFieldType(
					metaDataCache,
					"LIDControl_StorageCloggingFactor",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					new MetaDataCache.EnumeratedTypeMemberRow[] {
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.InfiltrationTrench),
						LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
											 },
					"LIDControl_StorageCloggingFactor");
				// The pavement layer fields belong to PorousPavement only.
				AddFieldType(
					metaDataCache,
					"LIDControl_PavementThickness",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Feet,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
					"LIDControl_PavementThickness");
				AddFieldType(
					metaDataCache,
					"LIDControl_PavementVoidRatio",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
					"LIDControl_PavementVoidRatio");
				AddFieldType(
					metaDataCache,
					"LIDControl_ImperviousSurfaceFraction",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
					"LIDControl_ImperviousSurfaceFraction");
				AddFieldType(
					metaDataCache,
					"LIDControl_PavementPermeability",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.InchesPerHour,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
					"LIDControl_PavementPermeability");
				AddFieldType(
					metaDataCache,
					"LIDControl_PavementCloggingFactor",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.PorousPavement),
					"LIDControl_PavementCloggingFactor");
				// The underdrain delay is for RainBarrel only and is the one field in this schema
				// stored in Days.
				AddFieldType(
					metaDataCache,
					"LIDControl_UnderdrainDelay",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Days,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.RainBarrel),
					"LIDControl_UnderdrainDelay");
				// VegetativeSwale's own field is its side slope, in FootPerFoot; every other field
				// linked to it comes from the shared surface group.
				AddFieldType(
					metaDataCache,
					"LIDControl_SwaleSideSlope",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.FootPerFoot,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.VegetativeSwale),
					"LIDControl_SwaleSideSlope");
				// GreenRoof's three drainage mat fields are its only fields in this schema.
				AddFieldType(
					metaDataCache,
					"LIDControl_DrainageMatMannings",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.GreenRoof),
					"LIDControl_DrainageMatMannings");
				AddFieldType(
					metaDataCache,
					"LIDControl_DrainageMatThickness",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.Feet,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.GreenRoof),
					"LIDControl_DrainageMatThickness");
				AddFieldType(
					metaDataCache,
					"LIDControl_DrainageMatVoidFraction",
					FieldDataType.Real,
					UnitConversionManager.UnitIndex.None,
					null,
					LookUpEnumeratedTypeMemberRow(memberRows, (int)LIDControlType.GreenRoof),
					"LIDControl_DrainageMatVoidFraction");
			}
			return schemaVersion;
		}
		#endregion LIDControlLibraryMetaData
		
		
		#region Field_Type_Helper_Methods
		/// <summary>
		/// Rebuilds field type objects from a finished cache. It walks the field rows linked to the
		/// first support element type, creates a GenericEngineeringLibraryFieldType for each, and
		/// hands it the parent enumeration member or collection field type it points to, found in
		/// two lookup tables that are filled during the same walk.
		/// </summary>
		private FieldTypeCollection FieldTypesFor(MetaDataCache metaDataCache)
		{
			FieldTypeCollection fieldTypeCollection = new FieldTypeCollection();

			// One broker wraps the cache and is passed to every field type created in the loop.
			IFieldTypeDataBroker dataBroker = new GenericEngineeringLibraryFieldTypeDataBroker(metaDataCache);

			// Index 0 is the support element type row that each schema method adds first, the same
			// row AddFieldType links top-level fields to.
			MetaDataCache.SupportElementTypeRow rootTypeRow = metaDataCache.SupportElementType[0];

			MetaDataCache.SupportElementFieldTypeRow[] fieldTypeRows = rootTypeRow.GetSupportElementFieldTypeRows();

			// Despite its name, collectionRows maps the FieldTypeID of every field built so far to
			// its IFieldType, so any of them can be found as a collection parent. It is sized to
			// the row count since each row adds one entry.
			IDictionary collectionRows = new System.Collections.Hashtable(fieldTypeRows.Length);
			// enumeratedRows maps an enumeration member Id to its IEnumeratedTypeMember and is
			// filled whenever an Enumerated field is built.
			IDictionary enumeratedRows = new System.Collections.Hashtable();
			
			//
			// Next, go through and cache all enumeratedType's IEnumeratedType objects.
			for (int i = 0; i < fieldTypeRows.Length; i++)
			{
				MetaDataCache.FieldTypeRow currentFieldTypeRow = fieldTypeRows[i].FieldTypeRow;
		
				// Both parents stay null for a top-level field; an ID of 0 means no parent,
				// matching how AddFieldType stores a missing parent.
				IFieldType parentFieldType = null;
				IEnumeratedTypeMember parentEnumeratedTypeMember = null;
				//
				// If we have an EnumeratedType parent...
				if (currentFieldTypeRow.EnumeratedTypeMemberParentID != 0)
				{
					// The Hashtable indexer yields null for a missing key, so a parent member must
					// be met earlier in the loop than its child, or the field is built without it.
					// For example, GutterShapeType_RightSideSlope finds the Trapezoidal member
					// only if the GutterShape row was handled earlier and registered its members.
					// Shared fields store 0 here and get no parent member.
					parentEnumeratedTypeMember = (IEnumeratedTypeMember)enumeratedRows[currentFieldTypeRow.EnumeratedTypeMemberParentID];
				}
				//
				// Or, if we have a collection parent...
				if (currentFieldTypeRow.CollectionFieldTypeID != 0)
				{
					// The same rule applies to collection parents: the collection field must
					// already be in collectionRows.
					parentFieldType = (IFieldType)collectionRows[currentFieldTypeRow.CollectionFieldTypeID];
				}

				// The field type is built with the shared broker and both resolved parents, either
				// of which may be null.
				IFieldType fieldType = new GenericEngineeringLibraryFieldType(fieldTypeRows[i].FieldTypeID, dataBroker, parentEnumeratedTypeMember, parentFieldType);
				// Hashtable.Add throws ArgumentException if a FieldTypeID appears twice among the
				// rows.
				collectionRows.Add(currentFieldTypeRow.FieldTypeID, fieldType);
				// Members of an enumerated field are registered right after it, so later rows in
				// the loop can resolve them as parents.
				if (fieldType.FieldDataType() == FieldDataType.Enumerated)
				{
					IEnumeratedTypeMember[] members = fieldType.GetEnumeratedTypeMembers();
					for (int j = 0; j < members.Length; j++)
					{
						// Member Ids must be unique across all enumerations in the cache, or Add
						// throws on the second one.
						enumeratedRows.Add(members[j].Id, members[j]);
					}
				}

				fieldTypeCollection.Add(fieldType);
			}

			return fieldTypeCollection;
		}


		/// <summary>
		/// Shortest overload: no storage unit and no parents, so the field is top level and
		/// unitless.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddFieldType(MetaDataCache metaDataCache, string fieldTypeName, FieldDataType fieldDataType, string label)
		{
			return AddFieldType(metaDataCache, fieldTypeName, fieldDataType, UnitConversionManager.UnitIndex.None, null, null, label);
		}
		/// <summary>
		/// Places a unitless field inside the given collection field; the main overload then routes
		/// it to the collection table.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddFieldType(MetaDataCache metaDataCache, string fieldTypeName, FieldDataType fieldDataType, MetaDataCache.FieldTypeRow collectionFieldTypeRow, string label)
		{
			return AddFieldType(metaDataCache, fieldTypeName, fieldDataType, UnitConversionManager.UnitIndex.None, collectionFieldTypeRow, null, label);
		}
		/// <summary>
		/// Ties a unitless field to one enumeration member; it stays top level unless that member's
		/// enumeration field sits inside a collection.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddFieldType(MetaDataCache metaDataCache, string fieldTypeName, FieldDataType fieldDataType, MetaDataCache.EnumeratedTypeMemberRow parentEnumerationMemberRow, string label)
		{
			return AddFieldType(metaDataCache, fieldTypeName, fieldDataType, UnitConversionManager.UnitIndex.None, null, parentEnumerationMemberRow, label);
		}
		/// <summary>
		/// Top-level field with a storage unit and no parents, as used for the CatalogGutter
		/// fields.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddFieldType(MetaDataCache metaDataCache, string fieldTypeName, FieldDataType fieldDataType, UnitConversionManager.UnitIndex unitIndex, string label)
		{
			return AddFieldType(metaDataCache, fieldTypeName, fieldDataType, unitIndex, null, null, label);
		}
		/// <summary>
		/// Adds one field that belongs to several enumeration members. The field row is created
		/// with no parents, so it links to the support element type; it is then flagged
		/// IsSharedEnumeratedMember and gets one SharedEnumeratedMemberFieldType row per member.
		/// With the four-member surface list in the LID schema that is one field row and four link
		/// rows; an empty array leaves a flagged field with no links.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddSharedEnumFieldType(MetaDataCache metaDataCache, string fieldTypeName, FieldDataType fieldDataType, UnitConversionManager.UnitIndex unitIndex, MetaDataCache.EnumeratedTypeMemberRow[] sharedFieldParentEnumerationMemberRows, string label)
		{
			MetaDataCache.FieldTypeRow fieldTypeRow = AddFieldType(metaDataCache, fieldTypeName, fieldDataType, unitIndex, null, null, label);
			fieldTypeRow.IsSharedEnumeratedMember = true;

			for (int i = 0; i < sharedFieldParentEnumerationMemberRows.Length; i++)
			{
				metaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(fieldTypeRow, sharedFieldParentEnumerationMemberRows[i]);
			}

			return fieldTypeRow;
		}
		/// <summary>
		/// The other AddFieldType overloads and AddSharedEnumFieldType forward here. It fills a new
		/// FieldType row with data type, label, type name, storage unit, a serialized default and
		/// parent IDs where 0 stands for none, marks it standard and adds it to the cache. It then
		/// links the field to the support element type or to the collection table, depending on its
		/// parents, and returns the row so it can serve as a parent.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddFieldType(MetaDataCache metaDataCache, string fieldTypeName, FieldDataType fieldDataType, UnitConversionManager.UnitIndex unitIndex, MetaDataCache.FieldTypeRow parentCollectionFieldTypeRow, MetaDataCache.EnumeratedTypeMemberRow parentEnumerationMemberRow, string label)
		{
			int parentCollectionFieldTypeID = (parentCollectionFieldTypeRow == null) ? 0 : parentCollectionFieldTypeRow.FieldTypeID;
			int parentEnumerationMemberID = (parentEnumerationMemberRow == null) ? 0 : parentEnumerationMemberRow.EnumeratedTypeMemberID;

			object defaultValue	= TypeLibrary.DefaultValueFor(fieldDataType);

			MetaDataCache.FieldTypeRow fieldTypeRow = metaDataCache.FieldType.NewFieldTypeRow();

			fieldTypeRow.FieldDataType				= (int)fieldDataType;
			fieldTypeRow.Label						= label;
			fieldTypeRow.Type						= TypeLibrary.TypeFromFieldDataType(fieldDataType).ToString();
			fieldTypeRow.StorageUnit				= (int)unitIndex;
			// Every field gets the same text length of 255 and reference cardinality 0, whatever
			// its data type.
			fieldTypeRow.TextLength					= 255;
			fieldTypeRow.ReferenceCardinality		= 0;
			// The default is derived from the data type alone and stored as text via
			// SerializeToString, so no overload lets a caller supply its own default.
			fieldTypeRow.DefaultValue				= TypeLibrary.SerializeToString(fieldDataType, defaultValue);
			
			fieldTypeRow.EnumeratedTypeMemberParentID	= parentEnumerationMemberID;
			fieldTypeRow.CollectionFieldTypeID			= parentCollectionFieldTypeID;
			fieldTypeRow.IsStandardType					= true;

			// The row is added to the cache before the link below, which refers to it.
			metaDataCache.FieldType.AddFieldTypeRow(fieldTypeRow);

			// A field is top level when it has no collection parent and either no enumeration
			// parent or a parent whose enumeration field is not in a collection; the ||
			// short-circuits, so a null member row is never dereferenced. Example:
			// IrregularGutterCrossSection has parent member Irregular, whose GutterShape field has
			// CollectionFieldTypeID 0, so it links to SupportElementType[0];
			// IrregularGutterCrossSection_Station has a collection parent and goes to
			// CollectionFieldType.
			if ((parentCollectionFieldTypeID == 0) && ((parentEnumerationMemberID == 0)||(parentEnumerationMemberRow.FieldTypeRow.CollectionFieldTypeID == 0)))
			{
				// The field type name is stored on the link row, while the field row itself
				// carries only the label.
				metaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow(fieldTypeRow, metaDataCache.SupportElementType[0], fieldTypeName);
			}
			else
			{
				metaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(fieldTypeRow, fieldTypeName);
			}

			return fieldTypeRow;
		}
		/// <summary>
		/// Adds a top-level enumerated field when the caller needs no member rows; they are
		/// discarded.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddEnumeratedFieldType(MetaDataCache metaDataCache, string fieldTypeName, Type enumType, string label)
		{
			return AddEnumeratedFieldType(metaDataCache, fieldTypeName, enumType, label, out MetaDataCache.EnumeratedTypeMemberRow[] memberRows);
		}
		/// <summary>
		/// Top-level enumerated field that returns its member rows, which the schema methods use to
		/// name parents and sharing members; it passes a null parent member row.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddEnumeratedFieldType(MetaDataCache metaDataCache, string fieldTypeName, Type enumType, string label, out MetaDataCache.EnumeratedTypeMemberRow[] memberRows)
		{
			return AddEnumeratedFieldType(
				metaDataCache,
				fieldTypeName,
				enumType,
				label,
				null,
				out memberRows);
		}
		/// <summary>
		/// Enumerated field nested under another enumeration member, for callers that do not need
		/// the member rows.
		/// </summary>
		private MetaDataCache.FieldTypeRow AddEnumeratedFieldType(MetaDataCache metaDataCache, string fieldTypeName, Type enumType, string label, MetaDataCache.EnumeratedTypeMemberRow parentEnumerationMemberRow)
		{
			return AddEnumeratedFieldType(metaDataCache, fieldTypeName, enumType, label, parentEnumerationMemberRow, out MetaDataCache.EnumeratedTypeMemberRow[] memberRows);
		}
		#endregion Field_Type_Helper_Methods


	}
	#endregion StandardLibrarySchemaBuilder
}
