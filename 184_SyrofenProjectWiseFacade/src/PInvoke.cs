namespace Syrofen.ProjectWiseFacade
{
	/// <summary>
	/// The document server's client API as the datasource and document code call it; the
	/// functions are those of the client library.
	/// </summary>
	internal class PInvoke : aaApi
	{
		private PInvoke()
		{
		}
	}
}
