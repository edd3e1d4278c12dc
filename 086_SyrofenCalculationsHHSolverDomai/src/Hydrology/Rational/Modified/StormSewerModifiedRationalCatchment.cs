namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational.Modified
{
    /// <summary>
    /// The storm-sewer products' modified rational catchment: its Tc multiplier, a critical storm
    /// duration of the user's and a base flow hydrograph.
    /// </summary>
    public class StormSewerModifiedRationalCatchment : RationalCatchmentBase, ICatchmentStormSewerModifiedRational
    {
        public StormSewerModifiedRationalCatchment(int ownerID, int id)
            : base(DataType.FRMRATNETMOD, ownerID, id)
        {
        }

        public double TcMultiplier { get; set; }
        public double UserDefinedCriticalTD { get; set; }
        public IHydrograph BaseflowHydrograph { get; set; }
    }
}
