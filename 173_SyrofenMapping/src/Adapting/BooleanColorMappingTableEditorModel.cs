/*
 * Restricts a color mapping table's compare value to a pick-only true/false choice. While the base
 * constructor builds the field definitions, it calls the NewCompareValueFieldDefinition override
 * below, which returns a ChoiceDomainFieldDefinition. The constructor body then finds that
 * definition by name and fills in its choices.
 */
#region Using Statements

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Contains all state required to display/modify a color code's boolean comparison
	/// </summary>
	public class BooleanColorMappingTableEditorModel : ColorMappingTableEditorModel
	{
		#region Constructors

		/// <summary>
		/// Static creation of objects contained in the editor model
		/// </summary>
		public BooleanColorMappingTableEditorModel(IElementListManager listManager, 
			string name, 
			NumericPresentationManager npm,
			IField initialField) : 
			base(listManager, name, npm, initialField)
		{
			// The cast holds only because the override produced this definition. Each choice is a
			// DictionaryEntry pairing localized text with a bool, which is why Key is displayed
			// and Value is stored.
			ChoiceDomainFieldDefinition fdef = (ChoiceDomainFieldDefinition)FieldDefinitionNamed("CompareValue");
			System.Collections.IList choices = new System.Collections.ArrayList();
			choices.Add(new System.Collections.DictionaryEntry(TextManager.Current["True", new string[0]], true));
			choices.Add(new System.Collections.DictionaryEntry(TextManager.Current["False", new string[0]], false));

			fdef.PickOnly = true;
			fdef.Choices = choices;
			fdef.ChoiceDisplayMember = "Key";
			fdef.ChoiceValueMember = "Value";
		}

		#endregion

		#region Protected Methods

		protected override IFieldDefinition NewCompareValueFieldDefinition()
		{
            // The field bound is CompareExactValue, but the definition is named CompareValue,
            // which is the name the constructor and the column setup look up.
            IField boolField = FieldNamed("CompareExactValue");
			return new ChoiceDomainFieldDefinition(this,
													boolField,
													"CompareValue",
													false);
		}

		#endregion
	}
}
