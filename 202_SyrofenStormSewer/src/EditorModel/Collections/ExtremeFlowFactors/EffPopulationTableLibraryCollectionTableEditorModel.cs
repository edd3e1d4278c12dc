/*
 * Shows a library version of the population versus extreme flow factor table. Population uses a
 * fixed four-significant-digit formatter rather than its field type's, and the base appends the
 * extreme flow factor definition and column after it. Unlike the base load library table, values
 * stay settable here.
 */
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors
{
  public class EffPopulationTableLibraryCollectionTableEditorModel : EffTableLibraryCollectionTableEditorModelBase
  {
    #region Constructors

    public EffPopulationTableLibraryCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
      : base(aicflm, stringName, anpm)
    {
    }

    #endregion

    #region Protected Method

    protected override void InitializeFieldDefinitions()
    {
      IEditField efBaseLoadEditField = CollectionFieldListManager.Field("EffTableCurve_ContributingPopulation") as IEditField;

      // The formatter name comes from the standard formatter set, so the field type's own
      // formatter is ignored.
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue,
        NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TextFourSigDigRaw)]));

      base.InitializeFieldDefinitions();
    }

    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EffTableCurve_ContributingPopulation"), 15));
      // The population column precedes the base's extreme flow factor column.
      base.InitializeColumnDefinitions();
    }


    #endregion
  }
}
