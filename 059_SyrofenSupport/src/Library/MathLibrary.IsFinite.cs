namespace Syrofen.Support.Library
{
	public sealed partial class MathLibrary
	{
		/// <summary>Whether the value is a number other than an infinity.</summary>
		public static bool IsFinite(double value)
		{
			return !double.IsNaN(value) && !double.IsInfinity(value);
		}
	}
}
