/*
 * Supplies the MDX-specific steps of the shared conduit exporter: it builds an MDX file processor,
 * passes the conduit list to it to produce the file, and saves that file to the path. The progress
 * indicator and factory given to either constructor reach the processor through the base class's
 * ProgressIndicator and Factory.
 */
using System;
using System.Collections.Generic;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export.MDX
{
    public class FenleLixMDXFileExporter : FenleLixFileExporter
    {
        #region Constructors

        public FenleLixMDXFileExporter(MDDataLoaderFactory factory)
            : base(factory)
        {
        }

        public FenleLixMDXFileExporter(IProgressIndicator progressIndicator, MDDataLoaderFactory factory)
            : base(progressIndicator, factory)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The processor passed in carries the MDX-specific conversion, so the result depends on
        /// what GetBentleyConduitProcessor created.
        /// </summary>
        protected override IFenleLixFile ConvertToFenleLixFile(IList<FenleLixConduit> conduits, FenleLixDataToFenleLixFileProcessor fileProcessor)
        {
            return fileProcessor.ProcessConduits(conduits);
        }

        protected override FenleLixDataToFenleLixFileProcessor GetBentleyConduitProcessor(IBranchManager branchManager, 
            Func<FenleLixConduit, string> numberGetter)
        {
            return new FenleLixDataToFenleLixMDXFileProcessor(ProgressIndicator, Factory, branchManager, numberGetter);
        }

        /// <summary>
        /// Expects the file to be an MDXFile, as produced by the processor created above.
        /// </summary>
        protected override void WriteFileImpl(IFenleLixFile file, string filePath)
        {
            (file as MDXFile).Save(filePath);
        }

        #endregion
    }
}
