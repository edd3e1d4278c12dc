namespace Syrofen.Calculations.SWMMResultReader.Swmm51
{
    /// <summary>
    /// SWMM 5.1 link results: slot 3 is the volume, and there is no Froude number.
    /// </summary>
    public class LinkResultFacade51 : LinkResultFacade
    {
        public LinkResultFacade51(DynamicResults dynamicResults)
            : base(dynamicResults, NOT_IN_FILE, (int)LinkResultsType51.Volume)
        {
        }
    }

    /// <summary>
    /// SWMM 5.1 subcatchment results: evaporation and infiltration apart, their sum being the loss
    /// rate.
    /// </summary>
    public class SubcatchmentResultFacade51 : SubcatchmentResultFacade
    {
        public SubcatchmentResultFacade51(DynamicResults dynamicResults)
            : base(dynamicResults, (int)SubcatchmentResultsType51.Runoff, (int)SubcatchmentResultsType51.GW_Flow,
                   (int)SubcatchmentResultsType51.GW_Elevation, (int)SubcatchmentResultsType51.Evap,
                   (int)SubcatchmentResultsType51.Evap, (int)SubcatchmentResultsType51.Infiltration)
        {
        }
    }
}
