/*
 * Reports the id of the current pond maker worksheet.
 */
namespace Syrofen.StormSewer
{
    public interface IPondMakerHandler
    {
        int GetCurrentPondMakerId();
    }
}
