// Stand-in for the IceLink SDK's log (VALMEBEX.IceLink core): writes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace VALMEBEX.IceLink
{
    public static class Log
    {
        public static bool IsDebugEnabled
        {
            get { return Trace.Listeners.Count > 0; }
        }

        public static void Debug(string message)
        {
            Trace.WriteLine("DEBUG IceLink: " + message);
        }

        public static void Error(string message, Exception ex)
        {
            Trace.WriteLine("ERROR IceLink: " + message + (ex == null ? string.Empty : " " + ex));
        }
    }
}
