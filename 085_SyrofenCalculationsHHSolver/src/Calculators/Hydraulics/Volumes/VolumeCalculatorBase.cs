/*
 * Shared base for volume section calculators that turn pond contour data into a cumulative volume
 * table. Load resets the calculation data, stores a copy of the current header and calls the
 * subclass loader. Solve runs the subclass solver and then passes the 1-based ElevTable to the
 * output. SolveArea is available to subclasses once they have filled both tables.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
	public abstract class VolumeCalculatorBase : IVolumeSectionCalculator
	{
		/// <summary>
		/// Both arrays are indexed from 1: ElevContour holds the input contours and ElevTable holds
		/// the output rows.
		/// </summary>
		protected PondVolumeType[] ElevTable;
		protected PondVolumeType[] ElevContour;

		#region Public methods

		public VolumeCalculatorBase(object uid, IVolume volume)
		{
			Volume = volume;

			Output = new VolumeOutput(volume.FormType, uid, volume.OwnerID, volume.ID);
		}

		public void Load(CalcDataType vol)
		{
			vol.Initialize();

			vol.FormPondVolume = Engine.Current.CurrentHeader.Clone();

			LoadVolumeData(vol);
		}

		public void Solve(CalcDataType vol)
		{
			SolveImpl(vol);

			VolumeOutput.SetVolumeTable(vol.nElevTable, ElevTable);
		}

		#endregion

		#region Public properties

		public IHHOutputElement Output { get; private set; }

		#endregion

		#region Protected methods

		protected void LoadInfiltration(IPondInfiltration infiltration, CalcDataType vol)
		{
			vol.InfiltType = (int)infiltration.InfiltrationMethod;
			vol.InfiltVolTime = infiltration.ConstantInfiltration;
			vol.InfiltDepthTime = infiltration.AverageInfiltration;
			vol.InfiltK = infiltration.InfiltrationRate;
			vol.InfiltKexp = infiltration.KExponent;
		}

		protected virtual void SolveArea(CalcDataType vol)
		{
			// A row within this elevation distance of a contour copies that contour instead of
			// being interpolated.
			const double TOL = .00044;
			double area, s;
			int j;

			double prevArea, prevElev = 0, topArea = 0, topElev;
			double prevAreaSqrt, topAreaSqrt;

			// Loop through the area vs. elevation table to compute the
			// average areas, incremental volumes and cumulative volume.

			if(vol.Voltype != 3)
			{
				// Uses the frustum rule V = h/3·(A1 + A2 + √(A1·A2)). For areas 100 and 400 from
				// elevation 10 to 12, AreaAvg is 700 and VolumeIncr is 466.67. Voltype 3 skips
				// this loop.
				for(int i=2; i<=vol.nElevContour; i++)
				{
					prevArea = ElevContour[i-1].Area;
					topArea = ElevContour[i].Area;
					prevElev = ElevContour[i-1].Elev;
					topElev = ElevContour[i].Elev;

					//compute average area
					ElevContour[i].AreaAvg = prevArea + topArea +
						Math.Sqrt(prevArea*topArea);                                                

					//compute increment volume
					ElevContour[i].VolumeIncr = (1.0/3.0)*(topElev - prevElev) *
						ElevContour[i].AreaAvg;

					//compute cumulative volume
					ElevContour[i].VolumeSum = ElevContour[i-1].VolumeSum +
						ElevContour[i].VolumeIncr;
				}
			}
            
			// Equally assign the data points within the outprint increment.
			ElevTable[1] = ElevContour[1].Clone();

			// Check for missing data.
			if (vol.Voltype == 2 && ElevTable[vol.nElevTable].Area == 0.0)
			{
				// Complain about the missing contours.
				Engine.Current.DataOK = -1;
				// For Voltype 2, a zero area in the last table row is reported as contours in the
				// wrong order. DataOK is set to -1, and rows after the first are left unsolved.
				Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CONTOURS_SPECIFIED_IN_DIFFERENT_ORDER, Engine.Current.CurrentHeader);

				return;
			}
            
			for(int k=2; k<=vol.nElevTable; k++)
			{
				prevArea = 0;
				topElev = 0;
				s = 0;

				// Here area holds the row's elevation, not an area.
				area = ElevTable[k].Elev;
				ElevTable[k].Interp = false;
				j = 0;

				// The downward scan finds the highest contour at or below the row. Above the top
				// contour, both bounds become that top contour.
				for (int i = vol.nElevContour; i >= 1; i--)
				{
					if (ElevContour[i].Elev <= ElevTable[k].Elev)
					{
						topElev = ElevContour[i].Elev;
						prevArea = ElevContour[i].Area;
						s = ElevContour[i].VolumeSum;

						if(i < vol.nElevContour)
						{
							prevElev = ElevContour[i+1].Elev;
							topArea = ElevContour[i+1].Area;
						}
						else
						{
							prevElev = topElev;
							topArea = prevArea;
						}

						j = i;
						break;
					}
				}

				// The square root of the area is interpolated linearly in elevation. With contours
				// of area 100 at elevation 10 and 400 at 12, row 11 gets area 225, AreaAvg 475,
				// and VolumeSum s + 158.33.
				if(Math.Abs(area-topElev) > TOL)
				{
					//interpolate between contours:
					prevAreaSqrt = Math.Sqrt(prevArea);
					topAreaSqrt = Math.Sqrt(topArea);

					// Equal bound elevations keep the lower area, which avoids a division by zero.
					ElevTable[k].Area = prevElev == topElev ? prevArea : Math.Pow(prevAreaSqrt +
						(area-topElev)/(prevElev-topElev) *
						(topAreaSqrt-prevAreaSqrt),2);

					//compute average area
					ElevTable[k].AreaAvg = prevArea + ElevTable[k].Area +
						Math.Sqrt(prevArea*ElevTable[k].Area);                                            

					//compute increment volume
					ElevTable[k].VolumeIncr = (1.0/3.0)*
						(area-topElev)*ElevTable[k].AreaAvg;

					//compute cumulative volume
					ElevTable[k].VolumeSum = s + ElevTable[k].VolumeIncr;

					ElevTable[k].Interp = true;
				}
				else
				{
					ElevTable[k] = ElevContour[j].Clone();
				}
			}
		}

		#endregion

		#region Protected abstract methods

		/// <summary>
		/// Subclasses fill the calculation data and the ElevContour and ElevTable arrays here.
		/// </summary>
		protected abstract void LoadVolumeData(CalcDataType vol);
		protected abstract void SolveImpl(CalcDataType vol);

		#endregion

		#region Protected properties

		protected IVolume Volume { get; private set; }

		protected VolumeOutput VolumeOutput
		{
			get { return Output as VolumeOutput; }
		}

		#endregion
	}
}
