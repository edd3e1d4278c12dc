/*
 * Series-pipe merge worker that hands candidate list building to a separate builder object and
 * creates isolation valve nodes through the data broker manager's isolation valve broker. It then
 * attaches those nodes to new pipes through the same broker. Its private fields, including the
 * native operation and calculator pointers, are its own storage, separate from the same-named
 * private fields in CSeriesPipeMergeBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Network;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public partial class CInlineIsolatingValveReplacer:CSeriesPipeMergeBase
    {
        #region Member Variable Declarations

        private unsafe CInlineIsolatingValveReplacementOperation* m_pInlineIsolatingValveReplacementOperation;
        private unsafe CEquivalentPipeCalculator* m_pEquivalentPipeCalculator;
        private unsafe NativeStandard.NativeElementMap* m_CandidateList;

        private bool m_useEquivalentPipes;
        private EDominantPipeCriteria m_dominantPipeCriteria;
        private bool m_ignoreMinorLosses;

        private bool m_allowRemovalOfTcvs;
        private bool m_allowRemovalOfPbvs;
        private bool m_allowRemovalOfGpvs;

        HmIDCollection m_allVertexIds;

        private CCandidateListBuilder m_candidateListBuilder;
        private IDomainElementManager m_newNodeManager;
        private CNetworkDataHelper m_networkDataHelper;
        #endregion

        #region Worker Public Methods

        public override void BuildCandidateList()
        {
            // Delegates wholly to m_candidateListBuilder, so that field must be assigned before
            // this is called.
            m_candidateListBuilder.BuildCandidateList();
        }

        #endregion

        #region Private/Protected Member Functions

        int CreateIsolationValve()
        {
            // Returns the ID the broker gives the new node; AttachIsolationValveToNewPipe takes
            // such an ID as its second argument.
            return dataMan.IsolationValveBroker().CreateNode();
        }

        void AttachIsolationValveToNewPipe(int newPipeID, int isolationValveID)
        {
            dataMan.IsolationValveBroker().AttachIsolationValveToNewPipe(newPipeID, isolationValveID);
        }

        #endregion
    }
}
