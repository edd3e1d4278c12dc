/*
 * Returns a composite Tc; unlike most readers, scenarioID comes before elementID here.
 */
namespace Syrofen.Calculations.StormSewer
{
    public interface ICatchmentTcOutputReader
    {
        double CompositeTc(int scenarioID, int elementID);
    }
}
