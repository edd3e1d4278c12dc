using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads {
	/// <summary>
	/// Picks unit indices from two flags: metric takes priority, and the survey-foot flag only
	/// matters for plain lengths.
	/// </summary>
	public class InRoadsUnits {
		private bool m_isMetric;
		private bool m_isUSSurvey;

		public InRoadsUnits(bool isMetric, bool isUSSurveyFeet) {
			m_isMetric = isMetric;
			m_isUSSurvey = isUSSurveyFeet;
		}

		public void SetUnits(bool isMetric, bool isUSSurveyFeet) {
			m_isMetric = isMetric;
			m_isUSSurvey = isUSSurveyFeet;
		}

		public UnitConversionManager.UnitIndex AreaUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.LengthSq_Ft;
				}
				else {
					ret = UnitConversionManager.UnitIndex.LengthSq_M;
				}
				return ret;
			}
		}
		/// <summary>
		/// Length is the only quantity with three outcomes; area, dimension, discharge, velocity
		/// and rates use the same foot-based unit whether or not survey feet are chosen.
		/// </summary>
		public UnitConversionManager.UnitIndex LengthUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (m_isMetric) {
					ret = UnitConversionManager.UnitIndex.Length_M;
				} else if (!m_isUSSurvey) {
					ret = UnitConversionManager.UnitIndex.Length_Ft;
				} else {
					ret = UnitConversionManager.UnitIndex.Length_USSurveyFt;
				}
				return ret;
			}
		}
		/// <summary>
		/// Small dimensions use FtIn or MM rather than the plain length unit.
		/// </summary>
		public UnitConversionManager.UnitIndex DimensionUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.FtIn;
				}
				else {
					ret = UnitConversionManager.UnitIndex.MM;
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
					ret = UnitConversionManager.UnitIndex.CMS;
				}
				return ret;
			}
		}
		public UnitConversionManager.UnitIndex VelocityUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.FtPerS;
				}
				else {
					ret = UnitConversionManager.UnitIndex.MPerS;
				}
				return ret;
			}
		}
		public UnitConversionManager.UnitIndex IntensityUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.InchPerHr;
				}
				else {
					ret = UnitConversionManager.UnitIndex.MMPerHr;
				}
				return ret;
			}
		}
		/// <summary>
		/// Infiltration uses the same rate units as intensity.
		/// </summary>
		public UnitConversionManager.UnitIndex InfiltrationUnit {
			get {
				UnitConversionManager.UnitIndex ret;
				if (!m_isMetric) {
					ret = UnitConversionManager.UnitIndex.InchPerHr;
				}
				else {
					ret = UnitConversionManager.UnitIndex.MMPerHr;
				}
				return ret;
			}
		}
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
