using System.IO;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology
{
    /// <summary>
    /// A flow hydrograph: its time range and step, a tag (the storm it belongs to) and its time-flow
    /// points. Write puts it on a results file where Read takes it back, leaving the stream just
    /// after it.
    /// </summary>
    public class Hydrograph : HHElementBase, IHydrograph
    {
        private const int COLUMNTIME = 1;
        private const int COLUMNFLOW = 2;

        public Hydrograph(int ownerId, int id, double startTime, double increment, double endTime, string tag)
            : base(DataType.FRMHYDTBL, ownerId, id)
        {
            StartTime = startTime;
            Increment = increment;
            EndTime = endTime;
            Tag = tag;
            Series = new TimeSeries(ownerId, id);
        }

        // A hydrograph of no storm, as the solver's (085) runoff engines and the storm-sewer loaders (090) make it.
        public Hydrograph(int ownerId, int id, double startTime, double increment, double endTime)
            : this(ownerId, id, startTime, increment, endTime, null)
        {
        }

        public double StartTime { get; private set; }
        public double Increment { get; private set; }
        public double EndTime { get; set; }
        public ITimeSeries Series { get; private set; }
        public object Tag { get; set; }

        public int nRows { get { return Series.Count; } }
        public int nCols { get { return 2; } }

        public IHydrograph Clone()
        {
            Hydrograph clone = new Hydrograph(OwnerID, ID, StartTime, Increment, EndTime, null);
            clone.Tag = Tag;
            clone.Label = Label;
            clone.Series = Series.Clone();
            return clone;
        }

        public void Write(BinaryWriter writer, long location)
        {
            writer.Write(Label ?? string.Empty);
            writer.Write(Tag == null ? string.Empty : Tag.ToString());
            writer.Write(StartTime);
            writer.Write(Increment);
            writer.Write(EndTime);
            writer.Write(Series.Count);
            for (int i = 0; i < Series.Count; i++)
            {
                writer.Write(Series[i].Time);
                writer.Write(Series[i].Flow);
            }
        }

        public void Read(BinaryReader reader, long location)
        {
            Label = reader.ReadString();
            Tag = reader.ReadString();
            StartTime = reader.ReadDouble();
            Increment = reader.ReadDouble();
            EndTime = reader.ReadDouble();
            Series.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                double time = reader.ReadDouble();
                Series.Add(time, reader.ReadDouble());
            }
        }

        /// <summary>
        /// Fills rows 1..Count of table TblCount with time and flow, AddConst added per column and
        /// the running minimum and maximum widened, as the other solver tables do.
        /// </summary>
        public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
        {
            for (int i = 1; i <= Series.Count; i++)
            {
                Txy[TblCount, i, COLUMNTIME] = Series[i - 1].Time + AddConst[COLUMNTIME];
                Txy[TblCount, i, COLUMNFLOW] = Series[i - 1].Flow + AddConst[COLUMNFLOW];
                for (int column = COLUMNTIME; column <= COLUMNFLOW; column++)
                {
                    if (Txy[TblCount, i, column] < MinVal[column]) MinVal[column] = Txy[TblCount, i, column];
                    if (Txy[TblCount, i, column] > MaxVal[column]) MaxVal[column] = Txy[TblCount, i, column];
                }
            }
        }
    }
}
