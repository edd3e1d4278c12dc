/*
 * Edits the time settings of one storm event curve element through six fields bound by name to
 * properties of that element: Label, ReturnEvent in years, StartTime, Increment and EndTime in
 * seconds, and a unitless SnowCatchFactor. Each field gets GetReadOnly as its read-only delegate,
 * so the one flag given to the constructor locks or unlocks all six together, and no member
 * changes it later. A subclass that calls this method first and then appends fields keeps these
 * six at indices 0 to 5.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
   public class StormEventCurveTimeSettingsElementEditorModel : SingleElementEditorModelBase
   {
      #region Fields

      /// <summary>
      /// Set once in the constructor and only read through IsReadOnly afterwards.
      /// </summary>
      bool m_boolReadOnly;

      #endregion

      public StormEventCurveTimeSettingsElementEditorModel(string asName, NumericPresentationManager anpm, object aoElement, bool readOnly) : base(asName, anpm, aoElement)
      {
         m_boolReadOnly = readOnly;
      }

      #region Overrides of ElementEditorModelBase

      protected override string[] ElementProperties
      {
         // Returns an empty array; the fields shown come from InitializeFieldDefinitions.
         get { return new string[0]; }
      }

      #endregion

      #region Overrides of DisconnectedObjectEditorModelBase

      protected override void InitializeFieldDefinitions()
      {
         // The two locals are reused for each field in turn. Each definition is added, and its
         // read-only delegate set on the last list entry, before the next field overwrites them.
         IAttributeDefinition definition = null;
         IField field = null;

         // Label is a string with no unit and no formatter, so it is created through the
         // NewFieldDefinition factory rather than as a UnitizedFieldDefinition.
         definition = new DisconnectedAttributeDefinition("Label", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "TimeSettings_Label", string.Empty, string.Empty, string.Empty);
         field = new ObjectAttributeModel(definition, Element, "Label");
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;

         // Both the attribute's format string and the formatter looked up below come from
         // ShortMediumYearFrequency. Values are in years and default to 0.0.
         definition = new DisconnectedAttributeDefinition("ReturnEvent", typeof(double), StandardNumericFormatters.ShortMediumYearFrequency.ToString().ToLowerInvariant(), Unit.Years, ChoiceValidaterFactory.Current.None(), "TimeSettings_ReturnEventLabel", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "ReturnEvent");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumYearFrequency)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;

         // StartTime, Increment and EndTime are stored in seconds, default to 0.0 and use the
         // elapsed-time formatter. The validator passed is ChoiceValidaterFactory.Current.None(),
         // and this class does not compare the three values with each other.
         definition = new DisconnectedAttributeDefinition("StartTime", typeof(double), StandardNumericFormatters.ShortMediumElapsedTime.ToString().ToLowerInvariant(), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "TimeSettings_StartTimeLabel", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "StartTime");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumElapsedTime)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;

         definition = new DisconnectedAttributeDefinition("Increment", typeof(double), StandardNumericFormatters.ShortMediumElapsedTime.ToString().ToLowerInvariant(), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "TimeSettings_IncrementLabel", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "Increment");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumElapsedTime)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;

         definition = new DisconnectedAttributeDefinition("EndTime", typeof(double), StandardNumericFormatters.ShortMediumElapsedTime.ToString().ToLowerInvariant(), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "TimeSettings_EndTimeLabel", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "EndTime");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumElapsedTime)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;

         // SnowCatchFactor is the only one of the six fields that defaults to 1.0 instead of 0.0,
         // and it carries no unit.
         definition = new DisconnectedAttributeDefinition("SnowCatchFactor", typeof(double), StandardNumericFormatters.ShortMediumCoefficient.ToString().ToLowerInvariant(), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "TimeSettings_SnowCatchFactorLabel", string.Empty, string.Empty, 1.0);
         field = new ObjectAttributeModel(definition, Element, "SnowCatchFactor");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumCoefficient)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;
      }

      #endregion

      #region Properties

      protected bool IsReadOnly
      {
         get { return m_boolReadOnly; }
      }

      #endregion

      #region Methods

      protected bool GetReadOnly(IFieldDefinition fd, int id)
      {
         // Ignores both the field and the row id, so every field using this delegate gets the same
         // answer.
         return IsReadOnly;
      }

      #endregion
   }
}
