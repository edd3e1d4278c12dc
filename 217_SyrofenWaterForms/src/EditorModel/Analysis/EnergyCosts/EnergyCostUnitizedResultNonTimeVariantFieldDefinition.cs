/*
 * Wraps a non-time-variant result field so that energy cost editor models can show its value as
 * formatted text in the user's display unit. The constructor builds a NumericConversionHandler
 * from the field's storage unit and the supplied formatter. GetFieldValue reads the scenario id
 * from the owning editor model, fetches the stored result for that scenario, and converts any
 * double through the handler. The display unit, its label and the formatter editor model all come
 * from that same handler, so the shown value and its unit label stay consistent.
 */
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostUnitizedResultNonTimeVariantFieldDefinition : ResultNonTimeVariantFieldDefinitionBase, IUnitizedFieldDefinition
  {
    #region Private Members
    /// <summary>
    /// Created once in the constructor and never replaced; every formatting and unit property below
    /// reads through it.
    /// </summary>
    private NumericConversionHandler m_numericConversionHandler;
    #endregion

    #region Construction and Destruction
    /// <summary>
    /// Uses the DomainElementEditorModel to access the ElementId and ScenarioManager
    /// </summary>
    public EnergyCostUnitizedResultNonTimeVariantFieldDefinition(IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
      : base(amodel, resultField, scenarioManager)
    {
      // StorageUnitIndex selects the unit the raw results are stored in, which is the unit the
      // handler converts from; the cast requires the result field to also implement
      // IUnitizedField.
      Unit resultUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)resultField).StorageUnitIndex);
      m_numericConversionHandler = new NumericConversionHandler(resultUnit, numericFormatter);
    }
    #endregion

    /// <summary>
    /// Returns, for the row identified by aid, a formatted string for a numeric result, "(N/A)" for
    /// NaN, any non-double result unchanged, or DefaultNullValue() when the scenario has no results
    /// or the read throws.
    /// </summary>
    protected override object GetFieldValue(int aid)
    {
      object resultFieldValue;

      int scenarioId;
      int elementId;

      // The owning editor model must be one of the two energy cost base types, because any model
      // that is not the table type is read as the scenario type.
      if (EditorModel is EnergyCostsNonTimeVariantTableEditorModelBase)
      {
        scenarioId = (EditorModel as EnergyCostsNonTimeVariantTableEditorModelBase).ScenarioId;
        elementId = (EditorModel as EnergyCostsNonTimeVariantTableEditorModelBase).ElementId;
      }
      else
      {
        scenarioId = (EditorModel as EnergyCostsScenarioNonTimeVariantEditorModelBase).ScenarioId;
        elementId = (EditorModel as EnergyCostsScenarioNonTimeVariantEditorModelBase).ElementId;
      }

      // Checking HasResults first avoids reading a scenario that has not been computed; such a
      // cell shows the default null value instead.
      if (ResultNonTimeVariantField.HasResults(scenarioId))
      {
        try
        {
          resultFieldValue = ResultNonTimeVariantField.GetValue(aid, scenarioId);
        }
        catch (System.Exception ex)
        {
          // A failed read is traced at Release level and becomes an empty cell, so one bad value
          // does not stop the rest of the grid from loading.
          TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", ex.ToString());
          return DefaultNullValue();
        }
      }
      else
        return DefaultNullValue();

      if (resultFieldValue is double)
      {
        // NaN has no meaningful formatted form, so it is shown as a literal marker instead of
        // being passed to the converter.
        if (double.IsNaN((double)resultFieldValue))
        {
          resultFieldValue = "(N/A)";
        }
        else
        {
          // Converts the value from the storage unit to the formatter's display unit and applies
          // the formatter's number format.
          resultFieldValue = NumericConversionHandler.ViewStringFromStorageDouble((double)resultFieldValue);
        }
      }
      return resultFieldValue;
    }

    #region	Public Properties

    protected NumericConversionHandler NumericConversionHandler
    {
      get { return m_numericConversionHandler; }
    }

    protected NumericFormatter NumericFormatter
    {
      get { return NumericConversionHandler.Formatter; }
    }

    /// <summary>
    /// The unit comes from the formatter, so changing the formatter's unit changes both the
    /// converted value and this label together.
    /// </summary>
    public Unit DisplayUnit
    {
      get { return NumericFormatter.DisplayUnit; }
    }

    public string DisplayUnitLabel
    {
      get { return DisplayUnit.Label; }
    }


    /// <summary>
    /// Takes the NumericPresentationManager from whichever of the two energy cost editor model
    /// types owns this field; the type test runs in the opposite order to GetFieldValue but covers
    /// the same two types.
    /// </summary>
    public NumericFormatterEditorModel NumericFormatterEditorModel()
    {
      if (EditorModel is EnergyCostsScenarioNonTimeVariantEditorModelBase)
      {
        return new NumericFormatterEditorModel(NumericFormatter.Name,
                                               (((EnergyCostsScenarioNonTimeVariantEditorModelBase)EditorModel)).NumericPresentationManager);
      }
      else
      {
        return new NumericFormatterEditorModel(NumericFormatter.Name,
                                               (((EnergyCostsNonTimeVariantTableEditorModelBase)EditorModel)).NumericPresentationManager);
      }
    }

    #endregion
  }
}
