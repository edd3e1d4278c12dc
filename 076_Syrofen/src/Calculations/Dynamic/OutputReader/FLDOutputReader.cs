using System;
using System.Globalization;
using System.IO;
using Syrofen.Calculations;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
  /// <summary>
  /// FLDOutputReader is used to read the binary output file of FLDWAEV engine.
  /// Elevations, flows and velocities were cast from double to float to reduce output size.
  /// Please remember to do convertion if you want to pass them as Math parameters.
  /// </summary>

  // The ouput file format is:
  //           Branch1Num(4bytes) Branch2Num(4byes) ......
  //       Branhc1SectionNum(4bytes) Branhc2SectionNum(4byes) ......
  //       Branch1.Section1.Position(4bytes) Branch1.Section2.Position(4byes).....
  //       Branch1.Section1.BottomElevation(4bytes) Branch2.Section2.BottomElevation(4byes).....
  //           .
  //           .
  //           .
  //  First calculation---- calculationTime (4bytes)
  //       Branch1.Section1.WaterElevation(4byes) Branch1.Section1.Flow(4byes) Branch1.Section1.Velocity(4byes)
  //       Branch1.Section2.WaterElevation(4byes) Branch1..Section2.Flow(4byes) Branch1.Section2.Velocity(4byes)
  //       .......
  //       Branch2.Section1.WaterElevation(4byes) Branch2.Section1.Flow(4byes) Branch2.Section1.Velocity(4byes)
  // Second calculation ---- calculationTime (4 bytes)
  //       Branch1.Section1.WaterElevation(4byes) Branch1.Section1.Flow(4byes) Branch1.Section1.Velocity(4byes)
  //       Branch1.Section2.WaterElevation(4byes) Branch1.Section2.Flow(4byes) Branch1.Section2.Velocity(4byes)
  //       .......
  //       Branch2.Section1.WaterElevation(4byes) Branch2.Section1.Flow(4byes) Branch2.Section1.Velocity(4byes)
  //      .
  //      .
  //      .
  // Nth calculation ---- calculationTime (4 bytes)
  //       Branch1.Section1.WaterElevation(4byes) Branch1.Section1.Flow(4byes) Branch1.Section1.Velocity(4byes)
  //       Branch1.Section2.WaterElevation(4byes) Branch1.Section2.Flow(4byes) Branch1.Section2.Velocity(4byes)
  //       .......
  //       Branch2.Section1.WaterElevation(4byes) Branch2.Section1.Flow(4byes) Branch2.Section1.Velocity(4byes)
  // Last calculationTime (4bytes) --- The last calculated time
  // No. Of Calculation Times (4bytes)

  public class FLDOutputReader : IDisposable
  {
    #region Fields (21)

    private string fileName;
    private string fileNameGutter;
    private double SMALLVALUE = .001;

    // The following parameters help to avoid too much IO operation.
    private int totalNumOfBranches = 0;
    private int totalNumOfSections = 0;
    private Int64 positionOfFirstWaterElevation = 0;
    private Int64 totalOutputLengthOfOneCalculation = 0;
    private double[] calculationTimes = null;
    private int totalNumOfCalculationTimes = 0;

    //For reading in information
    private System.IO.FileStream fs = null;
    private System.IO.FileStream fsGutter = null;

    #endregion Fields

    #region Constructors (1)

    public FLDOutputReader()
    {
    }

    #endregion Constructors

    #region Methods (31)

    // Public Methods (25) 

    public void Open(string fileName)
    {
      // This overload pairs the output file with a fixed gutter file path. The gutter stream is
      // opened only if a file exists at that path.
      Open(fileName, @"C:\temp.gut");
    }

    // fileName is the engine output file name
    public void Open(string fileName, string fileNameGutter)
    {
      this.fileName = fileName;
      this.fileNameGutter = fileNameGutter;

      // The main output file must exist, because FileMode.Open throws if it does not. Both streams
      // use FileShare.Read, so other readers can keep the files open while this reader holds them.
      fs = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
      // The gutter file is optional. If it is absent, fsGutter stays null, so the gutter methods
      // only work when the gutter file existed at the time Open was called.
      if (File.Exists(fileNameGutter))
        fsGutter = new System.IO.FileStream(fileNameGutter, FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    public void Close()
    {
      if (fs != null)
        fs.Close();
      if (fsGutter != null)
        fsGutter.Close();

      // The fields are cleared after closing so that IsOpen reports false and a later Open can
      // replace the streams. The cached counts and times are also cleared, so a later Open reads
      // them from the new file.
      fs = null;
      fsGutter = null;
      totalNumOfBranches = 0;
      totalNumOfSections = 0;
      positionOfFirstWaterElevation = 0;
      totalOutputLengthOfOneCalculation = 0;
      calculationTimes = null;
      totalNumOfCalculationTimes = 0;
    }

    public bool IsOpen()
    {
      return fs != null;
    }


    public bool IsValid(double expectedEndTime, double timeStep)
    {
      // An end time within 0.1 of the expected end time counts as a complete run.
      if (Math.Abs(expectedEndTime - GetCalculationEndTime()) < 0.1)
        return true;
      else
      {
        // There are three outcomes here. A run that ends more than 0.1 past the expected time is
        // rejected, and so is an end time below 0.1 (an empty or near-empty file). Otherwise the
        // run is accepted if it ended less than five time steps early. For example, with
        // expectedEndTime 3600 and timeStep 10, any end time above 3550 is accepted.
        if (GetCalculationEndTime() - expectedEndTime > 0.1)
          return false;
        else if (GetCalculationEndTime() < 0.1)
          return false;
        else
          return GetCalculationEndTime() > expectedEndTime - 5 * timeStep ? true : false;
      }
    }

    public int GetTotalNumberOfBranches()
    {
      // Zero is used as the "not yet read" marker, so a file whose header really holds 0 branches
      // is read again on every call.
      if (this.totalNumOfBranches != 0)
        return this.totalNumOfBranches;

      float floatValue;
      Int64 position = 0;

      // The branch count is the first 4 bytes of the file. It is stored as a float and truncated
      // to an int.
      int readin = ReadFloat(this.fs, out floatValue, position);

      int returnValue = (int)floatValue;

      // A read of fewer than 4 bytes means the file is shorter than the header, so the method
      // throws rather than returning a count taken from the zero fallback value.
      if (readin > 3)
      {
        this.totalNumOfBranches = returnValue;
        return returnValue;
      }
      else
        throw new Exception("Data in FLDWav Engine output file not correct");
    }

    public int GetTotalNumberOfSections()
    {

      if (this.totalNumOfSections != 0)
        return this.totalNumOfSections;

      float floatValue;
      // The total section count across all branches is the second 4-byte float, at offset 4.
      Int64 position = 4;

      int readin = ReadFloat(this.fs, out floatValue, position);

      int returnValue = (int)floatValue;

      if (readin > 3)
      {
        this.totalNumOfSections = returnValue;
        return returnValue;
      }
      else
        throw new Exception("Data in FLDWav Engine output file not correct");
    }

    // function to get total number of section is each branch(from 1 to totalNumOfBranches)
    public int GetNumberOfSectionsInBranch(int branchNum)
    {
      if (this.totalNumOfBranches == 0)
        GetTotalNumberOfBranches();

      if (branchNum > totalNumOfBranches || branchNum < 1)
        throw new Exception("Branch number is out of range");

      // The per-branch section counts start at offset 8, one float per branch. Because branchNum
      // is 1-based, branch 1 is at 4 + 4 = 8 and branch 3 is at 4 + 12 = 16.
      Int64 position = 4 + (branchNum) * 4;

      float floatValue;

      int readin = ReadFloat(this.fs, out floatValue, position);

      int returnValue = (int)floatValue;

      if (readin > 3)
        return returnValue;
      else
        throw new Exception("Data in FLDWav Engine output file not correct");
    }

    // function to get an array of section position for a certain branch
    public double[] GetSectionPositionsInBranch(int branchNum)
    {
      if (this.totalNumOfBranches == 0)
        GetTotalNumberOfBranches();

      if (branchNum > totalNumOfBranches || branchNum < 1)
        throw new Exception("FLDOutputReader::GetSectionPositionsInBranch : branch number is out of range");

      // The section positions follow the 8-byte header and the per-branch counts. They are stored
      // branch after branch, so the sections of all earlier branches are skipped first. For
      // example, with 2 branches where branch 1 has 5 sections, the positions for branch 2 start
      // at 8 + 8 + 20 = 36.
      Int64 position = 8;
      position = position + 4 * GetTotalNumberOfBranches();

      // The section count of every earlier branch is read from the file on each iteration, so the
      // cost of this loop grows with branchNum.
      for (int i = 1; i < branchNum; i++)
      {
        position = position + 4 * GetNumberOfSectionsInBranch(i);
      }

      int sectionNum = GetNumberOfSectionsInBranch(branchNum);
      double[] returnValue = new double[sectionNum];

      for (int i = 0; i < sectionNum; i++)
      {
        float floatValue;
        int readin = ReadFloat(this.fs, out floatValue, position);
        if (readin > 3)
        {
          returnValue[i] = floatValue;
          position = position + 4;
        }
        else
          throw new Exception("FLDOutputReader::GetSectionPositionsInBranch : Data in FLDWav Engine output file not correct");
      }

      return returnValue;
    }

    // function to get an array of section bottom elevation for a certain branch
    public double[] GetSectionBottomElevationsInBranch(int branchNum)
    {
      if (this.totalNumOfBranches == 0)
        GetTotalNumberOfBranches();

      if (branchNum > totalNumOfBranches || branchNum < 1)
        throw new Exception("FLDOutputReader::GetSectionBottomElevationsInBranch : branch number is out of range");

      Int64 position = 8;
      position = position + 4 * GetTotalNumberOfBranches();

      // The bottom elevations come after the positions of all branches. The loop skips 4 bytes per
      // section for the position block of every branch, plus a further 4 bytes per section for the
      // elevations of the branches before branchNum. For example, with 2 branches of 5 and 3
      // sections, the elevations for branch 2 start at 8 + 8 + 4*8 + 4*5 = 68.
      for (int i = 1; i < totalNumOfBranches + 1; i++)
      {
        if (i < branchNum)
          position = position + 8 * GetNumberOfSectionsInBranch(i);
        else
          position = position + 4 * GetNumberOfSectionsInBranch(i);
      }

      int sectionNum = GetNumberOfSectionsInBranch(branchNum);
      double[] returnValue = new double[sectionNum];

      for (int i = 0; i < sectionNum; i++)
      {
        float floatValue;
        int readin = ReadFloat(this.fs, out floatValue, position);
        if (readin > 3)
        {
          returnValue[i] = floatValue;
          position = position + 4;
        }
        else
          throw new Exception("FLDOutputReader::GetSectionBottomElevationsInBranch : Data in FLDWav Engine output file not correct");
      }

      return returnValue;
    }


    #region Result Data From Calculation File
    // Function to get the calculation end time
    private double GetCalculationEndTime()
    {
      // The file ends with two floats: the last calculated time at length-8 and the number of
      // calculation times at length-4. A file shorter than 8 bytes is reported as ending at time
      // 0, which makes IsValid return false.
      Int64 fl = fs.Length;
      if (fl < 8)
        return 0;

      Int64 position = fl - 8;

      float floatValue;
      int readin = ReadFloat(this.fs, out floatValue, position);

      if (readin > 3)
      {
        return Convert.ToDouble(floatValue, CultureInfo.InvariantCulture);
      }
      else
        throw new Exception("FLDOutputReader::GetCalculationEndTime : Data in the binary file not correct");
    }

    // Function to get the total number of calculation times
    public int NumOfCalculationTimes
    {
      get
      {
        // As with the other caches, a count of 0 is never cached, so an empty run rereads the
        // trailer on each access.
        if (this.totalNumOfCalculationTimes != 0)
          return this.totalNumOfCalculationTimes;

        // When no file is open this property returns 0 instead of throwing, so arrays sized from
        // it are then empty.
        if (fs != null)
        {
          Int64 fl = fs.Length;
          if (fl < 4)
            throw new Exception("FLDOutputReader::GetTotalNumOfCalculationTimes : The data in the binary file is not correct");

          Int64 position = fl - 4;

          float floatValue;
          int readin = ReadFloat(this.fs, out floatValue, position);

          if (readin > 3)
          {
            // The count is stored as a float. Convert.ToInt32 rounds it to the nearest integer
            // rather than truncating it.
            this.totalNumOfCalculationTimes = Convert.ToInt32((floatValue));
            return this.totalNumOfCalculationTimes;
          }
          else
            throw new Exception("FLDOutputReader::GetTotalNumOfCalculations : data in the binary file is not correct");
        }
        else
          return 0;
      }
    }

    // Function to get the position for the first water elevation
    private Int64 GetPositionOfFirstWaterElevation()
    {
      // A computed offset is never 0 (it is at least 8), so 0 works reliably as the "not cached"
      // marker here.
      if (this.positionOfFirstWaterElevation != 0)
        return this.positionOfFirstWaterElevation;

      // The header size is 8 + 4*branches + 8*sections: one position float and one
      // bottom-elevation float per section. For example, 2 branches and 8 sections give 8 + 8 + 64
      // = 80, the offset of the first result block.
      Int64 result = 8;// The first four bytes are the total number of branches
      // and the second four bytes are the total number of sections

      result = result + 4 * GetTotalNumberOfBranches();
      result = result + 8 * GetTotalNumberOfSections();

      this.positionOfFirstWaterElevation = result;
      return result;
    }

    //Function to get calculation times
    public double[] GetCalculationTimes()
    {
      // The times are read once and the same array instance is returned on every later call, so
      // callers that modify it affect every later caller.
      if (calculationTimes != null)
        return calculationTimes;

      calculationTimes = new double[this.NumOfCalculationTimes];
      Int64 position = GetPositionOfFirstWaterElevation();

      Int64 length = fs.Length;

      // Within each block the time value sits after the 12-byte triples of all sections. The
      // stride from one time to the next is 8 + 12*sections, which matches
      // GetTotalOutputLengthOfOneCalculation.
      Int64 timePosition = position + 12 * GetTotalNumberOfSections();

      for (int i = 0; i < NumOfCalculationTimes; i++)
      {
        // The check allows timePosition to be equal to the length. In that case the read returns
        // fewer than 4 bytes, and the throw below is what catches it.
        if (timePosition > length)
          throw new Exception("FLDOutputReader::GetCalculationTimes : timePosition exceeds the size of the binary file");

        float floatValue;
        int readin = ReadFloat(this.fs, out floatValue, timePosition);

        if (readin > 3)
        {
          calculationTimes[i] = Convert.ToDouble(floatValue, CultureInfo.InvariantCulture);
          timePosition = timePosition + 8 + 12 * GetTotalNumberOfSections();
        }
        else
          throw new Exception("FLDOutputReader::GetCalculationTimes : Data in FLDWav Engine output file not correct");
      }

      return calculationTimes;
    }

    // Function to get the flow time series data
    // The output is given in pipeID's direction
    public double[] GetReachFlowTimeSeries(int pipeID, ResultNetworkParser parser)
    {

      // Find the position of the reach
      double position = parser.GetFirstSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lication.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int posNum = GetPositionIndexInBranch(position, branchNum);
      if (posNum == -1)
        throw new Exception("FLDOutputReader::GetReachFlowData : Position doen't exist in the output file");

      // Total number of calculations
      double[] returnValue = new double[this.NumOfCalculationTimes];

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      // The added 4 bytes select the flow in the section triple. The further 12 bytes move the
      // read to the triple of the next section, index posNum+1.
      Int64 elevationPos = GetFirstPositionOfElevationData(posNum, branchNum) + 4;
      elevationPos = elevationPos + 4 * 3;

      // Read flow data
      int i = 0;
      // The loop is bounded by the file length, not by the size of returnValue. The trailing time
      // and count floats are also read as data if they fall at a stride position.
      while (elevationPos < fs.Length)
      {
        // Read flow
        Int64 curPos = elevationPos;
        float curValue;
        int readin = ReadFloat(this.fs, out curValue, curPos);

        if (readin > 3)
        {
          // The sign is flipped when the pipe's stored direction differs from the UI direction, so
          // that a positive flow always means flow in the UI direction of the pipe. The lookup
          // casts to bool, so it throws if pipeID has no entry.
          if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
            returnValue[i] = Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
          else
            returnValue[i] = -Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        }
        else
        {
          throw new Exception("FLDOutputReader::GetReachFlowData : Data in output file not correct");
        }

        // next calculation
        curPos = curPos + 12;
        elevationPos = elevationPos + GetTotalOutputLengthOfOneCalculation();
        i++;
      }

      return returnValue;
    }

    // Function to get the flow data at certain time step
    public ReachTimeSeriesData GetReachFlowData(int pipeID, ResultNetworkParser parser)
    {
      return this.GetReachFlowData(pipeID, 0, parser);
    }

    public ReachTimeSeriesData GetReachFlowData(int pipeID, int startNodeID, ResultNetworkParser parser)
    {
      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      // Each reach is named by its startPos
      int firstPosNum = this.GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachFlowData : Position doen't exist in the output file");

      int secondPosNum = this.GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachFlowData : Position doen't exist in the output file");

      // Get all the positions in the reach
      double[] positions = this.GetPositionsInReach(firstPosNum, secondPosNum, branchNum);

      // Number of sections in the reach
      ReachTimeSeriesData returnValue = new ReachTimeSeriesData(secondPosNum - firstPosNum + 1);

      // Populate the positions in ReachTimeSeriesData and initialize SectionTimeSeriesDatas
      for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
      {
        SectionTimeSeriesData sectionData = new SectionTimeSeriesData(this.NumOfCalculationTimes);
        double position = positions[i];
        sectionData.Position = position;
        returnValue.SetSectionTimeSeriesData(i, sectionData);
        returnValue.SetSectionPositionData(i, position);
      }

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      // The sections of one reach are consecutive 12-byte triples within a block. Starting 4 bytes
      // in and stepping by 12 therefore reads each section's flow in turn.
      Int64 elevationPos = GetFirstPositionOfElevationData(firstPosNum, branchNum) + 4;

      // Read flow data
      int timeIndex = 0;
      while (elevationPos < fs.Length)
      {
        // Read flow
        Int64 curPos = elevationPos;
        for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
        {
          float curValue;
          int readin = ReadFloat(this.fs, out curValue, curPos);
          if (readin > 3)
          {
            SectionTimeSeriesData curData = returnValue.GetSectionTimeSeriesData(i);
            if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
              curData.SetData(timeIndex, Convert.ToDouble(curValue, CultureInfo.InvariantCulture));
            else
              curData.SetData(timeIndex, -Convert.ToDouble(curValue, CultureInfo.InvariantCulture));

          }
          else
          {
            throw new Exception("FLDOutputReader::GetReachFlowData : Data in output file not correct");
          }

          curPos = curPos + 12;
        }

        // next calculation
        elevationPos = elevationPos + GetTotalOutputLengthOfOneCalculation();
        timeIndex++;
      }

      // Whether we need to change the order of the section positions and data values
      if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
        return returnValue;

      // When the pipe direction differs from the UI, the sections are reversed so the data runs
      // from the UI start node. The pipe length endPos - startPos is passed so the positions can
      // be mirrored.
      returnValue.ReverseSectionDataAndPosition(endPos - startPos);
      return returnValue;

    }

    // Function to get flow data for a section across all time steps
    public double[] GetSectionFlow(int branchNumber, int sectionNumber)
    {
      // sectionNumber is 1-based in this method, while the offset helper expects a 0-based index.
      // branchNumber is not range-checked here.
      Int64 position = GetFirstPositionOfElevationData(sectionNumber - 1, branchNumber) + 4;

      double[] returnValue = new double[this.NumOfCalculationTimes];
      int i = 0;
      // The result array is sized from the trailer count, and the loop runs by stride until the
      // end of the file or the end of the array.
      while (position < fs.Length && i < returnValue.Length)
      {
        Int64 curPos = position;
        float curValue;
        int readin = ReadFloat(this.fs, out curValue, curPos);

        if (readin > 3)
          returnValue[i] = Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        else
          throw new Exception("FLDOutputReader::GetSectionFlow : Data in output file not correct");

        position = position + GetTotalOutputLengthOfOneCalculation();
        i++;
      }
      return returnValue;
    }

    // Function to get water elevation for a section across all time steps
    public double[] GetSectionWaterElevation(int branchNumber, int sectionNumber)
    {
      Int64 position = GetFirstPositionOfElevationData(sectionNumber - 1, branchNumber);

      double[] returnValue = new double[this.NumOfCalculationTimes];
      int i = 0;
      while (position < fs.Length && i < returnValue.Length)
      {
        Int64 curPos = position;
        float curValue;
        int readin = ReadFloat(this.fs, out curValue, curPos);

        if (readin > 3)
          returnValue[i] = Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        else
          throw new Exception("FLDOutputReader::GetSectionWaterElevation : Data in output file not correct");

        position = position + GetTotalOutputLengthOfOneCalculation();
        i++;
      }
      return returnValue;
    }


    // function the get the water elevation time series data
    public double[] GetReachElevationTimeSeries(int pipeID, ResultNetworkParser parser)
    {
      // Find the position of the reach
      double position = parser.GetFirstSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lication.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int posNum = GetPositionIndexInBranch(position, branchNum);
      if (posNum == -1)
        throw new Exception("FLDOutputReader::GetReachWaterElevationData : Position doen't exist in the output file");

      // Total number of calculations
      double[] returnValue = new double[this.NumOfCalculationTimes];

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 elevationPos = GetFirstPositionOfElevationData(posNum, branchNum);
      // The extra 12 bytes make this read the elevation of the section after posNum rather than
      // posNum itself.
      elevationPos = elevationPos + 4 * 3;

      // Read elevation data
      int i = 0;
      while (elevationPos < fs.Length)
      {
        // Read elevation
        Int64 curPos = elevationPos;
        float curValue;
        int readin = ReadFloat(this.fs, out curValue, curPos);

        if (readin > 3)
        {
          returnValue[i] = Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        }
        else
        {
          throw new Exception("FLDOutputReader::GetReachFlowData : Data in output file not correct");
        }

        // next calculation
        curPos = curPos + 12;
        elevationPos = elevationPos + GetTotalOutputLengthOfOneCalculation();
        i++;
      }

      return returnValue;
    }

    // Function to get the water elevation data along a pipe
    public ReachTimeSeriesData GetReachWaterElevationData(int pipeID, ResultNetworkParser parser)
    {
      return this.GetReachWaterElevationData(pipeID, 0, parser);
    }

    // Function to get the water elevation data along a manhole
    public ReachTimeSeriesData GetReachWaterElevationData(int pipeID, int startNodeID, ResultNetworkParser parser)
    {
      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      // Each reach is named by its startPos
      int firstPosNum = this.GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachWaterElevationData : Position doen't exist in the output file");

      int secondPosNum = this.GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachWaterElevationData : Position doen't exist in the output file");

      // Get all the positions in the reach
      double[] positions = this.GetPositionsInReach(firstPosNum, secondPosNum, branchNum);

      // Number of sections in the reach
      ReachTimeSeriesData returnValue = new ReachTimeSeriesData(secondPosNum - firstPosNum + 1);

      // Populate the positions in ReachTimeSeriesData and initialize SectionTimeSeriesDatas
      for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
      {
        SectionTimeSeriesData sectionData = new SectionTimeSeriesData(this.NumOfCalculationTimes);
        // Unlike the flow and velocity versions, the positions are narrowed to float precision
        // here.
        double position = (float)positions[i];
        sectionData.Position = position;
        returnValue.SetSectionTimeSeriesData(i, sectionData);
        returnValue.SetSectionPositionData(i, position);
      }

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 elevationPos = GetFirstPositionOfElevationData(firstPosNum, branchNum);

      // Read elevation data
      int timeIndex = 0;
      while (elevationPos < fs.Length)
      {
        // Read elevation
        Int64 curPos = elevationPos;
        for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
        {
          float curValue;
          int readin = ReadFloat(this.fs, out curValue, curPos);
          if (readin > 3)
          {
            SectionTimeSeriesData curData = returnValue.GetSectionTimeSeriesData(i);
            curData.SetData(timeIndex, Convert.ToDouble(curValue, CultureInfo.InvariantCulture));

          }
          else
          {
            throw new Exception("FLDOutputReader::GetReachFlowData : Data in output file not correct");
          }

          curPos = curPos + 12;
        }

        // next calculation
        elevationPos = elevationPos + GetTotalOutputLengthOfOneCalculation();
        timeIndex++;
      }

      // Whether we need to change the order of the section positions and data values
      if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
        return returnValue;

      returnValue.ReverseSectionDataAndPosition(endPos - startPos);
      return returnValue;
    }

    // function the get the velocity time series data
    public double[] GetReachVelocityTimeSeries(int pipeID, ResultNetworkParser parser)
    {
      // Find the position of the reach
      double position = parser.GetFirstSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lication.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int posNum = GetPositionIndexInBranch(position, branchNum);
      if (posNum == -1)
        throw new Exception("FLDOutputReader::GetReachVelocityData : Position doen't exist in the output file");

      // Total number of calculations
      double[] returnValue = new double[this.NumOfCalculationTimes];

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      // The added 8 bytes select the velocity. The further 12 bytes move the read to the next
      // section's triple, as in the flow time series.
      Int64 elevationPos = GetFirstPositionOfElevationData(posNum, branchNum) + 8;
      elevationPos = elevationPos + 4 * 3;


      // Read velocity data
      int i = 0;
      while (elevationPos < fs.Length)
      {
        // Read velcity
        Int64 curPos = elevationPos;
        float curValue;
        int readin = ReadFloat(this.fs, out curValue, curPos);

        if (readin > 3)
        {
          if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
            returnValue[i] = Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
          else
            returnValue[i] = -Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        }
        else
        {
          throw new Exception("FLDOutputReader::GetReachVelocityData : Data in output file not correct");
        }

        // next calculation
        curPos = curPos + 12;
        elevationPos = elevationPos + GetTotalOutputLengthOfOneCalculation();
        i++;
      }

      return returnValue;
    }

    // Function to get the velocity data along a pipe
    public ReachTimeSeriesData GetReachVelocityData(int pipeID, ResultNetworkParser parser)
    {
      return this.GetReachVelocityData(pipeID, 0, parser);
    }

    public ReachTimeSeriesData GetReachVelocityData(int pipeID, int startNodeID, ResultNetworkParser parser)
    {
      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      // Each reach is named by its startPos
      int firstPosNum = this.GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachVelocityData : Position doen't exist in the output file");

      int secondPosNum = this.GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachVelocityData : Position doen't exist in the output file");

      // Get all the positions in the reach
      double[] positions = this.GetPositionsInReach(firstPosNum, secondPosNum, branchNum);

      // Number of sections in the reach
      ReachTimeSeriesData returnValue = new ReachTimeSeriesData(secondPosNum - firstPosNum + 1);

      // Populate the positions in ReachTimeSeriesData and initialize SectionTimeSeriesDatas
      for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
      {
        SectionTimeSeriesData sectionData = new SectionTimeSeriesData(this.NumOfCalculationTimes);
        double position = positions[i];
        sectionData.Position = position;
        returnValue.SetSectionTimeSeriesData(i, sectionData);
        returnValue.SetSectionPositionData(i, position);
      }

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 elevationPos = GetFirstPositionOfElevationData(firstPosNum, branchNum) + 8;

      // Read velocity data
      int timeIndex = 0;
      while (elevationPos < fs.Length)
      {
        // Read velocity
        Int64 curPos = elevationPos;
        for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
        {
          float curValue;
          int readin = ReadFloat(this.fs, out curValue, curPos);
          if (readin > 3)
          {
            SectionTimeSeriesData curData = returnValue.GetSectionTimeSeriesData(i);
            if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
              curData.SetData(timeIndex, Convert.ToDouble(curValue, CultureInfo.InvariantCulture));
            else
              curData.SetData(timeIndex, -Convert.ToDouble(curValue, CultureInfo.InvariantCulture));

          }
          else
          {
            throw new Exception("FLDOutputReader::GetReachVelocityData : Data in output file not correct");
          }

          curPos = curPos + 12;
        }

        // next calculation
        elevationPos = elevationPos + GetTotalOutputLengthOfOneCalculation();
        timeIndex++;
      }

      // Whether we need to change the order of the section positions and data values
      if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
        return returnValue;

      returnValue.ReverseSectionDataAndPosition(endPos - startPos);
      return returnValue;
    }

    public double GetSingleFlow(int pipeID, ResultNetworkParser parser, int timeIndex)
    {
      return GetSingleFlow(pipeID, 0, parser, timeIndex);
    }

    public double GetSingleFlow(int pipeID, int startNodeID, ResultNetworkParser parser, int timeIndex)
    {
      // Find the position of the pipe's startNode
      double position = parser.GetFirstSectionPosition(pipeID);
      // A negative first-section position is treated as "no result" and gives 0 instead of an
      // exception, and so does a pipe outside every branch.
      if (position < -0.0001)
        return 0;

      // Find the number of the branch in which the pipe lication.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return 0;

      // Arranged from 0 to n
      int posNum = GetPositionIndexInBranch(position, branchNum);
      if (posNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingFlowData : Position doen't exist in the output file");

      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 profelevationPos = GetFirstPositionOfElevationData(posNum, branchNum) + 4;

      // This is direct access to one time step: the offset is base + timeIndex*blockLength.
      // timeIndex is not range-checked, so a value past the end yields a short read and the
      // exception below.
      Int64 returnElePos = profelevationPos + timeIndex * GetTotalOutputLengthOfOneCalculation();
      // The extra 12 bytes put the read on the flow of the section after the pipe's first section.
      Int64 returnFlowPos = returnElePos + 12;

      float curValue;
      int readin = ReadFloat(this.fs, out curValue, returnFlowPos);

      if (readin < 4)
      {
        throw new Exception("FLDOutputReader::GetSingleFlow : Data in output file not correct");
      }

      if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
        return Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
      else
        return -Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
    }



    // Function to get flow data along the pipe, at certain time step
    public ReachProfilingData GetProfilingFlowData(int pipeID, int startNodeID, ResultNetworkParser parser, int timeIndex)
    {
      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int firstPosNum = GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingFlowData : Position doen't exist in the output file");

      int secondPosNum = GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingFlowData : Position doen't exist in the output file");

      // Positions in the reach
      double[] positions = this.GetPositionsInReach(firstPosNum, secondPosNum, branchNum);
      ReachProfilingData result = new ReachProfilingData(secondPosNum - firstPosNum + 1);
      for (int i = 0; i < positions.Length; i++)
      {
        result.SetPositionData(i, positions[i]);
      }

      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 profelevationPos = GetFirstPositionOfElevationData(firstPosNum, branchNum) + 4;

      Int64 eachCalculationPos = profelevationPos + timeIndex * GetTotalOutputLengthOfOneCalculation();
      Int64 curPos = eachCalculationPos;

      for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
      {
        // Each read is bounded by length-4, so the final 4 bytes of the file (the count of
        // calculation times) are never taken as data.
        if (curPos < fs.Length - 4)
        {
          float curValue;
          int readin = ReadFloat(this.fs, out curValue, curPos);

          if (readin > 3)
          {
            if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
              result.SetSectionData(i, Convert.ToDouble(curValue, CultureInfo.InvariantCulture));
            else
              result.SetSectionData(i, -Convert.ToDouble(curValue, CultureInfo.InvariantCulture));
          }
          else
          {
            throw new Exception("FLDOutputReader::GetProfilingFlowData : Data in output file not correct");
          }

          curPos = curPos + 12;
        }
        else
        {
          throw new Exception("FLDOutputReader::GetProfilingFlowData : Data in binary file or the timeIndex not correct");
        }
      }

      // Determine the direction of the returnValue
      // Get the position of the input node
      int pipeIndex = GetIndexOfPipeInBranch(parser, branchNum, pipeID);
      if (pipeIndex == -1)
        throw new Exception("FLDOutputReader::GetProfilingFlowData : pipeID or branchNum is not valid");

      int nodeIndex = this.GetIndexOfNodeInBranch(parser, branchNum, startNodeID);
      if (nodeIndex == -1)
        throw new Exception("FLDOutputReader::GetProfilingFlowData : startNodeID or branchNum is not valid");

      if (nodeIndex == pipeIndex)
        return result;
      else if (nodeIndex == pipeIndex + 1)
      {
        result.ReverseSectionDataAndPosition(endPos - startPos);
        return result;
      }
      else
        throw new Exception("FLDOutputReader::GetProfilingFlowData : the node is not in the pipe");
    }

    // Function to get an array of water elevations along the pipe, at certain time step
    public double[] GetProfilingWaterElevationsInPipe(int pipeID, ResultNetworkParser parser, int timeIndex)
    {
      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int firstPosNum = GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationsInPipe : Position doen't exist in the output file");

      int secondPosNum = GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationsInPipe : Position doen't exist in the output file");
      int posCount = (secondPosNum - firstPosNum) + 1;

      // Number of sections in the pipe
      double[] returnValue = new double[posCount];

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 profelevationPos = GetFirstPositionOfElevationData(firstPosNum, branchNum);

      Int64 eachCalculationPos = profelevationPos + timeIndex * GetTotalOutputLengthOfOneCalculation();
      Int64 curPos = eachCalculationPos;

      for (int i = 0; i < posCount; i++)
      {
        if (curPos < fs.Length - 4)
        {
          float curValue;
          int readin = ReadFloat(this.fs, out curValue, curPos);

          if (readin > 3)
          {
            returnValue[i] = Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
          }
          else
          {
            throw new Exception("FLDOutputReader::GetProfilingWaterElevationsInPipe : Data in output file not correct");
          }

          curPos = curPos + 12;
        }
        else
        {
          throw new Exception("FLDOutputReader::GetProfilingWaterElevationsInPipe : Data in binary file or the timeIndex not correct");
        }
      }

      // Determine the direction of the returnValue
      if (!(bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
        this.ReverseDoubleArray(returnValue);

      return returnValue;
    }

    //Function to get profiling water elevation data
    public ReachProfilingData GetProfilingWaterElevationData(int pipeID, int startNodeID, ResultNetworkParser parser, int timeIndex)
    {
      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int firstPosNum = GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : Position doen't exist in the output file");

      int secondPosNum = GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : Position doen't exist in the output file");

      // Positions in the reach
      double[] positions = this.GetPositionsInReach(firstPosNum, secondPosNum, branchNum);
      ReachProfilingData result = new ReachProfilingData(secondPosNum - firstPosNum + 1);
      for (int i = 0; i < positions.Length; i++)
      {
        result.SetPositionData(i, positions[i]);
      }

      // Get the position of the output
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 profelevationPos = GetFirstPositionOfElevationData(firstPosNum, branchNum);

      Int64 eachCalculationPos = profelevationPos + timeIndex * GetTotalOutputLengthOfOneCalculation();
      Int64 curPos = eachCalculationPos;

      for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
      {
        if (curPos < fs.Length - 4)
        {
          float curValue;
          int readin = ReadFloat(this.fs, out curValue, curPos);

          if (readin > 3)
          {
            result.SetSectionData(i, Convert.ToDouble(curValue, CultureInfo.InvariantCulture));
          }
          else
          {
            throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : Data in output file not correct");
          }

          curPos = curPos + 12;
        }
        else
        {
          throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : Data in binary file or the timeIndex not correct");
        }
      }

      // Determine the direction of the returnValue
      // Get the position of the input node
      int pipeIndex = GetIndexOfPipeInBranch(parser, branchNum, pipeID);
      if (pipeIndex == -1)
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : pipeID or branchNum is not valid");

      int nodeIndex = this.GetIndexOfNodeInBranch(parser, branchNum, startNodeID);
      if (nodeIndex == -1)
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : startNodeID or branchNum is not valid");

      if (nodeIndex == pipeIndex)
        return result;
      else if (nodeIndex == pipeIndex + 1)
      {
        result.ReverseSectionDataAndPosition(endPos - startPos);
        return result;
      }
      else
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : the node is not in the pipe");
    }

    public double GetSingleVelocity(int pipeID, ResultNetworkParser parser, int timeIndex)
    {
      return GetSingleVelocity(pipeID, 0, parser, timeIndex);
    }

    public double GetSingleVelocity(int pipeID, int startNodeID, ResultNetworkParser parser, int timeIndex)
    {
      // Find the position of the startNode of the pipe
      // Notice: 1, reaches are numerated in the parser from 1 to n, and the parser position are the same with UI position
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe

      double position = parser.GetFirstSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lication.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return 0;

      // Arranged from 0 to n
      int posNum = GetPositionIndexInBranch(position, branchNum);
      if (posNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingVelocityData : Position doen't exist in the output file");

      Int64 returnValue;
      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();

      // The added 8 bytes select the velocity of the pipe's first section itself, with no extra
      // 12-byte step.
      Int64 velElePos = GetFirstPositionOfElevationData(posNum, branchNum) + 8;

      Int64 returnElePos = velElePos + timeIndex * GetTotalOutputLengthOfOneCalculation();
      returnValue = returnElePos;

      float curValue;
      int readin = ReadFloat(this.fs, out curValue, returnValue);

      if (readin < 4)
      {
        throw new Exception("FLDOutputReader::GetProfilingFroudeData : Data in output file not correct");
      }

      if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
        return Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
      else
        return -Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
    }


    // Function to get velocity data along the pipe, at certain time step
    public ReachProfilingData GetProfilingVelocityData(int pipeID, int startNodeID, ResultNetworkParser parser, int timeIndex)
    {

      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int firstPosNum = GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingVelocityData : Position doen't exist in the output file");

      int secondPosNum = GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingVelocityData : Position doen't exist in the output file");

      // Positions in the reach
      double[] positions = this.GetPositionsInReach(firstPosNum, secondPosNum, branchNum);
      ReachProfilingData result = new ReachProfilingData(secondPosNum - firstPosNum + 1);
      for (int i = 0; i < positions.Length; i++)
      {
        result.SetPositionData(i, positions[i]);
      }

      Int64 waterEleLoc = this.GetPositionOfFirstWaterElevation();
      Int64 velElePos = GetFirstPositionOfElevationData(firstPosNum, branchNum) + 8;

      Int64 eachCalculationPos = velElePos + timeIndex * GetTotalOutputLengthOfOneCalculation();
      Int64 curPos = eachCalculationPos;

      for (int i = 0; i < secondPosNum - firstPosNum + 1; i++)
      {
        if (curPos < fs.Length - 4)
        {
          float curValue;
          int readin = ReadFloat(this.fs, out curValue, curPos);

          if (readin > 3)
          {
            if ((bool)parser.pipeIDToDirectionsSameAsUI[pipeID])
              result.SetSectionData(i, Convert.ToDouble(curValue, CultureInfo.InvariantCulture));
            else
              result.SetSectionData(i, -Convert.ToDouble(curValue, CultureInfo.InvariantCulture));
          }
          else
          {
            throw new Exception("FLDOutputReader::GetProfilingFroudeData : Data in output file not correct");
          }

          curPos = curPos + 12;
        }
        else
        {
          throw new Exception("FLDOutputReader::GetProfilingVelocityData : Data in binary file or the timeIndex not correct");
        }
      }

      // Determine the direction of the returnValue
      // Get the position of the input node
      int pipeIndex = GetIndexOfPipeInBranch(parser, branchNum, pipeID);
      if (pipeIndex == -1)
        throw new Exception("FLDOutputReader::GetProfilingVelocityData : pipeID or branchNum is not valid");

      int nodeIndex = this.GetIndexOfNodeInBranch(parser, branchNum, startNodeID);
      if (nodeIndex == -1)
        throw new Exception("FLDOutputReader::GetProfilingVelocityData : startNodeID or branchNum is not valid");

      if (nodeIndex == pipeIndex)
        return result;
      else if (nodeIndex == pipeIndex + 1)
      {
        result.ReverseSectionDataAndPosition(endPos - startPos);
        return result;
      }
      else
        throw new Exception("FLDOutputReader::GetProfilingVelocityData : the node is not in the pipe");
    }

    //Function to get the reach bottom elevations for certain pipe from StartNode
    public double[] GetReachBottomElevations(int pipeID, int startNodeID, ResultNetworkParser parser)
    {
      // Find the positions of the reach
      // Notice: 1, reaches are numerated in the parser from 1 to n
      //         2, startNode of all the reaches are the upperstream node of the manhole
      // so the starting position is the endpos of the pipe, and the ending position is the startPos of the pipe
      double startPos = parser.GetFirstSectionPosition(pipeID);
      double endPos = parser.GetSecondSectionPosition(pipeID);

      // Find the number of the branch in which the pipe lination.
      int branchNum = parser.GetBranchNumberOfPipe(pipeID);
      if (branchNum == -1)
        return null;

      // Arranged from 0 to n
      int firstPosNum = GetPositionIndexInBranch(startPos, branchNum);
      if (firstPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachBottomElevations : Position doesn't exist in the output file");

      int secondPosNum = GetPositionIndexInBranch(endPos, branchNum);
      if (secondPosNum == -1)
        throw new Exception("FLDOutputReader::GetReachBottomElevations : Position doesn't exist in the output file");

      double[] bottomElevations = this.GetBottomElevationsInReach(firstPosNum, secondPosNum, branchNum);

      // Get the position of the input node and pipe
      int pipeIndex = GetIndexOfPipeInBranch(parser, branchNum, pipeID);
      if (pipeIndex == -1)
        throw new Exception("FLDOutputReader::GetReachBottomElevations : pipeID or branchNum is not valid");

      int nodeIndex = this.GetIndexOfNodeInBranch(parser, branchNum, startNodeID);
      if (nodeIndex == -1)
        throw new Exception("FLDOutputReader::GetReachBottomElevations : startNodeID or branchNum is not valid");

      // Bottom elevations follow the same node rule as the profiles. Because the values are
      // absolute, the array is simply reversed and no pipe length is needed.
      if (nodeIndex == pipeIndex)
        return bottomElevations;


      // Determine the direction of the flow
      // Get the position of the input node
      if (nodeIndex == pipeIndex + 1)
      {
        Utility.ReverseDoubleArray(bottomElevations);
        return bottomElevations;
      }
      else
        throw new Exception("FLDOutputReader::GetReachBottomElevations : the node is not in the pipe");
    }


    #region For Manholes
    //Function to get the final result for a manhole
    public double GetManholeWaterElevation(int nodeID, ResultNetworkParser parser, int timeIndex)
    {
      // Find the position of the pipe of the node
      double position = parser.GetNodeDownStreamSectionPosition(nodeID);

      // Find the number of the branch in which the pipe lication.
      int branchNum = parser.GetBranchNumberOfNode(nodeID);

      // Arranged from 0 to n
      int posNum = GetPositionIndexInBranch(position, branchNum);
      if (posNum == -1)
        throw new Exception("FLDOutputReader::GetProfilingWaterElevationData : Position doen't exist in the output file");

      Int64 returnValue;
      Int64 wateEleLoc = this.GetFirstPositionOfElevationData(posNum, branchNum);

      Int64 returnElePos = wateEleLoc + timeIndex * GetTotalOutputLengthOfOneCalculation();
      returnValue = returnElePos;

      // A read is allowed only if it ends before the trailing count float. A timeIndex past the
      // last block throws instead of returning the fallback zero.
      if (returnValue < fs.Length - 4)
      {
        float curValue;
        int readin = ReadFloat(this.fs, out curValue, returnValue);

        if (readin > 3)
        {
          return Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        }
        else
        {
          throw new Exception("FLDOutputReader::GetManholeWaterElevation : Data in output file not correct");
        }
      }
      else
      {
        throw new Exception("FLDOutputReader::GetManholeWaterElevation : Data in binary file or the timeIndex not correct");
      }

    }

    public TimeSeriesData GetManholeWaterElevationTimeSeries(int nodeID, ResultNetworkParser parser)
    {
      TimeSeriesData returnValue = new TimeSeriesData(this.NumOfCalculationTimes);
      double position = parser.GetNodeDownStreamSectionPosition(nodeID);
      int branchNum = parser.GetBranchNumberOfNode(nodeID);
      int posNum = GetPositionIndexInBranch(position, branchNum);

      // Arranged from 0 to n
      if (posNum == -1)
        throw new Exception("FLDOutputReader::GetManholeWaterElevationTimeSeries : Position doen't exist in the output file");

      // Get the first output of the elevation
      Int64 location = this.GetFirstPositionOfElevationData(posNum, branchNum);

      // The series length comes from the trailer count. Each step moves forward by one calculation
      // block.
      for (int i = 0; i < this.NumOfCalculationTimes; i++)
      {
        float floatValue;
        int readin = ReadFloat(this.fs, out floatValue, location);
        if (readin > 3)
          returnValue.SetData(i, Convert.ToDouble(floatValue, CultureInfo.InvariantCulture));
        else
          throw new Exception("FLDOutputReader::GetManholeWaterElevationTimeSeries : Data in output file not correct");

        location = location + this.GetTotalOutputLengthOfOneCalculation();
      }

      return returnValue;
    }

    #endregion //For manholes
    #endregion //Result Data From Calculation File

    //Utities for finding the positions 
    #region Utilities to find positions

    // Private Methods (17) 

    // Function to get the position Number (from 0 to n)
    // When passing locationfromStart, should compare with 0
    // Otherwise no match for any location
    // Only return the first match position Number which is at the upperstream the specified
    // branch.
    private int GetPositionIndexInBranch(double position, int branchNum)
    {
      // Total section number in one branch 
      double[] posArr = GetSectionPositionsInBranch(branchNum);

      int index = 0;

      while (index < posArr.Length)
      {
        double posInBranch = posArr[index];
        // Notice: this is a tricky, we want to find out the first section which is just
        // upstream this position
        //  Branch1.firstSection  |  Branch1.secondSection  | Branch1.third
        if (Math.Abs(posInBranch - position) < SMALLVALUE)
          return index;

        index++;
      }
      return -1;
    }

    // Function to get all the positions in a reach
    // Note: the firstPosNum is named after the reach
    private double[] GetPositionsInReach(int firstPositionIndex, int lastPositionIndex, int branchNum)
    {
      // The returned positions are offsets from the first section of the reach. For example,
      // branch positions 100, 150 and 200 become 0, 50 and 100. lastPositionIndex must not be less
      // than firstPositionIndex, or the array size becomes negative.
      double[] returnValue = new double[lastPositionIndex - firstPositionIndex + 1];
      double[] positions = this.GetSectionPositionsInBranch(branchNum);

      for (int i = firstPositionIndex; i < lastPositionIndex + 1; i++)
      {
        double curPos = positions[i] - positions[firstPositionIndex];
        returnValue[i - firstPositionIndex] = curPos;
      }

      return returnValue;
    }

    // Function to get all the bottom elevations in a reach
    // Note: the firstPosNum is named after the reach
    private double[] GetBottomElevationsInReach(int firstPositionIndex, int lastPositionIndex, int branchNum)
    {
      double[] returnValue = new double[lastPositionIndex - firstPositionIndex + 1];
      double[] elevations = this.GetSectionBottomElevationsInBranch(branchNum);

      // Unlike the positions, the bottom elevations are copied as absolute values and are not made
      // relative to the first section.
      for (int i = firstPositionIndex; i < lastPositionIndex + 1; i++)
      {

        double elev = elevations[i];
        returnValue[i - firstPositionIndex] = elev;
      }

      return returnValue;
    }

    //Function to get the total ouput length of one calculation (section num * (3 * 4) + 8)
    private Int64 GetTotalOutputLengthOfOneCalculation()
    {
      if (totalOutputLengthOfOneCalculation != 0)
        return totalOutputLengthOfOneCalculation;

      // One calculation block is 12 bytes per section (elevation, flow, velocity) plus 8 more
      // bytes. For example, 8 sections give 12*8 + 8 = 104 bytes.
      totalOutputLengthOfOneCalculation = (12 * GetTotalNumberOfSections() + 8);

      return totalOutputLengthOfOneCalculation;
    }

    //Function to get the position of the elevation data
    private Int64 GetFirstPositionOfElevationData(int firstPositionIndex, int branchNum)
    {
      // This computes a global section index: all sections of earlier branches plus the 0-based
      // index within this branch. Each section has a 12-byte triple, so global index 6 gives
      // firstWaterElevation + 72 for the first block. Adding 4 gives the flow and adding 8 gives
      // the velocity.
      int sectionPosIndexNum = 0;

      for (int i = 1; i < branchNum; i++)
        sectionPosIndexNum = sectionPosIndexNum + GetNumberOfSectionsInBranch(i);

      sectionPosIndexNum += firstPositionIndex;

      Int64 returnValue = GetPositionOfFirstWaterElevation() + sectionPosIndexNum * 3 * 4;

      return returnValue;
    }

    // Function to get the pipe index in a branch
    private int GetIndexOfPipeInBranch(ResultNetworkParser parser, int branchNum, int pipeID)
    {
      ResultBranch curBranch;

      // Branch numbers run through the parser's branches first (1..NumberOfBranches) and then
      // through its loops. For example, with 4 branches, branch number 6 is loop index 1.
      if (branchNum < parser.NumberOfBranches + 1)
        curBranch = parser.GetBranch(branchNum - 1);
      else if (branchNum < parser.NumberOfBranches + parser.NumberOfLoops + 1)
        curBranch = parser.GetLoop(branchNum - parser.NumberOfBranches - 1);
      else
        throw new Exception("FLDOutputReader::GetIndexOfPipeInBranch : branchNum is out of range");

      return curBranch.GetIndexOfEdgeInBranch(pipeID);
    }

    // Function to get the node index in a branch
    private int GetIndexOfNodeInBranch(ResultNetworkParser parser, int branchNum, int nodeID)
    {
      ResultBranch curBranch;

      if (branchNum < parser.NumberOfBranches + 1)
        curBranch = parser.GetBranch(branchNum - 1);
      else if (branchNum < parser.NumberOfBranches + parser.NumberOfLoops + 1)
        curBranch = parser.GetLoop(branchNum - parser.NumberOfBranches - 1);
      else
        throw new Exception("FLDOutputReader::GetIndexOfPipeInBranch : branchNum is out of range");

      return curBranch.GetIndexOfNodeInBranch(nodeID);
    }

    #endregion // Utilities to find positions


    #region Gutter Flow Result

    public double GetGutterWaterDepth(int gutterID, ResultNetworkParser parser, int timeIndex)
    {
      int allGutterNum = parser.NumberOfGutters;
      int gutterIndex = parser.GetGutterResultIndex(gutterID);

      // The gutter file holds 2*G floats per time step: all G flows first, then all G depths. For
      // example, with G = 5, gutter index 2 and time step 3, the depth is at (2 + 30 + 5)*4 = 148
      // bytes.
      int location = (gutterIndex + allGutterNum * timeIndex * 2 + allGutterNum) * 4;

      // This bound uses <=, so a depth in the very last 4 bytes is accepted. The flow check below
      // uses a strict <.
      if (location <= fsGutter.Length - 4)
      {
        float curValue;
        int readin = ReadFloat(this.fsGutter, out curValue, location);

        if (readin > 3)
        {
          return Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        }
        else
        {
          throw new Exception("FLDOutputReader::GetGutterWaterDepth : Data in output file not correct");
        }
      }
      else
        throw new Exception("FLDOutputReader::GetGutterWaterDepth : Data in binary file or the timeIndex not correct");
    }

    public double GetGutterFlow(int gutterID, ResultNetworkParser parser, int timeIndex)
    {
      int allGutterNum = parser.NumberOfGutters;
      int gutterIndex = parser.GetGutterResultIndex(gutterID);

      // A flow sits in the first half of each time step's block. With G = 5, index 2 and time step
      // 3, it is at (2 + 30)*4 = 128 bytes.
      int location = (gutterIndex + allGutterNum * timeIndex * 2) * 4;

      if (location < fsGutter.Length - 4)
      {
        float curValue;
        int readin = ReadFloat(this.fsGutter, out curValue, location);

        if (readin > 3)
        {
          // A gutter flow is negated when the stored gutter direction differs from the UI
          // direction, matching the rule used for pipes.
          if (parser.GetGutterDirectionSameAsUI(gutterID))
            return Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
          else
            return -Convert.ToDouble(curValue, CultureInfo.InvariantCulture);
        }
        else
        {
          throw new Exception("FLDOutputReader::GetGutterFlow : Data in output file not correct");
        }
      }
      else
        throw new Exception("FLDOutputReader::GetGutterFlow : Data in binary file or the timeIndex not correct");
    }

    public TimeSeriesData GetGutterWaterDepthTimeSeries(int gutterID, ResultNetworkParser parser)
    {
      TimeSeriesData returnValue = new TimeSeriesData(this.NumOfCalculationTimes);
      int gutterIndex = parser.GetGutterResultIndex(gutterID);

      // The series starts at the first depth slot and steps by 2*G floats. For example, with G = 5
      // the stride is 40 bytes.
      int location = (gutterIndex + parser.NumberOfGutters) * 4;

      // The count of steps comes from the main output file's trailer, not from the gutter file, so
      // the two files must cover the same number of time steps.
      for (int i = 0; i < NumOfCalculationTimes; i++)
      {
        float floatValue;
        int readin = ReadFloat(this.fsGutter, out floatValue, location + i * parser.NumberOfGutters * 2 * 4);
        if (readin > 3)
          returnValue.SetData(i, Convert.ToDouble(floatValue, CultureInfo.InvariantCulture));
        else
          throw new Exception("FLDOutputReader::GetGutterWaterDepthTimeSeries : Data in output file not correct");
      }

      return returnValue;

    }

    public TimeSeriesData GetGutterFlowTimeSeries(int gutterID, ResultNetworkParser parser)
    {
      TimeSeriesData returnValue = new TimeSeriesData(this.NumOfCalculationTimes);
      int gutterIndex = parser.GetGutterResultIndex(gutterID);

      // The flow series starts at slot gutterIndex of the first time step.
      int location = (gutterIndex) * 4;

      for (int i = 0; i < NumOfCalculationTimes; i++)
      {
        float floatValue;
        int readin = ReadFloat(this.fsGutter, out floatValue, location + i * parser.NumberOfGutters * 2 * 4);
        if (readin > 3)
          returnValue.SetData(i, parser.GetGutterDirectionSameAsUI(gutterID) ? Convert.ToDouble(floatValue, CultureInfo.InvariantCulture) : -Convert.ToDouble(floatValue, CultureInfo.InvariantCulture));
        else
          throw new Exception("FLDOutputReader::GetGutterFlowTimeSeries : Data in output file not correct");
      }

      return returnValue;
    }

    #endregion // Gutter Flow Result
    //Utitilies for reading data from fls
    #region ReadDataFromFLSFile
    private int ReadFloat(System.IO.FileStream fs, out float floatValue, Int64 position)
    {
      int size = sizeof(float);

      byte[] bytesArr = new byte[size];

      // Read in four bytes
      fs.Position = position;
      int readin = fs.Read(bytesArr, 0, size);

      // On a short read the value is set to 0 and the byte count is returned. Every caller checks
      // the count for fewer than 4 bytes rather than trusting the value.
      if (readin > 3)
      {
        floatValue = BitConverter.ToSingle(bytesArr, 0);
      }
      else
        floatValue = (float)0.0;

      return readin;
    }

    private int ReadInteger(System.IO.FileStream fs, out int intValue, Int64 position)
    {
      int size = sizeof(int);

      byte[] bytesArr = new byte[size];

      // Read in four bytes
      fs.Position = position;
      int readin = fs.Read(bytesArr, 0, size);

      if (readin > 3)
      {
        intValue = BitConverter.ToInt32(bytesArr, 0);
      }
      else
        intValue = 0;

      return readin;
    }
    #endregion // ReadDataFromFLSFile

    #region Misc
    private void ReverseDoubleArray(double[] dataArr)
    {
      int arrLength = dataArr.Length;

      // The loop swaps pairs from both ends toward the middle. For an odd length the middle
      // element stays in place, so for [1,2,3] the result is [3,2,1].
      for (int i = 0, end = dataArr.Length / 2; i < end; i++)
      {
        double temp = dataArr[i];
        dataArr[i] = dataArr[arrLength - 1 - i];
        dataArr[arrLength - 1 - i] = temp;
      }
    }

    #endregion // Misc

    public void Dispose()
    {
      // Dispose only closes the streams. The reader can be opened again afterwards.
      Close();
    }

    #endregion Methods
  }
}
