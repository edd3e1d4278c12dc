/*
 * Reads the footer of a sewer gravity output file and locates its dynamic result sections. It
 * reads a 64-bit hydraulic section offset and a table of 32-bit per-time-step offsets at fixed
 * slots after FooterOffset, and caches both. Time-step counts come from the owning reader's
 * header, which must be a SewerGravityOutputHeaderReader.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;

using Syrofen.Support.Support;

using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
  public class SewerGravityOutputFooterReader : GravityOutputFooterReader
  {
    /// <summary>
    /// Filled on the first access to DynamicOffsetsForEachHydraulicTimeStep and reused after that;
    /// null means not yet read.
    /// </summary>
    private long[] m_DynamicOffsetsForEachHydraulicTimeStep;
    /// <summary>
    /// -1 means not yet read, so a stored value of -1 would be read again on every access.
    /// </summary>
    private long m_DynamicHydraulicSectionOffset = -1;

    public SewerGravityOutputFooterReader(FileStream fileStream, IGravityOutputReader outputReader)
      : base(fileStream, outputReader)
    {
    }

    #region Properties

    public int NumberOfHydraulicTimeSteps
    {
      get
      {
        // The cast throws if the reader's header is of another type.
        SewerGravityOutputHeaderReader header = (SewerGravityOutputHeaderReader)this.OutputReader.Header;
        return header.NumberOfHydrologicTimeSteps;
      }
    }

    public override bool IsConverged
    {
      get
      {
        return true;
      }
    }

    public int NumberOfHydrologicTimeSteps
    {
      get
      {
        SewerGravityOutputHeaderReader header = (SewerGravityOutputHeaderReader)this.OutputReader.Header;
        return header.NumberOfHydrologicTimeSteps;
      }
    }

    public long[] DynamicOffsetsForEachHydraulicTimeStep
    {
      get
      {
        if (m_DynamicOffsetsForEachHydraulicTimeStep == null)
        {
          m_DynamicOffsetsForEachHydraulicTimeStep = new long[this.NumberOfHydraulicTimeSteps];
          // The table begins after two EIGHTBYTES slots, and the second slot holds the value that
          // DynamicHydraulicSectionOffset reads.
          long currentOffset = FooterOffset + 2 * EIGHTBYTES;
          for (int i = 0; i < NumberOfCalculationTimeSteps; i++)
          {
            FileStream.Seek(currentOffset, SeekOrigin.Begin);
            // Each entry is stored as a 32-bit integer and widened to long.
            m_DynamicOffsetsForEachHydraulicTimeStep[i] = BinaryReader.ReadInt32();
            currentOffset += FOURBYTES;
          }
        }

        return m_DynamicOffsetsForEachHydraulicTimeStep;
      }
    }
    
    public long DynamicHydrologicSectionOffset
    {
      get
      {
        return DynamicOffset;
      }
    }

    public long DynamicHydraulicSectionOffset
    {
      get
      {
        if (m_DynamicHydraulicSectionOffset == -1)
        {
          long currentOffset = FooterOffset + EIGHTBYTES;
          FileStream.Seek(currentOffset, SeekOrigin.Begin);
          m_DynamicHydraulicSectionOffset = BinaryReader.ReadInt64();
        }

        return m_DynamicHydraulicSectionOffset;
      }
    }

    #endregion

  }
}
