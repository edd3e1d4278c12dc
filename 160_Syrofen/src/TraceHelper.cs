/*
 * Writes native wide-character strings to the trace log at Debug1, appending or formatting a
 * second argument when one is given.
 */
using Syrofen.Support.Library;

internal class TraceHelper
{
    public TraceHelper() { }
    public unsafe void Trace(char* arg1) { TraceLibrary.WriteLine(HmTraceLevel.Debug1, new string(arg1)); }
    public unsafe void Trace(char* arg1, int arg2) { TraceLibrary.WriteLine(HmTraceLevel.Debug1, string.Format("{0} = {1}   [0x{1:X4}])", new string(arg1), arg2)); }
    public unsafe void Trace(char* arg1, char* arg2) { TraceLibrary.WriteLine(HmTraceLevel.Debug1, new string(arg1) + new string(arg2)); }

}
