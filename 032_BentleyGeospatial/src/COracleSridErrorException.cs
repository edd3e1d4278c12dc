using System;

namespace Bentley.Geospatial
{
	/// <summary>
	/// The error an Oracle spatial reference conversion raises for a name (datum, unit) that neither the
	/// dictionary nor its authority code resolves; thrown by 036's Oracle converter, its only caller.
	/// </summary>
	public class COracleSridErrorException : Exception
	{
		public COracleSridErrorException(string message) : base(message) {}

		public static void throwInvalidFilterNameException(string name)
		{
			throw new COracleSridErrorException("Invalid Oracle SRS name: " + name);
		}
	}
}
