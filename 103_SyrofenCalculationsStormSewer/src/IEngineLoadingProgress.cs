/*
 * A single polling call that answers whether the next loading step is canceled.
 */
namespace Syrofen.Calculations.StormSewer
{
    public interface IEngineLoadingProgress
    {
        bool NextStepIsCanceled();
    }
}
