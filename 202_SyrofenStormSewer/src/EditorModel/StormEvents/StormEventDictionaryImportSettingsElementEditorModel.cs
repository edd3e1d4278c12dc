/*
 * Edits the settings for importing one storm event from a dictionary, adding to the depth-curve
 * time settings. The curve type is read from the engineering reference when one is given, or
 * inferred from the element's stored Duration, and fields are then added for current and new
 * depth, current and new duration, a new start time, and a snow catch factor. Which fields are
 * locked depends on the curve type, on the read-only flag, and in some cases on neither. Building
 * the fields can also write NaN into the element's Duration and NewDuration.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
   public class StormEventDictionaryImportSettingsElementEditorModel : StormEventDepthCurveTimeSettingsElementEditorModel
   {
      /// <summary>
      /// May be null. It is set only in the constructor and read through the private Reference
      /// property.
      /// </summary>
      IEngineeringReference m_reference;

      public StormEventDictionaryImportSettingsElementEditorModel(string asName, NumericPresentationManager anpm, object aoElement, bool readOnly, IEngineeringReference reference)
         : base(asName, anpm, aoElement, readOnly)
      {
         m_reference = reference;

         // Called here, after m_reference is stored, so that the guard and the curve-type lookup
         // can see the reference.
         InitializeFieldDefinitions();
      }

      protected override void InitializeFieldDefinitions()
      {
         // With no reference and an editable model, the method returns before adding anything. A
         // read-only model without a reference still gets every field.
         if (Reference == null && !IsReadOnly)
         {
            return;
         }

         // Adds the seven depth-curve fields first, so the import fields follow them in the list.
         base.InitializeFieldDefinitions();

         IAttributeDefinition definition = null;
         IField field = null;

         // Curve type is taken from the reference's TimeDataType field when there is one. Without
         // a reference, a stored duration that is a number means DimensionlessTime; otherwise Time
         // stays.
         DimensionlessRainfallCurveType curveType = DimensionlessRainfallCurveType.Time;
         if (Reference != null)
         {
            // The value is unboxed as DimensionlessRainfallCurveType, so it must be that enum or
            // its underlying integer type; otherwise the cast throws InvalidCastException.
            IField timeDataTypeField = Reference.EngineeringReferenceField("TimeDataType");
            curveType = (DimensionlessRainfallCurveType)timeDataTypeField.GetValue(Reference.Id);
         }
         else if (!Double.IsNaN(((StormEventDictionaryImportSettingsElement)Element).Duration))
         {
            curveType = DimensionlessRainfallCurveType.DimensionlessTime;
         }

         // Curves in time have no duration, so both durations are cleared to NaN on the
         // element itself. This is a real change to the element, not just to what is shown.
         if (curveType == DimensionlessRainfallCurveType.Time)
         {
            ((StormEventDictionaryImportSettingsElement)Element).Duration = Double.NaN;
            ((StormEventDictionaryImportSettingsElement)Element).NewDuration = Double.NaN;
         }

         // Depth is in inches and always locked. NewDepth, next, is given no read-only setting
         // here, unlike the fields around it.
         definition = new DisconnectedAttributeDefinition("Depth", typeof(double), StandardNumericFormatters.ShortMediumDepth.ToString().ToLowerInvariant(), Unit.Inches, ChoiceValidaterFactory.Current.None(), "DictionaryImport_Depth", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "Depth");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumDepth)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         definition = new DisconnectedAttributeDefinition("NewDepth", typeof(double), StandardNumericFormatters.ShortMediumDepth.ToString().ToLowerInvariant(), Unit.Inches, ChoiceValidaterFactory.Current.None(), "DictionaryImport_NewDepth", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "NewDepth");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumDepth)]));

         // Duration is always locked, whatever the constructor's flag.
         definition = new DisconnectedAttributeDefinition("Duration", typeof(double), StandardNumericFormatters.ShortMediumElapsedTime.ToString().ToLowerInvariant(), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "DictionaryImport_Duration", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "Duration");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumElapsedTime)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         // Example: with no reference and a Duration of 3600, the curve type becomes
         // DimensionlessTime, both durations are kept, and NewDuration stays editable. With a
         // Duration of NaN the type stays Time, both durations become NaN, and NewDuration is
         // locked.
         definition = new DisconnectedAttributeDefinition("NewDuration", typeof(double), StandardNumericFormatters.ShortMediumElapsedTime.ToString().ToLowerInvariant(), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "DictionaryImport_NewDuration", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "NewDuration");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumElapsedTime)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = curveType == DimensionlessRainfallCurveType.Time;

         // NewStartTime follows the constructor's read-only flag through GetReadOnly, like the
         // base fields.
         definition = new DisconnectedAttributeDefinition("NewStartTime", typeof(double), StandardNumericFormatters.ShortMediumElapsedTime.ToString().ToLowerInvariant(), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "DictionaryImport_NewStartTime", string.Empty, string.Empty, 0.0);
         field = new ObjectAttributeModel(definition, Element, "NewStartTime");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumElapsedTime)]));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;

         // This SnowCatchFactor entry is given no read-only setting, unlike the one the base class
         // adds with GetReadOnly.
         definition = new DisconnectedAttributeDefinition("SnowCatchFactor", typeof(double), StandardNumericFormatters.ShortMediumCoefficient.ToString().ToLowerInvariant(), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "TimeSettings_SnowCatchFactorLabel", string.Empty, string.Empty, 1.0);
         field = new ObjectAttributeModel(definition, Element, "SnowCatchFactor");
         FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ShortMediumCoefficient)]));
      }

      IEngineeringReference Reference
      {
         get { return m_reference; }
      }
   }
}
