using Syrofen.Support.Support;		     // Syrofen IDictionary/IList/ICollection
using Syrofen.Network.Algorithm;
using Syrofen.Network;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public abstract partial class CToleranceBasedWorker : CWorker
	{

		protected int m_PipeToleranceCount;
		protected int m_NodeToleranceCount;
		protected unsafe CToleranceBasedOperation* m_pToleranceBasedOperation;

		public abstract override void Run();
		public abstract override unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result);

		public unsafe CToleranceBasedWorker()
		{
			m_pToleranceBasedOperation = null;
		}

		public override unsafe void InitializeOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation, 
			CCandidateElementManager pCandidateElementManager, 
			CDataBrokerManager dataMan, 
			HmiIdahoNetwork network, bool PreviewMode, CPropertyCache* pPropertyCache)
		{
			base.InitializeOperation(pProcessRunManager, pOperation, pCandidateElementManager, 
				dataMan, network, PreviewMode, pPropertyCache);
			
			// reset the current tolerance and item statistics
			// i.e., how many tolerance elements remain.  Useful for continuing and
			// progress dialog boxes
			GetToleranceStatistics();
		}

		/**
		 * Get the values for the first pipe and the second pipe for comparison
		 */
		protected unsafe bool GetPipeComparisonDataByID(int first_pipe, int second_pipe,
				CPipeData *Pipe_one, CPipeData *Pipe_two)
		{
			if(!GetPipeComparisonDataByID(first_pipe, Pipe_one)) {
				return false;
			}

			if(GetPipeComparisonDataByID(second_pipe, Pipe_two) == true)
				return true;
			else
				return false;
		}

		/// <summary>
		/// The cache is read first; on a miss, a pipe the broker does not know returns false, and a
		/// known pipe is loaded and added to the cache. Later calls return the cached data without
		/// checking that the pipe still exists.
		/// </summary>
		protected unsafe bool GetPipeComparisonDataByID(int first_node, 
			CPipeData *Pipe_one)
		{
			// try the data cache for the given pipe's informatino
			if(!m_pPropertyCache->GetPipe(first_node, Pipe_one)) 
			{
				if(FindPipe(first_node)==false) {
					return false;
				}
				// this will load it into the DataBroker
				GetPipeComparisonData(first_node, Pipe_one);

				// update the cache with this pipe's information, so it will be used later
				m_pPropertyCache->AddPipe(first_node, Pipe_one);
			}

			return true;
		}


		/**
		 * Get the values for the three given junctions
		 */
		protected unsafe bool GetJunctionComparisonDataByID(int first_node, int second_node, int third_node,
			CJunctionData *junction_one, CJunctionData *junction_two, CJunctionData *junction_three)
		{
			if(GetJunctionComparisonDataByID(first_node, junction_one)==false) 
			{
				return false;
			}

			if(GetJunctionComparisonDataByID(second_node, junction_two)==false) 
			{
				return false;
			}

			if(GetJunctionComparisonDataByID(third_node, junction_three)==false) 
			{
				return false;
			}

			return true;
		}

		/**
		 * Get the values for the given junction
		 */
		protected unsafe bool GetJunctionComparisonDataByID(int first_node, int second_node,
			CJunctionData *junction_one, CJunctionData *junction_two)
		{
			if(GetJunctionComparisonDataByID(first_node, junction_one) == false) 
			{
				return false;
			}

			if(GetJunctionComparisonDataByID(second_node, junction_two) == true) 
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Follows the same cache-first rule as the pipe version, but existence comes from the
		/// junction is-active dictionary.
		/// </summary>
		protected unsafe bool GetJunctionComparisonDataByID(int first_node, 
			CJunctionData* junction_one)
		{
			// try the data cache for the given junction's informatino
			if(!m_pPropertyCache->GetNode(first_node, junction_one)) 
			{
				if(FindJunction(first_node)==false) {
					return false;
				}
				// this will load it into the DataBroker
				GetJunctionComparisonData(first_node, junction_one);

				// update the cache with this pipe's information, so it will be used later
				m_pPropertyCache->AddNode(first_node, junction_one);
			}

			return true;
		}

		/**
		 * Get the values for the three given junctions
		 */
		protected unsafe bool CompareJunctionTolerances(CJunctionData* junction_one, 
			CJunctionData* junction_two, CJunctionData* junction_three)
		{
			// All three pairs must be within tolerance; if a is close to b and b to c, a and c are
			// still tested because closeness does not carry over.
			bool isBaseDemandInTolerance_1_2 = CompareJunctionTolerances(junction_one, junction_two);
			bool isBaseDemandInTolerance_2_3 = CompareJunctionTolerances(junction_two, junction_three);
			bool isBaseDemandInTolerance_1_3 = CompareJunctionTolerances(junction_one, junction_three);

			if(isBaseDemandInTolerance_1_2) 
			{ 
				if( isBaseDemandInTolerance_2_3) 
				{ 
					if(isBaseDemandInTolerance_1_3) 
					{ 
						return true; 
					} 
				} 
			}
			return false;
		}

		/// <summary>
		/// Each node's total is its base demand plus its unit demand, and the ratio decides how
		/// much of a removed node's load goes toward the first node.
		/// </summary>
		protected double GetProportionMultiplier(int TargetNodeOneID, int TargetNodeTwoID)
		{
			double firstTotalDemand = 
				GetTotalBaseDemand(TargetNodeOneID) + GetTotalBaseUnitDemand(TargetNodeOneID);

			double secondTotalDemand = 
				GetTotalBaseDemand(TargetNodeTwoID) + GetTotalBaseUnitDemand(TargetNodeTwoID);
			
			double ProportionMultiplier = 
				GetAttributeRatio(firstTotalDemand, secondTotalDemand);
			
			return ProportionMultiplier;
		}

		/**
		 * GetProportionMultiplier takes as input two nodes and it's used to find 
		 * the demand ratio, which is used by other functions to move demands 
		 * between nodes more proportionately.
		 */
		protected double GetAttributeRatio(double value_one, double value_two)
		{
			double Proportion;

			if(value_one > 0)
			{
				if(value_two > 0)
				{
					Proportion = value_one/(value_one + value_two);
				}
				else
				{
					if(value_two>(-0.000001+0)&&value_two<(0.000001+0))
					{
						// node one belongs to node_two - demand of zero
						Proportion = 1;
					}
					else
					{
						Proportion = 0.5;  // Demand ratio is 50/50.
					}
				}
			}
			else
			{
				if(value_two > 0 && value_one>(-0.000001+0)&&value_one<(0.000001+0))
				{
					// node two belongs to node_one - demand of zero
					Proportion = 0;
				}
				else
				{
					Proportion = 0.5;  // Demand ratio is 50/50.
				}
			}
			return Proportion;
		}

		private double Abs(double k)
		{
			if(k < 0) 
			{
				return -k;
			}

			return k;
		}

	}
}
