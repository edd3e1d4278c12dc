namespace Syrofen.Calculations.HandH.Support
{
	/// <summary>
	/// For the catchment loading library's LID area checks: the
	/// element type id that a calculation notification carries. 087's loaders give their calculation
	/// notifications the same id, 2.
	/// </summary>
	public static class NotificationEnvironment
	{
		public const int Calculation = 2;
	}
}
