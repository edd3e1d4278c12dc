/*
 * Extends cancel polling with start and finish notices and two status updates. The updates take
 * the same argument types as the engine's EngineLoadStepStarted and EngineLoadProgress events.
 */
namespace Syrofen.Calculations.StormSewer
{
    public interface IGVFPressureEngineLoadingProgress : IEngineLoadingProgress  
    {
        void LoadingStarted();
        void LoadingFinished();
        void UpdateLoadStatus(EngineLoadStepStartedEventArgs e);
        void IncrementLoadStatus(EngineLoadProgressEventArgs e);
    }
}
