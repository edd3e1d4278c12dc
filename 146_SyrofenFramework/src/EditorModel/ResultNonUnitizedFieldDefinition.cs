/*
 * Exposes a result field to the editor and reads its values by element id while the active
 * scenario has results. When the field's data type is Boolean, it also offers a read-only
 * True/False pick list. GetFieldValue falls back to DefaultNullValue when the scenario has no
 * results, when the read throws, or when the value is NaN. If GetValueDelegate is set, that
 * delegate supplies every value instead and none of these checks run.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel {
	public class ResultNonUnitizedFieldDefinition : ResultFieldDefinitionBase {
		/// <summary>
		/// Lazily built Boolean choice definition; it stays null for fields of any other data type.
		/// </summary>
		private IChoiceFieldDefinition m_booleanCFD;
		public ResultNonUnitizedFieldDefinition(IEditorModel amodel, IResultField resultField, IScenarioManager scenarioManager)
			: base(amodel, resultField, scenarioManager) {
		}

		#region IFieldDefinition Members

		public override IChoiceFieldDefinition AsChoiceFieldDefinition() {
			// Returns null for non-Boolean fields; a Boolean field gets the same cached instance
			// on every call.
			if (FieldDataType == FieldDataType.Boolean) {
				if (m_booleanCFD == null) {
					m_booleanCFD = new ChoiceDomainFieldDefinition((IElementEditorModel)this.EditorModel, ResultField, ResultField.Name, false);
					((ChoiceDomainFieldDefinition)m_booleanCFD).ChoiceDisplayMember = "Key";
					((ChoiceDomainFieldDefinition)m_booleanCFD).ChoiceValueMember = "Value";
					((ChoiceDomainFieldDefinition)m_booleanCFD).PickOnly = true;
					((ChoiceDomainFieldDefinition)m_booleanCFD).ReadOnly = true; // just do indefinite for now, though we could do this conditional on context sensitive stuff.
					((ChoiceDomainFieldDefinition)m_booleanCFD).ChoicesDelegate = HandleBooleanChoices;
				}
				return m_booleanCFD;
			} else {
				return null;
			}
		}

		#endregion

		#region abstract methods.

		protected override object GetFieldValue(int aid) {
			// A non-null GetValueDelegate bypasses the result check, the NaN mapping and the
			// exception handling entirely.
			if (GetValueDelegate == null) {
				int scenarioId = ScenarioManager.ActiveScenarioID;
				// Only the active scenario is checked for results, while the read below passes
				// just the element id.
				if (ResultField.HasResults(scenarioId)) {
					// this test is to catch the scenario where the hot start network is loaded.
					try {
						object tempObject = ResultField.GetValue(aid);
						// A double NaN, for example from an element without a computed value, is
						// shown as the default null rather than as NaN.
						if (tempObject is Double && Double.IsNaN((Double)tempObject)) {
							return DefaultNullValue();
						}
						return tempObject;
					} catch {
						return DefaultNullValue();
					}
				} else
					return DefaultNullValue();
			} else
				return GetValueDelegate(this, aid);
		}

		#endregion

		#region Delegated IChoiceDomainFieldDefinition methods
		/// <summary>
		/// Builds two entries whose key and value are both the localized text, in the order "True"
		/// then "False".
		/// </summary>
		private IList HandleBooleanChoices(IFieldDefinition fd, int id) {
			IList options = new ArrayList(2);
			options.Add(new DictionaryEntryEx(TextManager.Current["True"], TextManager.Current["True"]));
			options.Add(new DictionaryEntryEx(TextManager.Current["False"], TextManager.Current["False"]));
			return options;
		}
		#endregion
	}
}
