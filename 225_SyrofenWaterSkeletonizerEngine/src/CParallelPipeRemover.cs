/*
 * Tolerance-based worker that holds a native parallel-pipe operation pointer, a native candidate
 * map, an equivalent pipe calculator pointer and the settings for dominant pipe choice, minor loss
 * strategy and maximum minor loss. Its constructor only runs the base constructor.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
    #region Class Declaration
    public partial class CParallelPipeRemover : CToleranceBasedWorker
    {
        #region Member Variable Declarations

        private unsafe CParallelPipeOperation* m_pParallelPipeOperation;
        private unsafe CEquivalentPipeCalculator* m_pEquivalentPipeCalculator;
        private unsafe NativeStandard.NativeElementMap* m_CandidateList;
        private EDominantPipeCriteria m_dominant_pipe_criteria;
        private bool m_use_equivalent_pipes;
        private EMinorLossStrategy m_minor_loss_strategy;
        private double m_maximum_minor_loss;
        #endregion

        #region Constructor and Destructor

        public CParallelPipeRemover() :
            base()
        {
        }
        #endregion
    }
    #endregion
}
