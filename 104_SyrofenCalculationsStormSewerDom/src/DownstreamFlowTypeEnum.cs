/*
 * Names three downstream flow conditions, fixed at integer values 0 to 2.
 */
namespace Syrofen.Calculations.StormSewer.Domain
{
    #region DownstreamFlowTypeEnum

    public enum DownstreamFlowTypeEnum
    {
        FreeSurface = 0,
        Pressure = 1,
        Transitional = 2
    }

    #endregion
}
