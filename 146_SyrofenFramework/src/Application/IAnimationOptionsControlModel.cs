/*
 * Exposes a read-only count of custom increments for animation options.
 */
namespace Syrofen.Framework.Application
{
    public interface IAnimationOptionsControlModel
    {
        #region Properties
        int NumberOfCustomIncrements { get; }
        #endregion
    }
}
