namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// Records the shapes of an element symbol between ISymbologyManager.BeginRecordingElementSymbol
	/// and EndRecordingElementSymbol; the device plays the recording back wherever the symbol is
	/// drawn.
	/// </summary>
	public interface IDrawingRecorder : IShapeRenderer
	{
	}
}
