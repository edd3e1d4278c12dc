/*
 * Carries no state; only an empty public constructor is declared.
 */
namespace Syrofen.ProjectWiseFacade
{
	public class SaveOptions	
	{
		public SaveOptions()
		{
		}
	}
}
