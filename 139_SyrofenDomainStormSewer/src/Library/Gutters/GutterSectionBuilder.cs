/*
 * Builds a gutter cross-section object from the field values of one element. GetSectionData
 * records the element ID, reads the GutterShape field and dispatches to the reader for that shape.
 * Each reader fetches its values through Val, which calls the injected getter with the current ID
 * and a field name from the GutterFieldNames passed in, then casts the boxed result. Apart from
 * the last element ID, the builder keeps no values between calls, so every call reads fresh data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using static Syrofen.Domain.StormSewer.Library.Gutters.GutterData;
namespace Syrofen.Domain.StormSewer.Library.Gutters {

   public class GutterSectionBuilder {
      private GutterFieldNames _FieldNames;

      /// <summary>
      /// Holds the field names the readers look up, so one builder can read from differently named
      /// fields. A label left unset is passed to the getter as null.
      /// </summary>
      public class GutterFieldNames {
         public string BottomWidthLabel { get; set; }
         public string RightSideSlopeLabel { get; set; }
         public string LeftSideSlopeLabel { get; set; }
         public string CurbCrossSlopeLabel { get; set; }
         public string GutterDepressionLabel { get; set; }
         public string GutterCrossSlopeLabel { get; set; }
         public string RoadCrossSlopeLabel { get; set; }
         public string GutterWidthLabel { get; set; }
         public string IrregularCrossSectionLabel { get; set; }
         public string IrregularCrossSection_OffsetLabel { get; set; }
         public string IrregularCrossSection_DepthLabel { get; set; }
         public string ParabolicHeightLabel { get; set; }
         public string ParabolicWidthLabel { get; set; }
      }


      public GutterSectionBuilder(Func<int, string, object> valueGetter, GutterFieldNames names) {
         ValueGetter = valueGetter;
         _FieldNames = names;
      }

      public GutterSection GetSectionData(int elementID) {
         // Set first because every Val call below reads with this ID.
         CurrentID = elementID;
         // GutterShape is read by a fixed name, not through _FieldNames. A shape value not listed
         // below throws ArgumentOutOfRangeException.
         switch (Val<GutterShapeTypeEnum>("GutterShape")) {
            case GutterShapeTypeEnum.ConventionalGutter:
               return ReadConventional();
            case GutterShapeTypeEnum.IrregularGutter:
               return ReadIrregular();
            case GutterShapeTypeEnum.ParabolicGutter:
               return ReadParabolic();
            case GutterShapeTypeEnum.TrapezoidalGutter:
               return ReadTrapezoidal();
            case GutterShapeTypeEnum.VShapedGutter:
               return ReadVShaped();
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      private ParabolicGutter ReadParabolic() {
         var section = new ParabolicGutter() {
            Height = Val<double>(_FieldNames.ParabolicHeightLabel),
            Width = Val<double>(_FieldNames.ParabolicWidthLabel)
         };
         return section;
      }

      private ConventionalGutter ReadConventional() {
         var section = new ConventionalGutter();
         section.RoadCrossSlope = Val<double>(_FieldNames.RoadCrossSlopeLabel);
         section.IsDepressed = Val<bool>(_FieldNames.GutterDepressionLabel);
         // Gutter width and cross slope are read only for depressed gutters; otherwise they keep
         // the section's default values.
         if (section.IsDepressed) {
            section.GutterWidth = Val<double>(_FieldNames.GutterWidthLabel);
            section.GutterCrossSlope = Val<double>(_FieldNames.GutterCrossSlopeLabel);
         }
         return section;
      }


      private VShapedGutter ReadVShaped() {
         var section = new VShapedGutter();
         section.RoadCrossSlope = Val<double>(_FieldNames.RoadCrossSlopeLabel);
         section.IsDepressed = Val<bool>(_FieldNames.GutterDepressionLabel);
         // Unlike the conventional gutter, the curb cross slope is read whether or not the gutter
         // is depressed.
         section.CurbCrossSlope = Val<double>(_FieldNames.CurbCrossSlopeLabel);
         if (section.IsDepressed) {
            section.GutterWidth = Val<double>(_FieldNames.GutterWidthLabel);
            section.GutterCrossSlope = Val<double>(_FieldNames.GutterCrossSlopeLabel);
         }
         return section;
      }


      private IrregularGutter ReadIrregular() {
         return new IrregularGutter() {
            Points = ReadPoints()
         };
      }

      private IList<GeometryPoint> ReadPoints() {
         // The field's value must be an ICollectionFieldListManager, or the cast in Val throws.
         var collection = Val<ICollectionFieldListManager>(_FieldNames.IrregularCrossSectionLabel);
         int count = collection.Count;
         // Makes one point per row, in row order, with the offset column as X and the depth column
         // as Y. For example, a three-row collection gives three points, and an empty one gives an
         // empty list.
         return Enumerable.Range(0, count)
                          .Select(index => new GeometryPoint() {
                             X = StormSewerHelperLibrary.GetValueAt<double>(collection, _FieldNames.IrregularCrossSection_OffsetLabel, index),
                             Y = StormSewerHelperLibrary.GetValueAt<double>(collection, _FieldNames.IrregularCrossSection_DepthLabel, index),
                          })
                          .ToList();
      }


      private TrapezoidalGutter ReadTrapezoidal() {
         return new TrapezoidalGutter {
            RightSideSlope = Val<double>(_FieldNames.RightSideSlopeLabel),
            LeftSideSlope = Val<double>(_FieldNames.LeftSideSlopeLabel), 
            BottomWidth = Val<double>(_FieldNames.BottomWidthLabel)
         };
      }


      private T Val<T>(string fieldName) {
         // This is an unboxing cast, so the stored value must be exactly of type T. A boxed int
         // read as double throws InvalidCastException, and a null value read as a non-nullable
         // value type also throws.
         return (T)ValueGetter(CurrentID, fieldName);
      }
      private int CurrentID { get; set; }
      private Func<int, string, object> ValueGetter { get; set; }

   }
}
