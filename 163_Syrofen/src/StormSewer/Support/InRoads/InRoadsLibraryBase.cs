/*
 * ReadDefaultLibrary reads nothing and always returns zero.
 */
using Syrofen.Support.Library;

namespace  Syrofen.StormSewer.Support.InRoads
{

	public class InRoadsLibraryBase
	{

		public InRoadsLibraryBase()
		{
		}
		
		unsafe public int ReadDefaultLibrary()
		{
			return 0;
		}	
	}
}
