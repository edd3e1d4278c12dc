/*
 * Two-column table that compares which alternative each scenario uses, with one row per
 * alternative type. Each row's element id is the type's Id. Each column wraps a
 * ComparisonAlternativeField bound to one scenario, so a cell holds that scenario's alternative
 * for the row's type.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
	public class ComparisonAlternativesTableEditorModel : ComparisonTableEditorModelBase
	{
		private AlternativeTypeCollection alternativeTypes;

		public ComparisonAlternativesTableEditorModel(AlternativeTypeCollection alternativeTypes, IScenario scenario1, IScenario scenario2)
			: base(scenario1, scenario2)
		{
			this.alternativeTypes = alternativeTypes;
			// Columns are built only after alternativeTypes is set, because both fields are given
			// that collection.
			InitializeFieldDefinitions();
		}

		#region ITableEditorModel Members

		public override string GetRowLabelAt(int aindex)
		{
			return AlternativeTypes[aindex].Label;
		}

		/// <summary>
		/// Returns the type's Id, not the row index, so lookups for a row receive an alternative
		/// type id.
		/// </summary>
		public override int ElementIdAt(int aiPosition)
		{
			return AlternativeTypes[aiPosition].Id;
		}

		public override int Count
		{
			get { return AlternativeTypes.Count; }
		}

		#endregion

		#region overrides

		public override string Label
		{
			get { return string.Empty; }
		}

		protected override void InitializeFieldDefinitions()
		{
			IFieldDefinition fieldDef;

			fieldDef = new DomainFieldDefinition(
					this, new ComparisonAlternativeField(Scenario1, AlternativeTypes), "Scenario1", string.Empty);
			FieldDefinitions.Add(fieldDef);
			ColumnDefinitions.Add(new ColumnDefinition(fieldDef, 15));

			fieldDef = new DomainFieldDefinition(
					this, new ComparisonAlternativeField(Scenario2, AlternativeTypes), "Scenario2", string.Empty);
			FieldDefinitions.Add(fieldDef);
			ColumnDefinitions.Add(new ColumnDefinition(fieldDef, 15));
		}

		#endregion

		#region protected properties
		protected AlternativeTypeCollection AlternativeTypes
		{
			get { return alternativeTypes; }
		}

		#endregion
	}
}
