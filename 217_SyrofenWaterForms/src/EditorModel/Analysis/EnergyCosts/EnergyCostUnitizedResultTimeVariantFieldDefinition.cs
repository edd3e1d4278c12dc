/*
 * Supplies display values for one time-variant energy cost result column in a table whose editor
 * model derives from EnergyCostsTimeVariantTableEditorModelBase. The constructor resolves the
 * field's storage unit and pairs it with the given formatter in a conversion handler.
 * GetFieldValue then reads the raw value for a row's scenario and the table's element and turns it
 * into view text through that handler. The same formatter supplies the display unit, its label and
 * the formatter editor model exposed through IUnitizedFieldDefinition.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostUnitizedResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase, IUnitizedFieldDefinition
  {

    #region Members

    private NumericConversionHandler m_numericConversionHandler;

    #endregion

    #region Constructors

    public EnergyCostUnitizedResultTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
      : base(amodel, resultField, scenarioManager)
    {
      // The result field must also implement IUnitizedField, or this cast throws before the
      // handler is built.
      Unit storageUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)resultField).StorageUnitIndex);

      m_numericConversionHandler = new NumericConversionHandler(storageUnit, numericFormatter);
    }


    #endregion

    #region Overriden Methods

    protected override object GetFieldValue(int aid)
    {

      // aid is a row position: the row's element supplies the scenario, while the element id is
      // the same for every row of the table.
      int scenarioId = ((EnergyCostsTimeVariantTableEditorModelBase)EditorModel).GetElementAtPosition(aid).ScenarioId;
      int elementId = ((EnergyCostsTimeVariantTableEditorModelBase)EditorModel).ElementId;

      if (ResultTimeVariantField.HasResults(scenarioId))
      {
        try
        {
          object val = ResultTimeVariantField.GetValue(elementId, scenarioId, aid);
          
          // NaN results become the text "(N/A)", other doubles are converted from storage units to
          // display text, and non-double values are returned unchanged.
          if (val is double)
          {
            if (double.IsNaN((double)val))
            {
              val = "(N/A)";
            }
            else
            {
              val = NumericConversionHandler.ViewStringFromStorageDouble((double)val);
            }
          }
          return val;
        }
        catch (Exception e)
        {
          // Any read or conversion failure is traced at Release level, and the row gets the
          // default null value instead of an exception.
          Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, "GetFieldValue", e.ToString());
          return DefaultNullValue();
        }

      }
      else
      {
        return DefaultNullValue();
      }

    }
    #endregion

    #region Properties

    protected NumericConversionHandler NumericConversionHandler
    {
      get
      {
        return m_numericConversionHandler;
      }
    }

    protected NumericFormatter NumericFormatter
    {
      get
      {
        return NumericConversionHandler.Formatter;
      }
    }

    #endregion

    #region IUnitizedFieldDefinition Members

    public Unit DisplayUnit
    {
      get
      {
        return NumericFormatter.DisplayUnit;
      }
    }

    public string DisplayUnitLabel
    {
      get
      {
        return DisplayUnit.Label;
      }
    }

    public NumericFormatterEditorModel NumericFormatterEditorModel()
    {
      return new NumericFormatterEditorModel(NumericFormatter.Name, ((EnergyCostsTimeVariantTableEditorModelBase)EditorModel).NumericPresentationManager);
    }

    #endregion


  }
}
