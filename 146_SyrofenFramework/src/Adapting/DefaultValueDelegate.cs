/*
 * Parameterless callback that produces a default value, typed as object.
 */
namespace Syrofen.Framework.Adapting
{
	public delegate object DefaultValueDelegate ();
}
