/*
 * Wraps one IAlternative as an editable text field whose value is the alternative's label.
 * GetValue and SetValue ignore their id argument and read or write that label. Notes passes
 * through to the alternative, both GetValues overloads return null, and SetValues does nothing.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativeField : IEditField
	{
		private IAlternative alternative;

		public AlternativeField(IAlternative alternative)
		{
			this.alternative = alternative;
		}


		public object GetValue(int id)
		{
			return alternative.Label;
		}

		public int Id
		{
			get
			{
				return alternative.Id;
			}
		}

		public string Notes
		{
			get
			{
				return alternative.Notes;
			}
			set
			{
				alternative.Notes = value;
			}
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
				return "AlternativeField";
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
				return alternative.Label;
			}
			set
			{
				alternative.Label = value;
			}
		}

		public string Category
		{
			get
			{
				return TextManager.Current["category_general"];
			}
			set {}
		}

		#region IEditField Members

		public void SetValue(int id, object value)
		{
			// A value that is not a string makes the cast throw InvalidCastException, while null
			// is stored as a null label.
			alternative.Label = (string)value;
			
		}

		public void SetValues(SetValuesOperation operation, object values)
		{
			
		}

		public object DefaultValue
		{
			get { return string.Empty; }
		}

		#endregion
	}
}
