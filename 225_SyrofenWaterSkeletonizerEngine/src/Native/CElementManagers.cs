// The rest of the candidate and immune element managers, whose native halves kept the element
// maps: which pipes and nodes an operation may remove.
using NativeStandard;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CImmuneElementManager
	{
		public unsafe CImmuneElementManager(CDataBrokerManager dataBrokerMan)
		{
			this.dataBrokerMan = dataBrokerMan;
			m_PipeMap = NativeElementMap.Create();
			m_NodeMap = NativeElementMap.Create();
			m_ValveMap = NativeElementMap.Create();
		}

		/// <summary>
		/// Makes the protected elements of the data set's skeletonizer group immune.
		/// </summary>
		public void LoadProtectedElements()
		{
			ProtectedElementDataBroker broker = dataBrokerMan.ProtectedBroker();
			foreach (int id in broker.GetProtectedPipes())
				AddPipe(id);
			foreach (int id in broker.GetProtectedNodes())
				AddNode(id);
			foreach (int id in broker.GetProtectedValves())
				AddValve(id);
		}

		public unsafe void AddPipe(int id) { m_PipeMap->insert(id, 1); }
		public unsafe void AddNode(int id) { m_NodeMap->insert(id, 1); }
		public unsafe void AddValve(int id) { m_ValveMap->insert(id, 1); }
		public unsafe bool IsPipeImmune(int id) { return m_PipeMap->contains(id); }
		public unsafe bool IsNodeImmune(int id) { return m_NodeMap->contains(id) || m_ValveMap->contains(id); }
	}

	public partial class CCandidateElementManager
	{
		/// <summary>
		/// excludeNonRemovable keeps the elements that control actions name.
		/// </summary>
		public unsafe CCandidateElementManager(CDataBrokerManager dataMan, CImmuneElementManager immuneElementManager,
			bool excludeNonRemovable, bool previewMode)
		{
			this.dataMan = dataMan;
			m_pImmuneElementManager = immuneElementManager;
			m_ExcludeNonRemovable = excludeNonRemovable;
			m_PreviewMode = previewMode;
		}

		/// <summary>
		/// A pipe may be removed when it exists and is neither immune nor, where non-removable
		/// elements are excluded, named by a control action.
		/// </summary>
		public bool IsPipeCandidate(int id)
		{
			if (!FindPipe(id))
				return false;
			if (m_pImmuneElementManager != null && m_pImmuneElementManager.IsPipeImmune(id))
				return false;
			return !(m_ExcludeNonRemovable && dataMan.ControlActionBroker().ContainsElementId(id));
		}

		/// <summary>
		/// A node may be removed when it is neither immune nor, where non-removable elements are
		/// excluded, named by a control action.
		/// </summary>
		public bool IsNodeCandidate(int id)
		{
			if (m_pImmuneElementManager != null && m_pImmuneElementManager.IsNodeImmune(id))
				return false;
			return !(m_ExcludeNonRemovable && dataMan.ControlActionBroker().ContainsElementId(id));
		}
	}

	/// <summary>
	/// The process run manager of the native half, reduced to what the workers are handed: the
	/// execution result that every action of the run adds to, and the statistics read from it.
	/// </summary>
	public unsafe class CSkeProcessRunManager
	{
		private EXECUTION_RESULT* m_pExecutionResult;

		public CSkeProcessRunManager()
		{
			m_pExecutionResult = EXECUTION_RESULT.Create();
		}

		public EXECUTION_RESULT* ExecutionResult
		{
			get { return m_pExecutionResult; }
		}

		public IProcessStatistics Statistics
		{
			get { return EXECUTION_RESULT.Statistics(m_pExecutionResult); }
		}

		public void CloseProcess()
		{
			EXECUTION_RESULT.Delete(m_pExecutionResult);
			m_pExecutionResult = null;
		}
	}
}
