using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Text;
using System.Security;
using Syrofen.Support.Win32Api;

namespace Syrofen.Support.Library
{
	#region HmFileLibrary Class

	/// <summary>
	/// Summary description for FileLibrary.
	/// </summary>
	public sealed class FileLibrary
	{
		#region Constructors
		private FileLibrary()
		{
		}
		#endregion

		#region Constants
		private const int m_MAXPATHLEN = 259;								// 3 == drive and colon and forward slash, 255 == max file path, 1 == null termination.			

		#endregion

		#region Native Method Wrappers
		[DllImport("shlwapi.dll", CharSet=CharSet.Auto)]
		private static extern bool PathMatchSpec([In] string pszFileParam, 
												 [In] string pszSpec);


		#endregion

		#region Public Methods

		/// <summary>
		/// Determines if you have a file open and have write access.
		/// </summary>
		/// <remarks>
		/// Will return false if the file if renamed or doesn't exist.
		/// Will return false if the file read only.
		/// Will return false if the file isn't valid.
		/// Will work on mapped drives.
		/// Does not effect the state of the file system.
		/// </remarks>
		/// <param name="astringPath">The full path and filename in string format.</param>
		/// <returns>True if you can authorized for write, false if not.</returns>
		public static bool IsAuthorizedForWrite(string astringPath)
		{
			////Assume we don't have a filestream open. Set these values so the finally block doesn't error.
			bool retVal = false;
			FileStream   fs     = null;

			bool fileExists = File.Exists(astringPath);

			if ( fileExists && IsReadOnly(astringPath) )
			{
				return retVal;
			}

			try
			{
				fs     = new FileStream(astringPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				retVal = true;
			}
			catch(UnauthorizedAccessException)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, astringPath + ": UnathorizedException");
			}
			catch(SecurityException)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, astringPath + ": SecurityException");
			}
			catch(IOException)
			{
				//This is the best we can do - so let's just let the user try to save the file.
			}
			catch
			{}
			finally
			{
				if(fs != null)
					fs.Close();
			}

			//Clean up the file we may have made accidentally.
			try
			{
                if ( !fileExists && File.Exists(astringPath)) 
                    File.Delete(astringPath);
			}
			catch
			{}

			return retVal;
		}

		/// <summary>
		/// Determines if you have a file open and have read access.
		/// </summary>
		/// <remarks>
		/// Will return false if the file if renamed or doesn't exist.
		/// Will return false if the file is not a directory.
		/// Will return false if the file isn't valid.
		/// Will work on mapped drives.
		/// Does not effect the state of the file system.
		/// </remarks>
		/// <param name="astringPath">The full path and filename in string format.</param>
		/// <returns>True if you can authorized for read, false if not.</returns>
		public static bool IsAuthorizedForRead(string astringPath)
		{
			////Assume we don't have a filestream open. Set these values so the finally block doesn't error.
			bool retVal = false;
			FileStream   fs     = null;

			if ( !File.Exists(astringPath) )
			{
				return false;
			}

			try
			{
				fs     = new FileStream(astringPath, FileMode.Open, FileAccess.Read);
				retVal = true;
			}
			catch(UnauthorizedAccessException)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, astringPath + ": UnathorizedException");
			}
			catch(SecurityException)
			{
                TraceLibrary.WriteLine(HmTraceLevel.Release, astringPath + ": SecurityException");
			}
			catch(IOException)
			{
				//This is the best we can do - so let's just let the user try to save the file.
			}
			catch
			{}
			finally
			{
				if(fs != null)
					fs.Close();
			}

			return retVal;		
		}

        public static void SetFileAccess(string filename, FileSystemRights rights, AccessControlType access)
        {
            try
            {
                SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                string everyone = (sid.Translate(typeof(NTAccount)) as NTAccount).ToString();

                FileSecurity security = File.GetAccessControl(filename);

                security.AddAccessRule(new FileSystemAccessRule(everyone, rights, access));
                File.SetAccessControl(filename, security);
            }
            catch (UnauthorizedAccessException)
            {
                
            }
        }
		/// <summary>
		/// Whether another program holds the file open, so that it cannot be opened for sole use; false
		/// when the file does not exist.
		/// </summary>
		public static bool IsFileOpen(string astringPath)
		{
			try
			{
				using (new FileStream(astringPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
					return false;
				}
			}
			catch (FileNotFoundException)
			{
				return false;
			}
			catch (IOException)
			{
				return true;
			}
		}

		/// <summary>
		/// Determines if the passed in file is read only.
		/// </summary>
		/// <param name="astringPath">Full path and filename of the file to test. Full path of directory and directory name.</param>
		/// <returns>True if the file is read only, false if not.</returns>
		public static bool IsReadOnly(string astringPath)
		{
			return ( ( File.GetAttributes(astringPath) & FileAttributes.ReadOnly ) ==  FileAttributes.ReadOnly );
		}

		/// <summary>
		/// Determines if the passed in file is read only.
		/// </summary>
		/// <param name="astringPath">Full path and filename of the file to test. Full path of directory and directory name.</param>
		/// <returns>True if the file is read only, false if not.</returns>
		public static bool IsReadOnlySafely(string astringPath)
		{
			try
			{
				return File.Exists(astringPath) && IsReadOnly(astringPath);
			}
			catch(ArgumentException)
			{
                // Ignore these exceptions because the path is invalid.
                // Given a path like "c:\project 1m..." IsReadOnly will cause an ArgumentException to be thrown.
                return false;
			}
			catch(PathTooLongException)
			{
                return false;
            }
			catch(NotSupportedException)
			{
                return false;
			}
			catch(System.IO.DirectoryNotFoundException)
			{
                return false;
			}
		}

		/// <summary>
		/// Sets the passed in file to be read only.  Does nothing if the file doesn't exist.
		/// </summary>
		/// <param name="astringPath">The file operate on.  Must have valid write access.</param>
		public static void SetReadOnlySafely(string astringPath)
		{
			if (File.Exists(astringPath))
				SetReadOnly(astringPath);
		}

		/// <summary>
		/// Sets the passed in file to be read only.
		/// </summary>
		/// <param name="astringPath">The file operate on.  Must have valid write access.</param>
		public static void SetReadOnly(string astringPath)
		{
			File.SetAttributes( astringPath, File.GetAttributes(astringPath) | FileAttributes.ReadOnly );
		}

		/// <summary>
		/// Sets the passed in file to read/write.  Does nothing if the file doesn't exist.
		/// </summary>
		/// <param name="astringPath">The file operate on.  Must have valid write access.</param>
		public static void SetReadWriteSafely(string astringPath)
		{
			if (File.Exists(astringPath))
				SetReadWrite(astringPath);
		}

		/// <summary>
		/// Sets the passed in file to read/write.
		/// </summary>
		/// <param name="astringPath">The file operate on.  Must have valid write access.</param>
		public static void SetReadWrite(string astringPath)
		{
			try
			{
				File.SetAttributes( astringPath, File.GetAttributes(astringPath) & (FileAttributes)0xFFFE );  // & ~0x0001
			}
			catch
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "Unable to set attributes for file " + astringPath);			
			}
		}

		/// <summary>
		/// Copies the source file to the destination in accordance with the passed in parameters.
		/// </summary>
		public static void Copy(string sourceFileName, string destFileName, bool overwrite, bool setReadWrite)
		{
			System.IO.File.Copy(sourceFileName, destFileName, overwrite);

			if(setReadWrite)
			{
				SetReadWrite(destFileName);
			}

		}

		/// <summary>
		/// Does the necessary work to back up the passed in file, while optionally keeping
		/// the passed in file intact as well.
		/// </summary>
		/// <param name="afilename">The file to work with.</param>
		/// <param name="aboolcopy">If true, the original file will be left intact within the file system.</param>
		public static void CreateBackupFile( string afilename, bool aboolcopy )
		{
			string backupFileName = Support.TextManager.Current["hslBackupFileName", afilename];

			if(aboolcopy)
			{
                System.IO.File.Copy(afilename, backupFileName, true);
			}
			else
			{
				if (System.IO.File.Exists(backupFileName))
					System.IO.File.Delete(backupFileName);

				if (System.IO.File.Exists(afilename))
					System.IO.File.Move(afilename, backupFileName);
			}
		}

		/// <summary>
		/// Does the necessary work to back up the passed in file, while optionally keeping
		/// the passed in file intact as well.
		/// </summary>
		/// <param name="afilename">The file to work with.</param>
		/// <param name="aboolcopy">If true, the original file will be left intact within the file system.</param>
		public static void CreateBackupFileSafely( string afilename, bool aboolcopy )
		{
			string backupFileName = Support.TextManager.Current["hslBackupFileName", afilename];

			if (IsReadOnlySafely(backupFileName))
				SetReadWriteSafely(backupFileName);
			
			CreateBackupFile(afilename, aboolcopy);
		}
		
		/// <summary>
		/// Determines if the length of the passed in file name is valid.
		/// </summary>
		/// <remarks>
		/// Does not consider the validity of the character as it applies to the file system.
		/// </remarks>
		/// <param name="astringPath">The full path and filename in string format.</param>
		/// <returns>True if the file name if valid, false if not.</returns>
		public static bool IsValidLength(string afileName)
		{
			return afileName.Length <= m_MAXPATHLEN;
		}

		/// <summary>
		/// Returns true if the path is a valid path on the system based on the
		/// path and filename information.
		/// </summary>
		/// <param name="pathAndFileName">The full path and filename of the file.</param>
		/// <returns>True if the passed in parameters hold valid settings for this computer.</returns>
		/// <example><code>
		/// EXAMPLES
		/// YES - c:\temp\somedir\somefile.pcx
		/// YES - q:\something\somefile.bla
		/// NO SLASH AT END OF DRIVE LETTER  - c:somefile.pcx ( <--- NOTE NO SLASH!)
		/// BAD DRIVE LETTER - z:\test.bla
		/// BAD SLASH - c:somedir\file.bla 
		/// NO SLASH - c:somedir\ 
		/// BAD CHARACTERS - c:\some&&dir\hello?.pcx
		/// NO NULLS ALLOWED - 
		/// No Nulls - c:\
		/// bad dir - c:\somedirsomefile.pcx
		/// </code></example>
		public static bool IsValidPathAndFileName(string pathAndFileName)
		{
		
            //Check the path.
			if (!IsValidDirectoryName(pathAndFileName) )
			{
				return false;
			}
	
			//Check the filename. We don't need to check the extension, since GetFilenameWithoutExtension will work with either a blank extension or a UNIX file.
			string fileName = Path.GetFileNameWithoutExtension( pathAndFileName );

            if (fileName.Length == 0)
			{
				return false;
			}
		    
			return true;
		}

		/// <summary>
		/// Checks the file name and extension to ensure that they follow DOS legalities and lengths.
		/// Files with no extension or a period with nothing following it are legal.
		/// </summary>
		/// <param name="apathAndFileName">The string containing the fulle the name, path, and file extension of the requested file.</param>
		/// <param name="aextension"> this is the expected file extension of the file.</param>
		/// <returns>True if the file name is valid.</returns>
		public static bool IsValidPathAndFileName(string apathAndFileName, string aextension)
		{
            apathAndFileName = StringLibrary.RemoveQuotes(apathAndFileName);
			if ( !IsValidPathAndFileName(apathAndFileName) )
			{
				return false;
			}
		
			//Test the file extension.
			string FileExt = "";

			try
			{
				FileExt = System.IO.Path.GetExtension(apathAndFileName).Replace(".","");
			}
			catch
			{
				return false;
			}
			
			if(! StringLibrary.EqualsIgnoreCase(FileExt, aextension) )
			{
				return false;
			}
		
			return true;
		}

		/// <summary>
		/// Determines if only the directory portion of the passed in directoryOrFileName
		/// string is legal on the system.
		/// </summary>
		/// <param name="directoryOrFileName">The full path and filename in string format.</param>
		/// <returns>True if passed in string is a valid directory on the system.</returns>
		/// <example><code>
		/// EXAMPLES
		/// 
		/// YES - c:\temp\somedir\somefile.pcx
		/// YES - q:\something\somefile.bla
		/// NO SLASH AT END OF DRIVE LETTER  - c:somefile.pcx ( &lt;--- NOTE NO SLASH!)
		/// BAD DRIVE LETTER - z:\test.bla
		/// BAD SLASH - c:somedir\file.bla 
		/// NO SLASH - c:somedir\ 
		/// BAD CHARACTERS - c:\some&&dir\hello?.pcx
		/// NO NULLS ALLOWED - 
		/// No Nulls - c:\
		/// bad dir - c:\somedirsomefile.pcx
		/// </code></example>
		public static bool IsValidDirectoryName(string directoryOrFileName)
		{				
			if ( StringLibrary.IsBlank(directoryOrFileName) )
			{
				return false;
			}

			if ( !IsValidLength(directoryOrFileName) )
			{
				return false;
			}
			
			if ( StringLibrary.IsQuoted(directoryOrFileName) )
			{
				directoryOrFileName = StringLibrary.RemoveQuotes(directoryOrFileName);
			}

			//Test for bad characters to the path;
			char[] charArray = Path.GetInvalidPathChars();
			StringBuilder caversizedStringBuilder = new StringBuilder(charArray.Length);
			caversizedStringBuilder.Append(new String(charArray));
			caversizedStringBuilder.Append('*');
			caversizedStringBuilder.Append('?');
			String caversizedString = caversizedStringBuilder.ToString();
            if (StringLibrary.Contains(directoryOrFileName, caversizedString))
            {
                return false; 
            }
			
		    //Quotes are not invalid chars on XP so we need to check for them.
			if( directoryOrFileName.IndexOf('\"') != -1)
			{
				return false;
			}

			if (directoryOrFileName.LastIndexOf(":")!= 1 && directoryOrFileName.LastIndexOf(":") != -1) //Check for only one :
			{
				return false;
			}
			
			if (directoryOrFileName.LastIndexOf("\\\\") > 0) //Check for more than one \ - this crashes C#
			{
				return false;
			}

			string drivebody = directoryOrFileName.Substring(1, directoryOrFileName.Length - 1);
			string drivebodyWithoutSpaces = drivebody.Replace(" ", string.Empty);
			if (drivebodyWithoutSpaces.Contains("\\\\"))//Check that there aren't two slashes.
			{
				return false;
			}
            
            if ( !drivebody.StartsWith(@":\") && !directoryOrFileName.StartsWith(@"\\") && !(Path.DirectorySeparatorChar == '/' && directoryOrFileName.StartsWith("/")) )
            {
                if (directoryOrFileName.StartsWith(@"..") )
                {
                    int intToLastSlah = directoryOrFileName.LastIndexOf(@"..");
                    if (intToLastSlah == -1)
                    {
                        return false;
                    }

                    for (int i = 0; i < intToLastSlah; i++)
                    {
                        char c = directoryOrFileName[i];
                        
                        if (c != '\\' && c != '.')
                        {
                            return false;
                        }

                        if (i > 1)
                        {
                            char y = directoryOrFileName[i-1];
                            char z = directoryOrFileName[i-2];

                            if(y == '.' && z == '.')
                            {
                                if (c != '\\')
                                {
                                    return false;
                                }
                            }
                            else if (y == '.')
                            {
                                if (c != '.')
                                {
                                    return false;
                                }
                            }
                            else if (z == '.')
                            {
                                if (c != '.')
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Determines if the passed in filename matches the passed in filterSpec.
		/// </summary>
		/// <param name="filepath">The file name to check.</param>
		/// <param name="filterSpec">The filter to check it against.  Template is "DESC1|mask1;mask2|DESC2|mask3;mask4;mask5|"</param>
		public static bool DoesFileConformToFilter(string filepath, string filterSpec)
		{			
			string[] filterParts = filterSpec.Split('|');
			for(int i = 1; i < filterParts.Length; i+=2)
			{
				string[] masks = filterParts[i].Split(';');
				foreach(string mask in masks)
					if(PathMatchSpec(filepath, mask))
						return true;
			}

			return false;
		}

		/// <summary>
		/// Tests to see if the passed in path, up to the passed in length, follows a known form of the path on the local machine.
		/// </summary>
		/// <param name="path">The path to test.</param>
		/// <param name="maxPathLength">The maximum length of the file path to use during the validation checks.</param>
		/// <returns>True if the passed in path is valid on this machine.</returns>
		public static bool IsValidPath(string path, int maxPathLength)
		{
			if (StringLibrary.IsBlank(path) ) 
			{
				return false;
			}

			//These characters are not allowed by path even by long path name.
			if (path.IndexOfAny( Path.GetInvalidPathChars()) != -1)
			{
				return false;
			}

			//This is the only other wildcard in a path that is not allowed.
			if (path.LastIndexOf('*') != -1)
			{
				return false;
			}

			//Make sure there is a valid hard drive at the beginning of the path, or a server name.
			string[] logical = System.IO.Directory.GetLogicalDrives();
			bool driveIsIncorrect = false;
			foreach(string drive in logical)
			{
				if(path.StartsWith(drive, StringComparison.InvariantCultureIgnoreCase))
				{
					driveIsIncorrect = true;
				}
			}

			if(!driveIsIncorrect && !path.StartsWith(@"\\") )
			{
				return false;
			}

			if (path.Length > maxPathLength) 
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates any required directories in the path to save the file.  Does nothing if the root directory of the path does not exist.
		/// </summary>
		/// <param name="path">The file or directory path name.</param>
		public static void EnsureDirectoryExists(string fileNameOrDirectoryName)
		{
			//Validate the passed in path.
			string root = System.IO.Path.GetPathRoot(fileNameOrDirectoryName);

			if (!System.IO.Directory.Exists(root))
			{
				return;
			}

			//Get the directory to save the file.
			string filePath = System.IO.Path.GetDirectoryName(fileNameOrDirectoryName);

			//Create the file save directory.  Finishing on a "/" will still create the directory.
			if (!System.IO.Directory.Exists(filePath))
				System.IO.Directory.CreateDirectory(filePath);
		}

		/// <summary>
		/// Replaces any invalid file system characters in the given string with an underscore.
		/// </summary>
		/// <param name="bareFileName">
		/// A string that does not include file path information - just the file name.  If it's an extension
		/// than it does not included the '.'.
		/// </param>
		public static void EnsureIsValidFilename(ref string bareFileName)
		{
			EnsureIsValidFilename(ref bareFileName, '_');
		}

		/// <summary>
		/// Replaces any invalid file system characters in the given string with an underscore.
		/// </summary>
		/// <param name="bareFileName">
		/// A string that does not include file path information - just the file name.  If it's an extension
		/// than it does not included the '.'.
		/// </param>
		/// <param name="replacementCharacter">
		/// A character to be used in the place of any invalid file system characters encountered
		/// </param>
		public static void EnsureIsValidFilename(ref string bareFileName, char replacementCharacter)
		{
			char[] bogusCharacters = Path.GetInvalidFileNameChars();

			foreach(char c in bogusCharacters)
			{
				bareFileName = bareFileName.Replace(c, replacementCharacter);
			}               
		}
   
        public static string CompactPath(string sourcePath, int targetLength, bool processMneumonics)
		{
			if ( targetLength < 15 )
			{
				throw(new System.ArgumentException("targetLength in FileLibrary::CompactPath is too short."));
			}

			System.Text.StringBuilder	ourSB         = new System.Text.StringBuilder(sourcePath);
		
			if(ourSB.Length > targetLength)
				ShlwapiDll.PathCompactPathExW(ourSB, sourcePath, (uint)targetLength, 0);

			if(processMneumonics)
				ourSB.Replace("&", "&&");

			return ourSB.ToString();
		}

        	/// <summary>
		/// Opens the file at the passed in filename as a structured storage file. Opens with read write and sharing exclusive and STGFMT_STORAGE.
		/// </summary>
		/// <param name="filename">The filename of the file to open.</param>
		/// <param name="rootStorage">The root object for this structured file. </param>
		public static void OpenStructuredStorageFile(string filename, out StructuredFileHelper.IStorage rootStorage)
		{
			StructuredFileHelper.STGM grfMode	= StructuredFileHelper.STGM.READWRITE | StructuredFileHelper.STGM.SHARE_EXCLUSIVE;	
			OpenStructuredStorageFile(filename, out rootStorage, grfMode);
		}

		/// <summary>
		/// Opens the file at the passed in filename as a structured storage file.  Opens as STGFMT_STORAGE.
		/// </summary>
		/// <param name="filename">The filename of the file to open.</param>
		/// <param name="rootStorage">The root object for this structured file. </param>
		/// <param name="grfMode">Flags indicating the reading and writing paramters for this object.</param>
		public static void OpenStructuredStorageFile(string filename, out StructuredFileHelper.IStorage rootStorage, StructuredFileHelper.STGM grfMode)
		{
			StructuredFileHelper.STGFMT stgfmt	= StructuredFileHelper.STGFMT.STGFMT_STORAGE;

			Guid guid = StructuredFileHelper.IID_Storage;
			object obj;
			
			// open the file in complex format
			StructuredFileHelper.StgOpenStorageEx(
				filename,
				grfMode, 
				stgfmt,
				0,
				IntPtr.Zero,
				IntPtr.Zero,
				ref guid,
				out obj);

			// create a wrapper for the root storage object
			rootStorage = (StructuredFileHelper.IStorage) obj;
		}

		/// <summary>
		/// Retruns true if the passed in file is a structured store file (a storage file).
		/// </summary>
		/// <param name="filename">The file to determine if it has a structured store format.</param>
		/// <returns>True if the passed in file is a structured store file.</returns>
		public static bool IsStructuredStorageFile(string filename)
		{
            return (StructuredFileHelper.StgIsStorageFile( filename ) == 0);
        }

		/// <summary>
		/// Releases the passed in structured file.
		/// </summary>
		/// <param name="rootStorage">The object to release.</param>
		public static void ReleaseStructuredStorageFile(StructuredFileHelper.IStorage rootStorage)
		{
			rootStorage.Revert();
			Marshal.ReleaseComObject(rootStorage);
		}

		public static bool BinaryCompareFiles(string fileName1, string fileName2)
		{
			System.IO.FileStream fStream1 = null, fStream2 = null;
			
			try
			{
                fStream1 = new FileStream(fileName1,System.IO.FileMode.Open, System.IO.FileAccess.Read);
                fStream2 = new FileStream(fileName2,System.IO.FileMode.Open, System.IO.FileAccess.Read);

                if(fStream1.Length != fStream2.Length)
                {
                    return false;
                }

                System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = 
                    new System.Security.Cryptography.SHA1CryptoServiceProvider();
				
                byte[] b1 = sha1.ComputeHash(fStream1);

                System.Security.Cryptography.SHA1CryptoServiceProvider sha1Two = 
                    new System.Security.Cryptography.SHA1CryptoServiceProvider();
                        
                byte[] b2 = sha1Two.ComputeHash(fStream2);

				for(int i = 0; i < b1.Length; ++i)
				{
					if(b1[i] != b2[i])
					{
						return false;
					}
				}

				return true;
			}
			finally
			{
				if(fStream1 != null)
                    fStream1.Close();

                if(fStream2 != null)
                    fStream2.Close();
            }
		}
		#endregion
	}

	#endregion
}
