namespace Syrofen.Hydraulics.HeadLossMethods
{
	///<summary>
	///Enumeration containing the downstream flow types for the HEC22 calculations.
	///</summary>
    public enum Hec22DownstreamFlowType
    {
        FreeSurface = 0,
        Pressure = 1,
        Transitional = 2
    }
}
