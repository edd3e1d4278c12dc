using Syrofen.Support.Support;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// Helpers of the licensing facade.
	/// </summary>
	internal static class SupportLibrary
	{
		/// <summary>
		/// The program's text for a key, with the arguments put in its placeholders.
		/// </summary>
		public static string TextValue(string key, params string[] args)
		{
			return TextManager.Current[key, args];
		}
	}
}
