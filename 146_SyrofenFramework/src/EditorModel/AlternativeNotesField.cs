/*
 * Edits the notes text of one IAlternative. GetValue returns the alternative's Notes, and SetValue
 * casts the new value to string and stores it there, both ignoring their id argument. Label,
 * however, reads and writes the alternative's label, while this field's own Notes is always empty
 * and discards writes. SetValues does nothing, and both GetValues overloads return null.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativeNotesField : IEditField
	{
		private IAlternative m_alternative;
		public AlternativeNotesField(IAlternative aalternative)
		{
			m_alternative = aalternative;
		}
		#region IEditField Members

		public void SetValues(SetValuesOperation operation, object value)
		{

		}

		public void SetValue(int id, object value)
		{
			m_alternative.Notes = (string)value;
		}

		public object DefaultValue
		{
			get { return string.Empty; }
		}

		public object GetValue(int id)
		{
			return m_alternative.Notes;
		}

		public int Id
		{
			get
			{
				return m_alternative.Id;
			}
		}

		public string Notes
		{
			get
			{
				return string.Empty;
			}
			set
			{}
		}

		#endregion

		#region IField Members

		public System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}

		public System.Collections.IDictionary GetValues()
		{
			return null;
		}

		public string Name
		{
			get { return "AlternativeNotesField"; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Text; }
		}

		public string Label
		{
			get
			{
				return m_alternative.Label;
			}
			set
			{
				m_alternative.Label = value;
			}
		}

		public string Category
		{
			get { return TextManager.Current["category_general"];}
			set
			{}
		}

		#endregion
	}
}
