// Stand-in for the CAD host's (MicroStation's) managed add-in API (Bentley.MicroStation.InteropServices):
// the host's COM application object. There is no host here, so there is none (null).
namespace Bentley.MicroStation.InteropServices
{
    public static class Utilities
    {
        public static Bentley.Interop.MicroStationDGN.Application ComApp
        {
            get { return null; }
        }
    }
}
