/*
 * Stands in for "no field": Id is 0, name and label are the localized none text, setters ignore
 * their values, and value queries return empty strings or new empty dictionaries.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Summary description for HmNoneField.
	/// </summary>
	public class HmNoneField : IField
	{
		public HmNoneField()
		{
		}

		public int Id
		{
			get
			{
				return 0;
			}
		}

	    /// <summary>
	    /// Looked up on each access, so it follows the current TextManager.
	    /// </summary>
	    public static string None
	    {
	        get { return TextManager.Current["MBFieldLabelNone"]; }
	    }

	    public string Name
		{
			get
			{
				return None;
			}
		}

		public string Label
		{
			get
			{
				return None;
			}
			set
			{
			}
		}

		public string Notes
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		public string Category
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		public object GetValue(int id)
		{
			return "";
		}

		public IDictionary GetValues()
		{
			return new Hashtable();
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return new Hashtable();
		}

		public FieldDataType FieldDataType
		{
			get {return FieldDataType.Text;}
		}

	}
}
