/*
 * Reads one result value for a choice cell in an energy cost time-variant table. The scenario
 * comes from the row at position aid, and the element id is the same for every row. Missing
 * results, exceptions from the result field and NaN values all produce the default null value.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
   public class EnergyCostResultTimeVariantChoiceFieldDefinition : ChoiceResultTimeVariantFieldDefinition
   {
      #region Constructors (1)

      public EnergyCostResultTimeVariantChoiceFieldDefinition(IElementEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager)
         : base(amodel, resultField, scenarioManager) { }

      #endregion Constructors

      #region Protected methods (1)

      protected override object GetFieldValue(int aid)
      {
          // The casts run before the try block, so an editor model that is not an
          // EnergyCostsTimeVariantTableEditorModelBase throws to the caller and is not traced.
          int scenarioId = ((EnergyCostsTimeVariantTableEditorModelBase)EditorModel).GetElementAtPosition(aid).ScenarioId;
          int elementId = ((EnergyCostsTimeVariantTableEditorModelBase)EditorModel).ElementId;

         if (ResultTimeVariantField.HasResults(scenarioId))
         {
            try
            {
               object value = ResultTimeVariantField.GetValue(elementId, scenarioId, aid);
               // NaN is mapped to the same default null value as missing results, so the caller
               // cannot tell the two cases apart.
               if (value is double && double.IsNaN((double)value))
                  return DefaultNullValue();

               return value;
            }
            catch (Exception e)
            {
               TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", e.ToString());
               return DefaultNullValue();
            }
         }
         else
            return DefaultNullValue();
      }

      #endregion Protected methods

   }
}
