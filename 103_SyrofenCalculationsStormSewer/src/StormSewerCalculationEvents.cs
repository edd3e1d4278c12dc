/*
 * Declares the delegate types for engine load step-started and load-progress events.
 */
namespace Syrofen.Calculations.StormSewer
{
    public delegate void EngineLoadStepStartedEventHandler(object sender, EngineLoadStepStartedEventArgs e);
    public delegate void EngineLoadProgressEventHandler(object sender, EngineLoadProgressEventArgs e);
}
