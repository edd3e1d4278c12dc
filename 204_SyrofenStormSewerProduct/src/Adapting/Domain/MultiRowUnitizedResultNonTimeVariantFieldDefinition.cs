/*
 * Shows a unitized, non-time-variant result field across paired rows. Even positions return the
 * base class's value, built with the given formatter, and odd positions return null.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class MultiRowUnitizedResultNonTimeVariantFieldDefinition : UnitizedResultNonTimeVariantFieldDefinitionBase
	{
		public MultiRowUnitizedResultNonTimeVariantFieldDefinition(IEditorModel aeditorModel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter formatter)
				: base(aeditorModel, resultField, scenarioManager, formatter)
		{ }

		public override object GetValueAt(int aposition)
		{
			// The original position goes to the base unchanged. For example, position 2 returns
			// the base value at 2. Any odd position, including negative ones such as -3, returns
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
