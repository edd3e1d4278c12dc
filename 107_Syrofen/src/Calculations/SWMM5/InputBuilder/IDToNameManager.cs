/*
 * Names each element by its numeric ID, written with invariant culture, so 42 becomes "42".
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder
{
    using System.Globalization;
    using Syrofen.Garvivik.Tools.SwmmInputBuilder;

	public class IDToNameManager : ISwmmNameManager
	{
        public string this[int id]
        {
            get
            {
                return id.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
