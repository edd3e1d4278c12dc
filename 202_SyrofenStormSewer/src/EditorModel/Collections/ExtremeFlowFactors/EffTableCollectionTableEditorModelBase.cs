/*
 * Supplies the extreme flow factor definition and column used by the derived curve tables. The
 * base load and population tables add their own field first and then call these methods. The
 * extreme flow factor therefore lands after their column, with width 15.
 */
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors
{
  public abstract class EffTableCollectionTableEditorModelBase : SelectableCollectionElementTableEditorModelBase
  {
    #region Constructors

    public EffTableCollectionTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
      : base(aicflm, stringName, anpm, args)
    {
    }

    #endregion

    #region Protected Methods

    protected override  void InitializeFieldDefinitions()
    {
      // Its name, default value and field-type formatter build the definition that the column
      // below looks up by the same key.
      IEditField efBaseLoadEditField = CollectionFieldListManager.Field("EffTableCurve_ExtremeFlowFactor") as IEditField;

      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue,
        NumericPresentationManager[((IDomainField)(efBaseLoadEditField)).FieldType.NumericFormatterName]));
      
    }

    protected override  void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EffTableCurve_ExtremeFlowFactor"), 15));
    }

    #endregion
  }
}
