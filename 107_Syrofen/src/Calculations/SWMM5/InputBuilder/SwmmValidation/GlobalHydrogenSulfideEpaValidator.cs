/*
 * Passes when the tested boolean is true or the current input file supports extended data;
 * otherwise it fails at error level.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    using Syrofen.Support.User;

    public class GlobalHydrogenSulfideEpaValidator : GlobalEpaBentleyValidator
    {
        public GlobalHydrogenSulfideEpaValidator()
            : base(MessageKeys._800051, NotificationLevel.Error)
        {
        }

        protected override bool IsValidImpl()
        {
            return (bool)ValidatorArgs.TestValue || 
                   CurrentInputFile.SupportsExtendedData;
        }
    }
}
