namespace Syrofen.Calculations.Support
{
	/// <summary>
	/// IDs of the alternative types that every data set defines, as the engine input base looks
	/// them up.
	/// </summary>
	public static class HmKnownAlternativeType
	{
		/// <summary>
		/// The active topology alternative, which holds whether each element is active.
		/// </summary>
		public const int HmTopologyAlternativeType = (int)Syrofen.Domain.AlternativeType.HMIActiveTopologyAlternative;
	}
}
