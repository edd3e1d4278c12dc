using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches
{
    /// <summary>
    /// A translation reach's results: the common reach results and the time the hydrograph is
    /// shifted by.
    /// </summary>
    public class TranslationReachOutput : ReachOutputBase
    {
        public TranslationReachOutput(object uid, int ownerId, int id)
            : base(DataType.TRANFORM, uid, 3, (int)Syrofen.Domain.DomainElementType.ChannelElementManager, ownerId, id)
        {
        }

        public override ReachTypeEnum ReachType
        {
            get { return ReachTypeEnum.Translation; }
        }

        public double ReachTranslate { get; set; }
    }
}
