namespace Syrofen.Support.Library
{
	public sealed partial class MathLibrary
	{
		/// <summary>Exchanges the two values (the water domain manager (217) turns a link's ends round with it).</summary>
		public static void Swap<T>(ref T first, ref T second)
		{
			T kept = first;
			first = second;
			second = kept;
		}
	}
}
