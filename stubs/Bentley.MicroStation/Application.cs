// Stand-in for the CAD host's (MicroStation's) Message Center, which add-ins reach through
// Bentley.MicroStation.Application. There is no host here, so a message goes to the trace (and
// says it was shown nowhere else).
using System.Diagnostics;

namespace Bentley.MicroStation.Application
{
    public static class MessageCenter
    {
        public static void ShowInfoMessage(string brief, string detailed, bool openAlert)
        {
            Trace.WriteLine("Message Center (no CAD host) info: " + brief + " / " + detailed);
        }

        public static void ShowErrorMessage(string brief, string detailed, bool openAlert)
        {
            Trace.WriteLine("Message Center (no CAD host) error: " + brief + " / " + detailed);
        }
    }
}
