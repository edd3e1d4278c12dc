/*
 * Declares enumerations for hydrograph load kinds, manhole or catch basin, engine start mode, link
 * start or stop, structure positions and pressure friction methods. Every member has an explicit
 * integer value.
 */
namespace Syrofen.Garvivik.Validation
{
    public enum HydrographLoadTypeEnum
    {
        Inflow = 0,
        Sanitary = 1,
        Infiltration = 2,
    }

    public enum ManholeCatchbasinTypeEnum
    {
        Manhole = 0,
        Catchbasin = 1
    }

    public enum EngineStartTypeEnum
    {
        WarmUpTime = 0,
        TransitionTime = 1
    }

    public enum LinkStartStopEnum
    {
        Start = 0,
        Stop = 1
    }

    public enum StructurePositions
    {
        Start = 0,
        Stop = 1,
        VirtualConduit = 2
    }

    public enum PressureFrictionMethodEnum
    {
        Mannings = 0,
        HazenWilliams = 1,
        DarcyWeisbach = 2,
        Kutters = 3,
    }
}
