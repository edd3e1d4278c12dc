namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// An element editor model whose elements are kept in step with engineering libraries.
	/// </summary>
	public interface ISynchronizableElementEditorModel : ISynchronizableEditorModel
	{
	}
}
