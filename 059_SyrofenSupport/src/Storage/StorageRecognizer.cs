/*
 * Classifies a file on disk as one of the storage formats by inspecting its contents, with the
 * extension as a fallback. Identify opens the file read-only with shared read access. It tries the
 * binary magic number, then three XML header lines, then, for ".log" files only, the first line
 * against the log start patterns. IsLogStartLine applies two patterns built once in the static
 * constructor, and it is public so that callers can test single lines themselves.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Syrofen.Support.Storage
{
	public class StorageRecognizer
	{
		#region Fields 

		/// <summary>
		/// These are assigned only in the static constructor, which runs before any member is used.
		/// </summary>
		private static readonly string HMI_XML;
		private static readonly string HMI_DATABASE_EXTENSION;
		private static readonly string HMI_LOG_EXTENSION;

		private static readonly string LOG_DATE_TIME_PATTERN;
		private static readonly string LOG_FRAMEWORK_START_LINE_PATTERN;
		private static readonly string LOG_STARTER_START_LINE_PATTERN;

		/// <summary>
		/// Built once and shared by every call. Regex instances are immutable, so concurrent
		/// matching is fine.
		/// </summary>
		private static Regex RegexFramework;
		private static Regex RegexStarter;
		#endregion

		#region Constructors 

		private StorageRecognizer()
		{ }
		#endregion


		#region Constructors and Destructor 

		static StorageRecognizer()
		{
			HMI_XML = "xml";
			HMI_DATABASE_EXTENSION = ".mdb";
			HMI_LOG_EXTENSION = ".log";

			// The date is written as two digits, two digits and a four-digit year starting with
			// 20, followed by the time down to two digits past the seconds.
			LOG_DATE_TIME_PATTERN = @"\d\d/\d\d/20\d\d \d\d:\d\d:\d\d.\d\d";
			// A framework start line is the timestamp, any text, a year 20dd, a version of the
			// shape d.d.ddd, and a bracketed version of the shape d.d.ddd.d.
			LOG_FRAMEWORK_START_LINE_PATTERN = LOG_DATE_TIME_PATTERN + @" .* 20\d\d \d\.\d\.\d\d\d \[\d\.\d\.\d\d\d\.\d\]";
			// A starter start line is the timestamp, any text, a year 20dd, and then the fixed
			// closing phrase.
			LOG_STARTER_START_LINE_PATTERN = LOG_DATE_TIME_PATTERN + @" .* 20\d\d Startup Log Started.";

			RegexFramework = new System.Text.RegularExpressions.Regex(LOG_FRAMEWORK_START_LINE_PATTERN);
			RegexStarter = new System.Text.RegularExpressions.Regex(LOG_STARTER_START_LINE_PATTERN);
		}

		#endregion


		#region Public Methods 

		/// <summary>
		/// Checks run in a fixed order: binary magic number, then the three XML header lines, then
		/// a log start line for ".log" files, then the ".mdb" extension. IO errors while reading
		/// are swallowed and fall through to the extension check, so an unreadable ".mdb" still
		/// reports SyrofenDatabase.
		/// </summary>
		public static FileType Identify(string astringPath)
		{
			System.IO.FileStream filestream = null;
			try
			{
				filestream = new System.IO.FileStream(astringPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

				// Files shorter than one stored int skip the magic check, which avoids an
				// EndOfStreamException from ReadInt32.
				if (filestream.Length >= StoredSize.OfInt)
				{
					System.IO.BinaryReader binaryreader = new System.IO.BinaryReader(filestream);
					// A header is built with an empty string only to obtain the MagicNumber it
					// carries.
					if (binaryreader.ReadInt32() == new BinaryStorageFileHeaderBase(string.Empty).MagicNumber)
						return FileType.SyrofenBinary;
				}

				// Rewinds because the binary check has already consumed the first four bytes.
				filestream.Seek(0, System.IO.SeekOrigin.Begin);
				System.IO.StreamReader reader = new System.IO.StreamReader(filestream);
				// ReadLine returns null past the end of the file, so a file with fewer than three
				// lines leaves nulls, and the test below rejects them.
				string stringLineOne = reader.ReadLine(), stringLineTwo = reader.ReadLine(), stringLineThree = reader.ReadLine();
				
				// All three lines must contain their markers as substrings. The markers can sit
				// anywhere in their lines, but lines one to three must hold them in this order.
				if
				(
					null != stringLineOne && stringLineOne.IndexOf(HMI_XML) != -1 &&
					null != stringLineTwo && stringLineTwo.IndexOf(XmlStorageFileBase.HMI_URL) != -1 &&
					null != stringLineThree && stringLineThree.IndexOf(XmlStorageFileHeaderBase.HEADER_NAME) != -1
				)
				{
					return FileType.SyrofenXml;
				}

				if (System.IO.Path.GetExtension(astringPath).ToLowerInvariant() == HMI_LOG_EXTENSION)
				{
					// A fresh StreamReader is needed because the earlier one has already buffered
					// ahead. Seeking the FileStream alone would not reset that buffer.
					filestream.Seek(0, System.IO.SeekOrigin.Begin);
					reader = new System.IO.StreamReader(filestream);
					string stringLine = reader.ReadLine();
					if (null != stringLine && IsLogStartLine(stringLine))
						return FileType.SyrofenLog;
				}
			}
			catch (System.IO.IOException) { }
			finally
			{
				if (null != filestream)
					filestream.Close();
			}

			// ".mdb" files are recognised by extension alone, with no content check.
			if (System.IO.Path.GetExtension(astringPath).ToLower(CultureInfo.InvariantCulture) == HMI_DATABASE_EXTENSION)
			{
				return FileType.SyrofenDatabase;
			}
			return FileType.Unrecognized;
		}

		public static bool IsLogStartLine(string astringLine)
		{
			// Match is not anchored, so the pattern may begin anywhere in the line.
			return RegexFramework.Match(astringLine).Success ||
				RegexStarter.Match(astringLine).Success;
		}
		#endregion

	} // class
} // namespace
