/*
 * Subclasses render their text in WriteOutData; WriteToStream writes that text to the writer.
 */
using System.IO;

namespace Syrofen.SwmmInputBuilder
{
    public abstract class SwmmElement
    {
        public abstract string WriteOutData();

        public virtual void WriteToStream(ref StreamWriter writer)
        {
            writer.Write(WriteOutData());
        }
    }
}
