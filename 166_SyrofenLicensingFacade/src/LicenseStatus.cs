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
		InGracePeriod = 103,
		PreActivation = 104,
		Expired = 105,
		AccessDenied = 106, 
		DisabledByLogSend = 107,
		DisabledByPolicy = 108,
		Trial = 109,
		NotEntitled=110,
		// The serial number is of another licence type: the caller is not to use XM licensing.
		E_SERIAL_TYPE_MISMATCH = -201
	}
}
