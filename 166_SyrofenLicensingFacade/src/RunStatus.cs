namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// How the product may run under a license, as the license client reports it.
	/// </summary>
	public enum RunStatus
	{
		NotLicensedRead = 1,
		Hydroworks = 2
	}
}
