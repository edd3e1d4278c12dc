/*
 * Wraps each run of a derived action in feature tracking. Before ExecuteImpl it begins tracking on
 * the licensed feature set and sets the shared ContextManager context to the subclass's mark.
 * Afterwards it ends tracking and resets that context.
 */
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support.Actions
{
	/// <summary>
	/// Provides the actions for which Feature Tracking needs to be wrapped around.
	/// </summary>
	public abstract class FeatureTrackingActionBase<TExecuteReturnType, TQueryApplicationStateType> : ActionBase<TExecuteReturnType, TQueryApplicationStateType>
		where TQueryApplicationStateType : class, IQueryApplicationState
	{
		public FeatureTrackingActionBase(string name, TQueryApplicationStateType queryApplicationState)
			: base(name,queryApplicationState)
		{}

		/// <summary>
		/// Tracking starts before the base hook is consulted, and the base hook's short-circuit
		/// decision is passed through unchanged.
		/// </summary>
		protected override bool OnBeforeExecute(TQueryApplicationStateType queryApplicationState, ref TExecuteReturnType returnValue)
		{
			var applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.BeginFeatureTracking();
			ContextManager.Context = FeatureTrackingMark;
			return base.OnBeforeExecute(queryApplicationState, ref returnValue);
		}

		/// <summary>
		/// Called from ActionBase's finally block, so tracking ends and the context is reset even
		/// if ExecuteImpl threw.
		/// </summary>
		protected override void OnAfterExecute(TQueryApplicationStateType queryApplicationState)
		{
			base.OnAfterExecute(queryApplicationState);
			var applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.EndFeatureTracking();
			ContextManager.ResetContext();

		}

		/// <summary>
		/// The id that the context is set to for the duration of the run.
		/// </summary>
		protected abstract System.Guid FeatureTrackingMark { get; }
	}
}
