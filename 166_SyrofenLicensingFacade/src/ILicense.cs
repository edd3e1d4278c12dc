namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// A license of a product release.
	/// </summary>
	public interface ILicense
	{
		ProductRelease Product { get; }

		/// <summary>
		/// Reads the proxy that the license client uses to reach its server. The handshake proves
		/// the caller to the client. Returns whether a proxy is configured.
		/// </summary>
		bool GetProxyInformation(ref string proxyServerName, ref bool useWindowsAuthentication, ref string user, ref string password, string handshake);

		/// <summary>
		/// The name of this computer, as the license client knows it.
		/// </summary>
		string GetComputerName();
	}
}
