namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	/// <summary>
	/// The FlexTable grid as the AutoCAD variant of the program shows it; outside the CAD host it
	/// works as the plain grid.
	/// </summary>
	public class FlexGridAutoCADControl : FlexGridControl
	{
	}
}
