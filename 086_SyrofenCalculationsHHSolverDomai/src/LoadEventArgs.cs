/*
 * Two event argument types for engine loading: one reports a progress value, and the other names a
 * step that is starting and lets handlers set Cancel.
 */
using System;
namespace Syrofen.Calculations.HHSolver.Domain
{
    public class EngineLoadProgressEventArgs: EventArgs
    {
        #region CTORS
        public EngineLoadProgressEventArgs(int progress)
        {
            Progress = progress;
        }
        #endregion
        #region PROPERTIES
        public int Progress { get; private set; }
        #endregion
    }
    
    public class EngineLoadStepStartedEventArgs: EventArgs
    {
        #region CTORS
        public EngineLoadStepStartedEventArgs(string description)
        {
            Description = description;
            // Cancel starts false; the constructor never sets it true.
            Cancel = false;
        }
        #endregion
        #region PROPERTIES
        public string Description { get; private set; }
        public bool Cancel { get; set; }
        #endregion    
    }
}
