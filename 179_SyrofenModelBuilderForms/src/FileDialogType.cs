namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// The dialog the start page's browse button stands for: a new model file to save, or a model
	/// file to open.
	/// </summary>
	public enum FileDialogType
	{
		SaveDialog,
		OpenFileDialog
	}
}
