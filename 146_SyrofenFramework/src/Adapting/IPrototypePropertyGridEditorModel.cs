/*
 * Property grid model that can be switched to another prototype id.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IPrototypePropertyGridEditorModel : IPropertyGridEditorModel
	{
		void UpdatePrototypeID ( int id );
	}
}
