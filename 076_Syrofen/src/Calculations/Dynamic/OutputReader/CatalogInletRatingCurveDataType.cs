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
        DitchDepths     //1 value
    }
}
