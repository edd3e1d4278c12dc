/*
 * Read-only collection column that takes each row's count from a separate count field. Like the
 * other comparison columns, its constructor name gets the active alternative id appended, while
 * FieldName stays the bare attribute name.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel {
	public class ScenarioComparisonCollectionDomainFieldDefinition : CollectionDomainFieldDefinition, IScenarioComparisonFieldDefinition {
		private IField countField;
		public string FieldName {
			get { return Attribute.Name; }
		}

		/// <summary>
		/// Maps the row index to an element id through the editor model and reads the count field;
		/// any value that is not an int, such as null, falls back to the base count.
		/// </summary>
		public override int CollectionCountAt(int aintIndex) {
			int id = ((IDomainElementEditorModel)EditorModel).ElementIdAt(aintIndex);
			object retVal = CountField.GetValue(id);
			if (retVal is int) {
				return (int)retVal;
			}
			return base.CollectionCountAt(aintIndex);
		}

		public override bool SupportsSetValues {
			get { return false; }
		}

		/// <summary>
		/// Reports CollectionEditorModelName as the name instead of the name passed to the base
		/// constructor.
		/// </summary>
		public override string Name {
			get { return CollectionEditorModelName; }
		}

		public ScenarioComparisonCollectionDomainFieldDefinition(IElementEditorModel editorModel, IField collectionField, IField countField, NumericPresentationManager npm)
			: base(collectionField.Name + (collectionField is Syrofen.Domain.IAlternativeField ? ((Syrofen.Domain.IAlternativeField)collectionField).ActiveAlternativeID.ToString() : string.Empty), null, editorModel, npm, collectionField) {
			this.countField = countField;
		}

		private IField CountField {
			get { return countField; }
		}
	}
}
