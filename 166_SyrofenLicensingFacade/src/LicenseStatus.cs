namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// Unknown is -999, not 0, so a default-initialised value matches no member.
	/// </summary>
	public enum LicenseStatus
	{
		Error   = -1,
		Unknown = -999,
		OK = 101,
		Offline = 102,
		PreActivation = 104,
		Expired = 105,
		AccessDenied = 106, 
		DisabledByLogSend = 107,
		DisabledByPolicy = 108,
		Trial = 109,
		NotEntitled=110
	}
}
