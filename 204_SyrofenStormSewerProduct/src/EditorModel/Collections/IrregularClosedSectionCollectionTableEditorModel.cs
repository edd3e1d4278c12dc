/*
 * Edits an elevation-width curve for an irregular closed section, both as a two-column table and
 * as a graph. InitializeFieldDefinitions adds elevation and width definitions seeded with their
 * field defaults, and InitializeColumnDefinitions builds width-15 columns from them by name.
 * GraphFieldDefinitions puts width on the bottom axis and elevation on the left, and switches off
 * point sorting. ApplySort rebuilds the collection in the order of a given ID list, and
 * GetFieldToSort names elevation as the key field.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
   #region Using Directives

#region Using Directives

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;


using Syrofen.Framework.Windows.Forms;
#endregion
   #endregion
   public class IrregularClosedSectionCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Constructors 
      public IrregularClosedSectionCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
         :base(aicflm, stringName, anpm, arguments)
      {     

      }

      #endregion Constructors

      #region Properties 
      /// <summary>
      /// Grid sorting is off, while rows can still be added, edited and removed below.
      /// </summary>
      public override bool SupportsSorting
      {
         get
         {
            return false;
         }
      }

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
         IEditField editField = null;

         // The cast to IEditField is needed to read DefaultValue for the new definition; it throws
         // if the field is of another type.
         editField = (IEditField) CollectionFieldListManager.Field("ElevationWidthCurve_IrregClosedElevation");
         FieldDefinitions.Add(
            new UnitizedDomainFieldDefinition(
               this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]));

         // Width uses the Length103 formatter, while elevation uses Elevation.
         editField = (IEditField) CollectionFieldListManager.Field("ElevationWidthCurve_IrregClosedWidth");
         FieldDefinitions.Add(
             new UnitizedDomainFieldDefinition(
                this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length103)]));
      }

      /// <summary>
      /// Populates the collection of ColumnDefinitions that will be displayed to the user in the Details View (ListView-ish).
      /// Field Definitions must be created before this method is Invoked.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("ElevationWidthCurve_IrregClosedElevation"), 15));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("ElevationWidthCurve_IrregClosedWidth"), 15));
      }

      protected override IGraphFieldDefinition[] GraphFieldDefinitions()
      {
         // Turns off point sorting on the model returned by NewGenericCollectionGraphModel, which
         // is called again for each axis below.
         NewGenericCollectionGraphModel().SortPoints = false;

         // Slot 0 holds the bottom axis and slot 1 the left axis.
         IGraphFieldDefinition[] igraphFieldDefinitions = new IGraphFieldDefinition[2];

         IUnitizedField unitizedField = (IUnitizedField) CollectionFieldListManager.Field("ElevationWidthCurve_IrregClosedWidth");
         // The width field drives the horizontal axis but is formatted with the Elevation
         // formatter, as is the vertical axis.
         igraphFieldDefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), unitizedField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);

         unitizedField = (IUnitizedField) CollectionFieldListManager.Field("ElevationWidthCurve_IrregClosedElevation");
         igraphFieldDefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), unitizedField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);

         return igraphFieldDefinitions;
      }

      /// <summary>
      /// Reads both values for every ID before Clear, because Clear drops the rows they come from.
      /// It then appends one row per ID and writes by index, so new row i gets the values of the
      /// i-th ID. For example, IDs [7, 3] with elevations 10 and 4 give row 0 = 10 and row 1 = 4.
      /// An empty ID list leaves the manager empty. The array manningsn receives the elevation
      /// values, and lengths receives the widths.
      /// </summary>
      protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
      {
         double[] manningsn = new double[ahmidcollection.Count];
         double[] lengths = new double[ahmidcollection.Count];

         IEditField elevationSupportField = (IEditField) acollectionmanager.Field("ElevationWidthCurve_IrregClosedElevation");
         IEditField widthSupportField = (IEditField) acollectionmanager.Field("ElevationWidthCurve_IrregClosedWidth");

         for (int i = 0; i < ahmidcollection.Count; i++)
         {
            // The double casts throw if a stored value is null or is not a boxed double.
            manningsn[i] = (double) elevationSupportField.GetValue(ahmidcollection[i]);
            lengths[i] = (double) widthSupportField.GetValue(ahmidcollection[i]);
         }

         acollectionmanager.Clear();

         for (int i = 0; i < ahmidcollection.Count; i++)
         {
            // Add must come before the SetValue calls so that index i exists when the values are
            // written.
            acollectionmanager.Add();
            elevationSupportField.SetValue(i, manningsn[i]);
            widthSupportField.SetValue(i, lengths[i]);
         }

         return acollectionmanager;
      }

      /// <summary>
      /// Elevation is the field the base sort orders by before ApplySort rebuilds the rows.
      /// </summary>
      protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
      {
         return acollectionmanager.Field("ElevationWidthCurve_IrregClosedElevation");
      }
      #endregion  Methods  

   }
}
