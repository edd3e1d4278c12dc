// Stand-in for the CAD host's (MicroStation's) COM object model (Bentley.Interop.MicroStationDGN):
// the host's application object, which 220's add-in only keeps.
namespace Bentley.Interop.MicroStationDGN
{
    public interface Application
    {
    }
}
