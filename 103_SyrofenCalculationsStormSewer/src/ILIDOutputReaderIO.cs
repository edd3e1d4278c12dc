/*
 * Open takes no scenario while Close takes one; IsOpen reports the state in between.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer
{
    public interface ILIDOutputReaderIO
    {
        bool Open();
        bool IsOpen { get; }
        void Close(int scenarioID);
    }
}
