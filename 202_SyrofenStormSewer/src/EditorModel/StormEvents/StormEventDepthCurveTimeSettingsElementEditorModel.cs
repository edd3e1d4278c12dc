/*
 * Extends the curve time settings editor with a seventh field, StormEventDepthType, which is
 * chosen from a pick-only list built from StormEventDepthTypeEnum. The base fields are built
 * first, so the new field is appended after them. It uses the same GetReadOnly delegate, so the
 * constructor's read-only flag governs it too.
 */
using System.Collections;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
   public class StormEventDepthCurveTimeSettingsElementEditorModel : StormEventCurveTimeSettingsElementEditorModel
   {
      public StormEventDepthCurveTimeSettingsElementEditorModel(string asName, NumericPresentationManager anpm, object aoElement, bool readOnly)
         : base(asName, anpm, aoElement, readOnly)
      {
      }

      protected override void InitializeFieldDefinitions()
      {
         // Runs first so the six base fields take indices 0 to 5 and the depth type field lands at
         // index 6, the last entry that the casts below modify.
         base.InitializeFieldDefinitions();

         IAttributeDefinition definition = null;
         IField field = null;

         definition = new DisconnectedAttributeDefinition("StormEventDepthType", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "TimeSettings_StormEventDepthTypeLabel", string.Empty, string.Empty, string.Empty);
         field = new ObjectAttributeModel(definition, Element, "StormEventDepthType");
         // Each choice shows its Key and stores its Value. PickOnly limits the user to the listed
         // entries.
         FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetStormEventDepthTypes;

         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetReadOnly;
      }

      IList GetStormEventDepthTypes(IFieldDefinition fd, int id)
      {
         // Builds a fresh list on every call and ignores the field and the row id.
         return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(StormEventDepthTypeEnum));
      }
   }
}
