/*
 * Pond maker control model that exposes a single Commit call.
 */
namespace Syrofen.StormSewer
{
    public interface IPondMakerUserControlModel
    {
        void Commit();
    }
}
