/*
 * Parses the fixed header block of a FenleLix import file into fields that the properties expose.
 * ReadBlock takes lines from FenleLixFile.ReadNextLine in a fixed order: a skipped line, then the
 * hard-copy date, a skipped line, then three title lines, a skipped line, then a comma-separated
 * program and version line, and finally a line whose first comma field is the country. The reader
 * must be at the start of the block and is left just after it. Any exception during reading is
 * rethrown as FenleLixImportInvalidFileFormat.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Melrevik.Importer.FenleLix.Exceptions;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	/// <summary>
	/// Summary description for HeaderBlock.
	/// </summary>
	public class HeaderBlock
	{
		private System.DateTime m_dateHardCopy;
		private string m_strInitials;
		private string m_strTitleFirst;
		private string m_strTitleSecond;
		private string m_strTitleThird;
		private uint m_uintPage;
		private string m_strProgramName;
		private string m_strVersion;
		private string m_strCountry;

		public HeaderBlock()
		{
		}

		public void ReadBlock(StreamReader astreamReader)
		{
			try
			{
				//1 - read hard copyblock
				string strline = FenleLixFile.ReadNextLine( astreamReader );
				// The first line read is discarded, and the second, trimmed, is the hard-copy date
				// line.
				strline = FenleLixFile.ReadNextLine( astreamReader );
				strline = strline.Trim();
				m_dateHardCopy = ParseDateTime( strline );

				//2 - read title
				strline = FenleLixFile.ReadNextLine( astreamReader );
				strline = FenleLixFile.ReadNextLine( astreamReader ).Trim();
				m_strTitleFirst = strline;
				strline = FenleLixFile.ReadNextLine( astreamReader ).Trim();
				m_strTitleSecond = strline;
				strline = FenleLixFile.ReadNextLine( astreamReader ).Trim();
				m_strTitleThird = strline;

				//3 - read method record
				strline = FenleLixFile.ReadNextLine( astreamReader );
				strline = FenleLixFile.ReadNextLine( astreamReader );
				char[] px = {','};
				String[] strFields = strline.Split(px);
				// Split always returns at least one element, so the program name is always set.
				// For example, "NAME, 2.1" gives the name "NAME" and the version "2.1".
				if (strFields.Length > 0)
				{
					String strProgramName = strFields[0].ToString().Trim();
					m_strProgramName = strProgramName;
				}

				// A missing version leaves m_strVersion null, and the Version getter returns an empty string.
				if (strFields.Length > 1)
				{
					String strVersion = strFields[1].ToString().Trim();
					m_strVersion = strVersion;
				}
				
				//4 - read Msc record
				strline = FenleLixFile.ReadNextLine( astreamReader );
				((IList)strFields).Clear();
				char[] px1 = {','};
				strFields = strline.Split(px1);
				if (strFields.Length > 0)
				{
					String strFirstField = strFields[0].ToString().Trim();
					m_strCountry = strFirstField;
				}
			}
			catch ( FormatException ex )
			{
				// Only a FormatException is kept as the inner exception, and other failures lose
				// their cause.
				throw new FenleLixImportInvalidFileFormat( ex );
			}
			catch ( Exception )
			{
				throw new FenleLixImportInvalidFileFormat();
			}
		}

		/// <summary>
		/// parse datetime string
		/// HARD COPY Thursday, May 11 2000   20:10:32
		/// </summary>
		private DateTime ParseDateTime( string astrDate )
		{
			string[] formats = {"dddd, MMM d yyyy", "dddd, MMMM dd, yyyy"};
			// Each format is tried, and every successful parse overwrites dateTemp, so the later
			// format wins. If neither format matches, the current time is returned. Day and month
			// names are matched against the current culture.
			DateTime dateTemp = DateTime.Now;
			for (int ix=0;ix<formats.Length;ix++)
			{
				try
				{
                    dateTemp = DateTime.ParseExact(astrDate, formats[ix], System.Globalization.CultureInfo.CurrentCulture);
				}
				catch (Exception)
				{
					//iso - no need to errorlog, it might just be the wrong date format, it just means we need to see what other ones there are
				}
			}
			return dateTemp;
		}

		/// <summary>
		/// This is a constant that doesn't depend on anything ReadBlock reads.
		/// </summary>
		public string VersionFlag
		{
			get { return "INTERNATIONAL SWS-FWS"; }
		}

		public System.DateTime Date
		{
			get { return m_dateHardCopy; }
			set { m_dateHardCopy = value; }
		}

		public string Initials
		{
			get { return m_strInitials; }
			set { m_strInitials = value; }
		}

		public string TitleFirst
		{
			get { return m_strTitleFirst; }
			set { m_strTitleFirst = value; }
		}

		public string TitleSecond
		{
			get { return m_strTitleSecond; }
			set { m_strTitleSecond = value; }
		}

		public string TitleThird
		{
			get { return m_strTitleThird; }
			set { m_strTitleThird = value; }
		}

		/// <summary>
		/// ReadBlock never assigns m_uintPage and there is no setter, so this returns 0.
		/// </summary>
		public uint Page
		{
			get { return m_uintPage; }
		}

		public string ProgramName
		{
			get { return (m_strProgramName.Length > 0) ? m_strProgramName  :  String.Empty; }
			set { m_strProgramName = value; }
		}

		public string Version
		{
			get { return (m_strVersion != null && m_strVersion.Length > 0) ? m_strVersion : String.Empty ; }
			set { m_strVersion = value; }
		}

		/// <summary>
		/// The country that ReadBlock reads is stored, but this property has no getter to return
		/// it.
		/// </summary>
		public string Country
		{
			set { m_strCountry = value; }
		}
	}
}
