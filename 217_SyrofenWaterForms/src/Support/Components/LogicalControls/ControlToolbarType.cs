/*
 * Names the three kinds of logical control toolbar: controls, conditions and actions.
 */
namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	public enum ControlToolbarType
	{
		Controls,
		Conditions,
		Actions
	}
}
