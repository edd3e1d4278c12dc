/*
 * Read-only column for a real-valued field of one alternative, formatted by the supplied
 * NumericFormatter. Its name gets the active alternative id appended, so the two columns of a pair
 * have different names, while FieldName returns the bare attribute name used to check for
 * differences.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ScenarioComparison.EditorModel {
	public class ScenarioComparisonUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition, IScenarioComparisonFieldDefinition {
		public string FieldName {
			get { return Attribute.Name; }
		}

		public override bool SupportsSetValues {
			get { return false; }
		}

		public ScenarioComparisonUnitizedDomainFieldDefinition(IElementEditorModel editorModel, IField field, NumericFormatter anf)
			: base(editorModel, field, field.Name + (field is Syrofen.Domain.IAlternativeField ? ((Syrofen.Domain.IAlternativeField)field).ActiveAlternativeID.ToString() : string.Empty), double.NaN, anf) {
		}
	}
}
