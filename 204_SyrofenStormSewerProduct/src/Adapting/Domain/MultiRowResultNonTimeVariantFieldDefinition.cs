/*
 * Shows a non-unitized, non-time-variant result field across paired rows: even positions carry the
 * base value and odd positions stay empty.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class MultiRowResultNonTimeVariantFieldDefinition : ResultNonUnitizedFieldDefinition
	{
		public MultiRowResultNonTimeVariantFieldDefinition(IEditorModel amodel, IResultField resultField, IScenarioManager scenarioManager)
				:base(amodel, resultField, scenarioManager)
		{ }

		public override object GetValueAt(int aposition)
		{
			// The base is asked for the same position, not a halved one; for example, position 4
			// returns the base value at 4, and positions 3 and -1 return null.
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
