// Stand-in for the CAD host's (MicroStation's) COM object model (Bentley.Interop.MicroStationDGN):
// a model of a design file and the handler the host calls around the activation of a model.
namespace Bentley.Interop.MicroStationDGN
{
    public interface ModelReference
    {
        string Name { get; }
    }

    public interface IModelActivateEvents
    {
        /// <summary>Called before the model becomes the active model.</summary>
        void BeforeActivate(ModelReference TheModel);
    }
}
