using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology
{
    /// <summary>
    /// The directly connected impervious area of a catchment: its area, depression storage and
    /// the loss method that its runoff goes through. The unit hydrograph catchment loaders (087) validate it
    /// as they validate a loss method: through its loss method, when it uses the area.
    /// </summary>
    public class CatchmentImperviousRunoff : ICatchmentImperviousRunoff, IInfiltrationMethodValidater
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

        public Syrofen.Support.User.IUserNotification[] Validate(int elementID, int scenarioID)
        {
            IInfiltrationMethodValidater validater = ImperviousInfiltrationMethod as IInfiltrationMethodValidater;
            return UseImperviousArea && validater != null ? validater.Validate(elementID, scenarioID) : new Syrofen.Support.User.IUserNotification[0];
        }

        public double Compute(double depth, double increment)
        {
            return ImperviousInfiltrationMethod == null ? 0.0 : ImperviousInfiltrationMethod.Compute(depth, increment);
        }
    }
}
