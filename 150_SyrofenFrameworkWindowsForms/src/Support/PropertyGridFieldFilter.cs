/*
 * Selects from TotalList the property descriptors whose display name contains any of the
 * ';'-separated terms in Filter, ignoring case.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using System.Text.RegularExpressions;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public class PropertyGridFieldFilter
	{
		#region Fields

		private string m_filter;
		private List<PropertyDescriptor> m_totalList;
		#endregion //Fields

		#region Constructors

		public PropertyGridFieldFilter()
		{
		}

		#endregion //Constructors

		#region Properties

		public string Filter
		{
			get { return m_filter; }
			set { m_filter = value; }
		}

		public List<PropertyDescriptor> TotalList
		{
			get { return m_totalList; }
			set { m_totalList = value; }
		}

		#endregion //Properties

		#region Methods
		
		public List<PropertyDescriptor> PerformFilter()
		{
			List<PropertyDescriptor> list = new List<PropertyDescriptor>();
		    // Escaping makes characters such as '.' or '(' literal. Regex.Escape leaves ';' alone,
		    // so the next line turns it into regex alternation. For example, "flow;pipe" matches
		    // "Flow Rate" and "Pipe ID". An empty Filter, or an empty term as in "a;", matches
		    // every name.
		    string pattern = Regex.Escape(Filter);
            pattern = pattern.Replace(';', '|');

		    foreach (PropertyDescriptor FieldName in TotalList)
		    {
                if (Regex.IsMatch(FieldName.DisplayName, pattern, RegexOptions.IgnoreCase))
                    list.Add(FieldName);
		    }
    
			return list;
		}
		#endregion //Methods
	}
}
