/*
 * Runs named actions through one fixed sequence. The typed Execute first calls OnBeforeExecute,
 * which can end the run early with a result of its own. Otherwise it calls the subclass's
 * ExecuteImpl with the stored application state, then calls OnAfterExecute. The non-generic
 * interface lets a caller run any action and discard its result.
 */
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support.Actions
{
	public interface IAction<ExecuteReturnType> : Syrofen.Support.Support.INamable
	{
		ExecuteReturnType Execute();
	}

	/// <summary>
	/// An action run for its effect, whatever its Execute returns (as the GIS host's commands run it).
	/// </summary>
	public interface IAction
	{
		void Execute();
	}

	public abstract class ActionBase<TExecuteReturnType, TQueryApplicationStateType> : IAction<TExecuteReturnType>, IAction
		where TQueryApplicationStateType : class, IQueryApplicationState
	{
		public ActionBase(string name, TQueryApplicationStateType queryApplicationState)
		{
			m_name = name;
			m_queryApplicationState = queryApplicationState;
		}

		#region INamable members

		public string Name
		{
			get { return m_name; }
		}

		#endregion

		/// <summary>
		/// If OnBeforeExecute returns true, the value it wrote through the ref parameter is
		/// returned and neither ExecuteImpl nor OnAfterExecute runs. Otherwise OnAfterExecute runs
		/// in the finally block, even when ExecuteImpl throws.
		/// </summary>
		public TExecuteReturnType Execute()
		{
			TExecuteReturnType returnValue = default(TExecuteReturnType);

			if (OnBeforeExecute(this.QueryApplicationState, ref returnValue))
				return returnValue;

			try
			{
				returnValue = ExecuteImpl(QueryApplicationState);
			}
			finally
			{
				OnAfterExecute(QueryApplicationState);
			}
			return returnValue;
		}

		/// <summary>
		/// Forwards to the typed Execute, so both interfaces go through the same hooks, and the
		/// result is dropped.
		/// </summary>
		void IAction.Execute()
		{
			Execute();
		}

		protected abstract TExecuteReturnType ExecuteImpl(TQueryApplicationStateType queryApplicationState);

		protected virtual bool OnBeforeExecute(TQueryApplicationStateType queryApplicationState, ref TExecuteReturnType returnValue) { return false; }

		protected virtual void OnAfterExecute(TQueryApplicationStateType queryApplicationState) {}

		#region Private Members

		private TQueryApplicationStateType QueryApplicationState { get { return m_queryApplicationState; } }

		private string m_name;
		private TQueryApplicationStateType m_queryApplicationState;

		#endregion
	}
}
