/*
 * In this three-state enum, Doing is 0, Undoing is 1 and Redoing is 2.
 */
namespace Syrofen.SCADA.Forms
{
	public enum UndoRedoType
	{
		Doing,
		Undoing,
		Redoing
	}
}
