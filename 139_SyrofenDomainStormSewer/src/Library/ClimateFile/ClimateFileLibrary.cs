/*
 * Classifies a climate file by probing it against the EPA SWMM 5 format, and loads such a file
 * into an EpaSwmmClimateFile in the requested unit system. Any file the probe rejects is reported
 * as Unknown.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using StormShared = Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.ClimateFile;

namespace Syrofen.Domain.StormSewer.Library.ClimateFile
{
    public static class ClimateFileLibrary
    {
        #region Public Methods

        public static ClimateFileType GetClimateFileType(string filePath)
        {
            if (EpaSwmmClimateFile.IsEpaSwmmClimateFile(filePath))
            {
                return ClimateFileType.EpaSwmm5;
            }

            return ClimateFileType.Unknown;
        }

        public static EpaSwmmClimateFile GetSwmmClimateFile(string filePath, UnitConversionManager.UnitSystemIndex unitSystem)
        {
            EpaSwmmClimateFile climateFile = new EpaSwmmClimateFile(filePath, unitSystem);
            // Load runs before the file is returned, so callers receive it already read rather
            // than one they still have to load.
            climateFile.Load();

            return climateFile;
        }

        #endregion
    }
}
