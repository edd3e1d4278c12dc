/*
 * Keeps ISymbologyManager instances keyed by an int group id, with add, get, exists and delete
 * operations.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface ISymbologyGroupManager
	{
		ISymbologyManager AddSymbologyGroup( int groupId );
		ISymbologyManager GetSymbologyGroup( int groupId );
		void DeleteSymbologyGroup( int groupId );
		void DeleteAllSymbologyGroups();
		bool SymbologyGroupExists( int groupId );
	}
}
