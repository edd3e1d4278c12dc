/*
 * Adds a position along the pipe to a time series of values. Substract lowers every value by one
 * amount, in place.
 */
namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class SectionTimeSeriesData : TimeSeriesData 
    {
        public SectionTimeSeriesData(int numOfCalculations) : base(numOfCalculations) {}

        public double Position
        {
            get { return position; }
            set { position = value; }
        }

        //for C# timeseriswindow : compute water elevation
        public void Substract(double bottomElev)
        {
            SubstractValue(bottomElev);
        }

        private double position;

    }
}
