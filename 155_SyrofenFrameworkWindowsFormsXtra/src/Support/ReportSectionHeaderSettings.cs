/*
 * Holds the mutable display settings for a report section header: visibility, text alignment and
 * an optional custom font given as a family name and a size. A new instance is visible, left
 * aligned and does not use a custom font. It has no font name and a size of 0, so
 * IsValidCustomFont reports false until both font values are set.
 */
using System;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	public class ReportSectionHeaderSettings: IReportSectionHeaderSettings
	{
		private bool m_boolVisible = true;
		private ColumnDefinitionHorizontalAlignment m_alignment = ColumnDefinitionHorizontalAlignment.Left;
		private bool m_boolUseCustomFont;
		private string m_stringFontFamilyName;
		private float m_floatFontSize;


		#region Methods

		public ReportSectionHeaderSettings()
		{
		}


		/// <summary>
		/// Nothing is kept from this check. An empty name or a size that is not positive fails at
		/// once; otherwise a Font is built and disposed, and any exception from building it counts
		/// as invalid.
		/// </summary>
		public bool IsValidCustomFont()
		{
			if (FontFamilyName == null || FontFamilyName == "" || FontFamilyName == String.Empty)
			{
				return false;
			}

			if (FontSize <= 0.0f)
			{
				return false;
			}

			bool boolIsValid = false;
			try
			{
				Font font = new Font(FontFamilyName, FontSize);
				font.Dispose();
				boolIsValid = true;
			}
			catch
			{
				boolIsValid = false;
			}

			return boolIsValid;
		}

		#endregion


		#region Properties

		public bool UseCustomFont
		{
			get
			{
				return m_boolUseCustomFont;
			}
			set
			{
				m_boolUseCustomFont = value;
			}
		}

		public string FontFamilyName
		{
			get
			{
				return m_stringFontFamilyName;
			}
			set
			{
				m_stringFontFamilyName = value;
			}
		}

		public float FontSize
		{
			get
			{
				return m_floatFontSize;
			}
			set
			{
				m_floatFontSize = value;
			}
		}

		public ColumnDefinitionHorizontalAlignment TextAlignment
		{
			get
			{
				return m_alignment;
			}
			set
			{
				m_alignment = value;
			}
		}


		public bool Visible
		{
			get
			{
				return m_boolVisible;
			}
			set
			{
				m_boolVisible = value;
			}
		}

		#endregion  //Properties
	}
}
