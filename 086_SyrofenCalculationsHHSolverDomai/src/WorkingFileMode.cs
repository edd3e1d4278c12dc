using System.IO;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Each member is set to the matching FileMode value, so it can be cast straight to FileMode.
	/// </summary>
	public enum WorkingFileMode
	{
		Create = FileMode.Create,
		OpenOrCreate = FileMode.OpenOrCreate,
		// Other names the H&H solver (085) uses.
		ReadWrite = OpenOrCreate, Write = Create
	}
}
