/*
 * Extends the event record to 36 bytes with three floats at bytes 24, 28 and 32, for cumulative
 * and incremental flushing pipe length and pipe run travel time. The shear field from the 24-byte
 * layout is kept.
 */
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingEventFileSection4 : FlushingEventFileSection2
    {
        public FlushingEventFileSection4(int recordCount, long sectionOffset, BinaryReader binaryReader)
            : base(recordCount, sectionOffset, binaryReader) { }

        public override float GetCulmutativeFlushingPipeLength(int index)
        {
            SeekToRecord(index);
            Stream.Seek(24, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        public override float GetIncrementalFlushingPipeLength(int index)
        {
            SeekToRecord(index);
            Stream.Seek(28, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        public override float GetTravelTimePipeRun(int index)
        {
            SeekToRecord(index);
            Stream.Seek(32, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        /// <summary>
        /// 24 inherited bytes plus three 4-byte floats give 36. SeekToRecord and SectionEnd both
        /// rely on this value.
        /// </summary>
        protected override long RecordSize
        {
            get
            {
                return 36;
            }
        }
    }
}
