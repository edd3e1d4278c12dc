using System;

namespace Syrofen.CivilStormSS1Updater
{
    /// <summary>
    /// Every code is negative so callers can tell failures from a zero exit.
    /// </summary>
    public struct ErrorCodes
    {
        // No argument was passed to the program.
        public const int NoFilename = -1;
        // The Model did not exist.
        public const int FileNoExists = -2;
        // Could not find the schemaversion.bin file.
        public const int BinFileNoExists = -3;
        // An exception was caught.
        public const int Exception = -4;
    }
}
