using System.Globalization;

using Syrofen.Support.Support;


namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// The sync-out texts, from the part's string table (src/Resources/SyrofenStrings.resx).
	/// </summary>
	public static class Strings
	{
		public static string MessageCountLimitedNotification { get { return TextManager.Current["MBMessageCountLimitedNotification"]; } }
		public static string FileListDelimiter { get { return TextManager.Current["MBFileListDelimiter"]; } }
		public static string AddElementToExternalSourcePrompt { get { return TextManager.Current["MBAddElementToExternalSourcePrompt"]; } }
		public static string DeleteElementFromExternalSourcePrompt { get { return TextManager.Current["MBDeleteElementFromExternalSourcePrompt"]; } }

		/// <summary>
		/// The text with its {n} places filled.
		/// </summary>
		public static string StringFormat(this string format, params object[] args)
		{
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}
	}
}
