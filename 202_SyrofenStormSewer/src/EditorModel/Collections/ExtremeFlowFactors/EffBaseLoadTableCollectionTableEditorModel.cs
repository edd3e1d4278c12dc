/*
 * Shows an extreme-flow-factor table whose first column is base load. The base load definition and
 * column are added before the base methods are called. The base then appends the extreme flow
 * factor, so base load comes first.
 */
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors
{
  public class EffBaseLoadTableCollectionTableEditorModel : EffTableCollectionTableEditorModelBase
  {
    #region Constructors

    public EffBaseLoadTableCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
      : base(aicflm, stringName, anpm, args)
    {
    }

    #endregion

    #region Protected Method

    protected override void InitializeFieldDefinitions()
    {
      // The field is cast with as, and its name, default value and field-type formatter feed the
      // definition.
      IEditField efBaseLoadEditField = CollectionFieldListManager.Field("EffTableCurve_BaseLoad") as IEditField;

      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue,
        NumericPresentationManager[((IDomainField)efBaseLoadEditField).FieldType.NumericFormatterName]));

      base.InitializeFieldDefinitions();
    }

    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EffTableCurve_BaseLoad"), 15));
      // Called after adding this table's own column, so the extreme flow factor column follows
      // base load.
      base.InitializeColumnDefinitions();
    }

    #endregion
  }
}
