/*
 * Extends the event record to 44 bytes with floats at bytes 36 and 40, for minimum flushing volume
 * and flushing flow. All fields of the earlier layouts are kept.
 */
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingEventFileSection5 : FlushingEventFileSection4
    {
        public FlushingEventFileSection5(int recordCount, long sectionOffset, BinaryReader binaryReader)
            : base(recordCount, sectionOffset, binaryReader) { }

        public override float GetMinFlushingVolume(int index)
        {
            SeekToRecord(index);
            Stream.Seek(36, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        public override float GetFlushingFlow(int index)
        {
            SeekToRecord(index);
            Stream.Seek(40, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        protected override long RecordSize
        {
            get
            {
                return 44;
            }
        }
    }
}
