/*
 * Formats a StatusManager's statistics as rich text and writes its messages to a text file.
 * GenerateStatistics builds a new off-screen RichTextBox on each call. It appends a title, the
 * description with date and elapsed time, an abort notice when the run was aborted, then each
 * section's header and indented item counts. It returns either the RTF or the plain text.
 * WriteMessages overwrites the target file with one line per message.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public class StatusManagerStatsGenerator
	{
		#region Fields

		protected readonly StatusManager m_statusManager;
		protected readonly Font m_fontTitle;
		protected readonly Font m_fontHeader;
		protected readonly Font m_fontBody;

		protected RichTextBox m_rtfBox;

		#endregion //Fields

		#region Constructors 

		public StatusManagerStatsGenerator(StatusManager statusManager)
		{
			m_statusManager = statusManager;

			m_fontTitle = (Font)GraphicResourceManager.Current["hfwff.font.StatusManagerFormRichTextBoxUpdateFontTitle"];
			m_fontHeader = (Font)GraphicResourceManager.Current["hfwff.font.StatusManagerFormRichTextBoxUpdateFontHeader"];
			m_fontBody = (Font)GraphicResourceManager.Current["hfwff.font.StatusManagerFormRichTextBoxUpdateFontBody"];
		}

		#endregion //Constructors

		#region Public Methods

		public virtual string GenerateStatistics()
		{
			return GenerateStatistics(false);
		}

		public virtual string GenerateStatistics(bool returnPlainText)
		{
			// Each piece of text takes the SelectionFont and SelectionIndent set just before it is
			// appended, so the order of setting and then appending is what formats the output.
			// Indent 30 marks body lines and 0 marks headings.
			m_rtfBox = new RichTextBox();
			m_rtfBox.SelectionIndent = 0;
			m_rtfBox.SelectionFont = m_fontTitle;
			m_rtfBox.AppendText(TextManager.Current["hfwff.StatusManagerFormRichTextBoxUpdateStatisticsManagerSummary", m_statusManager.StatisticsManager.Label]);

			m_rtfBox.SelectionFont = m_fontBody;
			m_rtfBox.SelectionIndent = 30;
			m_rtfBox.AppendText(TextManager.Current["hfwff.StatusManagerFormRichTextBoxUpdateStatisticsManagerDescriptionDateElapsedTime", m_statusManager.Description, m_statusManager.DateStamp.ToShortDateString(), m_statusManager.ElapsedTimeMessage]);
			m_rtfBox.SelectionIndent = 0;

			if(m_statusManager.ProgressIndicator != null && m_statusManager.ProgressIndicator.IsAborted)
			{
				m_rtfBox.AppendText(TextManager.Current["hfwff.StatusManagerFormRichTextBoxUpdateOperationTerminatedByUser"]);
			}
	

			//For each section in the StatusManager...
			for (int i=0; i < m_statusManager.StatisticsManager.Sections.Count; i++)
			{
				// Sections and items are read by index, in the order their collections hold them.
				StatisticsSection section = (StatisticsSection)m_statusManager.StatisticsManager.Sections.GetByIndex(i);

				//...Add a header
				m_rtfBox.SelectionFont = m_fontHeader;
				m_rtfBox.AppendText(TextManager.Current["hfwff.StatusManagerFormRichTextBoxSectionLabel", section.Label]);

				
				m_rtfBox.SelectionIndent = 30;
				//For each StatusItem in the section...
				for (int j=0; j < section.Items.Count; j++)
				{
					StatisticsSectionItem item = (StatisticsSectionItem)section.Items.GetByIndex(j);

					//Add the message
					m_rtfBox.SelectionFont = m_fontBody;
					m_rtfBox.AppendText(TextManager.Current["hfwff.StatusManagerFormRichTextBoxItemCountItemLabel", item.Count.ToString(CultureInfo.InvariantCulture), item.Label]);
				}

				m_rtfBox.SelectionIndent = 0;
			}


			// Both forms share the same content: Rtf keeps the fonts and indents, while Text drops
			// them.
			if(!returnPlainText)
				return m_rtfBox.Rtf;

			return m_rtfBox.Text;
		}

		public bool WriteMessages(string filePath)
		{
			StreamWriter streamWriter = null;

			try
			{
				// File.CreateText replaces any existing file. Any exception, whether in creating
				// or in writing, yields false, and the finally block closes the writer either way.
				streamWriter = File.CreateText(filePath);
				WriteMessages(streamWriter);
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (streamWriter != null)
					streamWriter.Close();
			}

			return true;
		}

		#endregion //Public Methods

		#region Private Methods

		
		private void WriteMessages(TextWriter awriter)
		{
			// An empty message list still writes one explanatory line rather than leaving the file
			// empty.
			if(m_statusManager.MessageManager.Messages.Count == 0)
			{
				awriter.WriteLine(TextManager.Current["hfwff.MessageManagerNoMessages"]);
			}

			foreach (StatusMessageItem item in m_statusManager.MessageManager.Messages)
			{
				awriter.WriteLine(item.Message);
			}
		}

		#endregion //Private Methods
	}
}
