/*
 * Builds an elevation–width table for an irregular channel cross-section given as parallel
 * position and elevation arrays. GetElevationWidthCurve finds the bank points, keeps the distinct
 * elevations between them up to the lower bank, and computes the section width at each. It stores
 * the bank indices, the lower bank elevation and the sorted elevations in fields that the private
 * width helpers read, so those helpers only give results after it has set them. Elevations within
 * SmallValue of each other count as equal.
 */
using System;
using System.Collections;
using System.Diagnostics;


namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class IrregularChannelElevationWidthConverter
	{
		#region Private Fields

		private readonly double[] positions;
		private readonly double[] elevations;
		/// <summary>
		/// Tolerance for every elevation comparison, used both when finding the banks and when
		/// merging near-equal elevations.
		/// </summary>
		private const double SmallValue = 0.001;
		private readonly ArrayList elevList;

		private double leftBankElev;
		private double rightBankElev;
		private double lowerBankElev;

		private double[] sortedElevs;

		private int leftBankIndex;
		private int rightBankIndex;

		#endregion Private Fields

		public IrregularChannelElevationWidthConverter( double[] positions, double[] elevations )
		{
			this.positions = positions;
			this.elevations = elevations;
			elevList = new ArrayList( elevations.Length );
		}

		/// <summary>
		/// Example: positions 0,2,4,6 with elevations 5,1,1,5 give elevs 1,5 and widths 2,6.
		/// </summary>
		public void GetElevationWidthCurve( out double[] elevs, out double[] widths )
		{
			GetChannelLeftRightBankIndex( out leftBankIndex, out rightBankIndex );
			if ( elevations.Length == 0 )
			{
				elevs = elevations;
				widths = elevs;
			}
			else
			{
				leftBankElev = elevations[ leftBankIndex ];
				rightBankElev = elevations[ rightBankIndex ];

				lowerBankElev = (leftBankElev < rightBankElev) ? leftBankElev : rightBankElev;

				for( int i = leftBankIndex; i < (rightBankIndex + 1); i++ )
					elevList.Add( elevations[ i ] );
				// Only elevList is sorted; the elevations and positions arrays keep their order,
				// which the width helpers scan point by point.
				elevList.Sort(); // NOTE: should not change order of other arrays
				RemoveDuplicatedAndHigherThanLowerBankElevations();
				sortedElevs = (double[])elevList.ToArray( typeof( double ) );
				Debug.Assert( sortedElevs.Length <= (rightBankIndex - leftBankIndex + 1) );
				elevs = sortedElevs;

				widths = new double[ sortedElevs.Length ];

				for( int i = 0; i < elevs.Length; i++ )
					widths[ i ] = GetWidthAtElevation( i );
			}
		}

		#region Private Methods

		/// <summary>
		/// The left bank is the first point followed by a drop of more than SmallValue, and the
		/// right bank is the last point preceded by such a rise, so flat stretches at either end
		/// are left out. With no such drop or rise, the defaults span the whole section.
		/// </summary>
		void GetChannelLeftRightBankIndex( out int leftBankIndex, out int rightBankIndex )
		{
			// by default, the channel is regular if cannot find bank point
			leftBankIndex = 0;
			rightBankIndex = positions.Length - 1;

			bool foundLeftBankIndex = false;
			for( int i = 0; !foundLeftBankIndex && i < positions.Length - 1; i++ )
			{
				if ( elevations[ i ] > elevations[ i + 1 ] + SmallValue )
				{
					leftBankIndex = i;
					foundLeftBankIndex = true;
				}
			}

			bool foundRightBankIndex = false;
			for( int i = positions.Length - 1; !foundRightBankIndex && i > 0; i-- )
			{
				if ( elevations[ i ] > elevations[ i - 1 ] + SmallValue )
				{
					rightBankIndex = i;
					foundRightBankIndex = true;
				}
			}
		}

		/// <summary>
		/// Compares each entry with the kept one before it and advances only when nothing is
		/// removed; the first, lowest entry always stays. Example: 1.0, 1.0005, 2.0, 3.0 with lower
		/// bank 2.5 leave 1.0, 2.0.
		/// </summary>
		void RemoveDuplicatedAndHigherThanLowerBankElevations()
		{
			int index = 1;
			while( index < elevList.Count )
			{
				double prev = (double)elevList[ index - 1 ];
				double elev = (double)elevList[ index ];
				if ( elev - prev < SmallValue  || elev > lowerBankElev )
					elevList.RemoveAt( index );
				else
					index++;
			}
		}

		double GetWidthAtElevation( int index )
		{
			if ( index == 0 )
				return GetLowestElevationWidth();
			else
				return GetWidthAtElevationIndex( index );
		}

		// get lowest elevation width
		double GetLowestElevationWidth()
		{
			// Sums the horizontal length of each consecutive pair of points that are both at the
			// bottom elevation, so a single low point gives 0. Example: elevations 5,1,1,5 at
			// positions 0,2,4,6 give 4 - 2 = 2.
			double width = 0.0;
			bool foundLastLowestElev = false;
			for( int i = leftBankIndex; i < (rightBankIndex + 1) ; i++ )
			{
				if ( Math.Abs( elevations[ i ] - sortedElevs[ 0 ] ) < SmallValue )
				{
					if ( foundLastLowestElev )
					{
						width = width + positions[ i ] - positions[ i - 1 ];
					}
					foundLastLowestElev = true;
				}
				else
					foundLastLowestElev = false;
			}

			return width;
		}

		/// <summary>
		/// Scanning from the left bank, pairs each falling segment that crosses the elevation with
		/// the next rising segment that crosses it, and sums the gaps between them, so separate
		/// wetted parts of the section add up.
		/// </summary>
		private double GetWidthAtElevationIndex(int indexOfElevation)
		{
			double width = 0.0;
			double elevation = sortedElevs[ indexOfElevation ];

			bool stopForNoMorePosition = false;
			int currPositionIndex = leftBankIndex;
			while( !stopForNoMorePosition )
			{
                bool foundDownSidePosition;
				double downSidePosi;
                // The returned index is past the found segment, so each search starts further
                // right, and the loop ends when no falling crossing remains before the right bank.
                GetDownSidePositionAtElevationAndAfterPositionIndex(elevation, currPositionIndex, out foundDownSidePosition, out downSidePosi, out currPositionIndex);

				if ( foundDownSidePosition )
				{

					bool foundUpSidePosition;
					double upSidePosi;
					GetUpSidePositionAtElevationAndAfterPositionIndex(elevation, currPositionIndex, out foundUpSidePosition, out upSidePosi, out currPositionIndex);

					width = width + ( upSidePosi - downSidePosi );
				}
				else
					stopForNoMorePosition = true;
			}

			return width;

		}

		private void GetDownSidePositionAtElevationAndAfterPositionIndex(double elevation, int index, out bool foundPosition, out double posi, out int indexAfterFoundPosition)
		{
			bool foundSidePosition = false;
			int tempIndex = index;
			double downSidePosi = -1;
			while( !foundSidePosition && tempIndex < rightBankIndex )
			{
				// The segment must fall by more than SmallValue, and the elevation must lie within
				// SmallValue of its span.
				if ( elevations[ tempIndex ] - SmallValue > elevations[ tempIndex + 1 ] && elevation <= elevations[ tempIndex ] + SmallValue && elevation + SmallValue > elevations[ tempIndex + 1 ] )
				{
					// Linear interpolation along the segment. Example: points (0, 5) and (2, 1) at
					// elevation 3 give 0·2/4 + 2·(-2)/(-4) = 1.
					downSidePosi = positions[ tempIndex ] * ( elevation - elevations[ tempIndex + 1 ] ) /
						( elevations[ tempIndex ] - elevations[ tempIndex + 1 ] ) + positions[ tempIndex + 1 ] *
						( elevation - elevations[ tempIndex ] ) / ( elevations[ tempIndex + 1 ] - elevations[ tempIndex ] );
					foundSidePosition = true;
				}
				else
					tempIndex++;
			}

			foundPosition = foundSidePosition;
			posi = downSidePosi;
			indexAfterFoundPosition = tempIndex + 1;
		}


		private void GetUpSidePositionAtElevationAndAfterPositionIndex(double elevation, int index, out bool foundPosition, out double posi, out int indexAfterFoundPosition)
		{
			bool foundSidePosition = false;
			int tempIndex = index;
			double upSidePosi = -1;
			while( !foundSidePosition && tempIndex < rightBankIndex )
			{
				// Mirrors the falling test, for a segment rising by more than SmallValue.
				if ( elevations[ tempIndex ] + SmallValue < elevations[ tempIndex + 1 ] && elevation + SmallValue > elevations[ tempIndex ] && elevation - SmallValue <= elevations[ tempIndex + 1 ] )
				{
					upSidePosi = positions[ tempIndex ] * ( elevation - elevations[ tempIndex + 1 ] ) / ( elevations[ tempIndex ] - elevations[ tempIndex + 1 ] ) +
						positions[ tempIndex + 1 ] * ( elevation - elevations[ tempIndex ] ) / ( elevations[ tempIndex + 1 ] - elevations[ tempIndex ] );
					foundSidePosition = true;
				}
				else
					tempIndex++;
			}

			foundPosition = foundSidePosition;
			posi = upSidePosi;
			indexAfterFoundPosition = ( tempIndex + 1 );
		}

		#endregion
	}
}
