using System.Collections.Generic;

namespace Syrofen.Domain
{
	/// <summary>
	/// The set of maintenance tasks that a compaction or cache update runs. A context holding
	/// CompactOperationTask.All runs every task.
	/// </summary>
	public class CompactOperationContext
	{
		private readonly List<CompactOperationTask> m_tasks = new List<CompactOperationTask>();

		public CompactOperationContext(params CompactOperationTask[] tasks)
		{
			foreach (CompactOperationTask task in tasks)
			{
				AddTask(task);
			}
		}

		/// <summary>
		/// A new context with the cache refreshes only: nothing is purged or verified.
		/// </summary>
		public static CompactOperationContext BasicOperations
		{
			get
			{
				return new CompactOperationContext(
					CompactOperationTask.RefreshBoundingBox,
					CompactOperationTask.RefreshCachedManagerCounts,
					CompactOperationTask.RefreshCachedGeometryProperties,
					CompactOperationTask.RefreshCachedCollectionCounts,
					CompactOperationTask.RefreshCachedSmartLabels,
					CompactOperationTask.RefreshCachedAlternativeLevels,
					CompactOperationTask.WaterRefreshCachedUnitDemandBaseFlow,
					CompactOperationTask.WaterRefreshCachedMinorlosses,
					CompactOperationTask.UpdateCachedIsDeleted,
					CompactOperationTask.CompileRelationalSchema);
			}
		}

		/// <summary>
		/// A new context with every task listed one by one, so that a caller can take single
		/// tasks out of it.
		/// </summary>
		public static CompactOperationContext CompleteOperations
		{
			get
			{
				CompactOperationContext context = new CompactOperationContext();
				foreach (CompactOperationTask task in System.Enum.GetValues(typeof(CompactOperationTask)))
				{
					if (task != CompactOperationTask.All)
					{
						context.AddTask(task);
					}
				}
				return context;
			}
		}

		public void AddTask(CompactOperationTask task)
		{
			if (!m_tasks.Contains(task))
			{
				m_tasks.Add(task);
			}
		}

		public void RemoveTask(CompactOperationTask task)
		{
			m_tasks.Remove(task);
		}

		public bool Contains(CompactOperationTask task)
		{
			return m_tasks.Contains(CompactOperationTask.All) || m_tasks.Contains(task);
		}
	}
}
