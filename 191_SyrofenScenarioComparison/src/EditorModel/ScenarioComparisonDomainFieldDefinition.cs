/*
 * Read-only column for a plain value (boolean, integer or text) of one alternative's field.
 * Appending the active alternative id gives each column of a scenario pair its own name, and
 * FieldName keeps the bare name for difference lookups.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel {
	public class ScenarioComparisonDomainFieldDefinition : DomainFieldDefinition, IScenarioComparisonFieldDefinition {
		public string FieldName {
			get { return Attribute.Name; }
		}

		public override bool SupportsSetValues {
			get { return false; }
		}

		public ScenarioComparisonDomainFieldDefinition(IElementEditorModel editorModel, IField field)
			: base(editorModel, field, field.Name + (field is Syrofen.Domain.IAlternativeField ? ((Syrofen.Domain.IAlternativeField)field).ActiveAlternativeID.ToString() : string.Empty), string.Empty) {
		}
	}
}
