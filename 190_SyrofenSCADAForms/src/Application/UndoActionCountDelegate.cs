/*
 * Declares a parameterless delegate type that returns an int count.
 */
namespace Syrofen.SCADA.Forms.Application
{
	public delegate int UndoActionCountDelegate();
}
