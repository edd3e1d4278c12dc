using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Support.OOP.Library
{
    public class FileLibrary
    {
        private FileLibrary() { }

        /// <summary>
        /// Create specified file.
        /// </summary>
        /// <param name="fileName">File to be created if it does not exist.</param>
        public static void EnsureFileExists_UTF8(string fileName)
        {
            if (!File.Exists(fileName))
            {
                // CreateText opens a UTF-8 writer. Closing it at once leaves an empty file and
                // releases the handle.
                File.CreateText(fileName).Close();
            }
        }

        /// <summary>
        /// Delete this directory and all it's contents. (But leave the directory itself.)
        /// </summary>
        /// <param name="directoryPath">Directory to delete.</param>
        /// <param name="errorMessage">The error message, if one occurred.</param>
        /// <returns>'true' if successful. 'false' otherwise.</returns>
        public static bool DeleteDirectoryContents(string directoryPath, out string errorMessage)
        {
            errorMessage = String.Empty;
            return DeleteDirectory(directoryPath, false, out errorMessage);
        }
        /// <summary>
        /// Delete this directory and all it's contents.
        /// </summary>
        /// <param name="directoryPath">Directory to delete.</param>
        /// <param name="errorMessage">The error message, if one occurred.</param>
        /// <returns>'true' if successful. 'false' otherwise.</returns>
        public static bool DeleteDirectoryAndContents(string directoryPath, out string errorMessage)
        {
            errorMessage = String.Empty;
            return DeleteDirectory(directoryPath, true, out errorMessage);
        }

        /// <summary>
        /// Create a new temporary directory inside the specified path.
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="maximumRetries"></param>
        /// <param name="temporaryDirectory"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static bool CreateTemporaryDirectory(string rootPath, int maximumRetries, out string temporaryDirectory, out string errorMessage)
        {
            // Starts at -1 so the first pass counts as attempt 0. With maximumRetries 3, attempts
            // 0 to 3 are made, four in total.
            int attemptedCreates = -1;
            temporaryDirectory = String.Empty;
            errorMessage = String.Empty;

            try
            {
                // Random names that already exist are skipped without counting as an attempt, so
                // the loop only ends on a successful create or once the retry count is reached.
                while (true)
                {
                    attemptedCreates++;

                    temporaryDirectory = Path.Combine(rootPath, Path.GetRandomFileName());

                    if (!Directory.Exists(temporaryDirectory))
                    {
                        try
                        {
                            // A failed create is swallowed here. Success is judged by the Exists
                            // check that follows.
                            Directory.CreateDirectory(temporaryDirectory);
                        }
                        catch
                        {}

                        if (Directory.Exists(temporaryDirectory) || attemptedCreates >= maximumRetries)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                return false;
            }

            // Creation on any allowed attempt, the final one included, reports true. On failure
            // temporaryDirectory holds the last name tried.
            return Directory.Exists(temporaryDirectory);
        }

        /// <summary>
        /// Return true if the Path.GetInvalidPathChars() are not found in the provided fileExtension.
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static bool ValidateFileExtension(string fileExtension)
        {
            char[] invalidCharacters = Path.GetInvalidPathChars();
            IList<char> characterList = new List<char>(invalidCharacters.Length + 1);

            foreach (char character in invalidCharacters)
            {
                characterList.Add(character);
            }
            // '?' is added on top of the platform's invalid path characters because it is a
            // wildcard in search patterns.
            characterList.Add('?');

            foreach (char character in characterList)
            {
            // Throws if fileExtension is null.
            if (fileExtension.Contains(character))
                return false;
            }

            return true;
        }

        public static IList<string> GetSearchPatternsFromFileExtensions(IList<string> fileExtensions)
        {
            IList<string> searchPatterns = new List<string>(fileExtensions.Count);
            foreach (string extension in fileExtensions)
            {
                // Entries already in "*.x" form are kept. "txt" becomes "*.txt", and an empty
                // entry becomes "*.".
                if (extension.StartsWith("*."))
                {
                    searchPatterns.Add(extension);
                }
                else
                {
                    searchPatterns.Add("*." + extension);
                }
            }
            return searchPatterns;
        }

        // Section : Private methods

        private static bool DeleteDirectory(string directoryPath, bool deleteFolder, out string errorMessage)
        {
            errorMessage = String.Empty;

            if (!Directory.Exists(directoryPath))
            {
                // A missing directory counts as already deleted and reports success.
                return true;
            }

            // Directory.Delete without recursion needs an empty folder, so the contents are
            // cleared first.
            if (!ClearDirectory(directoryPath, out errorMessage))
            {
                return false;
            }

            if (deleteFolder)
            {
                try
                {
                    Directory.Delete(directoryPath);
                }
                catch (Exception exception)
                {
                    errorMessage = exception.Message;
                    return false;
                }
            }

            return true;
        }

        private static bool ClearDirectory(string directoryPath, out string errorMessage)
        {
            errorMessage = String.Empty;
            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);

            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                // Clearing the read-only flag lets Delete remove the file. Setting the attribute
                // itself sits outside the try, so a failure there throws instead of returning
                // false.
                fileInfo.IsReadOnly = false;

                try
                {
                    fileInfo.Delete();
                }
                catch (Exception exception)
                {
                    errorMessage = exception.Message;
                    return false;
                }
            }

            foreach (DirectoryInfo subdirectoryInfo in directoryInfo.GetDirectories())
            {
                // Depth first: each subdirectory is emptied before its own non-recursive Delete.
                // The first failure stops the walk, and anything already removed stays removed.
                if (!ClearDirectory(subdirectoryInfo.FullName, out errorMessage))
                {
                    return false;
                }

                try
                {
                    subdirectoryInfo.Delete();
                }
                catch (Exception exception)
                {
                    errorMessage = exception.Message;
                    return false;
                }
            }

            return true;
        }
    }
}
