using System.Collections.Generic;
using System.IO;

namespace Syrofen.StormSewerProduct.Application.Results.Scenarios
{
	/// <summary>
	/// Reads an SWMM report (.rpt) file and lists its sections. A section heading is a line of
	/// text standing between two lines of asterisks, as the engine writes them:
	///   *****************
	///   Node Depth Summary
	///   *****************
	/// Each entry keeps the heading and its 1-based line number in the file.
	/// </summary>
	public class SwmmReportFile
	{
		public SwmmReportFile(string path)
		{
			string[] lines = File.ReadAllLines(path);
			for (int i = 1; i + 1 < lines.Length; i++)
			{
				string title = lines[i].Trim();
				if (title.Length > 0 && IsStarLine(lines[i - 1]) && IsStarLine(lines[i + 1]))
					m_entries.Add(new SectionEntry(title, i + 1));
			}
		}

		public IList<SectionEntry> Entries
		{
			get { return m_entries; }
		}

		private static bool IsStarLine(string line)
		{
			string trimmed = line.Trim();
			return trimmed.Length > 0 && trimmed.Trim('*').Length == 0;
		}

		/// <summary>
		/// One section of the report: its heading (shown in the list) and the line it starts at,
		/// counted from 1.
		/// </summary>
		public class SectionEntry
		{
			public SectionEntry(string title, int lineNumber)
			{
				Title = title;
				LineNumber = lineNumber;
			}

			public string Title { get; private set; }
			public int LineNumber { get; private set; }

			public override string ToString()
			{
				return Title;
			}
		}

		private readonly List<SectionEntry> m_entries = new List<SectionEntry>();
	}
}
