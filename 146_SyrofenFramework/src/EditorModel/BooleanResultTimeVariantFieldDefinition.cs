/*
 * Shows a Boolean result field whose values vary over time as localized "True"/"False" text at the
 * current time step. For Boolean fields it also supplies a read-only pick list of those same two
 * strings. GetValue wraps the time-step lookup inherited from ResultTimeVariantFieldDefinitionBase
 * and turns a bool into TextManager.Current text. AsChoiceFieldDefinition creates its choice
 * definition lazily, once per instance, and HandleBooleanChoices fills it. This keeps each
 * displayed value equal to one list entry.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel {
	public class BooleanResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase {
		/// <summary>
		/// Created on the first Boolean call to AsChoiceFieldDefinition and then reused for this
		/// instance.
		/// </summary>
		private IChoiceFieldDefinition m_booleanCFD;

		public BooleanResultTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager)
			: base(amodel, resultField, scenarioManager) {
		}

		#region IFieldDefinition Members
		public override IChoiceFieldDefinition AsChoiceFieldDefinition() {
			if (FieldDataType == FieldDataType.Boolean) {
				if (m_booleanCFD == null) {
					// EditorModel must be an IElementEditorModel, or this cast throws.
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

		public override object GetValue(int aid) {
			object tempObject = base.GetValue(aid);
			// For example, a stored true at the active time step becomes
			// TextManager.Current["True"]; any non-bool value is returned as is.
			if (tempObject is bool) {
				bool tempbool = (bool)tempObject;
				if (tempbool)
					return TextManager.Current["True"];
				else
					return TextManager.Current["False"];
			} else {
				return tempObject;
			}
		}
		#endregion


		#region Delegated IChoiceDomainFieldDefinition methods
		/// <summary>
		/// Returns a new list on each call, with matching key and value text for "True" and then
		/// "False".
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
