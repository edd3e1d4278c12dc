/*
 * Shows hydrograph report results as a table with one column per supported time-series field, in
 * the order the field list manager returns them; row permissions and graph definitions come from
 * the base class.
 */
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology
{
   public class HydrographReportCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Constructors
      public HydrographReportCollectionTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName,NumericPresentationManager anpm, CollectionEventArgs e)
         :base(aicflm, stringName, anpm, e)
      {         
      }
      #endregion
      #region Methods

      //Creates and initializes the domain field definitions from CollectionFieldListManager.
      protected override void InitializeFieldDefinitions()
      {
         // Every supported field is cast to ITimeSeriesCollectionField and formatted by the
         // formatter it names; unlike the compare table, these definitions are not marked
         // read-only here.
         FieldCollection fields = CollectionFieldListManager.SupportedFields();
         for (int i = 0; i < fields.Count; i++)
         {
            ITimeSeriesCollectionField field = (ITimeSeriesCollectionField)fields[i];
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[field.NumericFormatterName]));
         }
      }

      //Creates and initializes the data and label columns.
      protected override void InitializeColumnDefinitions()
      {
         // Columns follow field definition order, each 10 wide.
         for (int i = 0; i < FieldDefinitions.Count; i++)
         {
            IFieldDefinition fd = (IFieldDefinition)FieldDefinitions[i];
            ColumnDefinitions.Add(new ColumnDefinition(fd, 10));
         }
      }

      #endregion

   }
}
