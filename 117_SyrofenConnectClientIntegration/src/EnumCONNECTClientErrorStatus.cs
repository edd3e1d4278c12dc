namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// Result of a call to the sign-in client. Success has the further names its callers use.
	/// </summary>
	public enum EnumCONNECTClientErrorStatus
	{
		Success = 0,
		ClientError_UserCancel = 1,
		InitializationFailed = 2,
		Exception = 3,
		Unknown = 4
	}
}
