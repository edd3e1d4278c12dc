/*
 * Reads one result value for a cell in an energy cost time-variant table. The editor model gives
 * the scenario of the row at position aid and a single element id, and the result field is then
 * queried for that element, scenario and aid. Missing results or a failed query give the default
 * null value, and a NaN result comes back as the text "(N/A)".
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
   public class EnergyCostNonUnitizedResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase
   {
      #region Constructors 

      public EnergyCostNonUnitizedResultTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager)
         : base(amodel, resultField, scenarioManager) { }

      #endregion Constructors 

      #region Protected methods 

      protected override object GetFieldValue(int aid)
      {
         object value;
         // The same aid is used both to find the row's scenario and as the third argument to
         // GetValue; the casts sit outside the try, so an editor model of another type throws here
         // instead of being logged.
         int scenarioId = ((EnergyCostsTimeVariantTableEditorModelBase)EditorModel).GetElementAtPosition(aid).ScenarioId;
         int elementId = ((EnergyCostsTimeVariantTableEditorModelBase)EditorModel).ElementId;

         if (ResultTimeVariantField.HasResults(scenarioId))
         {
            try
            {
               value = ResultTimeVariantField.GetValue(elementId, scenarioId, aid);
            }
            catch (Exception e)
            {
               TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", e.ToString());
               return DefaultNullValue();
            }

         }
         else
            return DefaultNullValue();

         // A NaN double is replaced with a string, so callers of this method may get either a
         // number or text.
         if (value is double && double.IsNaN((double)value))
            value = "(N/A)";

         return value;
      }

      #endregion Protected methods 
   }
}
