// Written for the build: the pond graphs the pond maker's pond dimensions editor model offers
// (declared nowhere in the first commit; members are the names its caller uses).
namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public enum GraphTypes
    {
        kPondElevationVsArea = 0,
        kPondElevationVsVolume = 1
    }
}
