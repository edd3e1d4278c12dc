/*
 * Combines, resamples and measures hydrographs stored as flow arrays on evenly spaced time grids.
 * AddTwoHydrographs uses 0-based time/flow pairs; the other methods use 1-based arrays with index
 * 0 unused, and each grid is given by a start, a step and a point count. SumHYG1intoHYG2 does the
 * core work: it interpolates one hydrograph onto another's grid and adds it in place.
 * GetTotalOutflowHydrograph and ChangeHYGtimeIncrement build on it, the latter after
 * CheckHYGincrInput sizes the new grid. GetHYGvolume computes volumes, peaks and truncation state
 * into a CalcDataType, and several steps read or set Engine.Current.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Domain;
using System;
using System.Collections;

namespace Syrofen.Calculations.HHSolver.Library
{
	public static class HydrographLibrary
	{
		/// <summary>
		/// Times closer than this are treated as one instant by AddTwoHydrographs.
		/// </summary>
		static private double ShortTime = 0.001;

		#region Add Hydrographs

		/// <summary>
		/// Merges two ascending series on the union of their times. At a time found in only one
		/// series, the other series' flow is interpolated linearly and added, or counted as 0
		/// before that series begins. After one series runs out, the rest of the other is copied
		/// without anything added. Example: times1 {0,2}, flows1 {0,10} and times2 {1}, flows2 {5}
		/// give times {0,1,2} and flows {0,10,10}.
		/// </summary>
		public static void AddTwoHydrographs( double[] times1, double[] flows1, double[] times2, double[] flows2, 
			out double[] allTimes, out double[] allFlows )
		{
			// A null time array returns the other series' arrays themselves, so the caller then
			// shares them.
			if( times1 == null )
			{
				allTimes = times2;
				allFlows = flows2;
				return;
			}
			else if( times2 == null )
			{
				allTimes = times1;
				allFlows = flows1;
				return;
			}

			int t1 = 0;
			int t2 = 0;
			int nTimes1 = times1.Length;
			int nTimes2 = times2.Length;

			ArrayList timesList = new ArrayList();
			ArrayList flowsList = new ArrayList();

			while (t1 < nTimes1 || t2 < nTimes2)
			{
				if( t1 == nTimes1 )
				{
					timesList.Add( times2[ t2 ] );
					flowsList.Add( flows2[ t2++ ] );
				}
				else if( t2 == nTimes2 )
				{
					timesList.Add( times1[ t1 ] );
					flowsList.Add( flows1[ t1++ ] );
				}
				else if( times1[t1] - times2[t2] > ShortTime )
				{
					double prePeakFlow = 0.0;
					if( t1 != 0 )
					{
						prePeakFlow = flows1[t1-1] + (flows1[t1] - flows1[t1-1]) / (times1[t1] - times1[t1-1]) * (times2[t2] - times1[t1-1]);
					}
					timesList.Add( times2[ t2 ] );
					flowsList.Add( prePeakFlow + flows2[ t2++ ] );
				}
				else if( times2[t2] - times1[t1] > ShortTime )
				{
					double prePeakFlow = 0.0;
					if( t2 != 0 )
					{
						prePeakFlow = flows2[t2-1] + (flows2[t2] - flows2[t2-1]) / (times2[t2] - times2[t2-1]) * (times1[t1] - times2[t2-1]);
					}
					timesList.Add( times1[ t1 ] );
					flowsList.Add( prePeakFlow + flows1[ t1++ ] );
				}
				else
				{
					timesList.Add( times1[ t1 ] );
					flowsList.Add( flows1[ t1++ ] + flows2[ t2++ ] );
				}
			}

			double baseValue = 0.0;
			allTimes = (double[])timesList.ToArray( baseValue.GetType() );
			allFlows = (double[])flowsList.ToArray( baseValue.GetType() );
		}

		#endregion

		#region Trim Off End Zeroes

		/// <summary>
		/// Rebuilds Q at the same TimeStep so it spans time 0 through the simulation duration. Gaps
		/// before the start are padded with the first flow and gaps after the end with the last
		/// flow, each plus baseFlow unless it is NaN, and rows beyond the row count are dropped.
		/// Afterwards npts is the row count, StartTime is 0 and EndTime is the duration.
		/// Hydrographs of two points or fewer are left unchanged.
		/// </summary>
		public static void TrimOffEndZeros( ref int npts, ref double[] Q, double EpsCheck, ref double StartTime, ref double TimeStep, 
			ref double EndTime, double baseFlow )
		{
			if( npts > 2 )
			{
				double simDuration = Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration;
				int rowCount = MathLibrary.GetRowCount( 0.0, TimeStep, simDuration, 0 );
				int origPts = npts;
				// The leading 0.0 takes index 0 so that QArray stays 1-based like Q.
				DoubleCollection QArray = new DoubleCollection( rowCount + 1 );
				QArray.Add( 0.0 );

				if( origPts < rowCount )
				{
					int numStartRows = 0;
					if( StartTime > 0.0 )
					{
						numStartRows = MathLibrary.GetRowCount( 0.0, TimeStep, StartTime - TimeStep, 0 );
					}
					int numEndRows = 0;
					double endTime = StartTime + (npts-1) * TimeStep;
					if( endTime < simDuration )
					{
						numEndRows = MathLibrary.GetRowCount( endTime + TimeStep, TimeStep, simDuration, 0 );
					}

					double flowToPad = Q[ 1 ];
					if( ! Double.IsNaN( baseFlow ) )
					{
						flowToPad += baseFlow;
					}

					for( int i = 0; i < numStartRows; i++ ) 
					{
						QArray.Add( flowToPad );
					}

					for( int i = 1; i <= origPts; i++ ) 
					{
						QArray.Add( Q[ i ] );
					}

					flowToPad = Q[ origPts ];
					if( ! Double.IsNaN( baseFlow ) )
					{
						flowToPad += baseFlow;
					}

					for( int i = 0; i < numEndRows; i++ ) 
					{
						QArray.Add( flowToPad );
					}
				}
				else if( StartTime > 0.0 )
				{
					int numStartRows = MathLibrary.GetRowCount( 0.0, TimeStep, StartTime- TimeStep, 0 );

					double flowToPad = Q[ 1 ];
					if( ! Double.IsNaN( baseFlow ) )
					{
						flowToPad += baseFlow;
					}

					for( int i = 0; i < numStartRows; i++ ) 
					{
						QArray.Add( flowToPad );
					}

					for( int i = 1; i <= rowCount - numStartRows; i++ ) 
					{
						QArray.Add( Q[ i ]);
					}
				}
				else
				{
					for( int i = 1; i <= rowCount; i++ ) 
					{
						QArray.Add( Q[ i ] );
					}
				}

				// Any remaining shortfall is filled with the last original flow, here without
				// baseFlow.
				if( QArray.Count - 1 < rowCount )
				{
					int numRows = rowCount - QArray.Count + 1;

					double flowToPad = Q[ origPts ];
					for( int i = 1; i <= numRows; i++ )
					{
						QArray.Add( flowToPad );
					}
				}

				System.Array.Resize( ref Q, rowCount + 1 );
				npts = rowCount;
				StartTime = 0.0;
				EndTime = simDuration;
				System.Array.Copy( QArray.ToArray(), 1, Q, 1, rowCount );
			}
		}

		#endregion

		#region Scs2Hyg functions used by both SCS4 and SCS5

		/// <summary>
		/// With InfiltOpt 0 the outflow is copied with its own grid. Otherwise the outflow and then
		/// the infiltration are summed onto a grid that starts at 0 with the outflow step. Starting
		/// at one point with Truncate 0 lets each SumHYG1intoHYG2 call lengthen the grid to reach
		/// that hydrograph's end.
		/// </summary>
		public static double[] GetTotalOutflowHydrograph( int InfiltOpt, double TpOut, int nHYGPtsOut, double tStartOut, double tStepOut, 
			double[] QOut, double TpInf, int nHYGptsInf, double tStartInf, double tStepInf, double[] Inflt,
			int FlagRight, int FlagPeak, int FlagLeft, out int nHYGptsTot, out double tStepTot, out double tStartTot )
		{
			int Truncate;
			double[] Q = new double[ nHYGPtsOut + 1 ];

			if( InfiltOpt == 0 )
			{
				tStartTot = tStartOut;
				tStepTot = tStepOut;
				nHYGptsTot = nHYGPtsOut;

				for( int i = 1; i <= nHYGPtsOut; i++ )
				{
					Q[ i ] = QOut[ i ];
				}
			}
			else
			{
				Truncate = 0;

				tStartTot = 0.0;
				tStepTot = tStepOut;
				nHYGptsTot = 1;

				SumHYG1intoHYG2( tStartOut, tStepOut, nHYGPtsOut, TpOut, QOut, ref nHYGptsTot, ref tStartTot, ref tStepTot, ref Q, 
					ref FlagLeft, ref FlagPeak, ref FlagRight, ref Truncate );

				SumHYG1intoHYG2( tStartInf, tStepInf, nHYGptsInf, TpInf, Inflt, ref nHYGptsTot, ref tStartTot, ref tStepTot, ref Q, 
					ref FlagLeft, ref FlagPeak, ref FlagRight, ref Truncate );
			}

			return Q;
		}

		#endregion

		#region GetHYGvolume

		/// <summary>
		/// Integrates Q by the trapezoid rule, 0.5*(Q[j-1]+Q[j])*step, adding area above zero to Vh
		/// and area below zero (a negative number) to Vhn. It also records the highest and lowest
		/// flows with their times. With one point or fewer, every result is zeroed.
		/// </summary>
		public static void GetHYGvolume( double[] Q, CalcDataType oData )
		{
			double xv = 0.0;
			double rVol = 0.0;
			double lVol = 0.0;
			double ti = 0.0;
			double xp = 0.0;
			
			int i = 0;
			int signP = 0;

			if( oData.nHYGpts > 1 )
			{
				// The large negative seed lets any real flow become the peak. HYGpeakN starts at
				// 0, so a negative peak is recorded only when flow falls below zero.
				oData.HYGpeak = -9.999999E+6;
				oData.HYGpeakN =  0.0;
			}
			else
			{
				oData.HYGpeak = 0.0;
				oData.HYGpeakcount = 0;
				oData.HYGpeaktime = 0.0;
				oData.Vh = 0.0;
				oData.HYGpeakN = 0.0;
				oData.HYGpeaktimeN = 0.0;
				oData.Vhn = 0.0;
				
				return;
			}

			oData.Vh = 0.0;
			oData.Vhn = 0.0;

			// Skips leading NaN samples so that the first real flow sets the starting sign.
			i = 1;
			while( i <= oData.nHYGpts )
			{
				if (Double.IsNaN( Q[ i ] ) )
				{
					++i;
				}
				else
				{
					break;
				}
			}

			if( Q[ i ] >= 0 )
			{
				signP = 1;
			}
			else
			{
				signP = -1;
			}
			if( oData.nHYGpts >= Q.Length )
			{
				oData.nHYGpts = Q.Length - 1;
			}

			xp = oData.tHYGstart;
			xv = oData.tHYGstep;

			int j = 2;
			while( j <= oData.nHYGpts  )
			{
				if (Double.IsNaN( Q[ j - 1 ] ) )
				{
					++j;
					continue;
				}

				// When the sign changes, the step is split at the zero crossing so each part goes
				// to its own total.
				if( Q[ j ] >= 0 )
				{
					if( signP == 1 )
					{
						oData.Vh = oData.Vh + Q[ j-1 ] * xv + 0.5 * (Q[ j ] - Q[ j-1 ]) * xv;
					}
					else
					{
						HydrographLibrary.SolveSplitHYGvolume( xv, Q[ j-1 ], Q[ j ], ref lVol, ref rVol, ref ti, 1.0 );
						oData.Vh = oData.Vh + rVol;
						oData.Vhn = oData.Vhn + lVol;
					}

					signP = 1;
				}
				else
				{
					if( signP == -1 )
					{
						oData.Vhn = oData.Vhn + Q[ j-1 ] * xv + 0.5 * (Q[ j ] - Q[ j-1 ]) * xv;
					}
					else
					{
						HydrographLibrary.SolveSplitHYGvolume( oData.tHYGstep, Q[ j-1 ], Q[ j ], ref lVol, ref rVol, ref ti, 1.0 );
						oData.Vh = oData.Vh + lVol;
						oData.Vhn = oData.Vhn + rVol;
					}

					signP = -1;
				}

				if( Q[ j ] > oData.HYGpeak )
				{
					if( j == 2 )
					{
						if( Q[ j-1 ] > Q[ j ] )
						{
							oData.HYGpeak = Q[ j-1 ];
							oData.HYGpeakcount = j-1;
							oData.HYGpeaktime = xp;
						}
						else
						{
							oData.HYGpeak = Q[ j ];
							oData.HYGpeakcount = j;
							oData.HYGpeaktime = xp + (j - 1) * xv;
						}
					}
					else
					{
						oData.HYGpeak = Q[ j ];
						oData.HYGpeakcount = j;
						oData.HYGpeaktime = xp + (j-1) * xv;
					}
				}

				if( Q[ j ] < oData.HYGpeakN )
				{
					if( j == 2 )
					{
						if( Q[ j-1 ] < Q[ j ] )
						{
							oData.HYGpeakN = Q[ j-1 ];
							oData.HYGpeaktimeN = xp;
						}
						else
						{
							oData.HYGpeakN = Q[ j ];
							oData.HYGpeaktimeN = xp + (j-1) * xv;
						}
					}
					else
					{
						oData.HYGpeakN = Q[ j ];
						oData.HYGpeaktimeN = xp + (j-1) * xv;
					}
				}
				++j;
			}

			// At j == 2 a tie makes point 2 the peak; this moves a tie back to point 1.
			if( oData.HYGpeakcount == 2 && Q[ 1] >= Q[ oData.HYGpeakcount ])
			{
				oData.HYGpeakcount = 1;
				oData.HYGpeak = Q[ 1 ];
				oData.HYGpeaktime = oData.tHYGstart;
			}

			oData.HYGtrunc = TruncationType.None;

			// Flow above the threshold at either end marks truncation on that side; both ends give
			// LeftRight.
			double threshold = Engine.Current.ppk.TruncationThreshold;
			if( Math.Abs( Q[ 1 ] ) > threshold )
			{
				oData.HYGtrunc = TruncationType.Left;
			}

			if( Math.Abs( Q[ oData.nHYGpts ] ) > threshold )
			{
				if( oData.HYGtrunc == TruncationType.None )
				{
					oData.HYGtrunc = TruncationType.Right;
				}
				else
				{
					oData.HYGtrunc = TruncationType.LeftRight;
				}
			}
		}
		#endregion

		#region SetHygTIMEandQ

		/// <summary>
		/// hTime gets point times converted from seconds to hours. Both arrays need at least
		/// nHYGpts + 1 entries.
		/// </summary>
		public static void SetHygTIMEandQ(double[] hTime, double[] hq, CalcDataType oData, double[, , ] Txy)
		{ 
			int j;

			for ( j = 1; j <= oData.nHYGpts; j++)
			{
				hTime[j] = Unit.Hours.ConvertFrom( oData.tHYGstart + ( j - 1) * oData.tHYGstep, Unit.Seconds );
				hq[j] = Txy[1, j, 2];
			}
		}
		#endregion

		#region AddInputHydToHYGtable

		/// <summary>
		/// Installs HYGdataForm as oData's header only for the table call. Afterwards the saved
		/// OutputHYG is restored, and so is a clone of the old header, or null if there was none.
		/// </summary>
		public static void AddInputHydToHYGtable(CalcDataType oData, double[] Q, bool SaveIt, bool PlotIt, bool PrintIt, IDataHeader HYGdataForm)
		{
			string saveHydCurveChoice = Engine.Current.ppk.OutputHYG;
			IDataHeader oldHYGDataHeader = null;

			if( oData.FormHYGout != null )
			{
				oldHYGDataHeader = oData.FormHYGout.Clone();
			}

			oData.FormHYGout = HYGdataForm;

			Engine.Current.HygTableData.AddtoHYGtable(SaveIt, PlotIt, PrintIt, oData, Q);
			Engine.Current.ppk.OutputHYG = saveHydCurveChoice;

			oData.FormHYGout = oldHYGDataHeader;
		}
		#endregion

		#region SumHYG1intoHYG2 - ADD Bas and Inflt hydrographs

		/// <summary>
		/// Adds Q1, linearly interpolated at each point of Q2's grid, into Q2[1..t2Pts]; points
		/// outside Q1's time span add 0. Unless Truncate is -1, the point count is first raised
		/// when needed so the grid reaches Q1's end, as round(end / t2Step) + 1. For example, an
		/// end of 1.0 with a step of 0.1 gives 11 points, and Q2 is then resized with two spare
		/// slots. FlagLeft and FlagRight become -1 when Q1's first or last flow exceeds the
		/// threshold.
		/// </summary>
		public static void SumHYG1intoHYG2(double t1Start, double t1Step, int t1Pts, double t1TpH, double[] Q1,
			ref int t2Pts, ref double t2Start, ref double t2Step, ref double[] Q2, ref int FlagLeft, 
			ref int FlagPeak, ref int FlagRight, ref int Truncate)
		{
			double x1,x2,x3;
			double x,y;
			double tstartn;
			double tstart2;
			double trap;
			double tstep1;
			double rtstep1;
			double SMALL = Engine.Current.CalculationSettings.TruncationThreshold;
			double tstep2;
			double BIG = 9999999;
			double roundoff;
			double time;
			double rt2;
			int k;
			int i;
			int j;
			int lastpt;
			int lastpt1;

			roundoff = 0.0001;

			FlagLeft = 0;
			FlagPeak = 0;
			FlagRight = 0;

			if( Q1[ 1 ] > SMALL )
			{
				FlagLeft = -1;
			}
			if( Q1[ t1Pts ] > SMALL )
			{
				FlagRight = -1;
			}

			lastpt1 = t1Pts;
			lastpt = t2Pts;
			tstep1 = t1Step;
			tstep2 = t2Step;
			rtstep1 = t1Start + (lastpt1 - 1) * tstep1;
			tstart2 = t2Start + (lastpt - 1) * tstep2;
			tstartn = t1TpH;

			if( Truncate != -1 )
			{
				if( tstart2 < rtstep1 )
				{
					x = System.Math.Round( (rtstep1 / tstep2), 0, MidpointRounding.AwayFromZero ) + 1;
					x1 = (int)x;
					t2Pts = ( (int) x1 );
				}

				Array.Resize( ref Q2, t2Pts + 2 + 1 );
			}

			for( k = 1; k <= t2Pts; k++ )
			{
				time = t2Start + tstep2 * (k - 1);
				if( System.Math.Abs( time - tstartn ) < BIG )
				{
					BIG = System.Math.Abs( time - tstartn );
				}
				if( time < t1Start )
				{
					trap = 0.0;
				}
				else if( time > rtstep1 )
				{
					trap = 0.0;
				}
				else if( time == 0.0 && t1Start == 0.0 && tstep1 == 0.0 )
				{
					trap = 0.0;
				}
				else
				{
					// The search starts two steps before the estimated index (at least 1) and
					// moves forward until point i lies after time or Q1's last point is reached.
					x = (time - t1Start) / tstep1;

					if( x < 0.0 )
					{
						x2 = (int)System.Math.Ceiling(x);
						j = (int)x2;
					}
					else
					{
						x3 = (int) System.Math.Floor(x);
						j = (int)x3 ;
					}

					x = 2.0;
					j = ( j - (int) x );
					if( j < 1 )
					{
						j = 1;
					}

					rt2 = 0.0;

					i = j - 1;
					while( rt2 <= time && i < t1Pts )
					{
						i++;
						rt2 = t1Start + tstep1 * (i - 1);
					}

					// A time at Q1's first point takes that flow directly. Otherwise the code
					// interpolates between points i-1 and i, treating an offset within 0.0001 as
					// zero.
					if( i == 1 )
					{
						trap = Q1[ 1 ];
					}
					else
					{
						y = rt2 - tstep1;
						x = time - y;
						if( System.Math.Abs( x ) <= roundoff )
						{
							x = 0.0;
						}
						trap = Q1[ i - 1 ] + (x / (rt2 - y)) * (Q1[ i ] - Q1[ i - 1 ]);
					}

					if( trap < 0.0 && System.Math.Abs( trap ) < SMALL )
					{
						trap = 0.0;
					}
				}

				Q2[ k ] = Q2[ k ] + trap;
			}
		}
		#endregion

		#region ChangeHYGtimeIncrement

		/// <summary>
		/// Resamples Q onto the grid from NewStart to NewEnd at NewStep and replaces Q and the Org
		/// values with the result. If IsDataOK is false after the check, everything is left
		/// unchanged. Truncate -1 stops SumHYG1intoHYG2 from resizing QQ, so the result keeps
		/// exactly npts points.
		/// </summary>
		public static void ChangeHYGtimeIncrement(ref double[] Q, ref int OrgPts, ref double OrgStart, ref double OrgStep, 
			ref double OrgEnd, double NewStart, double NewStep, double NewEnd)
		{
			int i;
			int Truncate;
			int FlagLeft;
			int FlagRight;
			int FlagPeak;
			int npts = 0;
			int nnpts = 0;

			HydrographLibrary.CheckHYGincrInput( NewStart, NewStep, NewEnd, ref nnpts, ref npts );

			if( !Engine.Current.IsDataOK )
			{
				return;
			}
			
			double[] QQ = new double[ npts + 2 ];  //double min and double check range 

			for( i = 1; i <= npts; i++ )
			{
				QQ[ i ] = 0.0;
			}

			Truncate = -1;
			FlagLeft = 0;
			FlagRight = 0;
			FlagPeak = 0;

			HydrographLibrary.SumHYG1intoHYG2( OrgStart, OrgStep, OrgPts, 0.0, Q, ref npts, 
				ref NewStart, ref NewStep, ref QQ, ref FlagLeft, ref FlagPeak, ref FlagRight, ref Truncate );

			OrgStart = NewStart;
			OrgStep = NewStep;
			OrgEnd = NewEnd;
			OrgPts = npts;

			Q = new double[ OrgPts + 1 + 1 ];  //double min and double check range 
			System.Array.Copy( QQ, 1, Q, 1, npts );

			if( Q[ 1 ] >= 0.01 )
			{
				FlagLeft = -1;
			}

			if( Q[ npts] >= 0.01 )
			{
				FlagRight = -1;
			}
		}

		#endregion

		#region SolveSplitHYGvolume 

		/// <summary>
		/// Splits one step whose flow crosses zero. ti is the linear time to the crossing, and each
		/// side's volume is a triangle times factor. Example: step 10, Q1 -2, Q2 6 give ti 2.5,
		/// VolLt -2.5 and VolRt 22.5. When Q1 equals Q2, ti keeps the value the caller passed in.
		/// </summary>
		public static void SolveSplitHYGvolume(double Tstep, double Q1, double Q2, 
			ref double VolLt, ref double VolRt, ref double ti, double factor)
		{
			if( Q2 - Q1 != 0 )
			{
				ti = Tstep * ( (0.0 - Q1) / ( Q2 - Q1 ));
			}

			VolLt = 0.5 * (Q1 * (ti * factor));
			VolRt = 0.5 * (Q2 * ( (Tstep - ti) * factor ));
		}
		#endregion

		#region CheckHYGincrInput; check to see that: ToFinish > ToStart

		/// <summary>
		/// A start after the end, more than 40000 whole steps, or a DataOK already set to -1 marks
		/// the engine data bad and leaves NewPts unchanged. This method never sets IsDataOK to
		/// true.
		/// </summary>
		public static void CheckHYGincrInput(double NewStart, double NewStep, double NewEnd, ref int nNewPts, ref int NewPts)
		{
			nNewPts = (int)( Convert.ToDouble( NewEnd - NewStart ) / NewStep );

			if( NewStart > NewEnd )
			{
				Engine.Current.DataOK = -1;
				Engine.Current.IsDataOK = false;
				return;
			}

			if( nNewPts > 40000 )
			{
				Engine.Current.DataOK = -1;
				Engine.Current.IsDataOK = false;
				return;
			}

			if( Engine.Current.DataOK == -1 )
			{
				Engine.Current.DataOK = -1;
				Engine.Current.IsDataOK = false;
				return;
			}

			// A point is added when the last grid point misses NewEnd by more than 0.001. For
			// example, start 0, step 0.3, end 1.0 and a count of 4 put the last point at 0.9, so
			// the count becomes 5.
			NewPts = MathLibrary.GetRowCount( NewStart, NewStep, NewEnd, 4 );
			if( Math.Abs(NewStart + Convert.ToDouble( NewPts - 1 ) * NewStep - NewEnd ) > 0.001 )
			{
				NewPts = NewPts + 1;
			}
		}
		#endregion
	}
}
