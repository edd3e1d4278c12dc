/*
 * Starts a multiple pick for a DTM water drop trace.
 */
namespace Syrofen.Mapping.Support
{
	public interface IWaterDropTraceFeatureManager
	{
		void DoDTMWaterDropTraceMultiplePick(IDTMTraceMultiplePick dtmTraceMultiplePick);
	}
}
