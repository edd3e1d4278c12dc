using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    /// <summary>
    /// Represents time of concentration for the HEC-22 Channel Flow method, based on TR55's Channel Flow method.
    /// </summary>
    public class Hec22ChannelFlowTcMethod : TR55ChannelFlowTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Hec22ChannelFlowTcMethod"/> class.
        /// </summary>
        public Hec22ChannelFlowTcMethod()
            : base(TcMethodTypeEnum.Hec22ChannelFlow)
        {
        }

        #endregion
    }
}
