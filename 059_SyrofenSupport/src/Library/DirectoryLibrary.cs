using System;
using System.IO;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using Syrofen.Support.User;
using Syrofen.Support.Win32Api;

namespace Syrofen.Support.Library
{
	#region DirectoryLibrary Class

	/// <summary>
	/// Summary description for DirectoryLibrary.
	/// </summary>
	public sealed class DirectoryLibrary
	{
		#region Constructors
		
		private DirectoryLibrary()
		{}

		#endregion

        #region Nested Types
		public delegate bool Visitor(object aobject);
		#endregion
	
		#region Public Methods

		public static DirectoryInfo DesktopDirectory()
		{
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			if(folderPath.Length > 0)
			{
				return new DirectoryInfo( folderPath );
			}

			return null;
		}


		/// <summary>
		///   Passes each file and directory under the specified directory, recursing into
		///   subdirectories, to the passed in visitor until the visitor returns true.
		/// </summary>
		/// <param name="adi">
		///   The root directory for file enumeration.
		/// </param>
		/// <returns>
		///   True if the visitor returned true for any file or directory, false if not.
		/// </returns>
		public static bool Visit(DirectoryInfo adi, Visitor avisitor)
		{
            FileInfo[] fileInfoArray = adi.GetFiles();

			foreach(FileInfo fi in fileInfoArray)
			{
				if(avisitor(fi))
				{
					return true;
                }
            }

            
            DirectoryInfo[] dirInfoArray = adi.GetDirectories();

            foreach(DirectoryInfo di in dirInfoArray)
            {
                if (avisitor(di))
                {
                    return true;
                }
                
                if (Visit(di, avisitor))
                {
                    return true;
                }
            }

			return false;
		}


		/// <summary>
		/// Returns a path relative to one given path, contrasted with an absolute path.
		/// </summary>
		/// <param name="fullPath">Full path to file.</param>
		/// <param name="currentDirectory">The base path to use in the relative path calculation.</param>
		/// <param name="separator">Path item separator character.</param>
		/// <returns>A path relative to the passed in directory to the file specified in fullPath.</returns>
		public static string GetRelativePath(string fullPath, string currentDirectory, char seperator)
		{
			string fullPathTrimmed = (fullPath.EndsWith( seperator.ToString() ) ? fullPath.Remove(fullPath.Length - 1, 1) : fullPath);
			string curDirTrimmed   = (currentDirectory.EndsWith( seperator.ToString() ) ? currentDirectory.Remove(currentDirectory.Length - 1, 1) : currentDirectory);

			string[] paths1 = fullPathTrimmed.Split(seperator);
			string[] paths2 = curDirTrimmed.Split(seperator);

			int samePathCounter = Math.Min(paths1.Length, paths2.Length);
			int lastCommonRoot = 0;

			for(int pathNumber=0; pathNumber < samePathCounter; pathNumber++)
			{
				if(String.Compare(paths1[pathNumber], paths2[pathNumber], true, System.Globalization.CultureInfo.CurrentCulture) != 0)
					break;

				lastCommonRoot++;
			}

			if(lastCommonRoot == 0)
				return fullPathTrimmed;

			StringBuilder relativePath = new StringBuilder();
			int numberOfUpLevels = paths2.Length - lastCommonRoot;

			if(numberOfUpLevels == 0)
			{
				relativePath.Append(".");
			}
			else
			{
				for(int i=0; i < numberOfUpLevels; i++)
				{
					if(i > 0)
						relativePath.Append(seperator);

					relativePath.Append("..");
				}
			}

			for(int i=lastCommonRoot; i < paths1.Length; i++)
			{
				relativePath.Append(seperator);
				relativePath.Append( paths1[i] );
			}

			if(relativePath.Length > 0)
				return relativePath.ToString();

			return seperator.ToString();
		}

		#endregion
	}

	#endregion
}
