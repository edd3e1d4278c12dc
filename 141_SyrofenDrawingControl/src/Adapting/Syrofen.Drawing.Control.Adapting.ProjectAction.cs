/*
 * Names four project actions; Opening is 0, the default of an unset value.
 */
using Syrofen.Drawing.Control.Application;

namespace Syrofen.Drawing.Control.Adapting
{
	public enum ProjectAction
	{
		Opening,
		Closing,
		Changing,
		Other
	}
}
