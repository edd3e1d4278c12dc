namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph
{
    /// <summary>
    /// The cover of a catchment subarea (its CoverType field), by which the ILSAX and time-area catchment loaders
    /// sort the subareas: pervious, impervious (directly connected), supplemental (impervious draining onto the
    /// pervious area) and open.
    /// </summary>
    public enum SubareaCoverTypeEnum
    {
        Pervious = 0,
        Impervious = 1,
        Supplemental = 2,
        Open = 3
    }
}
