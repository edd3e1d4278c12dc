/*
 * Delegate signatures for handlers of engine load progress and load-step-started events.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
    public delegate void EngineLoadProgressEventHandler(object sender, EngineLoadProgressEventArgs e);
    
    public delegate void EngineLoadStepStartedEventHandler(object sender, EngineLoadStepStartedEventArgs e);
}
