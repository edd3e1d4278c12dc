namespace Syrofen.Calculations.SWMMResultReader.Swmm50
{
    /// <summary>
    /// SWMM 5.0 link results: slot 3 is the Froude number, and there is no volume.
    /// </summary>
    public class LinkResultFacade50 : LinkResultFacade
    {
        public LinkResultFacade50(DynamicResults dynamicResults)
            : base(dynamicResults, (int)LinkResultsType.FroudeNumber, NOT_IN_FILE)
        {
        }
    }

    /// <summary>
    /// SWMM 5.0 subcatchment results: one loss rate (evaporation and infiltration together), and
    /// no evaporation of its own.
    /// </summary>
    public class SubcatchmentResultFacade50 : SubcatchmentResultFacade
    {
        public SubcatchmentResultFacade50(DynamicResults dynamicResults)
            : base(dynamicResults, (int)SubcatchmentResultsType.Runoff, (int)SubcatchmentResultsType.GW_Flow,
                   (int)SubcatchmentResultsType.GW_Elevation, NOT_IN_FILE, (int)SubcatchmentResultsType.Losses)
        {
        }
    }
}
