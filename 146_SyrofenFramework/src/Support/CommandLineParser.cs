/*
 * Parses the startup arguments once, in the constructor: first a run of switches, each optionally
 * followed by a value, then one project path. Any later arguments are ignored. Example: /PWDS Main
 * /pwdn Doc.x C:\a.prj sets the data source to Main, the document to Doc.x and the path to
 * C:\a.prj.
 */
using Syrofen.Support.Library;


namespace Syrofen.Framework.Support
{
	public class CommandLineParser
	{
		public CommandLineParser(string[] args)
		{
			Parse(args);
		}

		#region Public Properties
		public string ProjectWiseDatasourceName
		{
			get { return m_stringProjectWiseDatasourceName; }
		}

		public string ProjectWiseFolderPath
		{
			get { return m_stringProjectWiseFolderPath; }
		}

		public string ProjectWiseDocumentName
		{
			get { return m_stringProjectWiseDocumentName; }
		}

		public string ProjectPath
		{
			get { return m_stringProjectPath; }
		}
		#endregion

		#region Private Properties
		//These are constants because if they need to be changed, PW Managers will have to change as well
		static readonly string ProjectWiseDatasourceNameSwitch = "/pwds";
		static readonly string ProjectWiseFolderPathSwitch = "/pwfp";
		static readonly string ProjectWiseDocumentNameSwitch = "/pwdn";

		static readonly char SwitchCharacter = '/';

		string m_stringProjectWiseDatasourceName;
		string m_stringProjectWiseFolderPath;
		string m_stringProjectWiseDocumentName;
		string m_stringProjectPath;
		#endregion

		#region Private Methods

		bool HaveArgument(string[] args, int aindex)
		{
			// An argument is a non-blank entry within bounds that does not start with '/';
			// HaveSwitch is the mirror test.
			return ((aindex < args.Length) && (! StringLibrary.IsBlank(args[aindex])) && (args[aindex][0] != SwitchCharacter));
		}

		bool HaveSwitch(string[] args, int aindex)
		{
			return ((aindex < args.Length) && (! StringLibrary.IsBlank(args[aindex])) && (args[aindex][0] == SwitchCharacter));
		}

		void Parse(string[] args)
		{
			if (args.Length == 0)
			{
				return;
			}

			int iThisArgument = 0;
			iThisArgument = ParseSwitches(args, iThisArgument);
			iThisArgument = ParseProject(args, iThisArgument);
		}

		int ParseProject(string[] args, int aindex)
		{
			if (aindex < args.Length)
			{
				// The argument that stopped the switch loop becomes the path, even if it is blank.
				m_stringProjectPath = args[aindex++];
			}
			return aindex;
		}

		int ParseSwitches(string[] args, int aindex)
		{
			// Stops at the first argument that is not a switch. An unknown switch skips only
			// itself, so in /x val the val becomes the project path.
			while (HaveSwitch(args, aindex))
			{
				// Switches are trimmed and lower-cased before comparing, so /PWFP matches. A
				// switch followed by another switch or by nothing leaves its value null.
				if (args[aindex].ToLowerInvariant().Trim() == ProjectWiseDatasourceNameSwitch)
				{
					aindex++;
					if (HaveArgument(args, aindex))
					{
						m_stringProjectWiseDatasourceName = args[aindex++];
					}
				}
				else if (args[aindex].ToLowerInvariant().Trim() == ProjectWiseFolderPathSwitch)
				{
					aindex++;
					if (HaveArgument(args, aindex))
					{
						m_stringProjectWiseFolderPath = args[aindex++];
					}
				}
				else if (args[aindex].ToLowerInvariant().Trim() == ProjectWiseDocumentNameSwitch)
				{
					aindex++;
					if (HaveArgument(args, aindex))
					{
						m_stringProjectWiseDocumentName = args[aindex++];
					}
				}
				else
				{
					// ignoring garbage in command-line, continuing on
					aindex++;
				}
			}

			return aindex;
		}
		#endregion
	}
}
