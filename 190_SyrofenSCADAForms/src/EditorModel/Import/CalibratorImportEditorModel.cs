/*
 * Editor model for a calibrator import element that adds a data set label field to the fields set
 * up by the shared import base, and lists that field among the element properties along with the
 * base's historical date-time and ignore-inactive entries.
 */
namespace Syrofen.SCADA.Forms.EditorModel.Import
{
   public class CalibratorImportEditorModel :
       ImportEditorModelBase
   {
      #region Private constants

      public const string FIELD_DATA_SET_LABEL = "FieldDataSetLabel";

      #endregion

      #region Constructors

      public CalibratorImportEditorModel(string name, Manager.Import.CalibratorImportElement element) : base(name, element)
      {
      }

      #endregion

      #region Member methods

      protected override void InitializeFieldDefinitions()
      {
         // Base fields are registered first, so the data set label field is added after them.
         base.InitializeFieldDefinitions();

         Syrofen.Support.Support.IField field = null;

         // The same constant names the label attribute and the element attribute this field binds
         // to.
         field = new Framework.Manager.ObjectAttributeModel(NewFieldDataSetLabelAttributeDefinition(), Element, FIELD_DATA_SET_LABEL);
         FieldDefinitions.Add(Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
      }

      private Framework.Manager.IAttributeDefinition NewFieldDataSetLabelAttributeDefinition()
      {
          return NewLabelAttributeDefinition(FIELD_DATA_SET_LABEL);
      }

      #endregion

      #region Properties

      protected override string[] ElementProperties
      {
         get
         {
            // A new array is built on each read.
            return new string[]
                              {
                                 HISTORICAL_DATE_TIME,
                                 IGNORE_INACTIVE_ELEMENTS,
                                 FIELD_DATA_SET_LABEL
                              };
         }
      }

      #endregion
   }
}
