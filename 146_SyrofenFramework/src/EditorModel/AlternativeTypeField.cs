/*
 * Exposes an IAlternativeType as a read-only text field whose value is its localized label, and
 * GetValue ignores its id and returns Label. The lookup key is the type's name lower-cased with
 * "alternative" appended, so a type named "Road" reads the key "roadalternative". Setters discard
 * their input, Notes is null and both GetValues overloads return null.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativeTypeField : IField
	{
		private IAlternativeType alternativetype;

		public AlternativeTypeField(IAlternativeType alternativetype)
		{
			this.alternativetype = alternativetype;
		}


		public object GetValue(int id)
		{
			return Label;
		}

		public int Id
		{
			get
			{
				return alternativetype.Id;
			}
		}

		public string Notes
		{
			get
			{
				return null;
			}
			set
			{}
		}

		public System.Collections.IDictionary GetValues()
		{
			return null;
		}

		public System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}

		public string Name
		{
			get
			{
				return alternativetype.Name;
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Text;
			}
		}

		public string Label
		{
			get
			{
				// A null type name makes ToLowerInvariant throw NullReferenceException.
				return TextManager.Current[alternativetype.Name.ToLowerInvariant()+ "Alternative".ToLowerInvariant()];
			}
			set
			{}
		}

		public string Category
		{
			get
			{
				return TextManager.Current["domainStandardFieldsCategory"];
			}
			set {}
		}

	}
}
