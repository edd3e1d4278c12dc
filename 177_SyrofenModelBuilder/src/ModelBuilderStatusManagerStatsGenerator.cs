/*
 * Builds the status report for a run as RTF or plain text. It takes the report the base generator
 * has written into the shared m_rtfBox and, when snapshots are enabled, adds a snapshot section.
 * If a snapshot folder was produced, it also writes the message log and the report itself into
 * that folder, then notes any failure or overall success. The sync options and journal come from
 * the external database link passed to the constructor.
 */
#region Using

using System.IO;
using System.Linq;

using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms;

#endregion

namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// Generates statistics relevant to ModelBuilder
  /// </summary>
  public class ModelBuilderStatusManagerStatsGenerator : StatusManagerStatsGenerator
  {
    /// <summary>
    /// Source of the snapshot switch, the new snapshot folder path and the sync-by-selection flag
    /// read during generation.
    /// </summary>
    private IExternalDatabaseLink m_externalDatabaseLink;

    public ModelBuilderStatusManagerStatsGenerator(StatusManager statusManager, IExternalDatabaseLink externalDatabaseLink)
      : base(statusManager)
    {
      m_externalDatabaseLink = externalDatabaseLink;
    }

    /// <summary>
    /// Generates statistics from the status manager.
    /// </summary>
    /// <returns>A string in the appropriate .NET formatted text string.</returns>
    public override string GenerateStatistics()
    {
      // Defaults to RTF output.
      return GenerateStatistics(false);
    }

    public override string GenerateStatistics(bool returnPlainText)
    {
      // Its return value is discarded; everything below appends to m_rtfBox after the base text.
      base.GenerateStatistics(false);
      bool snapshotsEnabled = m_externalDatabaseLink.SyncOptions.SnapshotsEnabled;
      // Read even when snapshots are off; an empty or null path means no snapshot was created.
      string strPathAndName = m_externalDatabaseLink.SyncJournal.NewSnapshotPath;
      if (snapshotsEnabled)
      {
        bool bSuccess = !string.IsNullOrEmpty(strPathAndName);
        string strSnapshotMessage = null;
        if (!bSuccess)
        {
          // The no-snapshot notice is written only when there are no statistics sections. With
          // sections present and no path, strSnapshotMessage stays null and no snapshot section
          // appears.
          if (m_statusManager.StatisticsManager.Sections.Count == 0)
          {
            // Headers go at indent 0 in the header font, and body lines at indent 30 in the body
            // font.
            m_rtfBox.SelectionIndent = 0;
            m_rtfBox.SelectionFont = m_fontHeader;
            m_rtfBox.AppendText(TextManager.Current["MBSummaryStatisticsCatLabel"]);

            m_rtfBox.SelectionIndent = 30;
            m_rtfBox.SelectionFont = m_fontBody;
            m_rtfBox.AppendText(TextManager.Current["MBNoElementsCreatedorUpdated"]);
            // A selection-based sync gets its own wording for the missing snapshot.
            if (m_externalDatabaseLink.SyncJournal.IsSyncBySelection)
            {
              strSnapshotMessage = TextManager.Current["MBSnapshotStatisticsNoSnapshotCreatedUsingSelectionSet"];
            }
            else
            {
              strSnapshotMessage = TextManager.Current["MBSnapshotStatisticsNoSnapshotCreated"];
            }
          }
        }
        //
        // Snapshot information
        else
        {
          strSnapshotMessage = TextManager.Current["MBSnapshotStatisticsNewSnapshotCreated", strPathAndName];
        }

        if (!string.IsNullOrEmpty(strSnapshotMessage))
        {
          m_rtfBox.SelectionIndent = 0;
          m_rtfBox.SelectionFont = m_fontHeader;
          m_rtfBox.AppendText(TextManager.Current["MBSummarySnapshotStatisticsCatLabel"]);

          m_rtfBox.SelectionFont = m_fontBody;
          m_rtfBox.SelectionIndent = 30;
          m_rtfBox.AppendText(strSnapshotMessage);
        }

        if (bSuccess)
        {
          bool bMsgLogSuccess = true;
          // Both log names come from the same format entry, a localized base name plus an
          // extension ("txt" here, "rtf" below), placed inside the snapshot folder.
          string strMessageLog = Path.Combine(strPathAndName, TextManager.Current["MBSnapshotLogFileFormat", TextManager.Current["hfwff.StatusManagerFormSaveMessagesFileName"], "txt"]);

          // A message-log failure note is appended before the RTF is saved, so it also appears in
          // the saved report.
          if (!WriteMessages(strMessageLog))
          {
            m_rtfBox.SelectionFont = m_fontBody;
            m_rtfBox.AppendText(TextManager.Current["MBSnapshotStatisticsMessageLogFailed"]);
            bMsgLogSuccess = false;
          }

          // Any exception from SaveFile is caught and turned into a note in the report.
          try
          {
            string strStatLog = Path.Combine(strPathAndName, TextManager.Current["MBSnapshotLogFileFormat", TextManager.Current["hfwff.StatusManagerFormSaveStatisticsFileName"], "rtf"]);
            m_rtfBox.SaveFile(strStatLog);
          }
          catch
          {
            m_rtfBox.SelectionFont = m_fontBody;
            m_rtfBox.AppendText(TextManager.Current["MBSnapshotStatisticsStatsLogFailed"]);
            bMsgLogSuccess = false;
          }

          // The success line appears only when both logs were written.
          if (bMsgLogSuccess)
          {
            m_rtfBox.SelectionFont = m_fontBody;
            m_rtfBox.AppendText(TextManager.Current["MBSnapshotStatisticsLogSuccess"]);
          }
        }
      }

      // Rtf keeps the formatting; Text returns the same content without it.
      if (!returnPlainText)
      {
        return m_rtfBox.Rtf;
      }

      return m_rtfBox.Text;
    }
  }
}
