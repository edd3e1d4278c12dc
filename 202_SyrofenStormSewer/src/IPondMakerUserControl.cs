/*
 * Tells whether a pond maker control has finished loading.
 */
namespace Syrofen.StormSewer
{
    public interface IPondMakerUserControl
    {
        bool IsLoaded { get; }
    }
}
