/*
 * Editor model that can be reset against a manager passed in as an object.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IResetableEditorModel : IEditorModel
	{
		void ResetEditorModel ( object amanager );
	}
}
