/*
 * Shows a unitized, time-variant result field across paired rows. Even positions return the base
 * class's value, built with the given formatter, and odd positions return null.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class MultiRowUnitizedResultTimeVariantFieldDefinition : UnitizedResultTimeVariantFieldDefinitionBase
	{
		public MultiRowUnitizedResultTimeVariantFieldDefinition(IEditorModel aeditorModel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter formatter)
				: base(aeditorModel, resultField, scenarioManager, formatter)
		{ }

		public override object GetValueAt(int aposition)
		{
			// The original position goes to the base unchanged. For example, position 6 returns
			// the base value at 6. Any odd position, including negative ones such as -1, returns
			// null.
			if (aposition % 2 == 0)
			{
				return base.GetValueAt(aposition);
			}
			else
			{
				return null;
			}
		}
	}
}
