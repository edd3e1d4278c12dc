/*
 * Builds an editable gutter section table. Each row holds a station, an invert, a gutter shape
 * choice, and the geometry values that belong to that shape. InitializeFieldDefinitions registers
 * the numeric fields through AddUnitizedFieldDefinition, which attaches a read-only delegate when
 * a list of shapes is given. That delegate reads the row's GutterShape value through
 * GutterShapeTypeAtPosition and locks the cell unless the shape is in the list.
 * InitializeColumnDefinitions adds width-20 columns under the same names, so the field
 * definitions, and in particular the GutterShape choice definition, must exist first.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
   #region Using Directives

#region Using Directives
using System;
using System.Linq;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;


using Syrofen.Framework.Windows.Forms;


using Syrofen.Framework.Support;
using System.ComponentModel;
using Syrofen.Domain.ModelingObjects;
#endregion
   #endregion
   public class GutterSectionsTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Constructors 
      public GutterSectionsTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
         : base(aicflm, stringName, anpm, arguments)
      {

      }

      #endregion Constructors

      #region Properties 
      /// <summary>
      /// Rows can be added, edited and removed. SupportsSorting is not overridden here, so the base
      /// class setting applies.
      /// </summary>
      public override bool AllowNew
      {
         get
         {
            return true;
         }
      }

      public override bool AllowEdit
      {
         get
         {
            return true;
         }
      }

      public override bool AllowRemove
      {
         get
         {
            return true;
         }
      }
      #endregion Properties

      #region Methods 
      /// <summary>
      /// Initializes a collection of field definitions that will be associated with the model.  Derived classes will utilize the
      /// helper methods defined in this class to construct the FieldDefinitions collection.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {

         // Station and invert pass no shapes, so they get no read-only delegate and stay editable
         // on every row.
         AddUnitizedFieldDefinition("GutterSectionCollection_Station", StandardNumericFormatters.Length);
         AddUnitizedFieldDefinition("GutterSectionCollection_Invert", StandardNumericFormatters.Elevation);

         // The shape definition is built from the field cast to IEnumeratedField; the cast throws
         // InvalidCastException if the field is of another type. The shape delegates later look
         // this definition up by the name "GutterShape".
         IField supportFieldDefinition = CollectionFieldListManager.Field("GutterShape");
         FieldDefinitions.Add(
            Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
            supportFieldDefinition.Name,
            this,
            (IEnumeratedField) supportFieldDefinition));


         // The trailing shapes name the gutter types for which a field is editable. For example,
         // on a row whose shape is ConventionalGutter, RoadCrossSlope is editable but
         // ParabolicHeight is read-only.
         AddUnitizedFieldDefinition("GutterSectionCollection_RoadCrossSlope", StandardNumericFormatters.SlopeArcTangent, GutterShapeTypeEnum.ConventionalGutter, GutterShapeTypeEnum.VShapedGutter);
         AddUnitizedFieldDefinition("GutterSectionCollection_GutterWidth", StandardNumericFormatters.FlowthroughDepth, GutterShapeTypeEnum.ConventionalGutter, GutterShapeTypeEnum.VShapedGutter);
         AddUnitizedFieldDefinition("GutterSectionCollection_GutterCrossSlope", StandardNumericFormatters.SlopeArcTangent, GutterShapeTypeEnum.ConventionalGutter, GutterShapeTypeEnum.VShapedGutter);
         AddUnitizedFieldDefinition("GutterSectionCollection_CurbCrossSlope", StandardNumericFormatters.SlopeArcTangent, GutterShapeTypeEnum.ConventionalGutter, GutterShapeTypeEnum.VShapedGutter);
         AddUnitizedFieldDefinition("GutterSectionCollection_ParabolicHeight", StandardNumericFormatters.FlowthroughDepth, GutterShapeTypeEnum.ParabolicGutter);
         AddUnitizedFieldDefinition("GutterSectionCollection_ParabolicWidth", StandardNumericFormatters.FlowthroughDepth, GutterShapeTypeEnum.ParabolicGutter);
         // The side slopes and bottom width apply only to TrapezoidalGutter rows, and the side
         // slopes use the plain Slope formatter rather than SlopeArcTangent.
         AddUnitizedFieldDefinition("GutterSectionCollection_RightSideSlope", StandardNumericFormatters.Slope, GutterShapeTypeEnum.TrapezoidalGutter);
         AddUnitizedFieldDefinition("GutterSectionCollection_LeftSideSlope", StandardNumericFormatters.Slope, GutterShapeTypeEnum.TrapezoidalGutter);
         AddUnitizedFieldDefinition("GutterSectionCollection_BottomWidth", StandardNumericFormatters.FlowthroughDepth, GutterShapeTypeEnum.TrapezoidalGutter);

      }

      /// <summary>
      /// Reads the field as IEditField to get its DefaultValue, then wraps it with the chosen
      /// formatter. With an empty shape list no delegate is attached at all; a delegate would lock
      /// every row, because Contains on an empty array is always false.
      /// </summary>
      private void AddUnitizedFieldDefinition(string fieldLabel, StandardNumericFormatters formatter, params GutterShapeTypeEnum[] supportedShapes)
      {
         // The explicit cast throws InvalidCastException if the named field is not an IEditField.
         IEditField field = (IEditField) CollectionFieldListManager.Field(fieldLabel);
         UnitizedDomainFieldDefinition fieldDefinition = new UnitizedDomainFieldDefinition(
            this,
            field,
            field.Name,
            field.DefaultValue,
            NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(formatter)]);

         if (supportedShapes.Length != 0)
         {
            fieldDefinition.ReadOnlyDelegate = GetReadOnlyDelagateFromSupportedTypes(supportedShapes);
         }

         FieldDefinitions.Add(fieldDefinition);
      }

      /// <summary>
      /// Populates the collection of ColumnDefinitions that will be displayed to the user in the Details View (ListView-ish).
      /// Field Definitions must be created before this method is Invoked.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         // The Add order sets the displayed column order, which differs from the definition order:
         // CurbCrossSlope comes before RoadCrossSlope here.
         AddColumnDefinition("GutterSectionCollection_Station");
         AddColumnDefinition("GutterSectionCollection_Invert");
         AddColumnDefinition("GutterShape");         
         AddColumnDefinition("GutterSectionCollection_CurbCrossSlope");
         AddColumnDefinition("GutterSectionCollection_RoadCrossSlope");
         AddColumnDefinition("GutterSectionCollection_GutterWidth");
         AddColumnDefinition("GutterSectionCollection_GutterCrossSlope");
         AddColumnDefinition("GutterSectionCollection_ParabolicHeight");
         AddColumnDefinition("GutterSectionCollection_ParabolicWidth");
         AddColumnDefinition("GutterSectionCollection_RightSideSlope");
         AddColumnDefinition("GutterSectionCollection_LeftSideSlope");
         AddColumnDefinition("GutterSectionCollection_BottomWidth");
      }

      /// <summary>
      /// Every column in this table shares width 20.
      /// </summary>
      private void AddColumnDefinition(string fieldName)
      {
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed(fieldName), 20));
      }

      /// <summary>
      /// The anonymous method captures this call's shape array, so each field keeps its own list.
      /// It returns true, meaning read-only, when the row's shape is absent. For example, with the
      /// list {TrapezoidalGutter} and a row shape of ParabolicGutter, Contains is false, so the
      /// cell is read-only.
      /// </summary>
      private ReadOnlyDelegate GetReadOnlyDelagateFromSupportedTypes(params GutterShapeTypeEnum[] gutterShapeTypes)
      {
         return delegate(IFieldDefinition aifd, int positionID)
         {
            return !gutterShapeTypes.Contains(GutterShapeTypeAtPosition(positionID));
         };
      }

      /// <summary>
      /// Looks up the GutterShape binding definition on every call and casts its value at
      /// positionID to the enum. If the definition is not an IPositioningFieldDefinition, the
      /// as-cast yields null and GetValueAt throws. A null value makes the enum cast throw as well.
      /// </summary>
      private GutterShapeTypeEnum GutterShapeTypeAtPosition(int positionID)
      {
         IPositioningFieldDefinition positionDefinition = BindingFieldDefinitionNamed("GutterShape") as IPositioningFieldDefinition;

         return (GutterShapeTypeEnum) positionDefinition.GetValueAt(positionID);

      }

      #endregion  Methods  

   }
}
