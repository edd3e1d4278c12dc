/*
 * Declares one operation: handing a reader the stream it reads from.
 */
using System.IO;

namespace Syrofen.Calculations.SWMMResultReader
{
    public interface IResultReader
    {
        void SetStream(Stream fileStream);
    }
}
