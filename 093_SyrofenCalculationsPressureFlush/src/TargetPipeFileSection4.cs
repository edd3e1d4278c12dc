/*
 * Adds a base maximum velocity float after the version 2 record, bringing it to 22 bytes. The
 * shear getters are inherited unchanged.
 */
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public class TargetPipeFileSection4 : TargetPipeFileSection2
	{
		public TargetPipeFileSection4(int recordCount, long sectionOffset, BinaryReader binaryReader) : base(recordCount, sectionOffset, binaryReader)
		{
		}

		public override float GetBaseMaximumVelocity(int index)
		{
			SeekToRecord(index);
			// Skips 13 original bytes, 4 for shear and 1 for its flag, which is 18 bytes, so the
			// float occupies offsets 18 to 21.
			Stream.Seek(TargetPipeFileSection.SingleSize + TargetPipeFileSection.Int32Size + TargetPipeFileSection.Int32Size + TargetPipeFileSection.BooleanSize + TargetPipeFileSection.SingleSize + TargetPipeFileSection.BooleanSize, SeekOrigin.Current);
			return Reader.ReadSingle();
		}

		protected override long RecordSize
		{
			get 
			{
				// The 18-byte version 2 record plus a 4-byte float gives 22 bytes.
				return TargetPipeFileSection.Int32Size + TargetPipeFileSection.SingleSize + TargetPipeFileSection.Int32Size + TargetPipeFileSection.BooleanSize + TargetPipeFileSection.SingleSize + TargetPipeFileSection.BooleanSize + TargetPipeFileSection.SingleSize; 
			}
		}
	}
}
