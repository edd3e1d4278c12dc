/*
 * This five-member enum takes its underlying values from declaration order, so Citect is 0.
 */
namespace Syrofen.SCADA.Forms
{
	public enum ScadaTreeNodeType
	{
		Citect,
		Database,
		OPCHistorical,
		OPCRealtime,
		Signal
	}
}
