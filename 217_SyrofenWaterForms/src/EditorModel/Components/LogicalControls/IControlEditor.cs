/*
 * Declares a callback for filtered controls and an editor that takes a new element id.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	public delegate void ControlsFilteredDelegate(ControlsFilteredEventArgs e);

	public interface IControlEditor
	{
		void UpdateElementID(int id);
	}
}
