/*
 * Exposes an alternative's Id as a read-only integer field. GetValue ignores its id argument and
 * returns that Id, while this field's own Id property reports the alternative's AlternativeTypeID.
 * The setters for Notes, Label and Category discard their input, and both GetValues overloads
 * return a new empty Hashtable.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativeIdField : IField
	{
		private IAlternative m_alternative;

		public AlternativeIdField(IAlternative alternative)
		{
			m_alternative = alternative;
		}


		public object GetValue(int id)
		{
			return m_alternative.Id;
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return new Hashtable();
		}

		public IDictionary GetValues()
		{
			return new Hashtable();
		}

		public int Id
		{
			get
			{
				return m_alternative.AlternativeTypeID;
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

		public string Name
		{
			get
			{
				return "AlternativeIdField";
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}

		public string Label
		{
			get
			{
				return TextManager.Current[Name];
			}
			set
			{
			}
		}

		public string Category
		{
			get
			{
				return TextManager.Current[ "category_general"];
			}
			set{}
		}
	}
}
