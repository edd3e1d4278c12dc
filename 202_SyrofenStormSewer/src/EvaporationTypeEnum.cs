/*
 * Evaporation input: none, constant, monthly or time series.
 */
namespace Syrofen.StormSewer
{
    public enum EvaporationTypeEnum
    {
        NoEvaporationType = 0,
        ConstantEvaporationType = 1,
        MonthlyEvaporationType = 2,
        TimeSeriesEvaporationType = 3,
    }
}
