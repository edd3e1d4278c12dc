/*
 * Registers the Bentley-to-MDX mappers under the source item-type keys they handle, handing each
 * element mapper the same validation manager given to the constructor. Manholes and outfalls both
 * become MDX nodes, and pipes become MDX pipes.
 */
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Maps.BentleyToMDX;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public class BentleyToMDXMappersFactory : Syrofen.FenleLix.Domain.MappersFactory
    {
        public BentleyToMDXMappersFactory(FenleLixExportValidationManager validationManager)
        {
            ValidationManager = validationManager;
        }

        public FenleLixExportValidationManager ValidationManager { get; private set; }

        protected override void InitializeMaps()
        {
            this.AddMap("Manhole", new ManholeToMdxNodeMapper(ValidationManager));
            this.AddMap("Outfall", new OutfallToMdxNodeMapper(ValidationManager));
            this.AddMap("Pipe", new ConduitToPipeNodeMapper(ValidationManager));
            // The file mapper takes no validator.
            this.AddMap("FenleLix", new BentleyToMDXFileMapper());
            this.AddMap("Pond", new PondToMDXNodeMapper(ValidationManager));
        }
    }
}
