/*
 * Model that is initialized from a flex grid table model it wraps.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IFlexTableWrapperedEditorModel
	{
		void InitializeUsingWrapper(IFlexGridTableEditorModel tableModel);
	}
}
