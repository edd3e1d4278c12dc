/*
 * Opens a flushing results file and answers header, flushing event and target pipe queries through
 * three interfaces. Open checks the leading magic number, reads the format version after it, and
 * builds the matching versioned file object. Every getter and Close then forwards to that object's
 * sections. Open must return true before any other call, because until then the file field is
 * null.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public class FlushingResultsFileReader : IFlushingHeaderFileSection, IFlushingEventFileSection, IFlushingTargetPipeFileSection
	{
		/// <summary>
		/// Path given to the constructor; nothing checks it until Open.
		/// </summary>
		private string m_fileName;
		/// <summary>
		/// Versioned file object set by Open; null before a successful Open and after Open meets an
		/// unknown version or a throwing constructor.
		/// </summary>
		private FlushingResultsFile m_flushingResultsFile;
		/// <summary>
		/// Value the first four bytes of the file must hold; any other value makes Open return
		/// false.
		/// </summary>
		private const int MAGIC_NUMBER = 1562145;

		public FlushingResultsFileReader(string fileName)
		{
			m_fileName = fileName;
		}

		public int GetMagicNumber()
		{
			return FlushingResultsFile.HeaderFileSection.GetMagicNumber();
		}

		public int GetFileVersion()
		{
			return FlushingResultsFile.HeaderFileSection.GetFileVersion();
		}

		public int GetNumberOfTargetPipes()
		{
			return FlushingResultsFile.HeaderFileSection.GetNumberOfTargetPipes();
		}

		public int GetNumberOfFlushingEvents()
		{
			return FlushingResultsFile.HeaderFileSection.GetNumberOfFlushingEvents();
		}

		/// <summary>
		/// Event and target pipe getters take a record position; IndexOfEvent and IndexOfTargetPipe
		/// turn an ID into one.
		/// </summary>
		public int GetEventID(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetEventID(index);
		}

		public float GetMaxVelocity(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetMaxVelocity(index);
		}

		public float GetPipeLengthMetTarget(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetPipeLengthMetTarget(index);
		}

		public int GetMinPressureNodeID(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetMinPressureNodeID(index);
		}

		public float GetMinPressure(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetMinPressure(index);
		}

		public bool ContainsEvent(int id)
		{
			return FlushingResultsFile.FlushingEventFileSection.ContainsEvent(id);
		}

		public int IndexOfEvent(int id)
		{
			return FlushingResultsFile.FlushingEventFileSection.IndexOfEvent(id);
		}

		public float GetMaxShearForEvent(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetMaxShearForEvent(index);
		}

		public float GetCumulativeFlushingPipeLength(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetCulmutativeFlushingPipeLength(index);
		}

		public float GetIncrementalFlushingPipeLength(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetIncrementalFlushingPipeLength(index);
		}

		public float GetTravelTimePipeRun(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetTravelTimePipeRun(index);
		}

		public float GetMinFlushingVolume(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetMinFlushingVolume(index);
		}

		public float GetFlushingFlow(int index)
		{
			return FlushingResultsFile.FlushingEventFileSection.GetFlushingFlow(index);
		}

		public int GetTargetPipeID(int index)
		{
			return FlushingResultsFile.TargetPipeFileSection.GetTargetPipeID(index);
		}

		public float GetMaxAchievedVelocity(int index)
		{
			return FlushingResultsFile.TargetPipeFileSection.GetMaxAchievedVelocity(index);
		}

		public int GetMaxAchievedVelocityEventID(int index)
		{
			return FlushingResultsFile.TargetPipeFileSection.GetMaxAchievedVelocityEventID(index);
		}

		public bool GetIsVelocitySatisfied(int index)
		{
			return FlushingResultsFile.TargetPipeFileSection.GetIsVelocitySatisfied(index);
		}

		public bool ContainsTargetPipe(int id)
		{
			return FlushingResultsFile.TargetPipeFileSection.ContainsTargetPipe(id);
		}

		public int IndexOfTargetPipe(int id)
		{
			return FlushingResultsFile.TargetPipeFileSection.IndexOfTargetPipe(id);
		}

		public float GetShearStressMaximumAchieved(int index)
		{
			return FlushingResultsFile.TargetPipeFileSection.GetShearStressMaximumAchieved(index);
		}

		public bool SatisfiesTargetShearStress(int index)
		{
			return FlushingResultsFile.TargetPipeFileSection.SatisfiesTargetShearStress(index);
		}

		public float GetBaseMaximumVelocity(int index)
		{
			return FlushingResultsFile.TargetPipeFileSection.GetBaseMaximumVelocity(index);
		}

		public bool Open()
		{
			// Declared outside the try so the finally block can close the reader even when an
			// early return fires.
			BinaryReader binaryReader = null;
			int fileMajorVersion = 0;
			int magicNumber = 0;

			try
			{	
				// Checked first so a missing file gives false without reaching the catch.
				if (!File.Exists(FileName))
				{
					return false;
				}

				// FileShare.Read lets other readers open the same file during this check. Closing
				// the BinaryReader in finally also closes this stream.
				FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				binaryReader = new BinaryReader(fs);
				// Example: a file whose first Int32 is 1562145 and second is 3 passes here and
				// later gets FlushingResultsFile3.
				magicNumber = binaryReader.ReadInt32();

				if (magicNumber != MAGIC_NUMBER)
				{
					return false;
				}

				// The version directly follows the magic number, at byte offset 4.
				fileMajorVersion = binaryReader.ReadInt32();
			} 
			catch 
			{
				// Any read failure, such as a file shorter than eight bytes, is reported as false.
				return false; 
			}
			finally
			{
				if (binaryReader != null)
				{
					binaryReader.Close();
				}
			}

			// Runs only after the probe reader is closed, and each versioned object gets only the
			// file name. A versioned constructor that throws leaves the field null and makes Open
			// return false.
			try
			{
				// Versions outside 1 to 5 match no case: the file field is cleared and Open returns
				// false.
				switch (fileMajorVersion)
				{
					case 1: m_flushingResultsFile = new FlushingResultsFile(FileName); break;
					case 2:	m_flushingResultsFile = new FlushingResultsFile2(FileName); break;
					case 3: m_flushingResultsFile = new FlushingResultsFile3(FileName); break;
					case 4: m_flushingResultsFile = new FlushingResultsFile4(FileName); break;
					case 5: m_flushingResultsFile = new FlushingResultsFile5(FileName); break;
					default: m_flushingResultsFile = null; return false;
				}
			}
			catch (Exception)
			{
				m_flushingResultsFile = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Needs a successful Open first; it forwards to the versioned object.
		/// </summary>
		public void Close()
		{
			FlushingResultsFile.Close();
		}

		private string FileName 
		{
			get { return m_fileName; }
		}

		private FlushingResultsFile FlushingResultsFile
		{
			get { return m_flushingResultsFile; }
		}
	}
}
