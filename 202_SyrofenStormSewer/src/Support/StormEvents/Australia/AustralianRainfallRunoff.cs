namespace Syrofen.StormSewer.Support.StormEvents.Australia
{
    /// <summary>
    /// One row of equivalent event frequencies: exceedances per year, AEP in percent, 1-in-x AEP,
    /// and ARI.
    /// </summary>
    public class AustralianRainfallRunoff
    {
        /// <summary>
        /// Argument order is EY, AEP, AEP1x, ARI. The importer's table rows rely on this order.
        /// </summary>
        public AustralianRainfallRunoff(double ey, double aep, double aep1x, double ari)
        {
            EY = ey;
            AEP = aep;
            AEP1x = aep1x;
            ARI = ari;
        }

        /// <summary>
        /// Exceedance per year
        /// </summary>
        public double EY
        {
            get;
            private set;
        }

        /// <summary>
        /// Annual Exceedance Probability
        /// </summary>
        public double AEP
        {
            get;
            private set;
        }

        /// <summary>
        /// One in 1x Annual Exceedance Probability
        /// </summary>
        public double AEP1x
        {
            get;
            private set;
        }

        /// <summary>
        /// Average Recurrance Interval
        /// </summary>
        public double ARI
        {
            get;
            private set;
        }
    }
}
