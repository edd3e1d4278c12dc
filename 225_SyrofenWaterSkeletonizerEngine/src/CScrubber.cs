
/*
 * Worker that decides, by node type and connection count, whether a vertex passes a connection
 * check when integrity enforcement is on; with enforcement off every vertex passes.
 */
namespace Syrofen.Water.Skeletonizer.Engine
{
    #region Class Declaration
    public partial class CScrubber : CWorker
    {
        #region Member Variable Declarations

        private bool m_enforce_integrity;
        private bool m_removed_orphaned;
        private int m_loop_sensitivity;
        private int m_load_strategy;

        private unsafe CScrubberOperation* m_pScrubberOperation;
        #endregion

        #region Constructor and Destructor

        public CScrubber() :
            base()
        {
        }

        #endregion

        #region Private Member Functions

        /// <summary>
        /// Check vertice connection.
        /// </summary>
        private bool CheckConnection(int count, int vertice)
        {
            // With m_enforce_integrity false the switch is skipped and the result is true for any
            // type and count.
            if (m_enforce_integrity)
            {
                switch (GetNodeType(vertice))
                {
                    // Types 0 and 8 fail only when count is below 2 and the candidate manager does
                    // not list the vertex; for example count 1 on a non-candidate gives false,
                    // while count 2 gives true.
                    case 0:
                        if ((count < 2) && (!m_pCandidateElementManager.IsNodeCandidate(vertice)))
                        {
                            return false;
                        }
                        break;
                    case 1:
                    case 3:
                        return false;
                    case 2:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 10:
                        return false;
                    case 8:
                        if ((count < 2) && (!m_pCandidateElementManager.IsNodeCandidate(vertice)))
                        {
                            return false;
                        }
                        break;
                    // Type 9, like any type not listed in this switch, falls through to true.
                    case 9:
                        break;
                }
            }
            return true;
        }

        #endregion
    }
    #endregion
}
