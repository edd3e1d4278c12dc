// Stand-in for the Core's native publishing API (the maker's DgnV8-to-DgnDb conversion in the
// mixed module, which can't be had): it reports the publish's task and progress to the caller's
// reporter, then says that the native publishing engine is not here; nothing is converted and no
// .idgndb or .imodel file is made.
using System;
using System.IO;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.DgnDbPublisher.Core
{
    public class DgnDbApi
    {
        /// <summary>Publishes the i-model named by the parameters; returns when publishing ends.</summary>
        public void PublishIModel(PublishParams publishParams, ProgressReporter reporter)
        {
            if (publishParams == null)
                throw new ArgumentNullException("publishParams");
            if (reporter == null)
                throw new ArgumentNullException("reporter");

            reporter.ReportTaskName("Publishing " + Path.GetFileName(publishParams.InputFilePath));
            reporter.PercentCompleted = 0;
            reporter.ShowProgress();
            if (reporter.IsCancellationRequested)
                return;

            reporter.ReportException(new PublishIDgnException(string.Format(
                "The native DgnDb publishing engine is not available (stand-in): nothing was published from {0}, and {1} was not made.",
                publishParams.InputFilePath, publishParams.OutDgnDbFilePath)));
            reporter.ReportComplete("Nothing was published: the native DgnDb publishing engine is not available.");
        }
    }
}
