/*
 * Edits one property of the engine options object, ParallelFireFlowCalculations, as a pick-only
 * integer choice. The field is built from a disconnected attribute definition and bound to the
 * element under that property name. Its choices are filled on demand by a delegate that asks the
 * system for the processor count. The values offered are -1 for automatic, 0 for disabled, then
 * every count from 2 up to the number of CPUs.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	// ==============================================================================
	/// <summary>
	/// Edits the global engine user options, offering the number of parallel
	/// fire flow calculations as a choice based on the processor count.
	/// </summary>
	// ==============================================================================
	public class EngineOptionsEditorModel : SingleElementEditorModelBase
	{
		public EngineOptionsEditorModel(IEngineGlobalUserOptions engineOptions) : 
			base("EngineOptionsEditorModel", engineOptions)
		{
		}

		protected override string[] ElementProperties
		{
			get
			{
				return new String[]{"ParallelFireFlowCalculations"};
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(
				"ParallelFireFlowCalculations", typeof(int), string.Empty,
				Unit.None, ChoiceValidaterFactory.Current.None(), "ParallelFireFlowCalculationsLabel",
                String.Empty, String.Empty, (-1));

			IField field = new ObjectAttributeModel(attributeDefinition, Element, "ParallelFireFlowCalculations");
			// Display uses the translated Key and storage uses the integer Value, so the property
			// receives -1, 0 or a count.
			ChoiceFieldDefinition choiceFieldDef = new ChoiceFieldDefinition(this, field, field.Name);
			choiceFieldDef.ChoiceDisplayMember = "Key";
			choiceFieldDef.ChoiceValueMember = "Value";
			choiceFieldDef.PickOnly = true;
			choiceFieldDef.ChoicesDelegate = new ChoicesDelegate(HandleParallelFireFlowCalculationsList);
			FieldDefinitions.Add(choiceFieldDef);
		}

		private IList HandleParallelFireFlowCalculationsList(IFieldDefinition fd, int id)
		{
			uint misc;
			uint cpuCount;

			// If the processor query fails, one CPU is assumed, so only automatic and disabled are
			// offered.
			if (!SystemLibrary.GetProcessorCount(out misc, out cpuCount))
			{
				misc = 1;
				cpuCount = 1;
			}

			// The capacity covers the two fixed entries plus counts 2 through cpuCount.
			IList choices = new ArrayList((int)cpuCount + 1);
			choices.Add(new DictionaryEntryEx(TextManager.Current["parallelFireFlowCalculations_Automatic"], -1, DictionaryEntryExStringType.Key));
			choices.Add(new DictionaryEntryEx(TextManager.Current["parallelFireFlowCalculations_Disabled"], 0, DictionaryEntryExStringType.Key));

			// Starts at 2, so 1 is never offered; with 4 CPUs the values are -1, 0, 2, 3 and 4.
			for (int c = 2; c <= cpuCount; c++)
			{
				// The count is passed into the translated text, so each entry names its own
				// number.
				choices.Add(new DictionaryEntryEx(TextManager.Current["parallelFireFlowCalculations_Number", c.ToString()], c, DictionaryEntryExStringType.Key));
			}

			return choices;
		}
	}
}
