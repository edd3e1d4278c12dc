/*
 * Concrete series-pipe merge worker that keeps its own native series-pipe operation, equivalent
 * pipe calculator and candidate map pointers plus merge settings, separate from the base class's
 * same-named private fields. It hands candidate list building to a CCandidateListBuilder.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Network;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public partial class CSeriesPipeRemover : CSeriesPipeMergeBase
    {
        #region Member Variable Declarations

        private unsafe CSeriesPipeOperation* m_pSeriesPipeOperation;
        private unsafe CEquivalentPipeCalculator* m_pEquivalentPipeCalculator;
        private unsafe NativeStandard.NativeElementMap* m_CandidateList;

        private bool m_use_equivalent_pipes;
        private EDominantPipeCriteria m_dominant_pipe_criteria;
        private int m_strategy;
        private double m_user_defined_ratio;
        private bool m_ignore_minor_losses;
        private bool m_allow_removal_of_tcvs;

        private CCandidateListBuilder m_candidateListBuilder;
        private CNetworkDataHelper m_networkDataHelper;
        #endregion

        #region Worker Public Methods

        public override void BuildCandidateList()
        {
            // Requires m_candidateListBuilder to be assigned first; nothing else is done here.
            m_candidateListBuilder.BuildCandidateList();
        }

        #endregion
    }
}
