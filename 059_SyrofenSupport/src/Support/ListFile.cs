/*
 * Keeps a StringCollection tied to a file path. ReadFile replaces the contents with the file's
 * lines, and WriteFile writes each string as a line, either overwriting or appending. AsSubstrings
 * joins the strings with single spaces.
 */
using System.IO;
using System.Collections.Specialized;
using System.Text;

namespace Syrofen.Support.Support
{
	public class ListFile : StringCollection
	{
		public ListFile(string astring)
		{
			m_stringPath = astring;
		}

		public string Path
		{
			get
			{
				return m_stringPath;
			}
		}
		

		public void AppendFile()
		{
			WriteFile(true);
		}
		
		public string AsSubstrings()
		{
			StringBuilder stringbuilder = new StringBuilder();
			foreach (string str in this)
			{
				stringbuilder.Append(str);
				stringbuilder.Append(' ');
			}
			// Drops the trailing space; an empty collection yields an empty string.
			if (stringbuilder.Length > 0)
				stringbuilder.Remove(stringbuilder.Length - 1, 1);

			return stringbuilder.ToString();
		}

		public void DeleteFile()
		{
			File.Delete(Path);
		}

		public bool ExistsFile()
		{
			return File.Exists(Path);
		}

		public void ReadFile()
		{
			// Clearing first makes the collection mirror the file rather than extend it.
			Clear();
			StreamReader streamreader = new StreamReader(Path);
			string line;
			while ((line = streamreader.ReadLine()) != null)
			{
				Add(line);
			}
			streamreader.Close();
		}

		public void WriteFile()
		{
			WriteFile(false);
		}

		public void WriteFile( bool aboolAppend )
		{
			// With append false, any existing file is overwritten; with true, the lines are added
			// at its end.
			StreamWriter streamWriter = new StreamWriter( Path, aboolAppend );
			foreach ( string str in this )
			{
				streamWriter.WriteLine( str );
			}
			streamWriter.Close();
		}

		private string m_stringPath;
	}
}
