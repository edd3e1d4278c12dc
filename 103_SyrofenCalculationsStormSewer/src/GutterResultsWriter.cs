/*
 * Writes gutter link results to a binary file in a fixed layout. The header holds the magic
 * number, version, link count, per-link ids, node ids and section counts. Blocks of float results
 * per link and section follow for each time step, then an optional statistics section, then a
 * footer of section offsets, per-step offsets and the magic number again. Callers pass step 0
 * first to open the file and write the header, then later steps, and finish with Close, which
 * writes the statistics and footer. Section positions are captured as stream lengths, so a reader
 * can seek from the footer.
 */
using Syrofen.Domain.StormSewer.Domain.Physical;
using System;
using System.IO;

namespace Syrofen.Calculations.StormSewer
{
  public class GutterResultsWriter : IDisposable
  {
    private BinaryWriter m_BinaryWriter;
    private string m_BinaryOutName;
    private bool m_HeaderHasBeenWritten;
    private bool m_FooterHasBeenWritten;
    /// <summary>
    /// Six section offsets, each the stream length at a section boundary. Slot 0 is the link ids, 1
    /// the time-step count, 2 the last time-step call, 3 and 4 the start and end of the statistics,
    /// and 5 the start of the footer.
    /// </summary>
    private long[] m_OffSets;
    /// <summary>
    /// The magic number is written first in the header and again last in the footer.
    /// </summary>
    private int m_MagicNumber = 777;
    private int m_VersionNumber = 3;
    /// <summary>
    /// The constructor replaces this array. Its length sets how many per-step offsets the footer
    /// holds and which step indices are written.
    /// </summary>
    private int[] m_TimeStepsInSeconds = new int[1];
    private long[] m_DynamicOffSets;

    /// <summary>
    /// Step 0 must come first, because it opens the file and writes the header. Any exception
    /// closes the writer and is rethrown, and later calls on the same instance will fail.
    /// </summary>
    public void WriteDynamicResultsAtTime(IGutterLinkDynamicResultRecord[] gutterResultRecords, int timeStepIndex)
    {
      try
      {
        if (timeStepIndex == 0)
          this.WriteFileStart(gutterResultRecords);
        this.WriteDynamicResultsToFileImpl(gutterResultRecords, timeStepIndex);
      }
      catch (Exception)
      {
        this.OnClosing();
        throw;
      }
    }

    public void Close(IGutterLinkStatsResultRecord[] gutterLinkStatsRecords)
    {
      this.WriteFileEnd(gutterLinkStatsRecords);
      this.OnClosing();
    }

    private void InitializeWriter()
    {
      // File.Create replaces any existing file of that name.
      Stream file = File.Create(this.m_BinaryOutName);
      this.m_BinaryWriter = new BinaryWriter(file);
      this.m_OffSets = new long[6];
    }

    private void OnClosing()
    {
      // Once the writer has been nulled, further calls do nothing, which lets Close, Dispose and
      // the exception path all call this method.
      if (this.m_BinaryWriter == null)
        return;
      this.m_BinaryWriter.Close();
      this.m_BinaryWriter = null;
    }

    private void WriteFileStart(IGutterLinkDynamicResultRecord[] gutterResultRecords)
    {
      if (this.m_BinaryWriter == null)
        this.InitializeWriter();
      this.WriteHeaderImpl(gutterResultRecords);
    }

    private void WriteFileEnd(IGutterLinkStatsResultRecord[] gutterLinkStatsRecords)
    {
      if (this.m_FooterHasBeenWritten)
        return;
      // A null writer after the header means the file was already closed, for example after an
      // exception, so nothing more is written. If no header was written yet, a new file is created
      // holding only the statistics and footer.
      if (this.m_BinaryWriter == null)
      {
        if (this.m_HeaderHasBeenWritten)
          return;
        this.InitializeWriter();
      }
      this.WriteStatisticsSection(gutterLinkStatsRecords);
      this.m_OffSets[5] = this.m_BinaryWriter.BaseStream.Length;
      this.WriteFooter();
    }

    private void WriteDynamicResultsToFileImpl(IGutterLinkDynamicResultRecord[] gutterResultRecords, int timeStepIdx)
    {
      // This slot is updated on every call, before the range check, so it ends up holding the
      // stream length at the start of the last call.
      this.m_OffSets[2] = this.m_BinaryWriter.BaseStream.Length;
      // Indices past the configured time steps are ignored, and no per-step offset is recorded for
      // them.
      if (timeStepIdx > this.m_TimeStepsInSeconds.Length - 1)
        return;
      this.WriteGutterLinkResultsAtTime(timeStepIdx, gutterResultRecords);
    }

    private void WriteStatisticsSection(IGutterLinkStatsResultRecord[] gutterLinkStatsRecords)
    {
      // With no statistics, slots 3 and 4 stay 0 and this section writes no bytes.
      if (gutterLinkStatsRecords == null || gutterLinkStatsRecords.Length == 0)
        return;
      this.m_OffSets[3] = this.m_BinaryWriter.BaseStream.Length;
      for (int index = 0; index < gutterLinkStatsRecords.Length; ++index)
      {
        this.WriteGutterLinkStats(gutterLinkStatsRecords[index]);
        this.WriteSectionStatsForLink(gutterLinkStatsRecords[index]);
      }
      this.m_OffSets[4] = this.m_BinaryWriter.BaseStream.Length;
    }

    private void WriteFooter()
    {
      if (this.m_FooterHasBeenWritten)
        return;
      // The footer is six longs, one long per time step and a trailing magic int. With 3 steps
      // that is 48 + 24 + 4 = 76 bytes.
      this.m_BinaryWriter.Write(this.m_OffSets[0]);
      this.m_BinaryWriter.Write(this.m_OffSets[1]);
      this.m_BinaryWriter.Write(this.m_OffSets[2]);
      this.m_BinaryWriter.Write(this.m_OffSets[3]);
      this.m_BinaryWriter.Write(this.m_OffSets[4]);
      this.m_BinaryWriter.Write(this.m_OffSets[5]);
      // This array is null only when no header was written; in that case no per-step offsets
      // follow.
      if (this.m_DynamicOffSets != null)
      {
        for (int index = 0; index < this.m_DynamicOffSets.Length; ++index)
          this.m_BinaryWriter.Write(this.m_DynamicOffSets[index]);
      }
      this.m_BinaryWriter.Write(this.m_MagicNumber);
      // The writer is closed here, and Close then calls OnClosing to null the field.
      this.m_BinaryWriter.Close();
      this.m_FooterHasBeenWritten = true;
    }

    private void WriteHeaderImpl(IGutterLinkDynamicResultRecord[] gutterResultRecords)
    {
      if (this.m_HeaderHasBeenWritten)
        return;
      this.m_BinaryWriter.Write(this.m_MagicNumber);
      this.m_BinaryWriter.Write(this.m_VersionNumber);
      // After three ints, the header writes four per-link arrays one after another, all in input
      // order: ids, start nodes, stop nodes and section counts.
      this.m_BinaryWriter.Write(gutterResultRecords.Length);
      this.m_DynamicOffSets = new long[this.m_TimeStepsInSeconds.Length];
      this.m_OffSets[0] = this.m_BinaryWriter.BaseStream.Length;
      foreach (IGutterLinkDynamicResultRecord gutterResultRecord in gutterResultRecords)
        this.m_BinaryWriter.Write(gutterResultRecord.HmiID);
      foreach (IGutterLinkDynamicResultRecord gutterResultRecord in gutterResultRecords)
        this.m_BinaryWriter.Write(gutterResultRecord.StartNodeID);
      foreach (IGutterLinkDynamicResultRecord gutterResultRecord in gutterResultRecords)
        this.m_BinaryWriter.Write(gutterResultRecord.StopNodeID);
      foreach (IGutterLinkDynamicResultRecord gutterResultRecord in gutterResultRecords)
      {
        // A link with null sections is recorded as having 0 sections, which matches
        // WriteSectionResultsForLink writing nothing for it.
        if (gutterResultRecord.GutterSections == null)
          this.m_BinaryWriter.Write(0);
        else
          this.m_BinaryWriter.Write(gutterResultRecord.GutterSections.Length);
      }
      this.m_OffSets[1] = this.m_BinaryWriter.BaseStream.Length;
      this.m_BinaryWriter.Write(this.m_TimeStepsInSeconds.Length);
      this.m_HeaderHasBeenWritten = true;
    }

    private void WriteGutterLinkResultsAtTimeImpl(IGutterLinkDynamicResultRecord gutterLinkRecord)
    {
      // Each link entry is four floats (16 bytes), followed by six floats (24 bytes) per section.
      // A link with 2 sections therefore takes 64 bytes per time step.
      this.m_BinaryWriter.Write((float) gutterLinkRecord.DepthIn);
      this.m_BinaryWriter.Write((float) gutterLinkRecord.SpreadIn);
      this.m_BinaryWriter.Write((float) gutterLinkRecord.FlowIn);
      this.m_BinaryWriter.Write((float) gutterLinkRecord.VelocityIn);
    }

    private void WriteGutterLinkStats(IGutterLinkStatsResultRecord gutterLinkStatsRecord)
    {
      this.m_BinaryWriter.Write((float) gutterLinkStatsRecord.DesignDepthThreshold);
      // Booleans are stored as 4-byte ints, 1 for true and 0 for false.
      if (gutterLinkStatsRecord.IsDepthEverExceeded)
        this.m_BinaryWriter.Write(1);
      else
        this.m_BinaryWriter.Write(0);
      this.m_BinaryWriter.Write((float) gutterLinkStatsRecord.DesignSpreadThreshold);
      if (gutterLinkStatsRecord.IsSpreadEverExceeded)
        this.m_BinaryWriter.Write(1);
      else
        this.m_BinaryWriter.Write(0);
    }

    private void WriteSectionStatsForLink(IGutterLinkStatsResultRecord gutterLinkStatsRecord)
    {
      if (gutterLinkStatsRecord.GutterSectionStats == null)
        return;
      for (int index = 0; index < gutterLinkStatsRecord.GutterSectionStats.Length; ++index)
        this.WriteSectionStatsImpl(gutterLinkStatsRecord.GutterSectionStats[index]);
    }

    private void WriteSectionStatsImpl(IGutterSectionStatsResultRecord gutterSectionStatsRecord)
    {
      this.m_BinaryWriter.Write((float) gutterSectionStatsRecord.MaxDepth);
      if (gutterSectionStatsRecord.IsDepthEverExceeded)
        this.m_BinaryWriter.Write(1);
      else
        this.m_BinaryWriter.Write(0);
      this.m_BinaryWriter.Write((float) gutterSectionStatsRecord.MaxSpread);
      if (gutterSectionStatsRecord.IsSpreadEverExceeded)
        this.m_BinaryWriter.Write(1);
      else
        this.m_BinaryWriter.Write(0);
      // TimeOfMaxSpread is written without a cast, so its width in the file follows the record's
      // property type.
      this.m_BinaryWriter.Write(gutterSectionStatsRecord.TimeOfMaxSpread);
    }

    private void WriteGutterLinkResultsAtTime(int timeStepIndex, IGutterLinkDynamicResultRecord[] gutterLinkRecords)
    {
      // The start of this step's block goes into the slot indexed by the step and is later written
      // out in the footer.
      this.m_DynamicOffSets[timeStepIndex] = this.m_BinaryWriter.BaseStream.Length;
      for (int index = 0; index < gutterLinkRecords.Length; ++index)
      {
        this.WriteGutterLinkResultsAtTimeImpl(gutterLinkRecords[index]);
        this.WriteSectionResultsForLink(gutterLinkRecords[index]);
      }
    }

    private void WriteSectionResultsForLink(IGutterLinkDynamicResultRecord gutterLinkResultRecord)
    {
      if (gutterLinkResultRecord.GutterSections == null)
        return;
      for (int index = 0; index < gutterLinkResultRecord.GutterSections.Length; ++index)
        this.WriteSectionResultsImpl(gutterLinkResultRecord.GutterSections[index]);
    }

    private void WriteSectionResultsImpl(IGutterSectionDynamicResultRecord gutterSectionRecord)
    {
      this.m_BinaryWriter.Write((float) gutterSectionRecord.DistanceFromStart);
      this.m_BinaryWriter.Write((float) gutterSectionRecord.InvertElevation);
      this.m_BinaryWriter.Write((float) gutterSectionRecord.DepthOut_Computed);
      this.m_BinaryWriter.Write((float) gutterSectionRecord.SpreadOut_Computed);
      this.m_BinaryWriter.Write((float) gutterSectionRecord.Flow);
      this.m_BinaryWriter.Write((float) gutterSectionRecord.VelocityOut_Computed);
    }

    public GutterResultsWriter(string binaryResultFileName, int[] timeStepsInSecs)
    {
      this.m_BinaryOutName = binaryResultFileName;
      this.m_TimeStepsInSeconds = timeStepsInSecs;
    }

    public void Dispose()
    {
      this.OnClosing();
    }
  }
}
