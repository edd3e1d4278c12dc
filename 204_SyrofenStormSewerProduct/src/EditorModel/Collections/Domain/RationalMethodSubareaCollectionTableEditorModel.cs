/*
 * Subarea table model for the rational method. It keeps the base subarea fields and columns and
 * appends one runoff coefficient field definition and a matching column.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain
{
    public class RationalMethodSubareaCollectionTableEditorModel : SubareaCollectionTableEditorModelBase
    {
        #region constructors
        public RationalMethodSubareaCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion

        #region Overrides
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            IField field = null;

            field = CollectionFieldListManager.Field("SubareaCollection_RunoffCoefficient");
            // The definition takes its default from the edit field and its numeric formatter from
            // the field's domain type, so units and display precision follow the field itself.
            FieldDefinitions.Add(new
            UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
        }
        
        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();
            
            // This needs InitializeFieldDefinitions to have run first, because
            // FieldDefinitionNamed looks up the runoff coefficient definition added there and
            // gives it a width of 15.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_RunoffCoefficient"), 15));            
        }
        #endregion
    }
}
