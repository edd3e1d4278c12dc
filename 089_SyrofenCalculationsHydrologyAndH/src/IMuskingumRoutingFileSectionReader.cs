/*
 * Adds Muskingum values per element id to the routing reader: K per subreach, the subreach count,
 * and upper and lower increments.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IMuskingumRoutingFileSectionReader : IRoutingFileSectionReader
	{
		#region Methods

		double GetKPerSubreach(int id);
		int GetNumberOfSubreaches(int id);
		int GetUpperIncrement(int id);
		int GetLowerIncrement(int id);

		#endregion
	}
}
