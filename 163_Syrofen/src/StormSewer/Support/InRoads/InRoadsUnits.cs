/*
 * Maps the project's metric and US-survey-foot flags to the unit indices that the InRoads
 * processors assign to their fields. Only LengthUnit looks at the survey flag, and the metric flag
 * takes precedence over it. For example, (false, true) gives USSurveyFoot for length but
 * SquareFeet, Inches and CFS for the other quantities.
 */
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads {
	public class InRoadsUnits {
		private bool m_isMetric;
		private bool m_isUSSurvey;

		public InRoadsUnits(bool isMetric, bool isUSSurveyFeet) {
			m_isMetric = isMetric;
			m_isUSSurvey = isUSSurveyFeet;
		}

		/// <summary>
		/// This changes the flags in place. Fields that already received a unit keep it, because
		/// the processors assign the enum value when they register the field.
		/// </summary>
		public void SetUnits(bool isMetric, bool isUSSurveyFeet) {
			m_isMetric = isMetric;
			m_isUSSurvey = isUSSurveyFeet;
		}

		public UnitConversionManager.UnitIndex AreaUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.SquareFeet;
				}
				else {
					ret = UnitConversionManager.UnitIndex.SquareMeters;
				}
				return ret;
			}
		}
		/// <summary>
		/// Example: when isMetric is true this returns Meters, whatever the survey flag says.
		/// </summary>
		public UnitConversionManager.UnitIndex LengthUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (m_isMetric) {
					ret = UnitConversionManager.UnitIndex.Meters;
				} else if (!m_isUSSurvey) {
					ret = UnitConversionManager.UnitIndex.Feet;
				} else {
					ret = UnitConversionManager.UnitIndex.USSurveyFoot;
				}
				return ret;
			}
		}
		public UnitConversionManager.UnitIndex DimensionUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.Inches;
				}
				else {
					ret = UnitConversionManager.UnitIndex.Millimeters;
				}
				return ret;
			}
		}
		public UnitConversionManager.UnitIndex DischargeUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.CFS;
				}
				else {
					ret = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
				}
				return ret;
			}
		}
		public UnitConversionManager.UnitIndex VelocityUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
				}
				else {
					ret = UnitConversionManager.UnitIndex.MetersPerSecond;
				}
				return ret;
			}
		}
		/// <summary>
		/// Intensity and infiltration map to the same units in both systems.
		/// </summary>
		public UnitConversionManager.UnitIndex IntensityUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.InchesPerHour;
				}
				else {
					ret = UnitConversionManager.UnitIndex.MilliMetersPerHour;
				}
				return ret;
			}
		}
		public UnitConversionManager.UnitIndex InfiltrationUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.InchesPerHour;
				}
				else {
					ret = UnitConversionManager.UnitIndex.MilliMetersPerHour;
				}
				return ret;
			}
		}
		/// <summary>
		/// Declared without an access modifier, so these two properties are private to this class.
		/// </summary>
		bool IsMetric {
			get {
				return m_isMetric;
			}
		}
		bool IsUSSurvey {
			get { 
				return m_isUSSurvey;
			}
		}
	}
}
