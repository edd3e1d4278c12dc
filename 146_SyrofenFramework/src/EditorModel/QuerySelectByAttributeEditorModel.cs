/*
 * Editor model with one integer field, SelectionType, shown as a pick-only choice list of four
 * localized entries whose stored values are 0 to 3. InitializeFieldDefinitions binds an attribute
 * field to the SelectionType property by name, and ElementProperties lists that same name.
 * HandleSelectionTypeList supplies the entries whenever the choice field asks for them.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	public class QuerySelectByAttributeEditorModel : SingleElementEditorModelBase
	{
		/// <summary>
		/// Starts at 0, which is the value of the first choice entry.
		/// </summary>
		private int m_intSelectionType;

		public QuerySelectByAttributeEditorModel()
			: base("QuerySelectByAttributeEditorModel", null)
		{
		}

		public int SelectionType
		{
			get { return m_intSelectionType; }
			set { m_intSelectionType = value; }
		}

		protected override void InitializeFieldDefinitions()
		{
			IAttributeDefinition selectionTypeAttributeDef = new
				DisconnectedAttributeDefinition("SelectionType", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
				"SelectionTypeLabel", string.Empty, string.Empty, 0);

			IField selectionTypeField = new ObjectAttributeModel(selectionTypeAttributeDef, this, "SelectionType");
			// The casts below all target the definition just added at the end of FieldDefinitions.
			// ChoiceDisplayMember "Key" shows each entry's localized text, and ChoiceValueMember
			// "Value" supplies the int that is stored.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, selectionTypeField, selectionTypeField.Name));		
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleSelectionTypeList);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
		}

		protected override string[] ElementProperties
		{
			get
			{
				string[] properties = new string[]{"SelectionType"};
				return properties;
			}
		}

		/// <summary>
		/// Builds a new list on every call and does not read fd or intID. Values run 0 to 3 in list
		/// order, so picking the second entry sets SelectionType to 1.
		/// </summary>
		private IList HandleSelectionTypeList(IFieldDefinition fd, int intID) 
		{
			IList lstSelectionTypes = new ArrayList(4);

			lstSelectionTypes.Add(new DictionaryEntryEx(TextManager.Current["SelectionType_CreateNewSelection"], 0, DictionaryEntryExStringType.Key));
			lstSelectionTypes.Add(new DictionaryEntryEx(TextManager.Current["SelectionType_AddToCurrentSelection"], 1, DictionaryEntryExStringType.Key));
			lstSelectionTypes.Add(new DictionaryEntryEx(TextManager.Current["SelectionType_RemoveFromCurrentSelection"], 2, DictionaryEntryExStringType.Key));
			lstSelectionTypes.Add(new DictionaryEntryEx(TextManager.Current["SelectionType_SelectInCurrentSelection"], 3, DictionaryEntryExStringType.Key));

			return lstSelectionTypes;
		}
	}
}
