/*
 * Passes when the tested boolean is false, or when the input file held by SwmmValidatorLibrary
 * supports extended data; otherwise it fails at error level.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
	public class TractiveStressEpaValidator:GlobalEpaBentleyValidator
	{
		public TractiveStressEpaValidator():base(MessageKeys._800050, NotificationLevel.Error)
		{
		}
		
		protected override bool IsValidImpl()
		{
            return !(bool)ValidatorArgs.TestValue || 
                   SwmmValidatorLibrary.Instance.CurrentInputFile.SupportsExtendedData;
		}
	}
}
