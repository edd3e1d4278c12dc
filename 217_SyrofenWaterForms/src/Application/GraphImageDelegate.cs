/*
 * Declares a callback with no arguments that returns a graph image.
 */
namespace Syrofen.Water.Forms.Application
{
	public delegate object GraphImageDelegate();
}
