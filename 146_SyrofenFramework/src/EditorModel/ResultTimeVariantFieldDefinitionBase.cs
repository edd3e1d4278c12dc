/*
 * Serves as the base for result fields whose values vary over time. GetFieldValue reads the value
 * for an element at the active scenario's active time step. Missing results, NaN values and read
 * failures all become DefaultNullValue, unless GetValueDelegate replaces the lookup.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel {
	public abstract class ResultTimeVariantFieldDefinitionBase : ResultFieldDefinitionBase {
		protected IResultTimeVariantField ResultTimeVariantField {
			get {
				// Relies on ResultField being the IResultTimeVariantField that was handed to the
				// constructor.
				return (IResultTimeVariantField)ResultField;
			}
		}

		public ResultTimeVariantFieldDefinitionBase(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager)
			: base(amodel, resultField, scenarioManager) {
		}
		#region abstract method implementation
		protected override object GetFieldValue(int aid) {
			if (GetValueDelegate == null) {
				int scenarioId = ScenarioManager.ActiveScenarioID;
				if (ResultField.HasResults(scenarioId)) {
					try {
						// The time step comes from the active scenario element, which must be an
						// IScenario, or the cast throws into the catch below.
						object tempObject = ResultTimeVariantField.GetValue(
							aid,
							scenarioId,
							((IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID)).ActiveTimeStep);
						if (tempObject is Double && Double.IsNaN((Double)tempObject)) {
							return DefaultNullValue();
						} else {
							return tempObject;
						}
					} catch (Exception err) {
						TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", err.ToString());
						return DefaultNullValue();
					}
				} else
					return DefaultNullValue();
			} else
				return GetValueDelegate(this, aid);
		}
		#endregion
	}
}
