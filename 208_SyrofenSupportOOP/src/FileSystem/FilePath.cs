/*
 * Specializes the directory model for a path that names a file: Path is split at its last
 * separator into a directory part and a file name. The overrides rebuild the full path and check
 * validity, existence and permissions against the file rather than a directory. Creation makes the
 * parent directory and then an empty file, and the attribute helpers toggle read-only through the
 * support library. Because the base class calls GetFullPath, GetExists and PathForEnsureExists
 * virtually, inherited logic such as the write probe sees the file versions.
 */
using System;
using Syrofen.Support.Library;

namespace Syrofen.Support.OOP.FileSystem
{
    public class FilePath : DirectoryPath
    {
        #region Constructor
        public FilePath(string path)
            : base(path)
        {}
        
		/// <summary>
		/// The directory and file name are joined with Path.Combine, then go through the same
		/// normalization as the single-argument constructor.
		/// </summary>
		public FilePath(string directoryPath, string fileName)
			: this(System.IO.Path.Combine(directoryPath, fileName))
		{}
		#endregion Constructor

        #region Methods
        public override bool GetIsValid()
        {
            return FileLibrary.IsValidPathAndFileName(Path);
        }
        /// <summary>
        /// The first failure decides the result, checked in this order: blank path, file name,
        /// directory part, whole path, and finally the requested access.
        /// </summary>
        public override FilePathValidationResult ValidatePath(RequiredAccess requiredAccess)
        {
            if (StringLibrary.IsBlank(Path))
            {
                return FilePathValidationResult.Empty;
            }
            if (!GetIsFileNameValid())
            {
                return FilePathValidationResult.InvalidFileName;
            }
            if (!FileLibrary.IsValidDirectoryName(GetDirectory(false)))
            {
                return FilePathValidationResult.InvalidDirectory;
            }
            if (!FileLibrary.IsValidPathAndFileName(Path))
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
                    throw new Exception("Unknown RequiredAccess in FilePath::ValidatePath().");
            }

            return FilePathValidationResult.Valid;
        }
        public override bool EnsureExists()
        {
            string errorMessage = string.Empty;
            return EnsureExists(out errorMessage);
        }
        /// <summary>
        /// An existing file returns true at once. Otherwise the parent directory is created first,
        /// with its failure reported separately, and then an empty file is created if it is still
        /// missing. The outer catch turns failures from the existence check or the file creation
        /// into false with the exception message.
        /// </summary>
        public override bool EnsureExists(out string errorMessage)
        {
            errorMessage = String.Empty;

            try
            {
                if (GetExists())
                {
                    return true;
                }

                try
                {
                    System.IO.Directory.CreateDirectory(GetDirectory(false));
                }
                catch (Exception exception)
                {
                    errorMessage = exception.Message;
                    return false;
                }

                Syrofen.Support.OOP.Library.FileLibrary.EnsureFileExists_UTF8(GetFullPath());
                return true;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                return false;
            }
        }
        /// <summary>
        /// A file that does not exist counts as deleted.
        /// </summary>
        public override bool Delete()
        {
            if (!GetExists())
            {
                return true;
            }

            try
            {
                System.IO.File.Delete(GetFullPath());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// An existing file is checked directly. For a missing one, the base probe writes a test
        /// directory in the nearest existing ancestor, so a new file counts as writable when its
        /// future location accepts writes.
        /// </summary>
        public override bool GetIsAuthorizedForWrite()
        {
            if (!GetIsValid())
            {
                return false;
            }
            if (!GetExists())
            {
                return base.GetIsAuthorizedForWrite();
            }
            return Syrofen.Support.Library.FileLibrary.IsAuthorizedForWrite(GetFullPath());
        }
        /// <summary>
        /// A missing file is never readable; FileSystemLibrary relies on this and checks existence
        /// afterwards to tell a missing file from an unreadable one.
        /// </summary>
        public override bool GetIsAuthorizedForRead()
        {
            if (!GetIsValid())
            {
                return false;
            }
            if (!GetExists())
            {
                return false;
            }
            return Syrofen.Support.Library.FileLibrary.IsAuthorizedForRead(GetFullPath());
        }
        /// <summary>
        /// Only the directory part is resolved, keeping its trailing separator, and the file name
        /// is appended unchanged; if resolution throws, the unresolved directory is used.
        /// </summary>
        public override string GetFullPath()
        {
            string directory = GetDirectory(true);
            string fullDirectory = String.Empty;
            try
            {
                fullDirectory = System.IO.Path.GetFullPath(directory); 
            }
			catch
			{
                fullDirectory = directory;
			}
            return fullDirectory + GetFileName();

        }
        public override bool GetExists()
        {
            try
            {
                return System.IO.File.Exists(GetFullPath());
            }
            catch
            {
                return false;
            }
        }

        #region public
        /// <summary>
        /// Calls the base version, but GetExists and PathForEnsureExists still dispatch to this
        /// class: an existing file returns true, and otherwise the parent directory is created.
        /// </summary>
        public bool EnsureDirectoryExists(out string errorMessage)
        {
            errorMessage = String.Empty;
            return base.EnsureExists(out errorMessage);
        }

        /// <summary>
        /// With no separator in Path the index is -1, so the whole Path is the file name.
        /// </summary>
        public string GetFileName()
        {
            // Splits on the same separator as GetDirectory, so the two halves join up again.
            int lastIndex = Path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            return Path.Substring(lastIndex + 1);
        }

        /// <summary>
        /// The substring keeps the trailing separator, and the false case drops the last character;
        /// on a platform using /, the path /tmp/app/log.txt gives /tmp/app/ or /tmp/app. A Path
        /// without a separator yields an empty string, and if FileInfo cannot resolve the directory
        /// the raw substring is kept.
        /// </summary>
        public string GetDirectory(bool includeTrailingSlash)
        {
            int lastIndex = Path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            string directory = string.Empty;

            if (lastIndex == -1)
            {
                return string.Empty;
            }
            directory = Path.Substring(0, lastIndex + 1);

            if (StringLibrary.IsBlank(directory))
            {
                return string.Empty;
            }
            try
            {
                directory = new System.IO.FileInfo(directory).FullName;
            }
            catch
            {}

            return (includeTrailingSlash) ? directory : directory.Substring(0, directory.Length - 1);
        }

        public string GetFileExtension()
        {
            // The last dot anywhere in Path is used and everything after it is returned; a path
            // without a dot gives an empty string.
            int lastIndex = Path.LastIndexOf('.');
            if (lastIndex == -1)
            {
                return string.Empty;
            }
            return Path.Substring(lastIndex + 1);
        }

        /// <summary>
        /// Replace the current Raw Path extension with the span supplied.
        /// e.g., ReplaceFileExtension("ext") on a filename "filename.baad" would 
        /// make the RawPath "filename.ext".
        /// </summary>
        /// <param name="newExtension"></param>
        public void ReplaceFileExtension(string newExtension)
        {
            string currentExtension = GetFileExtension();
            // Every occurrence of the dotted extension in RawPath is replaced, and assigning
            // RawPath recomputes Path through the property setter.
            RawPath = RawPath.Replace("." + currentExtension, "." + newExtension);
        }

        public bool GetIsFileNameValid()
        {
            if (StringLibrary.IsBlank(GetFileName()))
            {
                return false;
            }
            return GetFileNameContainsIllegalCharacters() ? false : true;
        }

        public bool GetIsReadOnly()
        {
            return Syrofen.Support.Library.FileLibrary.IsReadOnlySafely(GetFullPath());
        }

        /// <summary>
        /// If the file is readonly, try to make unreadonly.
        /// </summary>
        /// <returns>True if the file can be accessed as write and false otherwise</returns>
        public bool MakeWriteable()
        {
            // A file that is not read-only returns true before the name and existence checks run.
            if (!GetIsReadOnly())
            {
                return true;
            }
            if (!GetIsFileNameValid())
            {
                return false;
            }
            if (!GetExists())
            {
                return false;
            }
            try
            {
                Syrofen.Support.Library.FileLibrary.SetReadWrite(GetFullPath());
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// If the file is not readonly, try to make it readonly.
        /// </summary>
        /// <returns>True if the file is readonly and false otherwise</returns>
        public bool MakeReadOnly()
        {
            // Mirrors MakeWriteable: a file that is already read-only returns true at once, and
            // any exception from the library call yields false.
            if (GetIsReadOnly())
            {
                return true;
            }
            if (!GetIsFileNameValid())
            {
                return false;
            }
            if (!GetExists())
            {
                return false;
            }
            try
            {
                Syrofen.Support.Library.FileLibrary.SetReadOnly(GetFullPath());
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion public


        /// <summary>
        /// Makes the inherited EnsureExists create the parent directory rather than a directory
        /// named after the file.
        /// </summary>
        protected override string PathForEnsureExists()
        {
            return GetDirectory(true);
        }

        #region private
        private bool GetFileNameContainsIllegalCharacters()
        {
            return StringLibrary.Contains(GetFileName(), new string(System.IO.Path.GetInvalidFileNameChars()));
        }
        #endregion private

        #endregion Methods
    }
}
