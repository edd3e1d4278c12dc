/*
 * Shows gutter section results as a read-only table with six numeric columns: distance, elevation,
 * flow, depth, spread and velocity. InitializeFieldDefinitions looks up each result field by name
 * in CollectionFieldListManager, wraps it in a unitized definition with its own numeric formatter,
 * and locks it at once. InitializeColumnDefinitions then finds those definitions by the same
 * names, so it needs the field definitions to exist first. Every definition is read-only, and
 * sorting, adding, removing and editing are all switched off, so the grid only displays rows in
 * the order they are supplied.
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
   public class GutterSectResultsTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Constructors 
      public GutterSectResultsTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
         :base(aicflm, stringName, anpm, args)
      {     

      }
      #endregion Constructors

      #region Properties 
      /// <summary>
      /// Sorting is off, so rows keep the order of the underlying results collection.
      /// </summary>
      public override bool SupportsSorting
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// This model is read/only, it does not support any edit operations
      /// </summary>
      public override bool AllowNew
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Together with AllowNew and AllowEdit, this leaves the grid unable to insert, delete or
      /// change rows.
      /// </summary>
      public override bool AllowRemove
      {
         get
         {
            return false;
         }
      }

      public override bool AllowEdit
      {
         get
         {
            return false;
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
         // Reused for all six fields. Each block fetches a field by name, adds a unitized
         // definition, and then adjusts the definition it just added.
         IField supportField = null;
         supportField = CollectionFieldListManager.Field("GutterSectionsResults_Distance");
         // The default is a literal 0.0, not a value read from the field. The two lines after this
         // Add reach the new definition through FieldDefinitions[Count - 1], so they must stay
         // directly after it; moving them would lock some other definition. They set ReadOnly and
         // SetSupportsSetValues(false) on this definition.
         FieldDefinitions.Add(
            new UnitizedDomainFieldDefinition(
               this, supportField, supportField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowthroughDepth)]));

         ((FieldDefinitionBase) FieldDefinitions[(FieldDefinitions.Count - 1)]).ReadOnly = true;
         (FieldDefinitions[(FieldDefinitions.Count - 1)] as DomainFieldDefinition).SetSupportsSetValues(false);
         
         // Elevation gets the Elevation formatter, while distance above uses FlowthroughDepth, so
         // the two columns can show different precision and units.
         supportField = CollectionFieldListManager.Field("GutterSectionsResults_Elevation");
         FieldDefinitions.Add(
             new UnitizedDomainFieldDefinition(
                this, supportField, supportField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]));

         ((FieldDefinitionBase) FieldDefinitions[(FieldDefinitions.Count - 1)]).ReadOnly = true;
         (FieldDefinitions[(FieldDefinitions.Count - 1)] as DomainFieldDefinition).SetSupportsSetValues(false);
         
         // Flow follows the same pattern: add, then lock the last entry.
         supportField = CollectionFieldListManager.Field("GutterSectionsResults_Flow");
         FieldDefinitions.Add(
                  new UnitizedDomainFieldDefinition(
                     this, supportField, supportField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

         ((FieldDefinitionBase) FieldDefinitions[(FieldDefinitions.Count - 1)]).ReadOnly = true;
         (FieldDefinitions[(FieldDefinitions.Count - 1)] as DomainFieldDefinition).SetSupportsSetValues(false);
         
         // Depth uses the depth formatter and spread the Length103 formatter, so their
         // display precision and units differ from the distance column.
         supportField = CollectionFieldListManager.Field("GutterSectionsResults_Depth");
         FieldDefinitions.Add(
            new UnitizedDomainFieldDefinition(
               this, supportField, supportField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]));

         ((FieldDefinitionBase) FieldDefinitions[(FieldDefinitions.Count - 1)]).ReadOnly = true;
         (FieldDefinitions[(FieldDefinitions.Count - 1)] as DomainFieldDefinition).SetSupportsSetValues(false);
         
         // Spread uses the Length103 formatter. Its ReadOnly and SetSupportsSetValues lines again
         // address the entry at Count - 1.
         supportField = CollectionFieldListManager.Field("GutterSectionsResults_Spread");
         FieldDefinitions.Add(
            new UnitizedDomainFieldDefinition(
               this, supportField, supportField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length103)]));

         ((FieldDefinitionBase) FieldDefinitions[(FieldDefinitions.Count - 1)]).ReadOnly = true;
         (FieldDefinitions[(FieldDefinitions.Count - 1)] as DomainFieldDefinition).SetSupportsSetValues(false);
         
         // Velocity is added last, so the definitions are appended in the order distance,
         // elevation, flow, depth, spread, velocity.
         supportField = CollectionFieldListManager.Field("GutterSectionsResults_Velocity");
         FieldDefinitions.Add(
            new UnitizedDomainFieldDefinition(
               this, supportField, supportField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)]));

         ((FieldDefinitionBase) FieldDefinitions[(FieldDefinitions.Count - 1)]).ReadOnly = true;
         (FieldDefinitions[(FieldDefinitions.Count - 1)] as DomainFieldDefinition).SetSupportsSetValues(false);
      }

      /// <summary>
      /// Populates the collection of ColumnDefinitions that will be displayed to the user in the Details View (ListView-ish).
      /// Field Definitions must be created before this method is Invoked.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         // Each name must match a field name used in InitializeFieldDefinitions. The order of
         // these six Adds sets the on-screen column order, which here mirrors the definition
         // order, and every column gets width 15.
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("GutterSectionsResults_Distance"), 15));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("GutterSectionsResults_Elevation"), 15));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("GutterSectionsResults_Flow"), 15));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("GutterSectionsResults_Depth"), 15));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("GutterSectionsResults_Spread"), 15));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("GutterSectionsResults_Velocity"), 15));
      }
      #endregion  Methods  

   }
}
