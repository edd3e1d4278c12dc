/*
 * Extends the target pipe record with a maximum shear stress float and a shear-satisfied boolean
 * after the original 13 bytes, which gives 18-byte records.
 */
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public class TargetPipeFileSection2 : TargetPipeFileSection
	{
		public TargetPipeFileSection2(int recordCount, long sectionOffset, BinaryReader binaryReader) : base(recordCount, sectionOffset, binaryReader)
		{
		}

		public override float GetShearStressMaximumAchieved(int index)
		{
			SeekToRecord(index);
			// Skips 4 + 4 + 4 + 1 = 13 bytes, the whole original record, so the shear value starts
			// at offset 13.
			Stream.Seek(TargetPipeFileSection.SingleSize + TargetPipeFileSection.Int32Size + TargetPipeFileSection.Int32Size + TargetPipeFileSection.BooleanSize, SeekOrigin.Current);
			return Reader.ReadSingle();
		}

		public override bool SatisfiesTargetShearStress(int index)
		{
			SeekToRecord(index);
			// Skips the 13 original bytes plus the 4-byte shear value and reads the flag at offset
			// 17.
			Stream.Seek(TargetPipeFileSection.SingleSize + TargetPipeFileSection.Int32Size + TargetPipeFileSection.Int32Size + TargetPipeFileSection.BooleanSize + TargetPipeFileSection.SingleSize, SeekOrigin.Current);
			return Reader.ReadBoolean();
		}

		protected override long RecordSize
		{
			get 
			{
				return TargetPipeFileSection.Int32Size + TargetPipeFileSection.SingleSize + TargetPipeFileSection.Int32Size + TargetPipeFileSection.BooleanSize + TargetPipeFileSection.SingleSize + TargetPipeFileSection.BooleanSize; 
			}
		}
	}
}
