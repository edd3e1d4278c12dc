/*
 * Table editor for a depth–width curve with two unitized columns, elevation and width, each 15
 * wide. Each field definition takes its formatter from the one named on its own field's type. The
 * columns find their definitions by the same field names used when the definitions are built, so
 * the names must match in both methods.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.CatalogConduitClasses
{
  public class IrregClosedDepthWidthCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
  {
    #region Constructors

    public IrregClosedDepthWidthCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
                                                      NumericPresentationManager anpm, CollectionEventArgs arguments) : base(aicflm, stringName, anpm, arguments)
    {
    }

    #endregion //Constructors
    #region Methods

    protected override void InitializeFieldDefinitions()
    {
      IField ifield = null;

      ifield = CollectionFieldListManager.Field("IrregClosedDepthWidthCurve_IrregClosedElevation");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue, NumericPresentationManager[((IDomainField)ifield).FieldType.NumericFormatterName]));

      ifield = CollectionFieldListManager.Field("IrregClosedDepthWidthCurve_IrregClosedWidth");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue, NumericPresentationManager[((IDomainField)ifield).FieldType.NumericFormatterName]));
    }

    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregClosedDepthWidthCurve_IrregClosedElevation"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregClosedDepthWidthCurve_IrregClosedWidth"), 15));
    }

    #endregion
  }
}
