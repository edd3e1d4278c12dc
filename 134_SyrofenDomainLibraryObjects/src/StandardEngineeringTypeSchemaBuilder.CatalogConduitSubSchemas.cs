/*
 * Builds part of an engineering-type schema by adding field type rows, and one set of enumerated
 * member rows, to a MetaDataCache through the class's AddFieldType helper.
 * ClassSizeCollectionLibraryMetaData creates its own collection root and nests child fields, an
 * enumerated shape field and a depth-width sub-collection under it, so those rows must be added in
 * the order written. The other methods create no root of their own. Each takes a row from its
 * caller and hangs fields under it, either as children of a collection FieldTypeRow or as fields
 * tied to an EnumeratedTypeMemberRow. Every field gets a FieldDataType and a unit index: lengths
 * are declared in feet, and most roughness coefficients have no unit.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.LibraryObjects
{
	internal partial class StandardEngineeringTypeSchemaBuilder
	{
		#region Private Members

		/// <summary>
		/// Registers the class-size collection schema in three steps that cannot be reordered: the
		/// collection row comes first, then the enumerated member rows in the middle block, then
		/// the depth-width curve rows. Every child row needs the collection row, and the
		/// depth-width curve rows also need the member rows.
		/// </summary>
		private void ClassSizeCollectionLibraryMetaData(MetaDataCache metaDataCache)
		{
			// The collection root and its count use the overload without parent arguments, so both
			// sit at the top level of the schema. The returned row is kept as the parent for all
			// later child fields.
			MetaDataCache.FieldTypeRow classSizeCollectionParent = AddFieldType(metaDataCache, "ClassSizeCollection", FieldDataType.Collection, UnitConversionManager.UnitIndex.None,
				"ClassSizeCollection");
			// The count is an Integer sibling of the collection, not a child of it.
			AddFieldType(metaDataCache, "ClassSizeCollectionCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None,
				"ClassSizeCollectionCount");
			// From here, each child passes the collection row as parent and null as the enumerated
			// member, so these fields are not tied to any enumerated member.
			AddFieldType(metaDataCache, "ClassSizeCollection_Guid", FieldDataType.Text, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, null, "ClassSizeCollection_Guid");
			AddFieldType(metaDataCache, "ClassSizeCollection_Label", FieldDataType.Text, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, null, "ClassSizeCollection_Label");
			AddFieldType(metaDataCache, "ClassSizeCollection_AvailableForDesign", FieldDataType.Boolean, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, null, "ClassSizeCollection_AvailableForDesign");
			// Geometric dimensions such as inside diameter, wall width, bend radius, unit length,
			// rise, span and the radii below are declared with the Feet unit index.
			AddFieldType(metaDataCache, "ClassSizeCollection_InsideDiameter", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_InsideDiameter");
			AddFieldType(metaDataCache, "ClassSizeCollection_WallWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_WallWidth");
			AddFieldType(metaDataCache, "ClassSizeCollection_MinimumBendRadius", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_MinimumBendRadius");
			// Joint deflection is the only angle in this file, declared in degrees.
			AddFieldType(metaDataCache, "ClassSizeCollection_JointDeflection", FieldDataType.Real, UnitConversionManager.UnitIndex.AngleDegrees,
				classSizeCollectionParent, null, "ClassSizeCollection_JointDeflection");
			AddFieldType(metaDataCache, "ClassSizeCollection_UnitLength", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_UnitLength");
			AddFieldType(metaDataCache, "ClassSizeCollection_Rise", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_Rise");
			AddFieldType(metaDataCache, "ClassSizeCollection_Span", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_Span");
			AddFieldType(metaDataCache, "ClassSizeCollection_BottomWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_BottomWidth");
			// Side slopes use a horizontal-per-vertical ratio unit rather than a length, so a
			// value of 2 reads as two units across for each unit down.
			AddFieldType(metaDataCache, "ClassSizeCollection_RightSideSlope", FieldDataType.Real, UnitConversionManager.UnitIndex.HorizontalPerVertical,
				classSizeCollectionParent, null, "ClassSizeCollection_RightSideSlope");
			AddFieldType(metaDataCache, "ClassSizeCollection_LeftSideSlope", FieldDataType.Real, UnitConversionManager.UnitIndex.HorizontalPerVertical,
				classSizeCollectionParent, null, "ClassSizeCollection_LeftSideSlope");
			// Full area is the only field in this file declared in square feet.
			AddFieldType(metaDataCache, "ClassSizeCollection_FullArea", FieldDataType.Real, UnitConversionManager.UnitIndex.SquareFeet,
				classSizeCollectionParent, null, "ClassSizeCollection_FullArea");
			AddFieldType(metaDataCache, "ClassSizeCollection_BottomRadius", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_BottomRadius");
			AddFieldType(metaDataCache, "ClassSizeCollection_CornerRadius", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_CornerRadius");
			AddFieldType(metaDataCache, "ClassSizeCollection_TopRadius", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_TopRadius");
			AddFieldType(metaDataCache, "ClassSizeCollection_BottomDistance", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_BottomDistance");
			AddFieldType(metaDataCache, "ClassSizeCollection_RectBottomRadius", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_RectBottomRadius");
			AddFieldType(metaDataCache, "ClassSizeCollection_RectTriangleTriangleHeight", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_RectTriangleTriangleHeight");
			AddFieldType(metaDataCache, "ClassSizeCollection_PowerExponenet", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, null, "ClassSizeCollection_PowerExponenet");
			// Manning's n, Kutter's n and Hazen-Williams C have no unit, while Darcy-Weisbach E is
			// declared in feet. The same split repeats in every roughness method further down.
			AddFieldType(metaDataCache, "ClassSizeCollection_ManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, null, "ClassSizeCollection_ManningsN");
			AddFieldType(metaDataCache, "ClassSizeCollection_KuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, null, "ClassSizeCollection_KuttersN");
			AddFieldType(metaDataCache, "ClassSizeCollection_DarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				classSizeCollectionParent, null, "ClassSizeCollection_DarcyWeisbachE");
			AddFieldType(metaDataCache, "ClassSizeCollection_HazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, null, "ClassSizeCollection_HazenWilliamsC");
			// Holds the member rows created for the shape enumeration, in enum order, so later
			// fields can be tied to a specific member by index.
			MetaDataCache.EnumeratedTypeMemberRow[] classSizeCollection_DummyShapeTypeMemberRows;
			{
				// The enumerated field is itself a child of the collection. Its row is passed to
				// each member row below as the owning type.
				MetaDataCache.FieldTypeRow enumType = AddFieldType(metaDataCache, "DummyShapeType", FieldDataType.Enumerated,
					UnitConversionManager.UnitIndex.None, classSizeCollectionParent, null, "DummyShapeType");
				{
					// Enum.GetNames and Enum.GetValues both return members sorted by underlying
					// value, so the name at an index always pairs with the value at the same
					// index.
					string[] classSizeCollection_DummyShapeTypeNames = Enum.GetNames(typeof(CatalogConduit_DummyShapeType));
					// The cast to int[] succeeds only when the enum's underlying type is int; any
					// other underlying type throws InvalidCastException here.
					int[] classSizeCollection_DummyShapeTypeValues = (int[])Enum.GetValues(typeof(CatalogConduit_DummyShapeType));
					// The array is sized from the values but filled by looping over the names.
					// Both arrays have the same length, so every slot is filled exactly once.
					classSizeCollection_DummyShapeTypeMemberRows = new MetaDataCache.EnumeratedTypeMemberRow[classSizeCollection_DummyShapeTypeValues.Length];
					int index = 0;
					while (index < classSizeCollection_DummyShapeTypeNames.Length)
					{
						// Each member uses its enum name for both of the first two text arguments,
						// an empty third string and its integer value. For example, a member whose
						// value is 3 gets a row that stores 3 beside its name, owned by the
						// enumerated field row.
						classSizeCollection_DummyShapeTypeMemberRows[index] = metaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(
							classSizeCollection_DummyShapeTypeNames[index], classSizeCollection_DummyShapeTypeNames[index], "", enumType,
							classSizeCollection_DummyShapeTypeValues[index], true, null, null);
						++index;
					}
				}
			}
			//irreg closed dwc
			MetaDataCache.FieldTypeRow irregClosedDepthWidthCurveCount = AddFieldType(metaDataCache, "IrregClosedDepthWidthCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None,
				classSizeCollectionParent, classSizeCollection_DummyShapeTypeMemberRows[0], "IrregClosedDepthWidthCurveCount");
			// Like the count above, the curve collection is tied to member row 0, the first member
			// in value order. If the enum had no members, this index would throw
			// IndexOutOfRangeException.
			MetaDataCache.FieldTypeRow irregClosedDepthWidthCurveParent = AddFieldType(metaDataCache, "IrregClosedDepthWidthCurve", FieldDataType.Collection,
				UnitConversionManager.UnitIndex.None, classSizeCollectionParent, classSizeCollection_DummyShapeTypeMemberRows[0], "IrregClosedDepthWidthCurve");
			// Curve points sit one level deeper: they pass the curve collection row as parent, not
			// the class-size collection, and each has an elevation and a width in feet.
			AddFieldType(metaDataCache, "IrregClosedDepthWidthCurve_IrregClosedElevation", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				irregClosedDepthWidthCurveParent, null, "IrregClosedDepthWidthCurve_IrregClosedElevation");
			AddFieldType(metaDataCache, "IrregClosedDepthWidthCurve_IrregClosedWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				irregClosedDepthWidthCurveParent, null, "IrregClosedDepthWidthCurve_IrregClosedWidth");
		}

		/// <summary>
		/// Adds box rise and span in feet, tied only to the member row the caller passes. The
		/// parent field argument is null, so these rows hang off an enumerated value rather than a
		/// collection.
		/// </summary>
		private void CatalogConduitShapeBoxPipeLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "BoxPipeType_BoxRise", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "BoxPipeType_BoxRise");
			AddFieldType(metaDataCache, "BoxPipeType_BoxSpan", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "BoxPipeType_BoxSpan");
		}

		/// <summary>
		/// Adds left and right bank stations in feet under the caller's enumerated member row,
		/// using the same member-only pattern as the box fields.
		/// </summary>
		private void CatalogConduitShapeIrregularChannelLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "IrregularChannelType_LeftBankStation", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "IrregularChannelType_LeftBankStation");
			AddFieldType(metaDataCache, "IrregularChannelType_RightBankStation", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "IrregularChannelType_RightBankStation");
		}

		/// <summary>
		/// Unlike the shape methods, this one takes a FieldTypeRow and passes it as the parent, so
		/// its six fields become per-item children of whatever collection the caller created.
		/// Station and elevation are in feet, and the four roughness values use the usual unit
		/// split.
		/// </summary>
		private void IrregularChannelCollectionCollectionLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.FieldTypeRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "IrregularChannelCollection_Station", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "IrregularChannelCollection_Station");
			AddFieldType(metaDataCache, "IrregularChannelCollection_Elevation", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "IrregularChannelCollection_Elevation");
			AddFieldType(metaDataCache, "IrregularChannelCollection_ManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "IrregularChannelCollection_ManningsN");
			AddFieldType(metaDataCache, "IrregularChannelCollection_DarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "IrregularChannelCollection_DarcyWeisbachE");
			AddFieldType(metaDataCache, "IrregularChannelCollection_HazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "IrregularChannelCollection_HazenWilliamsC");
			AddFieldType(metaDataCache, "IrregularChannelCollection_KuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "IrregularChannelCollection_KuttersN");
		}

		/// <summary>
		/// Adds a single bottom-radius field in feet, tied to the caller's member row.
		/// </summary>
		private void CatalogConduitShapeRectRoundChannelLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "RectRoundChannelType_RectBottomRadius", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "RectRoundChannelType_RectBottomRadius");
		}

		/// <summary>
		/// Adds a single triangle-height field in feet, tied to the caller's member row.
		/// </summary>
		private void CatalogConduitShapeRectTriangleChannelLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "RectTriangleChannelType_RectTriangleTriangleHeight", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "RectTriangleChannelType_RectTriangleTriangleHeight");
		}

		/// <summary>
		/// Adds a single unitless exponent field, tied to the caller's member row.
		/// </summary>
		private void CatalogConduitShapePowerChannelLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "PowerChannelType_PowerExponenet", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "PowerChannelType_PowerExponenet");
		}

		/// <summary>
		/// Adds elevation and width point fields under the caller's collection row. They match the
		/// depth-width curve points in ClassSizeCollectionLibraryMetaData in type and unit, but the
		/// ElevationWidthCurve prefix gives them distinct field names.
		/// </summary>
		private void ElevationWidthCurveCollectionLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.FieldTypeRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "ElevationWidthCurve_IrregClosedElevation", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "ElevationWidthCurve_IrregClosedElevation");
			AddFieldType(metaDataCache, "ElevationWidthCurve_IrregClosedWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "ElevationWidthCurve_IrregClosedWidth");
		}

		/// <summary>
		/// Adds one value for each of the four roughness methods under the caller's member row, so
		/// this roughness type stores one value per method.
		/// </summary>
		private void CatalogConduitRoughnessTypeConstantRoughnessLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "ConstantRoughnessType_ManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "ConstantRoughnessType_ManningsN");
			AddFieldType(metaDataCache, "ConstantRoughnessType_KuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "ConstantRoughnessType_KuttersN");
			// Darcy-Weisbach E is the only roughness value here with a unit, feet.
			AddFieldType(metaDataCache, "ConstantRoughnessType_DarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "ConstantRoughnessType_DarcyWeisbachE");
			AddFieldType(metaDataCache, "ConstantRoughnessType_HazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "ConstantRoughnessType_HazenWilliamsC");
		}

		/// <summary>
		/// Adds twelve fields under the caller's member row: a left-bank, channel and right-bank
		/// value for each of the four roughness methods. They are grouped by method in the order
		/// Manning's n, Hazen-Williams C, Darcy-Weisbach E, Kutter's n.
		/// </summary>
		private void CatalogConduitRoughnessTypeBankChannelLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
		{
			//banked channel - manningsn
			AddFieldType(metaDataCache, "BankChannelType_LeftManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_LeftManningsN");
			AddFieldType(metaDataCache, "BankChannelType_ChannelManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_ChannelManningsN");
			AddFieldType(metaDataCache, "BankChannelType_RightManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_RightManningsN");
			//banked channel - hazendwilliams
			AddFieldType(metaDataCache, "BankChannelType_LeftHazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_LeftHazenWilliamsC");
			AddFieldType(metaDataCache, "BankChannelType_ChannelHazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_ChannelHazenWilliamsC");
			AddFieldType(metaDataCache, "BankChannelType_RightHazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_RightHazenWilliamsC");
			//banked channel - DarcyWeisbachE
			AddFieldType(metaDataCache, "BankChannelType_LeftDarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "BankChannelType_LeftDarcyWeisbachE");
			// Only the three Darcy-Weisbach fields in this group are declared in feet; the other
			// nine have no unit.
			AddFieldType(metaDataCache, "BankChannelType_ChannelDarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "BankChannelType_ChannelDarcyWeisbachE");
			AddFieldType(metaDataCache, "BankChannelType_RightDarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				null, parentMemberRow, "BankChannelType_RightDarcyWeisbachE");
			//banked channel - kuttersn
			AddFieldType(metaDataCache, "BankChannelType_LeftKuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_LeftKuttersN");
			AddFieldType(metaDataCache, "BankChannelType_ChannelKuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_ChannelKuttersN");
			AddFieldType(metaDataCache, "BankChannelType_RightKuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				null, parentMemberRow, "BankChannelType_RightKuttersN");
		}
		
		/// <summary>
		/// Adds the fields of one depth-curve point under the caller's collection row: the four
		/// roughness values plus a Depth value in feet.
		/// </summary>
		private void RoughnessDepthCurveCollectionLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.FieldTypeRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "RoughnessDepthCurve_ManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "RoughnessDepthCurve_ManningsN");
			AddFieldType(metaDataCache, "RoughnessDepthCurve_KuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "RoughnessDepthCurve_KuttersN");
			AddFieldType(metaDataCache, "RoughnessDepthCurve_DarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "RoughnessDepthCurve_DarcyWeisbachE");
			AddFieldType(metaDataCache, "RoughnessDepthCurve_HazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "RoughnessDepthCurve_HazenWilliamsC");
			// Depth is the only field of this point not named after a roughness method, and it
			// uses the Feet unit index.
			AddFieldType(metaDataCache, "RoughnessDepthCurve_Depth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "RoughnessDepthCurve_Depth");
		}
		
		/// <summary>
		/// Adds fields with the same layout as the depth curve, also under the caller's collection
		/// row, but the fifth field is Flow.
		/// </summary>
		private void RoughnessFlowCurveCollectionLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.FieldTypeRow parentMemberRow)
		{
			AddFieldType(metaDataCache, "RoughnessFlowCurve_ManningsN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "RoughnessFlowCurve_ManningsN");
			AddFieldType(metaDataCache, "RoughnessFlowCurve_KuttersN", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "RoughnessFlowCurve_KuttersN");
			AddFieldType(metaDataCache, "RoughnessFlowCurve_DarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
				parentMemberRow, null, "RoughnessFlowCurve_DarcyWeisbachE");
			AddFieldType(metaDataCache, "RoughnessFlowCurve_HazenWilliamsC", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
				parentMemberRow, null, "RoughnessFlowCurve_HazenWilliamsC");
			// Flow is declared in cubic feet per second through the CFS unit index, the only flow
			// unit in this file.
			AddFieldType(metaDataCache, "RoughnessFlowCurve_Flow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS,
				parentMemberRow, null, "RoughnessFlowCurve_Flow");
		}
		#endregion
	}
}
