/*
 * Builds metadata schemas for two library element types, each in its own SchemaVersion whose
 * MetaDataCache gets one support element type row and a set of field type rows. Dimension and
 * roughness fields are tied to an enumerated field through the member rows it returns: passing a
 * member row attaches a field such as a rise or span to one shape or roughness choice. Collection
 * fields become the parent row of their element fields, and each has a separate integer count
 * field. Each method must create an enumerated or collection row before any field that takes that
 * row as an argument.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.LibraryObjects
{
   internal partial class StandardEngineeringTypeSchemaBuilder
   {
      #region CatalogPipe

      /// <summary>
      /// Creates the catalog pipe schema in one pass over a single cache. Plain fields come first,
      /// then cross-section dimensions keyed to CrossSectionType members, then roughness data keyed
      /// to CatalogPipe_RoughnessType members, and last the class-size collection with its shape
      /// enumeration and irregular depth-width curve. The populated SchemaVersion is returned to
      /// the caller.
      /// </summary>
      private SchemaVersion CatalogPipeMetaData()
      {
         // This version tuple belongs to the pipe schema only; the conduit method below builds its
         // own SchemaVersion with a separate number.
         SchemaVersion sv = new SchemaVersion(5, 0, 0, 4);

         // Every row added below goes into this one cache, so mdc is the state that all the
         // AddFieldType calls in this method share.
         MetaDataCache mdc = sv.MetaDataCache;

         // Registers "CatalogPipe" as the support element type first. Its other text arguments are
         // empty strings and its flag is true.
         mdc.SupportElementType.AddSupportElementTypeRow("CatalogPipe"
            , String.Empty
            , String.Empty
            , true
            , string.Empty
            , string.Empty
            );

         AddFieldType(mdc, "CatalogPipe_Manufacturer", FieldDataType.Text,
                   "libCatalogPipeManufacturer");

         MetaDataCache.EnumeratedTypeMemberRow[] enumeratedTypeMemberRows;
         // The fields below pick members of this out array by position, so the order of its rows
         // decides which cross section each dimension belongs to. The array needs at least eight
         // entries, or the index 7 lookups throw IndexOutOfRangeException.
         MetaDataCache.FieldTypeRow cSct = AddEnumeratedFieldType(mdc, "CrossSectionType",
                                                       typeof(CrossSectionType),
                                                       "libCatalogPipeCrossSectionType",
                                                       out enumeratedTypeMemberRows);
         // Null is passed for the parent and a member row is passed next, which ties the field to
         // that cross-section choice rather than to a collection. Member 0 gets a single diameter,
         // and members 1 to 7 each get a rise and span pair, all in feet.
         AddFieldType(mdc, "CircularCxType_Diameter", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[0],
                      "libCatalogPipeCircularCxTypeDiameter");
         AddFieldType(mdc, "ArchCxType_ArchRise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[1],
                      "libCatalogPipeArchCxTypeArchRise");
         AddFieldType(mdc, "ArchCxType_ArchSpan", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[1],
                      "libCatalogPipeArchCxTypeArchSpan");
         AddFieldType(mdc, "EllipseCxType_EllipseRise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[2],
                      "libCatalogPipeEllipseCxTypeEllipseRise");
         AddFieldType(mdc, "EllipseCxType_EllipseSpan", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[2],
                      "libCatalogPipeEllipseCxTypeEllipseSpan");
         AddFieldType(mdc, "BoxCxType_BoxRise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[3],
                      "libCatalogPipeBoxCxTypeBoxRise");
         AddFieldType(mdc, "BoxCxType_BoxSpan", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[3],
                      "libCatalogPipeBoxCxTypeBoxSpan");
         AddFieldType(mdc, "BasketHandleCxType_BasketRise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[4],
                      "libCatalogPipeBasketHandleCxTypeBasketRise");
         AddFieldType(mdc, "BasketHandleCxType_BasketSpan", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[4],
                      "libCatalogPipeBasketHandleCxTypeBasketSpan");
         AddFieldType(mdc, "HorseshoeCxType_HorseshoeRise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[5],
                      "libCatalogPipeHorseshoeCxTypeHorseshoeRise");
         AddFieldType(mdc, "HorseshoeCxType_HorseshoeSpan", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[5],
                      "libCatalogPipeHorseshoeCxTypeHorseshoeSpan");
         AddFieldType(mdc, "EggCxType_EggRise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[6],
                      "libCatalogPipeEggCxTypeEggRise");
         AddFieldType(mdc, "EggCxType_EggSpan", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[6],
                      "libCatalogPipeEggCxTypeEggSpan");
         AddFieldType(mdc, "SemiEllipseCxType_SemiEllipseRise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[7],
                      "libCatalogPipeSemiEllipseCxTypeSemiEllipseRise");
         AddFieldType(mdc, "SemiEllipseCxType_SemiEllipseSpan", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, enumeratedTypeMemberRows[7],
                      "libCatalogPipeSemiEllipseCxTypeSemiEllipseSpan");

         // The same variable is reused for the roughness enumeration's member rows, so from here
         // on indices 0, 1 and 2 refer to CatalogPipe_RoughnessType members, not cross sections.
         // Any new cross-section field has to be added above this line.
         MetaDataCache.FieldTypeRow cRt = AddEnumeratedFieldType(mdc, "CatalogPipe_RoughnessType",
                                                        typeof(CatalogPipe_RoughnessType),
                                                        "libCatalogPipeRoghnessType",
                                                        out enumeratedTypeMemberRows);
         // Roughness member 0 carries a single unitless Manning's value, while members 1 and 2
         // carry depth and flow tables instead.
         AddFieldType(mdc, "CatalogPipe_SingleNType_CatalogPipe_ManningsN", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.None, null, enumeratedTypeMemberRows[0],
                      "libCatalogPipeSingleNTypeManningsN");
         // The collection row is kept so that its element fields can name it as their parent; the
         // collection itself is attached to roughness member 1.
         MetaDataCache.FieldTypeRow cMndl = AddFieldType(mdc, "CatalogPipe_ManningsNDepthList",
                                                         FieldDataType.Collection,
                                                         UnitConversionManager.UnitIndex.None,
                                                         null,
                                                         enumeratedTypeMemberRows[1],
                                                         "libCatalogPipeManningsNDepthList");
         // The count is an integer field next to the collection and is tied to the same roughness
         // member; it is not a child of the collection.
         AddFieldType(mdc, "CatalogPipe_ManningsNDepthListCount", FieldDataType.Integer,
                      enumeratedTypeMemberRows[1], "libCatalogPipeManningsNDepthList");
         // Element fields pass cMndl as the parent and null for the member row, so they describe
         // each table entry. Each entry pairs a depth in feet with a unitless roughness value.
         AddFieldType(mdc, "CatalogPipe_ManningsNDepthList_CatalogPipe_Depth", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cMndl, null,
                      "libCatalogPipeManningsNDepthListPipeDepth");
         AddFieldType(mdc, "CatalogPipe_ManningsNDepthList_CatalogPipe_ManningsN", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.None, cMndl, null,
                      "libCatalogPipeManningsNDepthListPipeManningsN");
         MetaDataCache.FieldTypeRow cMnfl = AddFieldType(mdc, "CatalogPipe_ManningsNFlowList",
                                                         FieldDataType.Collection,
                                                         UnitConversionManager.UnitIndex.None,
                                                         null,
                                                         enumeratedTypeMemberRows[2],
                                                         "libCatalogPipeManningsNFlowList");
         AddFieldType(mdc, "CatalogPipe_ManningsNFlowListCount", FieldDataType.Integer,
                      enumeratedTypeMemberRows[2], "libCatalogPipeManningsNFlowList");
         // Flow table entries pair a discharge in CFS with a unitless roughness value. They mirror
         // the depth table but belong to roughness member 2.
         AddFieldType(mdc, "CatalogPipe_ManningsNFlowList_CatalogPipe_Discharge", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.CFS, cMnfl, null,
                      "libCatalogPipeManningsNFlowListPipeDischarge");
         AddFieldType(mdc, "CatalogPipe_ManningsNFlowList_CatalogPipe_ManningsN", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.None, cMnfl, null,
                      "libCatalogPipeManningsNFlowListPipeManningsN");

         //ClassSize_Collection
         MetaDataCache.FieldTypeRow cscFrt = AddFieldType(mdc, "ClassSizeCollection", FieldDataType.Collection,
                                                         UnitConversionManager.UnitIndex.None, "ClassSizeCollection");
         // ClassSizeCollection was created with no parent and no member row, so it does not depend
         // on the chosen cross section or roughness. Every field from here to the shape
         // enumeration passes cscFrt as its parent, which makes each of them a value of every
         // class-size entry.
         AddFieldType(mdc, "ClassSizeCollectionCount", FieldDataType.Integer, cscFrt, "ClassSizeCollectionCount");
         AddFieldType(mdc, "ClassSizeCollection_Guid", FieldDataType.Text, cscFrt, "ClassSizeCollection_Guid");
         AddFieldType(mdc, "ClassSizeCollection_Label", FieldDataType.Text, cscFrt, "ClassSizeCollection_Label");
         AddFieldType(mdc, "ClassSizeCollection_AvailableForDesign", FieldDataType.Boolean, cscFrt,
                      "ClassSizeCollection_AvailableForDesign");
         AddFieldType(mdc, "ClassSizeCollection_InsideDiameter", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_InsideDiameter");
         AddFieldType(mdc, "ClassSizeCollection_WallWidth", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_WallWidth");
         AddFieldType(mdc, "ClassSizeCollection_MinimumBendRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_MinimumBendRadius");
         // Joint deflection is the only angle field in the entry and is measured in degrees; the
         // lengths around it are in feet.
         AddFieldType(mdc, "ClassSizeCollection_JointDeflection", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.AngleDegrees, cscFrt, null, "ClassSizeCollection_JointDeflection");
         AddFieldType(mdc, "ClassSizeCollection_UnitLength", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_UnitLength");
         AddFieldType(mdc, "ClassSizeCollection_Rise", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_Rise");
         AddFieldType(mdc, "ClassSizeCollection_Span", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_Span");
         AddFieldType(mdc, "ClassSizeCollection_BottomWidth", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_BottomWidth");
         // Side slopes use a horizontal-per-vertical ratio unit rather than feet, so they convert
         // differently from the bottom width above them.
         AddFieldType(mdc, "ClassSizeCollection_RightSideSlope", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.HorizontalPerVertical, cscFrt, null, "ClassSizeCollection_RightSideSlope");
         AddFieldType(mdc, "ClassSizeCollection_LeftSideSlope", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.HorizontalPerVertical, cscFrt, null, "ClassSizeCollection_LeftSideSlope");
         AddFieldType(mdc, "ClassSizeCollection_FullArea", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.SquareFeet, cscFrt, null, "ClassSizeCollection_FullArea");
         AddFieldType(mdc, "ClassSizeCollection_BottomRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_BottomRadius");
         AddFieldType(mdc, "ClassSizeCollection_CornerRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_CornerRadius");
         AddFieldType(mdc, "ClassSizeCollection_TopRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_TopRadius");
         AddFieldType(mdc, "ClassSizeCollection_BottomDistance", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_BottomDistance");
         AddFieldType(mdc, "ClassSizeCollection_RectBottomRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_RectBottomRadius");
         AddFieldType(mdc, "ClassSizeCollection_RectTriangleTriangleHeight", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null,
                      "ClassSizeCollection_RectTriangleTriangleHeight");
         AddFieldType(mdc, "ClassSizeCollection_PowerExponenet", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.None, cscFrt, null, "ClassSizeCollection_PowerExponenet");
         // The entry holds four roughness values. Only DarcyWeisbachE carries a unit (feet);
         // ManningsN, KuttersN and HazenWilliamsC are unitless.
         AddFieldType(mdc, "ClassSizeCollection_ManningsN", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.None, cscFrt, null, "ClassSizeCollection_ManningsN");
         AddFieldType(mdc, "ClassSizeCollection_KuttersN", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.None, cscFrt, null, "ClassSizeCollection_KuttersN");
         AddFieldType(mdc, "ClassSizeCollection_DarcyWeisbachE", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, cscFrt, null, "ClassSizeCollection_DarcyWeisbachE");
         AddFieldType(mdc, "ClassSizeCollection_HazenWilliamsC", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.None, cscFrt, null, "ClassSizeCollection_HazenWilliamsC");

         // Shape Type
         MetaDataCache.FieldTypeRow dstFrt = AddFieldType(mdc, "DummyShapeType", FieldDataType.Enumerated,
                                                         UnitConversionManager.UnitIndex.None, cscFrt, null,
                                                         "DummyShapeType");
         // The DummyShapeType field was added as an Enumerated child of the class-size collection.
         // Its members are created by hand below, one row per enum value, instead of through
         // AddEnumeratedFieldType.
         string[] shapeNames = Enum.GetNames(typeof(ClassSize_DummyShapeTypeEnum));
         // Enum.GetValues returns an array of the enum type. Casting it through object to int[]
         // works only because the runtime accepts an int-based enum array as int[]; if
         // ClassSize_DummyShapeTypeEnum had another underlying type, this cast would throw
         // InvalidCastException.
         int[] shapeValues = (int[])(object)Enum.GetValues(typeof(ClassSize_DummyShapeTypeEnum));
         // The array is sized from the values while the loop runs over the names. Enum.GetNames
         // and Enum.GetValues return the same count in matching order, so index i in both arrays
         // refers to the same member.
         MetaDataCache.EnumeratedTypeMemberRow[] shapeTypes = new MetaDataCache.EnumeratedTypeMemberRow[shapeValues.Length];
         for (int index = 0; index < shapeNames.Length; index++)
         {
            // Each member row uses the enum name for both of its first two text arguments, takes
            // dstFrt as its owning field and stores the enum's numeric value. For example, a
            // member declared as 3 is stored as 3, not as its position in the array.
            shapeTypes[index] = mdc.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(shapeNames[index], shapeNames[index],
                                                                                   string.Empty, dstFrt, shapeValues[index],
                                                                                   true, null, null);
         }

         // shapeTypes[0] is the first entry in GetValues order, which is sorted by value rather
         // than by declaration. The irregular closed depth-width count and curve are tied to that
         // member.
         AddFieldType(mdc, "IrregClosedDepthWidthCurveCount", FieldDataType.Integer,
                      UnitConversionManager.UnitIndex.None, null, shapeTypes[0], "IrregClosedDepthWidthCurveCount");
         // This collection passes null as its parent, so unlike the shape field it is not nested
         // under the class-size collection. Its element fields below use icdwcFrt as their parent
         // and pair an elevation with a width, both in feet.
         MetaDataCache.FieldTypeRow icdwcFrt = AddFieldType(mdc, "IrregClosedDepthWidthCurve", FieldDataType.Collection,
                                                           UnitConversionManager.UnitIndex.None, null, shapeTypes[0],
                                                           "IrregClosedDepthWidthCurve");
         AddFieldType(mdc, "IrregClosedDepthWidthCurve_IrregClosedElevation", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, icdwcFrt, null,
                      "IrregClosedDepthWidthCurve_IrregClosedElevation");
         AddFieldType(mdc, "IrregClosedDepthWidthCurve_IrregClosedWidth", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, icdwcFrt, null,
                      "IrregClosedDepthWidthCurve_IrregClosedWidth");

         // The schema is returned with its cache filled; this method stores nothing else on the
         // builder.
         return sv;
      }
      #endregion

      #region CatalogConduit

      /// <summary>
      /// Creates the catalog conduit schema, registering "CatalogConduitLibrary" and its fields in
      /// one cache. Fields are tied to CatalogConduitShape members either one member at a time or
      /// shared across many members. Larger per-shape groups are added by helper methods that take
      /// the cache by ref and the member row to attach to. Roughness fields are tied to a second
      /// enumeration, CatalogConduit_ConduitRoughnessType.
      /// </summary>
      private SchemaVersion CatalogConduitMetaData()
      {
         SchemaVersion sv = new SchemaVersion(5, 0, 0, 14);

         MetaDataCache mdc = sv.MetaDataCache;

         // The element type is registered before any field, with the same argument pattern as the
         // pipe element type.
         mdc.SupportElementType.AddSupportElementTypeRow("CatalogConduitLibrary",
                                              string.Empty,
                                              string.Empty, true, string.Empty,
                                              string.Empty);

         // These three plain fields carry no member row, so they apply to a conduit of any shape.
         AddFieldType(mdc, "CatalogConduit_Material", FieldDataType.Text,
                      UnitConversionManager.UnitIndex.None, "CatalogConduit_Material");
         AddFieldType(mdc, "CatalogConduit_AvailableForDesign", FieldDataType.Boolean,
                      UnitConversionManager.UnitIndex.None, "CatalogConduit_AvailableForDesign");
         AddFieldType(mdc, "CatalogConduit_Manufacturer", FieldDataType.Text,
                      UnitConversionManager.UnitIndex.None, "CatalogConduit_Manufacturer");

         MetaDataCache.EnumeratedTypeMemberRow[] enumeratedTypeMemberRows;
         // Member rows from this array are reached by position, through
         // LookUpEnumeratedTypeMemberRow for positions up to 30 and by direct indexing up to 20.
         // Direct indexing needs at least 21 rows, and reordering CatalogConduit_ConduitShapeType
         // moves every field to a different shape.
         MetaDataCache.FieldTypeRow cconFrt = AddEnumeratedFieldType(mdc, "CatalogConduitShape",
                                                        typeof(CatalogConduit_ConduitShapeType),
                                                        "CatalogConduitShape", out enumeratedTypeMemberRows);
   
         // Position 0 gets only a diameter; it is in neither the shared rise list nor the shared
         // span list.
         AddFieldType(mdc, "CatalogConduitDiameter", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 0),
                      "CatalogConduitDiameter");

         // One Rise field is shared by eighteen shape members, positions 1 to 4, 6 to 11, 22 and
         // 24 to 30, instead of adding a rise field per shape. Positions 0, 5, 12 to 21 and 23 are
         // left out.
         AddSharedEnumFieldType(mdc, "CatalogConduitRise", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet
                                , new[]
                                     {LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 1),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 2),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 3),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 4),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 6),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 7),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 8),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 9),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 10),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 11),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 22),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 24),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 25),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 26),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 27),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 28),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 29),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 30),


                                    }, "CatalogConduitRise");

         // Span is shared by ten members: 1, 2, 3, 6, 7, 22 and 27 to 30. Each of them is also in
         // the Rise list, so the other eight rise members (4, 8 to 11 and 24 to 26) get a rise
         // with no span.
         AddSharedEnumFieldType(mdc, "CatalogConduitSpan", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet
                                , new[]
                                     {LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 1),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 2),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 3),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 6),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 7),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 22),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 27),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 28),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 29),
                                      LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 30),
                                      }, "CatalogConduitSpan");

         // Position 1 gets area and radius fields in addition to its shared rise and span.
         AddFieldType(mdc, "PipeArchType_FullArea", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.SquareFeet, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 1), "PipeArchType_FullArea");
         AddFieldType(mdc, "PipeArchType_BottomRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 1), "PipeArchType_BottomRadius");
         AddFieldType(mdc, "PipeArchType_CornerRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 1),
                      "PipeArchType_CornerRadius");
         AddFieldType(mdc, "PipeArchType_TopRadius", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 1),
                      "PipeArchType_TopRadius");
         AddFieldType(mdc, "PipeArchType_BottomDistance", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 1),
                      "PipeArchType_BottomDistance");

         //Trapezoidal Channel
         AddFieldType(mdc, "TrapezoidalChannelType_BottomWidth", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.Feet, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 4), "TrapezoidalChannelType_BottomWidth");
         // Position 4 takes a bottom width and two side slopes. With its shared rise, that gives
         // it four dimension fields but no span.
         AddFieldType(mdc, "TrapezoidalChannelType_RightSideSlope", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.HorizontalPerVertical, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 4),
                      "TrapezoidalChannelType_RightSideSlope");
         AddFieldType(mdc, "TrapezoidalChannelType_LeftSideSlope", FieldDataType.Real,
                      UnitConversionManager.UnitIndex.HorizontalPerVertical, null, LookUpEnumeratedTypeMemberRow(enumeratedTypeMemberRows, 4),
                      "TrapezoidalChannelType_LeftSideSlope");

         // Box Type
         CatalogConduitShapeBoxPipeLibraryMetaData(ref mdc, enumeratedTypeMemberRows[3]);
         // Irregular Type
         CatalogConduitShapeIrregularChannelLibraryMetaData(ref mdc, enumeratedTypeMemberRows[12]);

         MetaDataCache.EnumeratedTypeMemberRow[] environmentTypes;
         // This overload takes a member row before the out array, so the weighting-method
         // enumeration is attached only to position 12. That is the same member whose
         // irregular-channel fields the helper call above adds.
         MetaDataCache.FieldTypeRow aftIrregular = AddEnumeratedFieldType(mdc, "OpenChannelWeightingMethod",
                                                        typeof(OpenChannelWeightingMethodEnum),
                                                        "OpenChannelWeightingMethod", enumeratedTypeMemberRows[12],
                                                        out environmentTypes);
         // The collection and its count are both tied to position 12. The row is captured so the
         // helper can add the element fields with this collection as their parent.
         MetaDataCache.FieldTypeRow irregularChannelCollectionFrt = AddFieldType(mdc, "IrregularChannelCollection",
                                                                          FieldDataType.Collection,
                                                                          UnitConversionManager.UnitIndex.None,null, enumeratedTypeMemberRows[12],
                                                                          "IrregularChannelCollection");
         AddFieldType(mdc, "IrregularChannelCollectionCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None
            , null, enumeratedTypeMemberRows[12], "IrregularChannelCollectionCount");
         IrregularChannelCollectionCollectionLibraryMetaData(ref mdc, irregularChannelCollectionFrt);

         // Rectangular Round Type
         CatalogConduitShapeRectRoundChannelLibraryMetaData(ref mdc, enumeratedTypeMemberRows[17]);
         // Rectangular Triangular Type
         CatalogConduitShapeRectTriangleChannelLibraryMetaData(ref mdc,
                                                               enumeratedTypeMemberRows[18]);
         // Power Channel Type
         CatalogConduitShapePowerChannelLibraryMetaData(ref mdc, enumeratedTypeMemberRows[19]);

         // Position 20 gets an elevation-width curve collection and a count. Its element fields
         // come from the helper that receives ewcFrt as their parent.
         MetaDataCache.FieldTypeRow ewcFrt = AddFieldType(mdc, "ElevationWidthCurve",
                                                      FieldDataType.Collection,
                                                      UnitConversionManager.UnitIndex.None,
                                                      null, enumeratedTypeMemberRows[20],
                                                      "ElevationWidthCurve");
         AddFieldType(mdc, "ElevationWidthCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None
            , null, enumeratedTypeMemberRows[20], "ElevationWidthCurveCount");

         ElevationWidthCurveCollectionLibraryMetaData(ref mdc, ewcFrt);

         // Enumerated Type
         MetaDataCache.EnumeratedTypeMemberRow[] roughnessTypes;
         // Roughness members go into their own array, so the shape positions used above stay
         // valid. Position 0 gets constant-roughness fields and position 4 gets bank-channel
         // fields, both through helpers.
         MetaDataCache.FieldTypeRow cconFrr = AddEnumeratedFieldType(mdc, "CatalogConduitRoughnessType",
                                                         typeof(CatalogConduit_ConduitRoughnessType),
                                                         "CatalogConduitRoughnessType", out roughnessTypes);
         // ConstantRoughnessTypeRow 
         CatalogConduitRoughnessTypeConstantRoughnessLibraryMetaData(ref mdc, roughnessTypes[0]);
         // BankChannelRoughnessTypeRow 
         CatalogConduitRoughnessTypeBankChannelLibraryMetaData(ref mdc, roughnessTypes[4]);

         //  Depth now a Collection
         MetaDataCache.FieldTypeRow rdcFrt = AddFieldType(mdc, "RoughnessDepthCurve", FieldDataType.Collection,
                                                      UnitConversionManager.UnitIndex.None, "RoughnessDepthCurve");
         // The depth and flow roughness curves use the overload with no parent and no member row,
         // so they are not tied to any roughness member. In the pipe schema, by contrast, the
         // depth and flow tables belong to specific roughness members.
         AddFieldType(mdc, "RoughnessDepthCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None,
                      "RoughnessDepthCurveCount");
         RoughnessDepthCurveCollectionLibraryMetaData(ref mdc, rdcFrt);

         //  Flow now a Collection
         MetaDataCache.FieldTypeRow rfcFrt = AddFieldType(mdc, "RoughnessFlowCurve", FieldDataType.Collection,
                                                      UnitConversionManager.UnitIndex.None, "RoughnessFlowCurve");
         AddFieldType(mdc, "RoughnessFlowCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None,
                      "RoughnessFlowCurveCount");
         // The flow curve element fields are added under rfcFrt, following the same pattern as the
         // depth curve above.
         RoughnessFlowCurveCollectionLibraryMetaData(ref mdc, rfcFrt);

         //ClassSize_Collection
         ClassSizeCollectionLibraryMetaData(mdc);

         // The class-size fields come from ClassSizeCollectionLibraryMetaData, called just before
         // this return, whereas the pipe schema builds its class-size fields inline.
         return sv;
      }

      #endregion
   }
}
