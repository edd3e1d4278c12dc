/*
 * Exception type for a FenleLix file that cannot be imported; the parameterless form carries a
 * fixed message, and another form lets the caller supply its own.
 */
using System;

namespace Syrofen.FenleLix.Maps.SWSToBentley
{
    public class FenleLixImportInvalidFileFormat : ApplicationException
    {
        public FenleLixImportInvalidFileFormat()
            : base("Importing invalid FenleLix file.")
        { }

        public FenleLixImportInvalidFileFormat(FormatException aformatException)
        {
        }

        public FenleLixImportInvalidFileFormat(string astrMessage)
            : base(astrMessage)
        { }
    }
}
