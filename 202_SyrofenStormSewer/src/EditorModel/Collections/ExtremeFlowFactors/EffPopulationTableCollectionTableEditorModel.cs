/*
 * Shows an extreme-flow-factor table keyed on contributing population. The population definition
 * and column are added first, then the base appends the extreme flow factor. Population therefore
 * takes the left column, with a width of 15.
 */
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors
{
  public class EffPopulationTableCollectionTableEditorModel : EffTableCollectionTableEditorModelBase
  {
    #region Constructors

    public EffPopulationTableCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
      : base(aicflm, stringName, anpm, args)
    {
    }

    #endregion

    #region Protected Method

    protected override void InitializeFieldDefinitions()
    {
      // Despite its variable name, this holds the contributing population field, whose type
      // supplies the numeric formatter.
      IEditField efBaseLoadEditField = CollectionFieldListManager.Field("EffTableCurve_ContributingPopulation") as IEditField;

      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue,
        NumericPresentationManager[((IDomainField)efBaseLoadEditField).FieldType.NumericFormatterName]));

      // Calling the base last keeps the definition order matching the column order.
      base.InitializeFieldDefinitions();
    }

    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EffTableCurve_ContributingPopulation"), 15));
      base.InitializeColumnDefinitions();
    }

    #endregion
  }
}
