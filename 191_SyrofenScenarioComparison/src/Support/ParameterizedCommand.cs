/*
 * Binds a command delegate to one argument given at construction, so the parameterless Execute
 * passes that stored value to the base class's argument-taking Execute.
 */
namespace Syrofen.ScenarioComparison.Support
{
    #region Using Directives
    using Syrofen.Framework.Support;
    #endregion  
    
    #region Class ParameterizedCommand
    
    public class ParameterizedCommand : SimpleCommand
    {
        /// <summary>
        /// Assigned only in the constructor, so every call sees the same value.
        /// </summary>
        private object state;
        public ParameterizedCommand(ObjectCommandDelegate aobjectcommandelegate, object state) : base(aobjectcommandelegate)
        {
            this.state = state;
        } // ParameterizedCommand(ObjectCommandDelegate, object)


        public override void Execute()
        {
            // Reads through the private State getter.
            base.Execute(State);
        } // Execute()	


        private object State
        {
            get
            {
                return state;
            }
        } // State
    }
    #endregion
} // namespace Syrofen.ScenarioComparison.Support
