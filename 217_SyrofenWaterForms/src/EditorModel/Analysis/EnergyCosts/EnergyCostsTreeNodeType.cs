/*
 * Names the node kinds of the energy costs tree, both single items and their groups.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public enum EnergyCostsTreeNodeType
	{
		Scenario,
		PumpUsage,
		TimeDetails,
		Pump,
		Storage,
		PeakDemands,
		Vspb,
		PumpsGroup,
		VspbsGroup,
		PumpStation,
		Turbine,
		TurbinesGroup
	}
}
