/*
 * Two-column table that compares the calculation options of two scenarios, with one row per
 * numerical engine type, labelled with that type's label. Each column wraps a
 * ComparisonCalculationOptionField bound to one scenario and to the engine type collection.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.ScenarioComparison.EditorModel
{
	public class ComparisonCalculationOptionsTableEditorModel : ComparisonTableEditorModelBase
	{
		private NumericalEngineTypeCollection numericalEngineTypes;

		public ComparisonCalculationOptionsTableEditorModel(
                NumericalEngineTypeCollection numericalEngineTypes, IScenario scenario1, IScenario scenario2)
			: base(scenario1, scenario2)
		{
			this.numericalEngineTypes = numericalEngineTypes;
			// Columns are built only after numericalEngineTypes is assigned, because both fields
			// are given it.
			InitializeFieldDefinitions();
		}

		#region ITableEditorModel Members

		public override string GetRowLabelAt(int aindex)
		{
			return NumericalEngineTypes[aindex].Label;
		}

		public override int ElementIdAt(int aiPosition)
		{
			// Unlike the alternatives table, the element id here is the row position itself. For
			// example, row 2 has id 2, not the engine type's id.
			return aiPosition;
		}

		public override int Count
		{
			get { return NumericalEngineTypes.Count; }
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
					this, new ComparisonCalculationOptionField(Scenario1, NumericalEngineTypes), "Scenario1", string.Empty);
			FieldDefinitions.Add(fieldDef);
			ColumnDefinitions.Add(new ColumnDefinition(fieldDef, 15));

			fieldDef = new DomainFieldDefinition(
					this, new ComparisonCalculationOptionField(Scenario2, NumericalEngineTypes), "Scenario2", string.Empty);
			FieldDefinitions.Add(fieldDef);
			ColumnDefinitions.Add(new ColumnDefinition(fieldDef, 15));
		}

		#endregion

		#region protected properties
		protected NumericalEngineTypeCollection NumericalEngineTypes
		{
			get { return numericalEngineTypes; }
		}

		#endregion
	}
}
