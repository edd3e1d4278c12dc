/*
 * Writes the outcome of one synchronization to the log through log4net, reading everything from
 * the StatusManager filled during the run. PrintSummary logs a divider and, when the progress
 * indicator reports an abort, a terminated-by-user note. It then logs the statistics from the
 * stats generator, each report section with its item labels, and finally every status message.
 */
namespace Syrofen.ModelBuilder.BatchImport
{
	using System;
	using Syrofen.Framework.Windows;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	using log4net;

	/// <summary>
	/// Prints the results of the import to the command window.
	/// </summary>
	public class SummaryGenerator
	{
		static readonly ILog logger = LogManager.GetLogger(typeof(SummaryGenerator));

		#region Private Members

		private StatusManager m_statusManager;

		private ModelBuilderStatusManagerStatsGenerator m_statsGenerator;
		
		private IExternalDatabaseLink m_exdblink;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SummaryGenerator"/> class.
		/// </summary>
		/// <param name="statusManager">The status manager.</param>
		/// <param name="exdblink">The external database link.</param>
		public SummaryGenerator(StatusManager statusManager, IExternalDatabaseLink exdblink)
		{
			m_statusManager = statusManager;
			m_exdblink = exdblink;
			// Built once here from the same status manager and link, so the statistics reflect
			// whatever the status manager holds when PrintSummary runs.
			m_statsGenerator = new ModelBuilderStatusManagerStatsGenerator(m_statusManager, m_exdblink);
		}

		/// <summary>
		/// Prints the summary.
		/// </summary>
		public void PrintSummary()
		{
			PrintSummaryHeader();
			PrintAbortMessageIfNecessary();
			PrintSummaryBody();
		}

		private void PrintSummaryHeader()
		{
			logger.Info(TextManager.Current["mbbiDivider"]);
		}

		private void PrintAbortMessageIfNecessary()
		{
			// The progress indicator may be null, so it is checked before IsAborted is read.
			if(m_statusManager.ProgressIndicator != null && m_statusManager.ProgressIndicator.IsAborted)
			{
				logger.Info("\t\t" + TextManager.Current["hfwff.StatusManagerFormRichTextBoxUpdateOperationTerminatedByUser"].TrimEnd() );
			}
		}

		private void PrintSummaryBody()
		{
			PrintStatisticsManagerContent();
			PrintReportManagerContent();
			PrintMessageManagerContent(m_statusManager.MessageManager);
		}

		private void PrintMessageManagerContent(StatusMessageManager messageManager)
		{
			// With no messages, a placeholder is added to the status manager itself, so the loop
			// below always logs at least one line and the status manager keeps that placeholder
			// afterwards.
			if(messageManager.Messages.Count == 0)
			{
				messageManager.AddMessage(-1, TextManager.Current["hfwff.MessageManagerNoMessages"].TrimEnd());
			}

			string[] lines = new string[1];

			// Each message is logged as its type in brackets followed by its text; for example, a
			// message "Done" of type T logs "[T] Done".
			foreach(StatusMessageItem item in messageManager.Messages)
			{
				string message = item.Message;
				string messageNoReturn = string.Format("[{0}] ", item.MessageType);
				lines[0] = message;
				messageNoReturn += lines[0];
				logger.Info(messageNoReturn);
			}
		}

		private void PrintReportManagerContent()
		{
			ReportManager reportManager = m_statusManager.ReportManager;

			logger.Info(""); 

			logger.Info(TextManager.Current["mbbiMessages"]);

			// The abort note is repeated here under the messages heading, in addition to the one
			// logged right after the divider.
			if (m_statusManager.ProgressIndicator != null && m_statusManager.ProgressIndicator.IsAborted)
			{
				logger.Info(TextManager.Current["hfwff.StatusManagerFormRichTextBoxUpdateOperationTerminatedByUser"].TrimEnd());
			}

			for (int i = 0; i < reportManager.Sections.Count; i++)
			{
				PrintReportSection(reportManager, i);
			}
		}

		private void PrintReportSection(ReportManager reportManager, int i)
		{
			ReportSection section = (ReportSection) reportManager.Sections[i];

			// The formatted section label is trimmed of trailing whitespace before logging, as are
			// the other TextManager strings in this class.
			logger.Info(TextManager.Current["hfwff.StatusManagerFormRichTextBoxSectionLabel", section.Label].TrimEnd());
			
			for (int j = 0; j < section.Items.Count; j++)
			{
				PrintReportSectionItem(section, j);
			}
		}

		private void PrintReportSectionItem(ReportSection asection, int j)
		{
			ReportSectionItem item = (ReportSectionItem)asection.Items[j];

			logger.Info(TextManager.Current["hfwff.StatusManagerFormRichTextBoxItemLabel", item.Label].TrimEnd());
		}

		private void PrintStatisticsManagerContent()
		{
			logger.Info(m_statsGenerator.GenerateStatistics(true));
		}
	}
}
