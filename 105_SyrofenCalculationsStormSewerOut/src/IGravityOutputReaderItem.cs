/*
 * Declares what every output section shares: its FileStream and owning reader.
 */
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public interface IGravityOutputReaderItem
    {
        FileStream FileStream { get; }
        IGravityOutputReader OutputReader { get; }
    }
}
