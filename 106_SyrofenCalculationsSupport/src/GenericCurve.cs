/*
 * Holds a curve of (x, y) points and interpolates linearly in either direction. Each constructor
 * that takes data copies it and sorts the pairs by x with Array.Sort, so every y stays with its x.
 * It then builds mirror arrays holding the same pairs sorted by y. InterpolateForKnownX reads the
 * x-sorted arrays, InterpolateForKnownY reads the y-sorted mirrors, and the indexed accessors
 * expose both orders.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.Calculations.Support
{
	public class GenericCurve
	{
		#region Protected Data

		protected double[] m_xValues;
		protected double[] m_yValues;

		/// <summary>
		/// These hold the same pairs as m_xValues and m_yValues, reordered by ascending y.
		/// </summary>
		protected double[] m_xValuesMirror;
		protected double[] m_yValuesMirror;

		#endregion

		#region Constructor

		/// <summary>
		/// Leaves every array null, so Count and the other readers need the arrays assigned first.
		/// </summary>
		public GenericCurve()
		{
		}

		/// <summary>
		/// yValues needs at least as many entries as xValues; any extra y entries are ignored.
		/// </summary>
		public GenericCurve( double[] xValues, double[] yValues )
		{
			this.m_xValues = new double[xValues.Length];
			this.m_yValues = new double[xValues.Length];

			for ( int index = 0; index < xValues.Length; index++ )
			{
				this.m_xValues[index] = xValues[index];
				this.m_yValues[index] = yValues[index];
			}

			Array.Sort( this.m_xValues, this.m_yValues );

			this.InitializeValuesMirror();
		}

		public GenericCurve( int count, IUnitizedField xValuesField, IUnitizedField yValuesField )
		{
			this.m_xValues = new double[count];
			this.m_yValues = new double[count];

			for ( int index = 0; index < count; index++ )
			{
				this.m_xValues[index] = xValuesField.GetDoubleValue( index );
				this.m_yValues[index] = yValuesField.GetDoubleValue( index );
			}

			Array.Sort( this.m_xValues, this.m_yValues );

			this.InitializeValuesMirror();
		}

		/// <summary>
		/// Values are scaled as they are read, so sorting and both orders use the scaled values.
		/// </summary>
		public GenericCurve( int count, IUnitizedField xValuesField, IUnitizedField yValuesField, double xMultiplier, double yMultiplier )
		{
			this.m_xValues = new double[count];
			this.m_yValues = new double[count];

			for ( int index = 0; index < count; index++ )
			{
				this.m_xValues[index] = xValuesField.GetDoubleValue( index ) * xMultiplier;
				this.m_yValues[index] = yValuesField.GetDoubleValue( index ) * yMultiplier;
			}

			Array.Sort( this.m_xValues, this.m_yValues );

			this.InitializeValuesMirror();
		}

		#endregion

		#region Public Methods

		public bool ValidatePoints( int minimumNumber )
		{
			return ( this.m_xValues.Length >= minimumNumber );
		}

		public double XSortedByX( int index )
		{
			return this.m_xValues[index];
		}

		public double YSortedByX( int index )
		{
			return this.m_yValues[index];
		}

		public double XSortedByY( int index )
		{
			return this.m_xValuesMirror[index];
		}

		public double YSortedByY( int index )
		{
			return this.m_yValuesMirror[index];
		}

		#endregion

		#region Public Properties

		public int Count
		{
			get
			{
				return this.m_xValues.Length;
			}
		}

		#endregion

		#region Protected Methods

		protected bool ValidateDuplicatePointsX()
		{
			return ValidateDuplicatePoints( this.m_xValues );
		}

		protected bool ValidateDuplicatePointsY()
		{
			return ValidateDuplicatePoints( this.m_yValues );
		}

		/// <summary>
		/// Takes the first point whose x is at or above X and clamps that index to 1..Count-1, so
		/// inputs past either end are extrapolated from the first or last segment. It then returns
		/// y0 + slope*(X - x0). With points (0,0),(2,4),(4,6) and X=3, the segment is 2..4 with
		/// slope 1, giving 5. X=-1 uses slope 2 and gives -2. At least two points are needed.
		/// </summary>
		protected double InterpolateForKnownX( double X )
		{
			double new_pointX, new_pointY;

			int index = 0;
			foreach ( double pointX in m_xValues )
			{
				if ( pointX >= X )
				{
					break;
				}
				index++;
			}
			if ( 0 == index )
			{
				index = 1;
			}
			else if ( index == m_xValues.Length )
			{
				index--;
			}

			int start_position = index - 1;

			new_pointY = ( m_yValues[index] - m_yValues[start_position] ) / ( m_xValues[index] - m_xValues[start_position] );

			new_pointX = m_yValues[start_position] - ( m_xValues[start_position] * new_pointY ) + ( new_pointY * X );

			return new_pointX;
		}

		/// <summary>
		/// Works like InterpolateForKnownX but on the y-sorted mirrors, returning x for a given Y.
		/// </summary>
		protected double InterpolateForKnownY( double Y )
		{
			double new_pointX, new_pointY;

			int index = 0;
			foreach ( double pointY in m_yValuesMirror )
			{
				if ( pointY >= Y )
				{
					break;
				}
				index++;
			}

			if ( 0 == index )
			{
				index = 1;
			}
			else if ( index == m_yValuesMirror.Length )
			{
				index--;
			}

			int start_position = index - 1;

			new_pointY = ( m_xValuesMirror[index] - m_xValuesMirror[start_position] ) / ( m_yValuesMirror[index] - m_yValuesMirror[start_position] );

			new_pointX = m_xValuesMirror[start_position] - ( m_yValuesMirror[start_position] * new_pointY ) + ( new_pointY * Y );

			return new_pointX;
		}

		/// <summary>
		/// Must run after m_xValues and m_yValues are final, since later changes to them do not
		/// reach the mirrors.
		/// </summary>
		protected void InitializeValuesMirror()
		{
			this.m_xValuesMirror = new double[this.m_xValues.Length];
			this.m_yValuesMirror = new double[this.m_yValues.Length];

			for ( int index = 0; index < this.m_xValues.Length; index++ )
			{
				this.m_xValuesMirror[index] = this.m_xValues[index];
				this.m_yValuesMirror[index] = this.m_yValues[index];
			}

			Array.Sort( this.m_yValuesMirror, this.m_xValuesMirror );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Compares each entry with every earlier one using exact equality. It returns false at the
		/// first repeat and true when there is none, including for an empty array.
		/// </summary>
		private bool ValidateDuplicatePoints( double[] points )
		{
			int count = points.Length;
			for ( int index = 0; index < count; index++ )
			{
				int pointer = 0;
				if ( index > 0 )
				{
					double curentPoint = points[index];
					while ( pointer < index )
					{
						if ( points[pointer] == curentPoint )
						{
							return false;
						}
						pointer++;
					}
				}
			}
			return true;
		}

		#endregion
	}
}
