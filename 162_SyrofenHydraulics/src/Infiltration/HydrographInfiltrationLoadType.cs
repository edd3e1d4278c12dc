/*
 * Returns the interpolated hydrograph flow at a time, holding the last tabulated flow for any time
 * past the final entry.
 */
namespace Syrofen.Hydraulics.Infiltration
{
	public class HydrographInfiltrationLoadType : TimeVariantInfiltrationLoadTypeBase
	{
		public HydrographInfiltrationLoadType(double[] times, double[] flows) : base(times, flows) { }

		public override double CalculateLocalInfiltration(double time)
		{
			if (time > m_times[m_times.Length - 1])
				time = m_times[m_times.Length-1];

			return YValueAtTime(time);
		}
	}
}
