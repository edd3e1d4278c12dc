/*
 * Reads the Int32 stored at the section's offset and throws on construction when it is not the
 * magic number, so a file with a wrong marker there is rejected.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public class FooterFileSection : FileSectionBase
	{
		public FooterFileSection(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
			if (GetMagicNumber() != MAGIC_NUMBER)
			{
				throw new Exception("Invalid file.");
			}
		}

		public int GetMagicNumber()
		{
			Stream.Seek(SectionOffset, SeekOrigin.Begin);
			return Reader.ReadInt32();
		}

		protected override long SectionSize
		{
			get { return sizeof(int); }
		}
	}
}
