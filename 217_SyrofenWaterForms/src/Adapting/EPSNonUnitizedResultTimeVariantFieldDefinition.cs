/*
 * Produces the value for one row of an EPS results table, where each row carries a scenario id and
 * the element is fixed by the table. GetFieldValue reads the row's scenario from the editor model
 * and skips scenarios with no results. Otherwise it asks the result field for the value; an
 * exception is traced and, like missing results, gives the default null value.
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
	#region EPS Non-Unitized Result Time Variant Field
	public class EPSNonUnitizedResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase
	{
		#region Constructor
		public EPSNonUnitizedResultTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField,IScenarioManager scenarioManager)
			: base(amodel, resultField,scenarioManager)
		{
		}
		#endregion

		#region Base overrides
		protected override object GetFieldValue(int aid)
		{
			object obj;

			int scenarioId = ((EPSResultsTableEditorModel)EditorModel).GetElementAtPosition(aid).ScenarioId;
			int elementId = ((EPSResultsTableEditorModel)EditorModel).ElementId; // This is the element Id of the table's element

			if (!ResultTimeVariantField.HasResults(scenarioId))
				return DefaultNullValue();

			try
			{
				obj = ResultTimeVariantField.GetValue(elementId, scenarioId, aid);
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", e.ToString());
				return DefaultNullValue();
			}

			// A NaN double is replaced by the text under the CommonStrings_na key, so callers can
			// receive either the raw value or a string.
			if (obj is double && double.IsNaN((double)obj))
				obj = Syrofen.Support.Support.TextManager.Current["CommonStrings_na"];

			return obj;
		}
		#endregion
	}
	#endregion
}
