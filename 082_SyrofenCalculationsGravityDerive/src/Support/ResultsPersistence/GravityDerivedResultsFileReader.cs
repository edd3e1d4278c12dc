/*
 * Reads a binary tap results file, found through the base class by file name or by data set and
 * scenario. The file holds a tap count and a table of tap ID and elevation rows, with the same
 * magic number as its first and last word. Open checks both framing words, reads the count at byte
 * offset 8 and maps each tap ID to its row index. Each lookup then seeks the shared BinaryReader
 * to an absolute offset before reading, so calls need no set order once Open has succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Calculations.GravityDerived.Support.TapNodes;
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support.ResultsPersistence
{
  public class GravityDerivedResultsFileReader : GravityDerivedResultsIOBase, IDisposable
  {
    /// <summary>
    /// Null while closed, because IsOpen tests only this field; each read method seeks it to an
    /// absolute offset first.
    /// </summary>
    private BinaryReader _Reader;
    private int _TapCount;
    /// <summary>
    /// Maps each tap ID to its zero-based row position, so a lookup can compute a byte offset
    /// without scanning.
    /// </summary>
    private Dictionary<int, int> _TapIndexMap;

    public const int DOUBLE_BYTE_SIZE = sizeof(double); //8;
    public const int INT_BYTE_SIZE = sizeof(int); //4;
    public const string FILE_EXTENSION = "tap";

    public GravityDerivedResultsFileReader(string fileName)
      : base(fileName)
    {
    }

    public GravityDerivedResultsFileReader(IDomainDataSet dataSet, int scenarioID)
      : base(dataSet, scenarioID)
    {
    }

    #region Reader Management

    /// <summary>
    /// Returns false for a missing file, a failed framing check or a failed index build, and closes
    /// the reader in the last two cases.
    /// </summary>
    public bool Open()
    {
      if (IsOpen())
      {
        return true;
      }

      if (File.Exists(CurrentFilePath))
      {
        _Reader = new BinaryReader(File.Open(CurrentFilePath, FileMode.Open));

        bool isValid;
        try
        {
          isValid = ValidateFile();
        }
        catch (IOException)
        {
          isValid = false;
        }

        if (isValid && InitializeData())
        {
          return true;
        }
        else
        {
          Close();
          return false;
        }
      }
      else
      {
        return false;
      }
    }

    private bool InitializeData()
    {
      bool initializationSucceeded = true;

      try
      {
        InitializeCounts();
        InitializeDataIndexes();
      }
      catch
      {
        initializationSucceeded = false;
        // Close clears _Reader, so the second Close that Open makes after this failure does
        // nothing.
        Close();
      }

      return initializationSucceeded;
    }

    public bool IsOpen()
    {
      return _Reader != null;
    }

    private void InitializeCounts()
    {
      _Reader.BaseStream.Seek(DOUBLE_BYTE_SIZE, SeekOrigin.Begin);
      _TapCount = _Reader.ReadInt32();
    }

    private void InitializeDataIndexes()
    {
      _TapIndexMap = new Dictionary<int, int>(_TapCount);

      _Reader.BaseStream.Seek(TapsStartOffset, SeekOrigin.Begin);
      for (int i = 0; i < _TapCount; i++)
      {
        // Add throws on a repeated tap ID, which InitializeData catches and turns into a failed
        // open.
        _TapIndexMap.Add(_Reader.ReadInt32(), i);
        // Skips the elevation so the next read lands on the following row's ID.
        _Reader.ReadDouble();
      }
    }

    private bool ValidateFile()
    {
      int firstWord = _Reader.ReadInt32();
      if (firstWord == MagicNumber)
      {
        // Reads the trailing word from the last 4 bytes of the stream.
        _Reader.BaseStream.Seek(-INT_BYTE_SIZE, SeekOrigin.End);
        int lastWord = _Reader.ReadInt32();
        return lastWord == MagicNumber;
      }
      return false;
    }

    private int MagicNumber
    {
      get
      {
        return 516114522;
      }
    }
    #endregion

    public TapElementManager GetAllTapElevations()
    {
      TapElementManager elevations = new TapElementManager();

      _Reader.BaseStream.Seek(TapsStartOffset, SeekOrigin.Begin);
      for (int i = 0; i < _TapCount; i++)
      {
        int tapId = _Reader.ReadInt32();
        double elevation = _Reader.ReadDouble();

        elevations.UpdateElevation(tapId, elevation);
      }                   
      return elevations;
    }

    public bool ResultExistForTap(int tapID)
    {
      return _TapIndexMap.ContainsKey(tapID);
    }

    public double GetTapElevationForID(int tapID)
    {
      // Throws KeyNotFoundException for an ID without a row; ResultExistForTap lets callers check
      // first.
      int tapIndex = _TapIndexMap[tapID];
      // Skips to the row and then past its 4-byte ID; for example, row 2 gives 12 + 2 * 12 + 4 =
      // 40.
      int neededSeek = TapsStartOffset + tapIndex * SizeOfTapRow + INT_BYTE_SIZE;
      _Reader.BaseStream.Seek(neededSeek, System.IO.SeekOrigin.Begin);
      return _Reader.ReadDouble();
    }

    #region Data properties

    private int TapsStartOffset
    {
      get
      {
        // Rows begin after three 4-byte header words, at offset 12.
        return 3 * INT_BYTE_SIZE;
      }
    }

    public int SizeOfTapRow
    {
      get
      {
        return INT_BYTE_SIZE + DOUBLE_BYTE_SIZE;
      }
    }

    private int ConduitCovertDataStartOffset
    {
      get
      {
        // First byte after the last tap row.
        return TapsStartOffset + _TapCount * SizeOfTapRow;
      }
    }

    public int TapCount
    {
      get
      {
        return _TapCount;
      }
    }

    #endregion

    #region IDisposable Members

    public void Close()
    {
      if (_Reader != null)
      {
        _Reader.Close();
        _Reader = null;
      }
    }

    public void Dispose()
    {
      if (_Reader != null)
      {
        _Reader.Close();
      }
    }

    #endregion
  }
}
