namespace Syrofen.Support.Library
{
	/// <summary>
	/// StringLibrary's string test in the form its callers write it, astring.IsBlank().
	/// </summary>
	public static class StringLibraryExtensions
	{
		/// <summary>
		/// True for null, empty or white space only.
		/// </summary>
		public static bool IsBlank(this string astring)
		{
			return StringLibrary.IsBlank(astring);
		}
	}
}
