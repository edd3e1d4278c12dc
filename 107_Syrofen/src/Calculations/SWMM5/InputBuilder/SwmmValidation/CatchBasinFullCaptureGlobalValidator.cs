/*
 * Passes when the current input file supports extended data, or when the tested inlet type is full
 * capture; otherwise it fails at error level.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
	public class CatchBasinFullCaptureGlobalValidator:GlobalEpaBentleyValidator
	{
        public CatchBasinFullCaptureGlobalValidator()
            : base(MessageKeys._20101, NotificationLevel.Error)
		{
		}
	
		protected override bool IsValidImpl()
		{
            return CurrentInputFile.SupportsExtendedData ||
                   (InletTypeEnum)ValidatorArgs.TestValue == InletTypeEnum.FullCaptureType;
		}
	}
}
