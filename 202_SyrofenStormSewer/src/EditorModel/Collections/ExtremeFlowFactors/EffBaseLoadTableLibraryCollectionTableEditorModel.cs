/*
 * Shows a library version of the base load versus extreme flow factor table in which no cell value
 * can be set. Base load gets a fixed three-significant-digit formatter instead of its field
 * type's. The base adds the extreme flow factor definition and column after it.
 */
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors
{
  public class EffBaseLoadTableLibraryCollectionTableEditorModel : EffTableLibraryCollectionTableEditorModelBase
  {
    #region Constructors

    public EffBaseLoadTableLibraryCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
      : base(aicflm, stringName, anpm)
    {
    }

    #endregion

    #region Protected Method

    protected override void InitializeFieldDefinitions()
    {
      IEditField efBaseLoadEditField = CollectionFieldListManager.Field("EffTableCurve_BaseLoad") as IEditField;

      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
        this,
        efBaseLoadEditField,
        efBaseLoadEditField.Name,
        efBaseLoadEditField.DefaultValue,
        NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TextThreeSigDigNudgeRaw)]));

      base.InitializeFieldDefinitions();

      // This loop runs after the base call so it also covers the extreme flow factor definition
      // added there; every definition ends up with SetSupportsSetValues(false).
      for (int i = 0; i < FieldDefinitions.Count; i++)
      {
        ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
      }
    }

    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EffTableCurve_BaseLoad"), 15));
      base.InitializeColumnDefinitions();
    }

    #endregion
  }
}
