/*
 * Holds the geometry of one profile segment (left and right stations, top elevations, inverts and
 * ground) together with the unit and decimal-digit settings used to show its values. The
 * constructor fills only the left station and the unit and digit settings, so every other geometry
 * value stays at 0 until a caller assigns it. Ground elevations at each end are read from the
 * ground point array, or from the single ground elevation while that array is empty. Length is
 * derived from the two stations whenever it is read, so it always follows the latest station
 * values.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
	/// <summary>
	/// A data storage class for the ProfileComponent object
	/// </summary>
	public class ProfileComponent
	{
		/// <summary>
		/// After construction RightStation is still 0, so Length reads as the absolute left station
		/// until RightStation is set; for example, a left station of 150 gives a Length of 150.
		/// </summary>
		public ProfileComponent(double aleftStation, Unit astationUnit, int astationDecimalDigits, 
			Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, 
			Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
		{
			LeftStation = aleftStation;
			StationUnit = astationUnit;
			ElevationUnit = aelevationUnit;
			DischargeUnit = adischargeUnit;
			SlopeUnit = aslopeUnit;
			RiseUnit = ariseUnit;
			StationDecimalDigits = astationDecimalDigits;
			ElevationDecimalDigits = aelevationDecimalDigits;
			DischargeDecimalDigits = adischargeDecimalDigits;
			SlopeDecimalDigits = aslopeDecimalDigits;
			RiseDecimalDigits = ariseDecimalDigits;
		}

		#region Accessors

		#region PlotEntities Data Storage

		public double LeftStation
		{
			get
			{
				return m_leftStation;
			}
			set
			{
				m_leftStation = value;
			}
		}

		public double RightStation
		{
			get
			{
				return m_rightStation;
			}
			set
			{
				m_rightStation = value;
			}
		}

		public double LeftTopElevation
		{
			get
			{
				return m_leftTopElevation;
			}
			set
			{
				m_leftTopElevation = value;
			}
		}

		public double RightTopElevation
		{
			get
			{
				return m_rightTopElevation;
			}
			set
			{
				m_rightTopElevation = value;
			}
		}

		/// <summary>
		/// The left ground elevation.  Either the value stored in the GroundSingleElevation variable
		/// or the left element of the GroundPoints array
		/// </summary>
		public double LeftGroundElevation
		{
			get
			{
				// An empty array is the initial state, so the single elevation applies until
				// ground points are assigned; for example, with no points and
				// GroundSingleElevation 42.5, both ends report 42.5.
				if (GroundPoints.Length == 0)
				{
					return GroundSingleElevation;
				}
				else
				{
					return GroundPoints[0].Y;
				}
			}
		}

		/// <summary>
		/// The right ground elevation.  Either the value stored in the GroundSingleElevation variable
		/// or the right element of the GroundPoints array
		/// </summary>
		public double RightGroundElevation
		{
			get
			{
				if (GroundPoints.Length == 0)
				{
					return GroundSingleElevation;
				}
				else
				{
					// Takes the Y of the last point, so a single-point array gives the same
					// elevation at both ends.
					return GroundPoints[GroundPoints.Length - 1].Y;
				}
			}
		}

		public double GroundSingleElevation
		{
			get
			{
				return m_groundSingleElevation;
			}
			set
			{
				m_groundSingleElevation = value;
			}
		}

		public GeometryPoint[] GroundPoints
		{
			get
			{
				return m_groundPoints;
			}
			set
			{
				m_groundPoints = value;
			}
		}

		public double LeftInvert
		{
			get
			{
				return m_leftInvert;
			}
			set
			{
				m_leftInvert = value;
			}
		}

		public double RightInvert
		{
			get
			{
				return m_rightInvert;
			}
			set
			{
				m_rightInvert = value;
			}
		}

		/// <summary>
		/// Gives the distance regardless of direction; for example, a left station of 120 and a
		/// right station of 100 give a SignedLength of -20 and a Length of 20.
		/// </summary>
		public double Length
		{
			get
			{
				return Math.Abs(SignedLength);
			}
		}

		/// <summary>
		/// This is negative when the right station is below the left one, and 0 when both stations
		/// are equal.
		/// </summary>
		public double SignedLength
		{
			get
			{
				return RightStation - LeftStation;
			}
		}

		#endregion

		#region Unit Data Storage

		public Unit StationUnit
		{
			get
			{
				return m_stationUnit;
			}
			set
			{
				m_stationUnit = value;
			}
		}

		public Unit ElevationUnit
		{
			get
			{
				return m_elevationUnit;
			}
			set
			{
				m_elevationUnit = value;
			}
		}

		public Unit DischargeUnit
		{
			get
			{
				return m_dischargeUnit;
			}
			set
			{
				m_dischargeUnit = value;
			}
		}

		public Unit SlopeUnit
		{
			get
			{
				return m_slopeUnit;
			}
			set
			{
				m_slopeUnit = value;
			}
		}

		public Unit RiseUnit
		{
			get
			{
				return m_riseUnit;
			}
			set
			{
				m_riseUnit = value;
			}
		}

		public int StationDecimalDigits
		{
			get
			{
				return m_stationDecimalDigits;
			}
			set
			{
				m_stationDecimalDigits = value;
			}
		}

		public int ElevationDecimalDigits
		{
			get
			{
				return m_elevationDecimalDigits;
			}
			set
			{
				m_elevationDecimalDigits = value;
			}
		}

		public int DischargeDecimalDigits
		{
			get
			{
				return m_dischargeDecimalDigits;
			}
			set
			{
				m_dischargeDecimalDigits = value;
			}
		}

		public int SlopeDecimalDigits
		{
			get
			{
				return m_slopeDecimalDigits;
			}
			set
			{
				m_slopeDecimalDigits = value;
			}
		}

		public int RiseDecimalDigits
		{
			get
			{
				return m_riseDecimalDigits;
			}
			set
			{
				m_riseDecimalDigits = value;
			}
		}

		#endregion

		#endregion

		#region Declarations
		private int m_stationDecimalDigits;
		private int m_elevationDecimalDigits;
		private int m_dischargeDecimalDigits;
		private int m_slopeDecimalDigits;
		private int m_riseDecimalDigits;
		private double m_leftStation;
		private double m_rightStation;
		private double m_leftTopElevation;
		private double m_rightTopElevation;
		/// <summary>
		/// Starts as an empty array rather than null so that the ground elevation getters can check
		/// Length and fall back to GroundSingleElevation.
		/// </summary>
		private GeometryPoint[] m_groundPoints = new GeometryPoint[0];
		private double m_groundSingleElevation;
		private double m_leftInvert;
		private double m_rightInvert;
		private Unit m_stationUnit;
		private Unit m_elevationUnit;
		private Unit m_dischargeUnit;
		private Unit m_slopeUnit;
		private Unit m_riseUnit;
		#endregion
	}
}
