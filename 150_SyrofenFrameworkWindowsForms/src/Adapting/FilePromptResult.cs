namespace Syrofen.Framework.Windows.Forms.Adapting
{
	/// <summary>
	/// The outcome of a ProjectWise file prompt. Open means a local file is to be chosen instead.
	/// </summary>
	public enum FilePromptResult
	{
		OK,
		Cancel,
		Error,
		Open
	}
}
