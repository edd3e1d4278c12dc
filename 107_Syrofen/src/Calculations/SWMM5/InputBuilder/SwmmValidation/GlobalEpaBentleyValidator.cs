/*
 * Global validator that raises a notification whose text key depends on the type of the current
 * SWMM input file.
 */
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{

    public class GlobalEpaBentleyValidator : GlobalValidator
    {
        public GlobalEpaBentleyValidator(MessageKeys messageKey, NotificationLevel level)
            : base(messageKey, level)
        { }

        override protected IUserNotification GetNotification()
        {
            // Export files get the export blurb; every other file type falls back to the compute
            // blurb.
            string languageKey = CurrentInputFile.SwmmFileType == SwmmInputFile.SwmmFileTypeEnum.ExportFile ?
                "SwmmEpaExportBlurb" : "SwmmEpaComputeBlurb";
            return NewUserNotificationWithSingleParameter(-1, -1, languageKey);
        }

        protected SwmmInputFile CurrentInputFile
        {
            get
            {
                return SwmmValidatorLibrary.Instance.CurrentInputFile;
            }
        }
    }
}
