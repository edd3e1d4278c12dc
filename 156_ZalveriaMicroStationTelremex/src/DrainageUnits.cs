/*
 * Picks unit codes for drainage quantities from one metric switch fixed at construction. A
 * separate survey-feet setting affects only imperial lengths. Each property is a plain two-way
 * choice, except LengthUnit, which has three outcomes, and the two slope properties, which ignore
 * the switch.
 */
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex
{
	public partial class DrainageUnits
	{
		/// <summary>
		/// m_isSurveyFeet is cleared before CheckForSurveyFeet runs, so that call starts from
		/// false.
		/// </summary>
		public DrainageUnits(bool metric)
		{
			m_isSurveyFeet = false;
			m_metric = metric;
			CheckForSurveyFeet();
		}

		#region Class Members

		bool m_isSurveyFeet;
		bool m_metric;

		#endregion

		/// <summary>
		/// Gets/Sets if the user had selected US Survey Feet as a drainage unit
		/// </summary>
		public bool SurveyFeet
		{
			get{return m_isSurveyFeet;}
			set{m_isSurveyFeet = value;}
		}

		public UnitConversionManager.UnitIndex AreaUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.Acres;
				}
				else
				{
					return UnitConversionManager.UnitIndex.Hectares;
				}
			}
		}

		public UnitConversionManager.UnitIndex SubLengthUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.Inches;
				}
				else
				{
					return UnitConversionManager.UnitIndex.Millimeters;
				}
			}
		}

		public UnitConversionManager.UnitIndex LengthUnit
		{
			get
			{
				// Metric takes priority over survey feet: metric gives Meters even when SurveyFeet
				// is true. Imperial gives Feet, or USSurveyFoot when SurveyFeet is true.
				if(m_metric)
				{
					return UnitConversionManager.UnitIndex.Meters;
				}
				if(!m_isSurveyFeet)
				{
					return UnitConversionManager.UnitIndex.Feet;
				}
				else
				{
					return UnitConversionManager.UnitIndex.USSurveyFoot;
				}
			}
		}

		public UnitConversionManager.UnitIndex DischargeUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.CFS;
				}
				else
				{
					return UnitConversionManager.UnitIndex.CubicMetersPerSecond;
				}
			}
		}

		public UnitConversionManager.UnitIndex VelocityUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
				}
				else
				{
					return UnitConversionManager.UnitIndex.VelocityMetersPerSecond;
				}
			}
		}

		public UnitConversionManager.UnitIndex IntensityUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.InchesPerHour;
				}
				else
				{
					return UnitConversionManager.UnitIndex.MilliMetersPerHour;
				}
			}
		}

		public UnitConversionManager.UnitIndex SlopeUnit
		{
			// Both slope properties return the same fixed unit for metric and imperial alike.
			get{return UnitConversionManager.UnitIndex.PercentSlope;}
		}

		public UnitConversionManager.UnitIndex LongSlopeUnit
		{
			get{return UnitConversionManager.UnitIndex.PercentPercent;}
		}
	}
}
