/*
 * Declares lookup of a GravityOutputReaderBase for a given scenario ID.
 */
namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public interface IGravityOutputReaderWrapper
    {
        GravityOutputReaderBase GetOutputReaderFor(int scenarioID);
    }
}
