/*
 * Models a directory path held in two forms: RawPath as given, and Path with quotes removed,
 * environment variables expanded and separators normalized. Path is recomputed whenever RawPath is
 * set. Queries resolve Path to a full path, then answer validity, existence and permission by
 * touching the file system, and ValidatePath combines these into one result. FilePath derives from
 * this class, so the virtual calls made here, such as GetFullPath, GetExists and
 * PathForEnsureExists, run the file versions when the instance is a FilePath.
 */
using System;
using Syrofen.Support.OOP.Library;

namespace Syrofen.Support.OOP.FileSystem
{
    public class DirectoryPath
    {
        private string m_rawPath;

        #region Constructor
        public DirectoryPath(string path)
        {
            RawPath = path;
            UpdatePath();
        }
        #endregion Constructor

        #region Methods

        public override string ToString()
        {
            return GetFullPath();
        }

        public virtual bool GetIsValid()
        {
            return Syrofen.Support.Library.FileLibrary.IsValidDirectoryName(Path);
        }
        /// <summary>
        /// The first failure decides the result: an invalid path is reported before any access
        /// test, and an access value other than Read or Write throws.
        /// </summary>
        public virtual FilePathValidationResult ValidatePath(RequiredAccess requiredAccess)
        {
            if (!GetIsValid())
            {
                return FilePathValidationResult.InvalidPath;
            }
            switch (requiredAccess)
            {
                case RequiredAccess.Read:
                    if (!GetIsAuthorizedForRead())
                    {
                        return FilePathValidationResult.NotAuthorizedForRead;
                    }
                    break;

                case RequiredAccess.Write:
                    if (!GetIsAuthorizedForWrite())
                    {
                        return FilePathValidationResult.NotAuthorizedForWrite;
                    }
                    break;

                default:
                    throw new Exception("Unknown RequiredAccess in DirectoryPath::ValidatePath().");
            }

            return FilePathValidationResult.Valid;
        }
        public virtual bool EnsureExists()
        {
            string errorMessage = string.Empty;
            return EnsureExists(out errorMessage);
        }
        /// <summary>
        /// An existing directory counts as success without creating anything. Otherwise the target
        /// comes from PathForEnsureExists, which FilePath overrides to the parent directory, and
        /// any exception becomes false with its message.
        /// </summary>
        public virtual bool EnsureExists(out string errorMessage)
        {
            errorMessage = String.Empty;
            if (GetExists())
            {
                return true;
            }
            try
            {
                System.IO.Directory.CreateDirectory(PathForEnsureExists());
                return true;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                return false;
            }
        }
        /// <summary>
        /// Success is judged from the error message alone; a directory that does not exist counts
        /// as deleted.
        /// </summary>
        public virtual bool Delete()
        {
            string errorMessage = String.Empty;
            FileLibrary.DeleteDirectoryAndContents(GetFullPath(), out errorMessage);
            return (errorMessage == String.Empty) ? true : false;
        }

        /// <summary>
        /// Tests write permission by creating a randomly named subdirectory in the nearest existing
        /// ancestor, retrying names until one is unused. The finally block removes the probe only
        /// when it was created, so a failed probe leaves nothing behind.
        /// </summary>
        public virtual bool GetIsAuthorizedForWrite()
        {
            if (!GetIsValid())
            {
                return false;
            }
            string directoryName = String.Empty;
            string rootPathThatExists = GetRootPathThatExists();
            if (rootPathThatExists == String.Empty)
            {
                return false;
            }

            do
            {
                directoryName = rootPathThatExists + System.IO.Path.GetRandomFileName();
            } while (System.IO.Directory.Exists(directoryName));

            bool success = false;
            try
            {
                System.IO.Directory.CreateDirectory(directoryName);
                success = true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (success)
                {
                    System.IO.Directory.Delete(directoryName);
                }
            }
            return true;
        }
        /// <summary>
        /// Permission is probed by listing files in the nearest existing ancestor; only
        /// UnauthorizedAccessException maps to false, and other exceptions from the listing reach
        /// the caller.
        /// </summary>
        public virtual bool GetIsAuthorizedForRead()
        {
            if (!GetIsValid())
            {
                return false;
            }
            string failureMessage = String.Empty;
            string rootPathThatExists = GetRootPathThatExists();
            if (rootPathThatExists == String.Empty)
            {
                return false;
            }

            try
            {
                string[] files = System.IO.Directory.GetFiles(rootPathThatExists);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// If the framework cannot resolve Path, the unresolved Path is returned instead of an
        /// exception.
        /// </summary>
        public virtual string GetFullPath()
        {
            string failureMessage = String.Empty;
            try
            {
                return System.IO.Path.GetFullPath(Path);
            }
            catch
            {
                return Path;
            }
        }
        public virtual bool GetExists()
        {
        	try
        	{
              return System.IO.Directory.Exists(GetFullPath());
        	}
        	catch
        	{
        		return false;
        	}
        }

        public FilePathValidationResult ValidatePath()
        {
            return ValidatePath(RequiredAccess.Write);
        }

        /// <summary>
        /// Unlike Delete, removes only the contents and keeps the directory itself.
        /// </summary>
        public bool Purge()
        {
            string errorMessage = String.Empty;
            FileLibrary.DeleteDirectoryContents(GetFullPath(), out errorMessage);
            return (errorMessage == String.Empty) ? true : false;
        }

        /// <summary>
        /// Is true if the incomplete path is partial, i.e. it starts with "..".
        /// This normally means that it includes directories above the folder that contains the Project RBSA.
        /// This will then not be portable between sessions.
        /// </summary>
        /// <returns></returns>
        public bool GetIsRelative()
        {
            // Only a path starting with two dots and the platform separator counts, so a bare name
            // or a path starting with a single dot returns false.
            string directorySeparator = new string(System.IO.Path.DirectorySeparatorChar, 1); 
            return Path.StartsWith(".." + directorySeparator);
        }

        protected virtual string PathForEnsureExists()
        {
            return GetFullPath();
        }

        #region misc
        /// <summary>
        /// Returns the full path with a trailing separator when it exists. Otherwise it strips one
        /// trailing segment at a time until an existing directory is found or no separator remains;
        /// with only /data existing, /data/a/b becomes /data/a, then /data, and /data/ is returned.
        /// For a FilePath the first strip removes the file name. An empty string means no existing
        /// ancestor was found.
        /// </summary>
        private string GetRootPathThatExists()
        {
            string fullPath = GetFullPath();
            string directorySeparatorString = new string(System.IO.Path.DirectorySeparatorChar, 1);

            if (System.IO.Directory.Exists(fullPath))
            {
                if (fullPath.EndsWith(directorySeparatorString))
                {
                    return fullPath;
                }
                else
                {
                    return fullPath + directorySeparatorString;
                }
            }

            do 
            {
                fullPath = fullPath.Substring(0, fullPath.LastIndexOf(directorySeparatorString));
            } while (!System.IO.Directory.Exists(fullPath) && fullPath.Contains(directorySeparatorString));

            string pathWithTrailingDirectorySeparator = fullPath + directorySeparatorString;

            if (System.IO.Directory.Exists(pathWithTrailingDirectorySeparator))
            {
                return pathWithTrailingDirectorySeparator;
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion misc

        #region Private support
        /// <summary>
        /// Quotes are removed before variables are expanded, then alternate separators become the
        /// primary one, so on Windows C:/logs/app becomes C:\logs\app; where both separators are
        /// the same character the replace changes nothing.
        /// </summary>
        private void UpdatePath()
        {
            Path = Environment.ExpandEnvironmentVariables(Syrofen.Support.Library.StringLibrary.RemoveQuotes(RawPath));
            Path = Path.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar);
        }

        #endregion Private support
        #endregion Methods

        /// <summary>
        ///	Property
        /// </summary>
        public string Path
        {
            get; protected set;
        }

        /// <summary>
        /// Setting the RawPath also updates the Path.
        /// </summary>
        public string RawPath
        {
            get { return m_rawPath; }
            set { 
                    m_rawPath = value;
                    UpdatePath();
                }
        }
    }
}
