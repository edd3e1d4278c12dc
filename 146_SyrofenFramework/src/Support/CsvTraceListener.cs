/*
 * Routes trace output into a CsvLogWriter; Write and WriteLine both produce one CSV text row per
 * call.
 */
using System.Diagnostics;

namespace Syrofen.Framework.Support
{
    public class CsvTraceListener : TraceListener
    {
        private CsvLogWriter m_writer;

        public CsvTraceListener(CsvLogWriter writer)
        {
            m_writer = writer;
        }

        public override void Write(string message)
        {
            m_writer.Write(message);
        }

        public override void WriteLine(string message)
        {
            m_writer.Write(message);
        }
    }
}
