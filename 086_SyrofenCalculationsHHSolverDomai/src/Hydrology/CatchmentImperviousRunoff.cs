using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology
{
    /// <summary>
    /// The directly connected impervious area of a catchment: its area, depression storage and
    /// the loss method that its runoff goes through.
    /// </summary>
    public class CatchmentImperviousRunoff : ICatchmentImperviousRunoff
    {
        public bool UseImperviousArea { get; set; }
        public bool UseDepressionStorage { get; set; }
        public double DepressionStorage { get; set; }
        public double ImperviousArea { get; set; }
        public IInfiltrationMethod ImperviousInfiltrationMethod { get; set; }

        public LossMethodTypeEnum LossMethod
        {
            get { return ImperviousInfiltrationMethod == null ? LossMethodTypeEnum.None : ImperviousInfiltrationMethod.LossMethod; }
        }

        public double Compute(double depth, double increment)
        {
            return ImperviousInfiltrationMethod == null ? 0.0 : ImperviousInfiltrationMethod.Compute(depth, increment);
        }
    }
}
