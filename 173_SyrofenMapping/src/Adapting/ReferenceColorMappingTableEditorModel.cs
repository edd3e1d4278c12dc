using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Colour mapping in which each row compares against the id of a referenced element, picked
	/// by that element's label from the elements the field refers to.
	/// </summary>
	public class ReferenceColorMappingTableEditorModel : ColorMappingTableEditorModel
	{
		public ReferenceColorMappingTableEditorModel(IElementListManager listManager, string name, NumericPresentationManager npm, IField initialField)
			: base(listManager, name, npm, initialField)
		{
			ReferenceField = initialField as IReferenceField;
		}

		/// <summary>
		/// The field whose referenced elements the compare value is picked from.
		/// </summary>
		public IReferenceField ReferenceField
		{
			get { return m_referenceField; }
			set { m_referenceField = value; }
		}

		protected override IFieldDefinition NewCompareValueFieldDefinition()
		{
			IField field = FieldNamed("CompareExactValue");
			ChoiceDomainFieldDefinition fielddef = new ChoiceDomainFieldDefinition(this, field, "CompareValue", 0);
			fielddef.PickOnly = true;
			fielddef.ChoicesDelegate = new ChoicesDelegate(Choices);
			fielddef.ChoiceDisplayMember = "Key";
			fielddef.ChoiceValueMember = "Value";
			return fielddef;
		}

		/// <summary>
		/// The labels of the referenced elements, each with its id as value.
		/// </summary>
		private IList Choices(IFieldDefinition fieldDefinition, int position)
		{
			IList choices = new ArrayList();
			IDictionary labels = MappingDomainLibrary.BuildReferencedLabelMap(m_referenceField);
			foreach (DictionaryEntry entry in labels)
			{
				choices.Add(new DictionaryEntry(entry.Value, (double)(int)entry.Key));
			}
			return choices;
		}

		private IReferenceField m_referenceField;
	}
}
