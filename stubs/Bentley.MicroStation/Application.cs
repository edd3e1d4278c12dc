// Stand-in for the CAD host's (MicroStation's) managed application object
// (Bentley.MicroStation.Application): its Message Center. There is no host here, so a message
// goes to the trace (and says it was shown nowhere else).
using System.Diagnostics;

namespace Bentley.MicroStation
{
    public static class Application
    {
        public static readonly MessageCenter MessageCenter = new MessageCenter();
    }

    public sealed class MessageCenter
    {
        public void ShowInfoMessage(string brief, string detailed, bool openAlert)
        {
            Trace.WriteLine("Message Center (no CAD host) info: " + brief + " / " + detailed);
        }

        public void ShowErrorMessage(string brief, string detailed, bool openAlert)
        {
            Trace.WriteLine("Message Center (no CAD host) error: " + brief + " / " + detailed);
        }
    }
}
