/*
 * Maps logging and file-system enumeration values to display strings by looking up resource keys
 * in TextManager.Current. The class is a static utility: its private constructor prevents
 * instances. Values not covered by a named case, such as an integer cast to the enum type, fall to
 * a default key rather than throwing. ActionLogger uses OutputLevelToString to name the old and
 * new levels when the output level changes.
 */
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.OOP.FileSystem;

namespace Syrofen.Support.OOP.Support
{
    public class EnumerationText
    {
        /// <summary>
        /// Private, so the class cannot be instantiated and only its static methods are usable.
        /// </summary>
        private EnumerationText()
        {
        }

        /// <summary>
        /// Returns localized text for display only; the level comparison in ActionLogger works on
        /// integer values, not on these strings.
        /// </summary>
        public static string OutputLevelToString(OutputLevel outputLevel)
        {
            switch (outputLevel)
            {
                case OutputLevel.All:
                    return TextManager.Current["hso_OutputLevel_All"];
                case OutputLevel.Debug:
                    return TextManager.Current["hso_OutputLevel_Debug"];
                case OutputLevel.Errors:
                    return TextManager.Current["hso_OutputLevel_Errors"];
                case OutputLevel.Info:
                    return TextManager.Current["hso_OutputLevel_Info"];
                case OutputLevel.None:
                    return TextManager.Current["hso_OutputLevel_None"];
                case OutputLevel.Warnings:
                    return TextManager.Current["hso_OutputLevel_Warnings"];
                // Reached for any value not matched above.
                default:
                    return TextManager.Current["hso_RequiredAccess_Unknown"];
            }
        }

        /// <summary>
        /// Covers every validation result, including Valid, with a separate key for each, and uses
        /// a fallback key for anything else.
        /// </summary>
        public static string FilePathValidationResultToString(FilePathValidationResult filePathValidationResult)
        {
            switch (filePathValidationResult)
            {
                case FilePathValidationResult.Empty:
                    return TextManager.Current["hso_FilePathValidationResult_Empty"];
                case FilePathValidationResult.InvalidDirectory:
                    return TextManager.Current["hso_FilePathValidationResult_InvalidDirectory"];
                case FilePathValidationResult.InvalidFileName:
                    return TextManager.Current["hso_FilePathValidationResult_InvalidFileName"];
                case FilePathValidationResult.InvalidPath:
                    return TextManager.Current["hso_FilePathValidationResult_InvalidPath"];
                case FilePathValidationResult.NotAuthorizedForRead:
                    return TextManager.Current["hso_FilePathValidationResult_NotAuthorizedForRead"];
                case FilePathValidationResult.NotAuthorizedForWrite:
                    return TextManager.Current["hso_FilePathValidationResult_NotAuthorizedForWrite"];
                case FilePathValidationResult.Valid:
                    return TextManager.Current["hso_FilePathValidationResult_Valid"];
                default:
                    return TextManager.Current["hso_FilePathValidationResult_Unknown"];
            }
        }

        /// <summary>
        /// Only Read and Write have their own text; any other value gets the unknown key.
        /// </summary>
        public static string RequiredAccessToString(RequiredAccess requiredAccess)
        {
            switch (requiredAccess)
            {
                case RequiredAccess.Read:
                    return TextManager.Current["hso_RequiredAccess_Read"];
                case RequiredAccess.Write:
                    return TextManager.Current["hso_RequiredAccess_Write"];
                default:
                    return TextManager.Current["hso_RequiredAccess_Unknown"];
            }
        }
    }
}
