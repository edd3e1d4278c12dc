namespace Syrofen.ProjectWiseFacade
{
	/// <summary>
	/// The document server's client API as the set code calls it for attributes; the functions are
	/// those of the client library.
	/// </summary>
	internal class Module1 : aaApi
	{
		private Module1()
		{
		}
	}
}
