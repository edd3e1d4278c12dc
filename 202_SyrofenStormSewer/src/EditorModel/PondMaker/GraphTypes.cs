// The pond graphs the pond maker's pond dimensions editor model offers (members are the names it
// uses).
namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public enum GraphTypes
    {
        kPondElevationVsArea = 0,
        kPondElevationVsVolume = 1
    }
}
