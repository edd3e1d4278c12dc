/*
 * Converts Manning's n values given at horizontal stations across a channel section into one
 * weighted n per water-surface elevation. The constructor finds the left and right bank indices
 * and takes the lower bank as the elevation cap. Station elevations between the banks are sorted,
 * and values within 0.001 of the previous kept value or above the lower bank are removed. For each
 * remaining elevation, the Pavlovskii method weights the segment roughness values, with segments
 * split wherever an interior n exceeds 0.00001.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class HorizontalSegmentManningToElevManningConverter 
	{
		/// <summary>
		/// A cache built on the first call to GetNumberOfElevations; GetElevationManningCurve
		/// always rebuilds it.
		/// </summary>
		ArrayList elevList = null;
		double[] positions;
		double[] elevations;
		double[] mannings;

		/// <summary>
		/// The tolerance used both for merging near-equal elevations and for detecting a bank drop.
		/// </summary>
		const double SmallValue = .001;

		double     leftBankElev;
		double     rightBankElev;
		/// <summary>
		/// The lower of the two bank elevations is the highest elevation kept, because above it the
		/// section overflows a bank.
		/// </summary>
		double     lowerBankElev;

		int leftBankIndex;
		int rightBankIndex;

		public HorizontalSegmentManningToElevManningConverter(double[] positions,
			 double[] elevations, double[] mannings)
		{
			this.positions = positions;
			this.elevations = elevations;
			this.mannings  = mannings;

			// Must run before the bank elevations are read, since it sets the two indices.
			this.GetChannelLeftRightBankIndex(out leftBankIndex, out rightBankIndex);

			leftBankElev  = elevations[leftBankIndex];
			rightBankElev = elevations[rightBankIndex];

			lowerBankElev = leftBankElev < rightBankElev ? leftBankElev : rightBankElev;
		}

		/// <summary>
		/// The count is computed once and cached, so later calls return the same count, and
		/// SetMannings doesn't change it.
		/// </summary>
		public int GetNumberOfElevations()
		{
			if (elevList == null)
			{
				elevList = new ArrayList();

				for (int i = leftBankIndex; i < rightBankIndex + 1; i++) // use them until the lower bank..
					elevList.Add(elevations[i]);

				elevList.Sort();
				RemoveDuplicatedAndHigherThanLowerBankElevations();

				return elevList.Count;
			}
			else
				return elevList.Count;
		}

		public void SetMannings(double[] mannings)
		{
			this.mannings = mannings;
		}

		/// <summary>
		/// The elevation list is rebuilt here, so a count from GetNumberOfElevations matches the
		/// length of elevs only if the positions and elevations are unchanged.
		/// </summary>
		public void GetElevationManningCurve(out double[] elevs, out double[] mannings)
		{
			elevList = new ArrayList();

			for (int i = leftBankIndex; i < rightBankIndex + 1; i++) // use them until the lower bank..
				elevList.Add(elevations[i]);

			elevList.Sort();
			RemoveDuplicatedAndHigherThanLowerBankElevations();

			DoubleCollection segmentStartStaArr;
			DoubleCollection segmentEndStaArr;
			DoubleCollection segmentMannings;

			CreateManningStartEndAndManningArray(out segmentStartStaArr, out segmentEndStaArr, out segmentMannings);

			elevs = (double[]) elevList.ToArray(typeof(double));

			mannings = new double[elevs.Length];

			IWeightedRoughnessMethod method = Pavlovskii.Instance;

			DoubleCollection areaStations = new DoubleCollection(positions);
			DoubleCollection areaElevations = new DoubleCollection(elevations);

			for (int i = 0; i < elevs.Length; i++)
				mannings[i] = 
					method.SolveForWeightedRoughness(elevs[i], segmentMannings, areaStations, areaElevations,
					                               segmentStartStaArr, segmentEndStaArr);
		}

		/// <summary>
		/// Index 0 opens the first segment with its n, and the last index closes the final segment.
		/// An interior n above 0.00001 closes the current segment and opens a new one; near-zero
		/// entries extend the current one. For example, positions 0, 5, 10, 15 with n 0.03, 0,
		/// 0.05, 0 give starts 0 and 10, ends 10 and 15, and n values 0.03 and 0.05.
		/// </summary>
		private void CreateManningStartEndAndManningArray(out DoubleCollection startStations, out DoubleCollection endStations,
			                                              out DoubleCollection segmentMannings)
		{
			startStations = new DoubleCollection();
			endStations   = new DoubleCollection();
			segmentMannings = new DoubleCollection();

			for (int i = 0; i < mannings.Length; i++)
			{
				double mannng = mannings[i];

				if (i == 0)
				{
					// Stations here are taken from the positions array.
					startStations.Add(positions[i]);
					segmentMannings.Add(mannng);
				}
				else if (i == mannings.Length - 1)
					endStations.Add(positions[i]);
				else
				{
					if (mannng > .00001)
					{
						endStations.Add(positions[i]);

						startStations.Add(positions[i]);
						segmentMannings.Add(mannng);
					}
				}
			}
		}

		/// <summary>
		/// Each value is compared with the last kept one, because i doesn't advance after a
		/// removal; for example, 1.0, 1.0005, 2, 3 with a lower bank of 2.5 leaves 1.0 and 2.
		/// </summary>
		private void RemoveDuplicatedAndHigherThanLowerBankElevations()
		{
			int i = 1;

			while (i < elevList.Count)
			{
				double elev1 = (double) elevList[i - 1];
				double elev2 = (double) elevList[i];

				if ((elev2 - elev1 < SmallValue) ||
					(elev2 > lowerBankElev)
					)
					elevList.RemoveAt(i);
				else
					i++;
			}
		}


		/// this function cannot be used if channel data is not "CORRECT" while creating input..
		/// as it looks for sudden change in elevation to find the bank..
		/// because of this the channel data should always be goes from lower elevations to
		/// higher elevation points... "CORRECT"
		private void GetChannelLeftRightBankIndex(out int leftBankIndex, out int rightBankIndex)
		{
			// The left bank is the first point higher than the next one by more than SmallValue,
			// and the right bank is the last point higher than the one before it. When no such
			// drop is found, the defaults are the first and last points.
			leftBankIndex = 0;
			rightBankIndex = elevations.Length - 1;

			bool firstFound = false;
			int i = 0;
			while (firstFound == false && i < elevations.Length - 1)
			{
				if (elevations[i] > elevations[i + 1] + SmallValue)
				{
					leftBankIndex = i;
					firstFound    = true;
				}
	
				i++;
			}

			// also get the right bank..
			i = elevations.Length -1;
			bool lastFound = false;

			while (lastFound == false && i > 0)
			{
				if (elevations[i] > elevations[i - 1] + SmallValue)
				{
					rightBankIndex = i;
					lastFound      = true;
				}

				i--;
			}
		}
	}
}
