namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// The processor architecture of the process that a ProductRelease runs in.
	/// </summary>
	public enum ArchitectureType
	{
		X86 = 0,
		X64 = 1
	}
}
