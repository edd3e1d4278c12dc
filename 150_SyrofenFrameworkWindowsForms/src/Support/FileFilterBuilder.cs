/*
 * Builds a file dialog filter string made of "label (patterns)|patterns" pairs joined by '|'. Each
 * Append adds one pair. Unless the option is None, it also collects that pair's patterns into a
 * combined list joined by ';', which ToString adds as a last pair under AllSupportedLabel. With
 * nothing appended, ToString yields a single all-files pair.
 */
using System;
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public class FileFilterBuilder
	{
		public FileFilterBuilder()
			: this(BuildOption.None)
		{
		}

		public FileFilterBuilder(BuildOption buildOption)
		{
			m_option = buildOption;
		}

		public enum BuildOption
		{
			None = 0,
			AppendAllSupportedExtensions = 1,
			ShowAll = 2,
		}

		/// <summary>
		/// Specifies if the AllSupportedExtensions should be appended. 
		/// If the user did not append any filters then always default to All files filter and AllSupportedExtensions setting is ignored.
		/// </summary>
		private BuildOption Option
		{
			get{ return m_option; }
		}

		private string FormatPattern
		{
			get{ return FORMAT_PATTERN; }
		}

		private string ItemSeparator
		{
			get{ return ITEM_SEPARATOR; }
		}

		private string ExtensionSeparator
		{
			get{ return EXTENSION_SEPARATOR; }
		}

		private string AllFilesLabel
		{
			get{ return TextManager.Current["allFiles"]; }
		}

		private StringBuilder AllSupportedFilter
		{
			get
			{
				if(m_allSupportedExtensions == null)
				{
					m_allSupportedExtensions = new StringBuilder();
				}
				return m_allSupportedExtensions;
			}
		}

		/// <summary>
		/// Two appends give 2, or 3 with AppendAllSupportedExtensions; with nothing appended, the
		/// all-files entry counts as 1.
		/// </summary>
		public int Count
		{
			get
			{
				if(m_filterCount == 0)
					return 1;
				else if(Option == BuildOption.AppendAllSupportedExtensions)
					return m_filterCount + 1;
				else
					return m_filterCount;
			}

		}

		public string AllSupportedLabel
		{
			get
			{
				if(m_allSupportedLabel == null)
				{
					m_allSupportedLabel = TextManager.Current["allSupportedFiles"];
				}
				return m_allSupportedLabel;
			}
			set{ m_allSupportedLabel = value; }
		}

		const string ALLFILES_PATTERN = "*.*";
		const string FORMAT_PATTERN = "{0} ({1})|{1}";		
		const string ITEM_SEPARATOR = "|";
		const string EXTENSION_SEPARATOR = ";";
		StringBuilder m_filter = new StringBuilder();

		public void Append(string label, string extensions)
		{
			if(m_filter.Length > 0)
				m_filter.Append(ItemSeparator);

			m_filter.AppendFormat(FormatPattern, label, extensions);

			m_filterCount++;

			if(Option == BuildOption.None)
				return;

			// Patterns are added as given, so patterns repeated across calls appear more than once
			// in the combined list.
			if(AllSupportedFilter.Length > 0)
				AllSupportedFilter.Append(ExtensionSeparator);

			AllSupportedFilter.Append(extensions);
		}

		public override string ToString()
		{
			if(m_filter.Length == 0)
				return String.Format(FormatPattern, AllFilesLabel, ALLFILES_PATTERN);

			if(Option == BuildOption.None)
				return m_filter.ToString();

			// Appending ("Text", "*.txt") and ("CSV", "*.csv") gives "Text (*.txt)|*.txt|CSV
			// (*.csv)|*.csv", then "|", then the label with "(*.txt;*.csv)|*.txt;*.csv".
			StringBuilder allfilters = new StringBuilder(m_filter.ToString());
			allfilters.Append(ItemSeparator);

			allfilters.AppendFormat(FormatPattern, AllSupportedLabel, AllSupportedFilter.ToString());

			return allfilters.ToString();
		}

		private readonly BuildOption m_option;
		private StringBuilder m_allSupportedExtensions;
		private string m_allSupportedLabel;
		private int m_filterCount = 0;
	}
}
