/*
 * Declares a reader for a gravity output file. It is opened by file name and exposes header,
 * dynamic, statistics and footer sections alongside a shared BinaryReader, and it maps a result
 * field name to an index.
 */
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public interface IGravityOutputReader
    {
        void Open(string fileName);
        bool IsOpen();
        void Close();

        int CalculateResultFieldIndex(ElementResultType elementResultType, string resultFieldName);

        IGravityOutputReaderHeaderItem Header { get; }
        GravityTimeStepOutputReaderBase Dynamic { get; }
        IGravityOutputReaderItem Statistics { get; }
        IGravityOutputReaderFooterItem Footer { get; }

        string FileName { get; }
        BinaryReader BinaryReader { get; }
    }
}
