/*
 * Produces the value for one row of an EPS results table for a choice-type time-variant result
 * field. The scenario comes from the row at position aid and the element from the table's editor
 * model. Scenarios without results, NaN values and exceptions, which are traced, all give the
 * default null value; any other value from the result field is passed on unchanged.
 */
using System;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Water.Forms.EditorModel.Components;

namespace Syrofen.Water.Forms.Adapting
{
	#region EPS Result Choice Result Time Variant Field
	public class EPSResultTimeVariantChoiceFieldDefinition : ChoiceResultTimeVariantFieldDefinition
	{
		#region Constructor
		public EPSResultTimeVariantChoiceFieldDefinition(IElementEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager)
			: base(amodel, resultField, scenarioManager)
		{
		}
		#endregion

		#region Base overrides
		protected override object GetFieldValue(int aid)
		{
			int scenarioId = ((EPSResultsTableEditorModel)EditorModel).GetElementAtPosition(aid).ScenarioId;
			int elementId = ((EPSResultsTableEditorModel)EditorModel).ElementId; // This is the element Id of the table's element

			if (!ResultTimeVariantField.HasResults(scenarioId))
				return DefaultNullValue();

			try
			{
				object valueObj = ResultTimeVariantField.GetValue(elementId, scenarioId, aid);

				// NaN is not shown as text here, unlike in the non-unitized field.
				if (valueObj is double && Double.IsNaN((double)valueObj))
					return DefaultNullValue();

				return valueObj;
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", e.ToString());
				return DefaultNullValue();
			}
		}
		#endregion
	}
	#endregion
}
