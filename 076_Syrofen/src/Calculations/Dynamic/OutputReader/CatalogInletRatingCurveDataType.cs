namespace Syrofen.Calculations.Dynamic.OutputReader
{
    /// <summary>
    /// Defines an individual data type to be included in the catalog inlet rating curves.
    /// </summary>
    public enum CatalogInletRatingCurveDataType
    {
        /// <summary>
        /// Each member selects one value per rating curve point.
        /// </summary>
        Inflows,        //1 flow value
        GutterDepths,   //1 value
        GutterSpreads,  //1 value
        DitchTopWidths, //1 value
        DitchDepths,    //1 value
        // The total depth 077's catch basin gutter broker reads in the place 077's catch basin broker reads the gutter depths.
        TotalDepth = GutterDepths
    }
}
