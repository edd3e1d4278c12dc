/*
 * Produces temporary file names of the form prefix + counter + extension, with one counter per
 * prefix kept in a lazily created static dictionary, each starting at 1. A counter is advanced
 * only while a file with the current name exists, so the returned name was free when checked; no
 * file is created. Dispose drops all counters, so numbering restarts at 1.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Calculations.HHSolver.Library
{
	public static class TempFilenameLibrary
	{
		private static IDictionary<string, int> m_fileCounter;

		public static string GetTempFilename(string prefix, string ext)
		{
			var tmp    = GenerateTempFilename(prefix, ext);

			while(File.Exists(tmp))
				tmp    = GenerateTempFilename(prefix, ext);

			// The returned name is the same one that was checked with File.Exists.
			return tmp;
		}

		public static void Dispose()
		{
			m_fileCounter    = null;
		}

		private static string GenerateTempFilename(string prefix, string extension)
		{
			var tmp    = prefix + GetCounterFor(prefix) + extension;

			// For prefix "run" and ext ".tmp", if run1.tmp exists the counter goes to 2 and
			// run2.tmp is tried. The counter stays at 2, so the next call starts from run2.tmp.
			while (File.Exists(tmp))
			{
				IncrementCounter(prefix);
				tmp    = prefix + GetCounterFor(prefix) + extension;
			}
			return tmp;
		}

		private static int GetCounterFor(string key)
		{
			if (!FileCounters.ContainsKey(key))
				FileCounters.Add(key, 1);

			return FileCounters[key];
		}

		private static void IncrementCounter(string key)
		{
			if (!FileCounters.ContainsKey(key))
				FileCounters.Add(key, 1);

			FileCounters[key]++;
		}

		private static IDictionary<string, int> FileCounters
		{
			get
			{
				if (m_fileCounter == null)
					m_fileCounter    = new Dictionary<string, int>();
				return m_fileCounter;
			}
		}
	}
}
