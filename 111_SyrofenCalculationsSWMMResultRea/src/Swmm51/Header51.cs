namespace Syrofen.Calculations.SWMMResultReader.Swmm51
{
    /// <summary>
    /// The header of a SWMM 5.1 output file (versions from 51000). Its subcatchment codes follow
    /// SubcatchmentResultsType51 and its link codes LinkResultsType51, where slot 3 is the volume.
    /// </summary>
    public class Header51 : HeaderSection
    {
    }
}
