/*
 * Lets an object write itself with a binary writer at a given file location.
 */
using System.IO;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWriteable
	{
		void Write(BinaryWriter writer, long location);
	}
}
