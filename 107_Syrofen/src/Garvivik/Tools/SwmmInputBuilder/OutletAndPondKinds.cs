namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	/// <summary>
	/// Whether a functional outlet's curve is written against the depth or the head; the outlet
	/// adapter writes FUNCTIONAL/DEPTH for Depth and FUNCTIONAL/HEAD otherwise.
	/// </summary>
	public enum DepthOrHeadTypeEnum
	{
		Depth,
		Head
	}

	/// <summary>
	/// How a pond infiltrates; the storage adapter writes Green-Ampt seepage for the fixed
	/// Green-Ampt kind and nothing for None.
	/// </summary>
	public enum PondInfiltrationMethodEnum
	{
		None,
		FixedInfiltration_Green_Ampt
	}
}
