/*
 * Extends the event record to 24 bytes by adding a float at byte 20 holding the maximum shear. All
 * earlier field offsets are unchanged.
 */
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingEventFileSection2 : FlushingEventFileSection
    {
        public FlushingEventFileSection2(int recordCount, long sectionOffset, BinaryReader binaryReader)
            : base(recordCount, sectionOffset, binaryReader) { }

        public override float GetMaxShearForEvent(int index)
        {
            SeekToRecord(index);
            // This offset lies past the base record's 20 bytes, so it is valid only with
            // RecordSize 24.
            Stream.Seek(20, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        protected override long RecordSize
        {
            get
            {
                return 24;
            }
        }
    }
}
