namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational
{
    /// <summary>
    /// A rational catchment whose hydrograph takes its shape from a Q/Qp template.
    /// </summary>
    public class QqpRationalCatchment : RationalCatchmentBase, ICatchmentRationalQqp
    {
        public QqpRationalCatchment(int ownerID, int id)
            : base(DataType.FRMRATNETQQP, ownerID, id)
        {
        }

        public IDataHeader QqpTemplate { get; set; }
    }
}
