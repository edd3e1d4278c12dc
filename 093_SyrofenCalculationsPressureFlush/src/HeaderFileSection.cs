/*
 * Reads a fixed 16-byte header of four Int32 values: magic number, format version, target pipe
 * count and flushing event count, at bytes 0, 4, 8 and 12. Each getter seeks from the start of the
 * stream, not from SectionOffset, and the constructor throws when the magic number does not match.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public class HeaderFileSection : FileSectionBase
	{
		public HeaderFileSection(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
			if (GetMagicNumber() != MAGIC_NUMBER)
			{
				throw new Exception("Invalid file.");
			}
		}

		public int GetMagicNumber()
		{
			Stream.Seek(0, SeekOrigin.Begin);
			return Reader.ReadInt32();
		}

		public int GetFileVersion()
		{
			Stream.Seek(sizeof(int), SeekOrigin.Begin);
			return Reader.ReadInt32();
		}

		public int GetNumberOfTargetPipes()
		{
			Stream.Seek(sizeof(int) * 2, SeekOrigin.Begin);
			return Reader.ReadInt32();
		}

		public int GetNumberOfFlushingEvents()
		{
			Stream.Seek(sizeof(int) * 3, SeekOrigin.Begin);
			return Reader.ReadInt32();
		}

		protected override long SectionSize
		{
			get { return sizeof(int) * 4; }
		}
	}
}
