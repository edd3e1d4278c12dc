/*
 * Abstract base for workers that merge two pipes in series into one new pipe: derived classes
 * supply candidate list building, initialization, Run and ExecuteAction, and the base offers
 * shared steps. DetermineNewPipePropertiesAndRoutingDirection picks the dominant pipe, derives the
 * new pipe's properties and check valve status, works out the routing direction and may swap the
 * two pipe IDs. GetVertices then reads each pipe's vertices in the chosen order.
 * CheckDirectionalNode and UpdateDirectionalNode share the candidate test in IsNodeACandidate to
 * find and repoint directed nodes tied to an old pipe.
 */
using System;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public abstract partial class CSeriesPipeMergeBase : CToleranceBasedWorker
    {
        #region Member Variable Declarations

        /// <summary>
        /// These fields are private to this class, so derived classes that declare fields with the
        /// same names hold separate copies; none of the methods here read them.
        /// </summary>
        private unsafe CInlineIsolatingValveReplacementOperation* m_pSeriesPipeMergeBase;
        private unsafe NativeStandard.NativeElementMap* m_CandidateList;
        private bool m_use_equivalent_pipes;
        private EDominantPipeCriteria m_dominant_pipe_criteria;
        private int m_strategy;
        private double m_user_defined_ratio;
        private bool m_ignore_minor_losses;
        #endregion

        #region Constructor and Destructor
        #endregion

        #region Worker Public Methods

        /// <summary>
        /// Declared abstract so each concrete merge worker must provide its own candidate list
        /// building; both subclasses here hand it to a CCandidateListBuilder.
        /// </summary>
        public abstract void BuildCandidateList();
        
		/// <summary>
		/// Initialize Operation
		/// </summary>
		public abstract override unsafe void InitializeOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation,
			CCandidateElementManager pCandidateElementManager, CDataBrokerManager dataMan, Syrofen.Network.HmiIdahoNetwork network,
			bool PreviewMode, CPropertyCache* pPropertyCache);
		
		/// <summary>
		/// Run
		/// </summary>
		public abstract override void Run();

        /// <summary>
		/// Execute Action
		/// </summary>		
        public abstract override unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result);
        
		#endregion

        #region Public Methods

        /// <summary>
        /// Only chains to the base constructor; since the class is abstract, it runs only as part
        /// of a derived constructor.
        /// </summary>
        public CSeriesPipeMergeBase()
            : base()
        {
        }

        #endregion

        #region Protected Member Functions

        protected unsafe void GetVertices(NativeStandard.NativeVertexList* pipe_one_vertices, NativeStandard.NativeVertexList* pipe_two_vertices, int first_pipe_to_remove,
            int second_pipe_to_remove, int vertice_order)
        {
            // In preview mode nothing is read, and both output vertex lists keep whatever the
            // caller put in them.
            if (!m_PreviewMode)
            {
                // vertice_order picks the bool flag passed to RetrieveVertices for each pipe: 0
                // gives first true and second false, 1 the reverse, and 2 false for both. Any
                // other value writes neither output.
                switch (vertice_order)
                {
                    case 0:
                        *pipe_one_vertices = RetrieveVertices(first_pipe_to_remove, true);
                        *pipe_two_vertices = RetrieveVertices(second_pipe_to_remove, false);
                        break;
                    case 1:
                        *pipe_one_vertices = RetrieveVertices(first_pipe_to_remove, false);
                        *pipe_two_vertices = RetrieveVertices(second_pipe_to_remove, true);
                        break;
                    case 2:
                        *pipe_one_vertices = RetrieveVertices(first_pipe_to_remove, false);
                        *pipe_two_vertices = RetrieveVertices(second_pipe_to_remove, false);
                        break;
                }
            }
        }

        protected unsafe int UpdateCheckValveStatus(bool* new_pipe_cv, bool dominant_pipe_cv, bool non_dominant_pipe_cv)
        {
            // Result codes: both pipes with check valves gives 2, only the dominant one gives 0,
            // only the non-dominant one gives 1, and neither gives 3. The new pipe gets a check
            // valve when either pipe has one.
            int update_cv_results = 0;
            switch (dominant_pipe_cv)
            {
                // When the dominant pipe has a check valve and the non-dominant one does not, the
                // inner switch has no matching case, so the result stays 0.
                case true:
                    *new_pipe_cv = true;
                    switch (non_dominant_pipe_cv)
                    {
                        case true:
                            update_cv_results = 2;
                            break;
                    }
                    break;
                default:
                    switch (non_dominant_pipe_cv)
                    {
                        case true:
                            *new_pipe_cv = true;
                            update_cv_results = 1;
                            break;
                        default:
                            *new_pipe_cv = false;
                            update_cv_results = 3;
                            break;
                    }
                    break;
            }
            return update_cv_results;
        }

        /// <summary>
        /// Returns nodeID when its type passes IsNodeACandidate for processType and its
        /// directed-node downstream link is oldPipeID, otherwise 0. For example, a type 5 node
        /// under process type 4 whose downstream link is the old pipe is returned as is.
        /// </summary>
        protected int CheckDirectionalNode(int nodeID, int oldPipeID, int processType)
        {
            bool isNodeACandidate = IsNodeACandidate(processType, GetNodeType(nodeID));
            int found_node = 0;

            if (isNodeACandidate && (dataMan.BaseDirectedNodeBroker().GetDirectedNodeDownStreamLinkId(nodeID) == oldPipeID))
            {
                found_node = nodeID;
            }
            return found_node;
        }

        /// <summary>
        /// The steps run in a fixed order because each feeds the next: the dominant and
        /// non-dominant IDs go into GetNewPipeProperties, whose check valve status then goes into
        /// GetNewPipeRoutingDirection. Criteria, minor-loss and equivalent-pipe settings come from
        /// the parameters, not from this class's private fields.
        /// </summary>
        protected unsafe bool DetermineNewPipePropertiesAndRoutingDirection(int* first_pipe_to_remove, int* second_pipe_to_remove,
            int* dominant_pipe, int* non_dominant_pipe, CPipeData* new_pipe_properties,
            int* series_check_valves, EDominantPipeCriteria m_dominantPipeCriteria, bool m_ignoreMinorLosses, bool m_useEquivalentPipes,
            CEquivalentPipeCalculator* m_pEquivalentPipeCalculator,
            int* vertice_order, int* pipe_order, int* target_node_one, int* target_node_two, int* node_to_remove)
        {
            // Determine dominant pipe
            GetDominantPipe(*first_pipe_to_remove, *second_pipe_to_remove, m_dominantPipeCriteria, dominant_pipe, non_dominant_pipe);

            // Determine new pipe properties
            int cv_status = GetNewPipeProperties(new_pipe_properties, *dominant_pipe, *non_dominant_pipe, m_ignoreMinorLosses, m_useEquivalentPipes, m_pEquivalentPipeCalculator);
            *series_check_valves = cv_status;

            // Determine new pipe routing direction
            bool get_target_node_results = GetNewPipeRoutingDirection(*dominant_pipe, *non_dominant_pipe, *first_pipe_to_remove, *second_pipe_to_remove, cv_status,
                target_node_one, target_node_two, node_to_remove, vertice_order, pipe_order);

            // On failure the dominant pipe, new pipe properties and series check valve outputs are
            // already written, but the two pipe IDs are left unswapped.
            if (!get_target_node_results)
            {
                return false;
            }

            // pipe_order 1 swaps the two IDs in place; for example, first 12 and second 34 become
            // first 34 and second 12. Any other value keeps the order.
            if (*pipe_order == 1)
            {
                int temp_pipe = *first_pipe_to_remove;
                *first_pipe_to_remove = *second_pipe_to_remove;
                *second_pipe_to_remove = temp_pipe;
            }


            return true;
        }
        
        #endregion

        #region Private Member Functions

        /// <summary>
        /// Process type 2 accepts node types 2, 4, 5 and 9, process type 4 accepts 5, 6 and 7, and
        /// every other process type accepts none.
        /// </summary>
        private bool IsNodeACandidate(int processType, int nodeType)
        {
            switch (processType)
            {
                case 2:
                    switch (nodeType)
                    {
                        case 4:
                        case 2:
                        case 5:
                        case 9:
                            return true;
                        default:
                            return false;
                    }
                case 4:
                    switch (nodeType)
                    {
                        case 5:
                        case 6:
                        case 7:
                            return true;
                        default:
                            return false;
                    }
            }
            return false;
        }

        /// <summary>
        /// Unlike CheckDirectionalNode, this does not compare the node's current downstream link
        /// with oldPipeID, which it never reads. A non-candidate node is left unchanged and no
        /// result is recorded for it.
        /// </summary>
        private unsafe void UpdateDirectionalNode(int nodeID, int oldPipeID, int newPipeID, EXECUTION_RESULT* execution_result, int processType)
        {
            bool isNodeACandidate = IsNodeACandidate(processType, GetNodeType(nodeID));

            if (isNodeACandidate)
            {
                dataMan.BaseDirectedNodeBroker().SetDirectedNodeDownStreamLinkId(nodeID, newPipeID);

                // Update VDE
                SetUpdatedNodeResults(nodeID, execution_result);
            }
        }

        #endregion
    }
}
