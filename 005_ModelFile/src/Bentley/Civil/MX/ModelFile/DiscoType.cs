/*
 * Enumerates four values: None = 0, Start = 1, End = 2 and Bearing = 3.
 */
namespace Bentley.Civil.MX.ModelFile
{
	public enum DiscoType
	{
		End = 2,
		Start = 1,
		Bearing = 3,
		None = 0
	}
}
