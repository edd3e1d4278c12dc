namespace Syrofen.Support.User
{
	/// <summary>
	/// A message handler for callers that want no messages: warnings are dropped.
	/// </summary>
	public class NullMessageHandler : IMessageHandler
	{
		public void ShowWarning(string astringMessage)
		{
		}
	}
}
