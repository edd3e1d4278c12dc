/*
 * Builds an SWS file from the conduits through an SWS file processor and attaches the SEC file
 * held by the loader when one was generated. It then writes the SWS file and, when that file
 * references a SEC file, writes the SEC file beside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SEC;
using Syrofen.FenleLix.Domain.SWS;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Support.User;
using Syrofen.FenleLix.Domain;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export.SWS
{
    public class FenleLixSWSFileExporter : FenleLixFileExporter
    {
        #region Constructors

        public FenleLixSWSFileExporter(MDDataLoaderFactory factory)
            : base(factory)
        {
        }

        public FenleLixSWSFileExporter(IProgressIndicator progressIndicator, MDDataLoaderFactory factory)
            : base(progressIndicator, factory)
        {
        }

        #endregion

        #region Overrides

        protected override IFenleLixFile ConvertToFenleLixFile(IList<FenleLixConduit> conduits, FenleLixDataToFenleLixFileProcessor fileProcessor)
        {
            // The result is treated as a FenleLixSWSFile because the SEC attachment and the writer
            // below need that type.
            var mdSWSFile = fileProcessor.ProcessConduits(conduits) as FenleLixSWSFile;
            
            // The loader's SEC file is attached only when the loader reports it generated one;
            // otherwise the processor's result is returned unchanged.
            if (Factory.ConduitDataLoader.SECFileGenerated)
            {
                mdSWSFile.SECFile = Factory.ConduitDataLoader.SECFile;
            }

            return mdSWSFile;
        }

        protected override void WriteFileImpl(IFenleLixFile file, string filePath)
        {
            var mdSWSFile = file as FenleLixSWSFile;
            var swsFileWriter = new FenleLixFileWriter();
            swsFileWriter.WriteFile(mdSWSFile, filePath);

            // This decision rests on the file being written, not on the loader's flag.
            if (mdSWSFile.HasReferencedSECFile)
            {
                WriteMicrodDrainageSECFile(mdSWSFile.SECFile, filePath);
            }
        }

        private void WriteMicrodDrainageSECFile(FenleLixSECFile secFile, string swsFilePath)
        {
            // For example, "out/net.sws" gives "out/net.sec": same folder, same base name.
            string secFilePath = Path.ChangeExtension(swsFilePath, ".sec");
            // This writer takes the path first and then the file, the reverse of the SWS writer
            // above.
            FenleLixSECFileWriter secFileWriter = new FenleLixSECFileWriter();
            secFileWriter.WriteFile(secFilePath, secFile);
        }

        protected override FenleLixDataToFenleLixFileProcessor GetBentleyConduitProcessor(IBranchManager branchManager, 
            Func<FenleLixConduit, string> numberGetter)
        {
            return new FenleLixDataToFenleLixSWSFileProcessor(ProgressIndicator, Factory, branchManager, numberGetter);
        }

        #endregion
    }
}
