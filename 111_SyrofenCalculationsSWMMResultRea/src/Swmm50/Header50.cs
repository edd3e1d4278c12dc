namespace Syrofen.Calculations.SWMMResultReader.Swmm50
{
    /// <summary>
    /// The header of a SWMM 5.0 output file (versions below 51000). Its subcatchment codes follow
    /// SubcatchmentResultsType and its link codes LinkResultsType, where slot 3 is the Froude
    /// number.
    /// </summary>
    public class Header50 : HeaderSection
    {
    }
}
