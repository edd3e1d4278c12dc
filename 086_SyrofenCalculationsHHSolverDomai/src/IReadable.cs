using System.IO;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IReadable
	{
		/// <summary>
		/// location is the stream offset the reader starts from.
		/// </summary>
		void Read( BinaryReader reader, long location );
	}
}
