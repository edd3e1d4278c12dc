namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// Events the sign-in client reports to its listeners, by the event id it passes.
	/// </summary>
	public enum EnumConnectClientEvent
	{
		Startup = 1,
		SignOn = 2,
		SignOff = 3,
		ShutDown = 4
	}
}
