/*
 * Samples the gas-law liquid volume at 500 evenly spaced elevations from the minimum to the
 * maximum, storing volume/level pairs in order of rising elevation when the maximum exceeds the
 * minimum.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class VolumeVersusLevelPoint
	{
		public VolumeVersusLevelPoint(double volume, double level)
		{
			m_volume = volume;
			m_level = level;
		}

		public double Volume
		{
			get { return m_volume; }
		}

		public double Level
		{
			get { return m_level; }
		}

		private double m_volume;
		private double m_level;
	}

	public class GasLawVolumeVersusLevelCurve
	{
		private VolumeVersusLevelPoint[] m_curvePoints;

		public GasLawVolumeVersusLevelCurve(double baseElevation, double minimumElevation, double maximumElevation, double atmosphericPressureHead, double boylesLawK, double totalVolume)
		{
			int numberOfPoints = 500;
			m_curvePoints = new VolumeVersusLevelPoint[numberOfPoints];
			// Dividing by 499 gaps puts the last sample at the maximum elevation, apart from
			// floating-point drift from the repeated addition.
			double elevationWidth = (maximumElevation - minimumElevation) / (numberOfPoints - 1);
			double currentElevation = minimumElevation;

			for ( int index = 0; index < numberOfPoints; ++index )
			{
				double volume = totalVolume - boylesLawK / (currentElevation - (baseElevation - atmosphericPressureHead));

				m_curvePoints[ index ] = new VolumeVersusLevelPoint(volume, currentElevation);

				currentElevation += elevationWidth;
			}
		}

		public VolumeVersusLevelPoint[] CurvePoints
		{
			get { return m_curvePoints; }
		}
	}
}
