namespace Syrofen.Framework.Support.Actions.Analysis
{

	/// <summary>
	/// Provides a generic base for creating actions to 
	/// validate various objects in a project.
	/// </summary>
	public abstract class ValidateActionBase : ActionBase<bool, IQueryApplicationState>
	{
		/// <summary>
		/// The scenario id is stored unchanged; derived actions read it through ActiveScenarioID.
		/// </summary>
		public ValidateActionBase(IQueryApplicationState queryApplicationState, int scenarioID)
			: base("ValidateAction", queryApplicationState)
		{
			ActiveScenarioID = scenarioID;
		}

        /// <summary>
        /// Only the constructor sets this, so the scenario stays fixed for the life of the action.
        /// </summary>
        protected int ActiveScenarioID { get; private set; }
	}
}
