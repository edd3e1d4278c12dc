using System;
using System.IO;
using System.Linq;
using System.Globalization;

namespace Syrofen.ModelBuilder.Support
{
	public sealed class SnapshotLibrary
	{
		public struct SnapshotDiffFields
		{
			public const string State = "<STATE>";
			public const string RowChanges = "<CHANGES>";
			public const string Added = "ADDED";
			public const string Deleted = "DELETED";
			public const string Unmodified = "UNMODIFIED";
			public const string Modified = "MODIFIED";

		}

		public enum SnapshotDiffState
		{
			Added,
			Deleted,
			Unmodified,
			Modified
		}

		public struct SnapshotFields
		{
			public const string Accept = "<ACCEPT>";
		}

		private SnapshotLibrary() { }

		public const string ConnectionNameParameter = "%(ConnectionName)";

		/// <summary>
		/// Folder names start with this stamp. The search pattern and the 16-character label depend
		/// on it, for example "2009.03.01 07.30".
		/// </summary>
		public const string SnapshotDateFormat = "yyyy.MM.dd HH.mm";

		// Don't use the dots for the format as in System.IO.File.WildcardIsMatch, The wildcard pattern "*.txt"
		// will find any file whose name ends in ".txt", per ancient MS-DOS semantics.
		// DIR *.txt reports file_whose_name_ends_in.txt_file. 
		// DIR *.txt. reports only files_whose_name_ends_in_txt.
		public const string SnapshotSearchPattern = "????.??.?? ??.*";

		public const string CompareDirectoryNameBase = "SnapCompare";

		public const string MBCFileName = "settings.mbc";

		public static string DefaultSnapshotBasePath
		{
			get
			{
				// We're standardizing on SpecialFolder.LocalApplicationData.  Eventually we could
				// have the user pick a new one from Options, but here is jut what we need to start.
				string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

				return Path.Combine(localData, "ExampleVendor\\ModelBuilder\\Snapshots\\");
			}
		}

		public static bool CanPreviewSnapshot(HmSyncOptions syncOptions, string connectionLabel)
		{
			// First see if we have a Options set to the current connectionLabel.
			// If NOT, bail - there is nothing to preview.
			string localDirOptionsSet = syncOptions.SnapshotForDetectingChanges(connectionLabel);
			if(localDirOptionsSet == null)
			{
				return false;
			}
			
			// Then see if the actual sub dir exists.
			if(!Directory.Exists(localDirOptionsSet))
			{
				return false;
			}

			// Then see if there are any files.
			string[] files = Directory.GetFiles(localDirOptionsSet, "*.shp");
			if(files.Length == 0)
			{
				return false;
			}

			return true;
		}
		
		public static string[] GetAvailableSnapshots(string snapshotFullPath)
		{
			if (!Directory.Exists(snapshotFullPath))
			{
				return new string[] { };
			}

			// The names are zero-padded year-first stamps, so sorting by name descending puts the
			// newest first.
			var sortedDirs = from dir in new DirectoryInfo(snapshotFullPath).GetDirectories(SnapshotSearchPattern) orderby dir.Name descending select dir;

			return sortedDirs.Select(d => d.FullName).ToArray();
		}

		public static string GetLatestSnapshot(string snapshotFullPath)
		{
			var dirs = GetAvailableSnapshots(snapshotFullPath);
			if (dirs.Length == 0)
			{
				return null;
			}

			return dirs[0];
		}

		public static string FormatSnapshotNameForToolTip(string snapshot)
		{
			DateTime time = SnapshotToDateTime(snapshot);

			TimeSpan diff = DateTime.Now.Subtract(time);

			string agestr = String.Empty;

			int days = diff.Days;
			// This is the total hours, not the hours part, so between 1 and 2 days the age is
			// shown in hours. Exactly 1 day shows as 24 to 47 hours.
			int hours = (int)diff.TotalHours;
			int min = diff.Minutes;
			int sec = diff.Seconds;

			if (days > 365) 
			{
				// ~ 1 yr
				agestr = Syrofen.Support.Support.TextManager.Current["diff_Year"];
			}
			else if (days > 29) 
			{
				// ~ 1mo
				int mo = days / 30;
				agestr = Syrofen.Support.Support.TextManager.Current["diff_Month", mo.ToString()];
			}
			else if (days > 1) 
			{
				agestr = Syrofen.Support.Support.TextManager.Current["diff_Day", days.ToString()];
			}
			else if (hours > 0) 
			{
				agestr = Syrofen.Support.Support.TextManager.Current["diff_Hour", hours.ToString()];
			}
			else if (min < 60 && min > 0) 
			{
				agestr = Syrofen.Support.Support.TextManager.Current["diff_Min", min.ToString()];
			}
			else
			{
				agestr = Syrofen.Support.Support.TextManager.Current["diff_Sec", sec.ToString()];
			}

			return Syrofen.Support.Support.TextManager.Current["SnapshotTooltip", time.ToLongDateString(), time.ToLongTimeString(), agestr];
		}

		public static string ParseSnapshotLabel(string snapshot)
		{
			// i.e. "2009.03.01 07.30"
			string shortSnapshot = Path.GetFileName(snapshot);
			// Cuts the name to 16 characters, the length of the date format. Any suffix after the
			// stamp is dropped.
			if (shortSnapshot.Length > 16)
			{
				shortSnapshot = shortSnapshot.Substring(0, 16);
			}
			return shortSnapshot;
		}

		public static DateTime SnapshotToDateTime(string snapshot)
		{
			string snap = ParseSnapshotLabel(snapshot);
			// Throws FormatException if the name doesn't start with the exact stamp format.
			return DateTime.ParseExact(snap, SnapshotDateFormat, CultureInfo.InvariantCulture);
		}
	}
}
