namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// The flow meter data of the SewerGEMS input, beside its other *Data classes. Its one caller,
	/// 170's flow-monitoring distribution engine, hands the network builder none, and no caller reads
	/// a member of it.
	/// </summary>
	public class FlowmeterData
	{
	}
}
