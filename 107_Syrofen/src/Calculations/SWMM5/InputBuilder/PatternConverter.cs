/*
 * Defines a class whose only member is an empty parameterless constructor.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder
{
	public class PatternConverter
	{
		public PatternConverter()
		{
			
		}
	}
}
