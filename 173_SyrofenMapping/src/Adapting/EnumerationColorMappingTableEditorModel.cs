/*
 * Color mapping table editor model for an enumerated field. It turns the compare value column into
 * a pick-only list of the field's enumeration members instead of a free value.
 * NewCompareValueFieldDefinition builds that column and wires Choices as its source. Choices reads
 * the EnumeratedField property, which callers set after construction; until then the list is
 * empty.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public class EnumerationColorMappingTableEditorModel : ColorMappingTableEditorModel
	{
		private IEnumeratedField m_EnumeratedField;
		#region Constructors
		
		public EnumerationColorMappingTableEditorModel(IElementListManager listManager, string name, NumericPresentationManager npm, IField initialField)
			: base(listManager, name, npm, initialField)
		{
		}
		#endregion

		#region Private Methods
		protected override IFieldDefinition NewCompareValueFieldDefinition()
		{
			IField field = FieldNamed("CompareExactValue");

			// The formatter is taken from the coefficient entry and the storage unit set to None
			// only on the first call; later calls keep whatever formatter is already there.
			if (m_DynamicFormatter == null)
			{
				m_DynamicFormatter = this.NumericPresentationManager["coefficient"];
				((ColorMappingManager)this.ListManager).SetValueStorageUnit(Syrofen.Support.Units.UnitConversionManager.UnitIndex.None);
			}
			ChoiceDomainFieldDefinition fielddef = new ChoiceDomainFieldDefinition(this, field, "CompareValue", 0);
			fielddef.PickOnly = true;
			fielddef.ChoicesDelegate = new Syrofen.Framework.Adapting.ChoicesDelegate(Choices);
			// Each choice is a DictionaryEntry whose Key is shown in the list and whose Value is
			// stored.
			fielddef.ChoiceDisplayMember = "Key";
			fielddef.ChoiceValueMember = "Value";
			return fielddef;
		}

		private IList Choices(IFieldDefinition fieldDefinition, int position)
		{
			IList al = new ArrayList();
			if (m_EnumeratedField != null)
			{
				IEnumeratedMember[] members = m_EnumeratedField.GetEnumeratedMembers();

				for (int index = 0; index < members.Length; ++index)
				{
					IEnumeratedMember member = members[index];
					string name;
					// For standard field types the display name comes from TextManager, using the
					// field and member names in lower case as the key, so field Status and member
					// Open give status_open. Other field types use the member's own Label.
					if (((IDomainField)m_EnumeratedField).FieldType.IsStandardType)
					{
						System.Text.StringBuilder fieldName = new System.Text.StringBuilder();
						fieldName.Append(m_EnumeratedField.Name);
						fieldName.Append("_");
						fieldName.Append(member.Name);
						name = TextManager.Current[fieldName.ToString().ToLowerInvariant()];
					} else
					{
						name = member.Label;
					}
					al.Add(new DictionaryEntry(name, member.EnumerationValue));
				}
			}
			return al;
		}
		#endregion

		#region Properties
		public IEnumeratedField EnumeratedField
		{
			get { return m_EnumeratedField; }
			set { m_EnumeratedField = value; }
		}
		#endregion
	}
}
