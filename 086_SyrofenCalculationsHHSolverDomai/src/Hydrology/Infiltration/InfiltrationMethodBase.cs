/*
 * Base for loss methods: each subclass turns a rainfall depth and time increment into a resulting
 * depth through Compute and reports parameter problems through Validate. The base records which
 * loss method type the instance is.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    public abstract class InfiltrationMethodBase : IInfiltrationMethod
                                                        ,IInfiltrationMethodValidater
    {
        /// <summary>
        /// Lower bound that Horton's validation messages display next to a failing value.
        /// </summary>
        protected const double MINIMUM = 0;

        #region "Constructor"
        public InfiltrationMethodBase(LossMethodTypeEnum lossMethod)
        {
            LossMethod = lossMethod;
        }
        #endregion

        #region "IInfiltrationMethod"
        public abstract double Compute(double depth, double increment);
        #endregion

        #region "IInfiltrationMethodValidater"
        public abstract IUserNotification[] Validate(int elementID, int scenarioID);
        #endregion

        #region "Boilerplate Properties"
        public virtual LossMethodTypeEnum LossMethod { get; private set; }
        #endregion
    }
}
