/*
 * Turns a path object's validation result into a pass or fail answer with localized log output.
 * The public overloads fix the access kind, Write for destinations and Read for sources, and
 * default the output level to Errors. All of them forward to one private routine, which logs the
 * outcome at Debug level when a logger is given and then logs any failure at the caller's level
 * with the caller's text keys.
 */
using System;
using System.IO;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Support;

namespace Syrofen.Support.OOP.FileSystem
{
    public class FileSystemLibrary
    {
        private FileSystemLibrary() { }

        /// <summary>
        /// Destination checks ask for write access, which in DirectoryPath and FilePath never
        /// yields NotAuthorizedForRead, so an empty not-found key is passed.
        /// </summary>
        public static bool ValidateDestination(DirectoryPath directoryPath, ActionLogger logger, string textManagerInvalidPathKey)
        {
            return ValidatePath(directoryPath, RequiredAccess.Write, logger, OutputLevel.Errors, textManagerInvalidPathKey, string.Empty);
        }
        public static bool ValidateDestination(DirectoryPath directoryPath, ActionLogger logger, OutputLevel outputLevel, string textManagerInvalidPathKey)
        {
            return ValidatePath(directoryPath, RequiredAccess.Write, logger, outputLevel, textManagerInvalidPathKey, string.Empty);
        }

        /// <summary>
        /// Only source checks take a not-found key, since a read check fails for a missing file and
        /// that case gets its own message.
        /// </summary>
        public static bool ValidateSource(FilePath filePath, ActionLogger logger, string textManagerInvalidPathKey, string textManagerNotFoundKey)
        {
            return ValidatePath(filePath, RequiredAccess.Read, logger, OutputLevel.Errors, textManagerInvalidPathKey, textManagerNotFoundKey);
        }
        public static bool ValidateSource(FilePath filePath, ActionLogger logger, OutputLevel outputLevel, string textManagerInvalidPathKey, string textManagerNotFoundKey)
        {
            return ValidatePath(filePath, RequiredAccess.Read, logger, outputLevel, textManagerInvalidPathKey, textManagerNotFoundKey);
        }

        // Private methods

        private static bool ValidatePath(DirectoryPath directoryPath, RequiredAccess requiredAccess, ActionLogger logger, OutputLevel outputLevel, string textManagerInvalidPathKey, string textManagerNotFoundKeyForFilePathReadOnlyAccessCheck)
        {
            // All file system probing for the verdict happens in this one call; the later
            // GetExists is a separate, second query.
            FilePathValidationResult validationResult = directoryPath.ValidatePath(requiredAccess);

            if (logger != null)
            {
                logger.WriteMessage(OutputLevel.Debug, TextManager.Current["hso_LogMessage_PathValidationResult", EnumerationText.RequiredAccessToString(requiredAccess), directoryPath.Path, EnumerationText.FilePathValidationResultToString(validationResult)]);
            }

            // Each failure logs the invalid-path text with the path and returns false. A read
            // failure is split by existence: an existing but unreadable file gets the invalid-path
            // text and a missing one the not-found text. Valid returns true, and an unrecognized
            // result throws.
            switch (validationResult)
            {
                case FilePathValidationResult.Empty:
                case FilePathValidationResult.InvalidDirectory:
                case FilePathValidationResult.InvalidFileName:
                case FilePathValidationResult.InvalidPath:
                case FilePathValidationResult.NotAuthorizedForWrite:
                    // Ignoring ForRead check.  ForRead checks require the file to exist for the authorized check.
                    if (logger != null)
                    {
                        logger.WriteMessage(outputLevel, TextManager.Current[textManagerInvalidPathKey, directoryPath.Path]);
                    }
                    return false;

                case FilePathValidationResult.NotAuthorizedForRead:
                    if (directoryPath.GetExists())
                    {
                        if (logger != null)
                        {
                            logger.WriteMessage(outputLevel, TextManager.Current[textManagerInvalidPathKey, directoryPath.Path]);

                        }
                        return false;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.WriteMessage(outputLevel, TextManager.Current[textManagerNotFoundKeyForFilePathReadOnlyAccessCheck, directoryPath.Path]);
                        }
                        return false;
                    }

                case FilePathValidationResult.Valid:
                    return true;

                default:
                    throw new Exception("Unknown FilePathValidationResult in FileSystemLibrary::ValidateDestinationPath().");
            }
        }
    }
}
