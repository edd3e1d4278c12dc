/*
 * Abstract base for the Bentley-to-MDX element mappers; it only stores the export validation
 * manager passed in, for subclasses to read.
 */
using Syrofen.Domain;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public abstract class BentleyToMDXElementMapper : Syrofen.FenleLix.Domain.Mapper
    {
        public BentleyToMDXElementMapper(FenleLixExportValidationManager validator)
        {
            Validator = validator;
        }

        protected FenleLixExportValidationManager Validator { get; private set; }
    }
}
