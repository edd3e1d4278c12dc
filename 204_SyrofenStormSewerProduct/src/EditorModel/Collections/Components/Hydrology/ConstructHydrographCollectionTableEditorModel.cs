/*
 * Edits a user-built hydrograph as a two-column table of time and flow values that rows can be
 * added to, edited in and removed from. Both fields are looked up by name in the collection field
 * list manager. InitializeFieldDefinitions wraps them in definitions with their default values and
 * formatters, InitializeColumnDefinitions finds those definitions again by name, and
 * GraphFieldDefinitions plots flow against time from the same two fields.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology
{
   #region Enumerations

   #endregion

   #region Delegates
   #endregion

   public class ConstructHydrographCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Constructors
      public ConstructHydrographCollectionTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName,NumericPresentationManager anpm,CollectionEventArgs e)
         :base(aicflm, stringName, anpm, e)
      {
      }
      #endregion

      #region Methods

      /// <summary>
      /// Unlike the compare and result tables, rows may be added, edited and removed here.
      /// </summary>
      public override bool AllowNew
      {
         get { return true; }
      }

      public override bool AllowEdit
      {
         get { return true; }
      }

      public override bool AllowRemove
      {
         get { return true; }
      }

      //Creates and initializes the domain field definitions from CollectionFieldListManager.
      protected override void InitializeFieldDefinitions()
      {
         // Reused for both lookups; each definition takes its default value from IEditField and
         // its formatter from the name on its domain field type.
         IField field = null;

         // time field
         field = CollectionFieldListManager.Field("ConstructHydrographCollection_Time");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                 field,
                                                                 field.Name,
                                                                 (field as IEditField).DefaultValue,
                                 this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

         // flow field
         field = CollectionFieldListManager.Field("ConstructHydrographCollection_Flow");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                 field,
                                                                 field.Name,
                                                                 (field as IEditField).DefaultValue,
                                 this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

      }

      //Creates and initializes the data and label columns.
      protected override void InitializeColumnDefinitions()
      {
        // Finds the definitions by the names used in InitializeFieldDefinitions, so those
        // definitions must already exist; columns appear time first, then flow, each 15 wide.
        this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ConstructHydrographCollection_Time"), 15));        
        this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ConstructHydrographCollection_Flow"), 15));

      }

      /// <summary>
      /// The collection graph model is used to plot data defined in the CollectionFieldListManagers.
      /// </summary>
      protected override IGraphFieldDefinition[] GraphFieldDefinitions()
      {
         // Time goes on the bottom axis and flow on the left, each formatted with the same
         // formatter its table column uses.
         IGraphFieldDefinition [] gfds = new IGraphFieldDefinition[2];
         
         IUnitizedField fieldX = CollectionFieldListManager.Field("ConstructHydrographCollection_Time") as IUnitizedField;
         gfds[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), fieldX, NumericPresentationManager[(fieldX as IDomainField).FieldType.NumericFormatterName]);
         
         IUnitizedField fieldY = CollectionFieldListManager.Field("ConstructHydrographCollection_Flow") as IUnitizedField;
         gfds[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), fieldY, NumericPresentationManager[(fieldY as IDomainField).FieldType.NumericFormatterName]);

         return gfds;
      }
      #endregion

   }
}
