/*
 * Declares the event delegate for flex table definition changes and the numeric IDs of flex table
 * types. The IDs are fixed numbers, not positions, and are listed out of numeric order. The
 * generic group spans 52 to 72, the SW group 1 to 15, and the WTNET group 300 to 310, with
 * Flushing set apart at 1000. C# accepts two members with the same value without complaint, so
 * check that a new member's number is not already taken.
 */
namespace Syrofen.Framework.Manager
{
    public delegate void FlexTableDefinitionEventHandler(object sender, FlexTableDefinitionEventArgs e);

    public enum FlexTableIDType
    {
        // Generic
        FireFlow = 53,
        Pipe = 69,
        Junction = 55,
        Hydrant = 54,
        Tank = 52,
        Reservoir = 56,
        Pump = 68,
        VSPB = 72,
        PRV = 64,
        PSV = 65,
        PBV = 66,
        TCV = 61,
        GPV = 62,
        IsolationValve = 71,
        SpotElevation = 70,

        // SW
        Catchbasin = 2,
        Mahhole = 1,
        Outfall = 5,
        Conduit = 3,
        Gutter = 10,
        Catchment = 6,
        JunctionChamber = 15,
        Pond = 7,
        Channel = 4,
        CrossSection = 9,
        PondOutletStructure = 8,
        PressureJunction = 13,
        WetWell = 12,

        // WTNET
        Turbine = 300,
        HydropneumaticTank = 302,
        SurgeValve = 303,
        CheckValve = 309,
        RuptureDisk = 306,
        DischargeToAtmosphere = 305,
        OrificeBetweenPipes = 307,
        ValveWithLinearAreaChange = 310,
        SurgeTank = 308,
        Flushing = 1000
    }
}
