namespace Syrofen.ProjectWiseFacade
{
	/// <summary>
	/// The document server's client API as the forms call it; the functions are those of the client
	/// library.
	/// </summary>
	internal class PInvokeMethods : aaApi
	{
		private PInvokeMethods()
		{
		}
	}
}
