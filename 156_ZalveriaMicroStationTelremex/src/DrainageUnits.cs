using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex
{
	public partial class DrainageUnits
	{
		/// <summary>
		/// Metric selects SI units for every property below; survey feet only changes LengthUnit,
		/// and only when metric is false.
		/// </summary>
		public DrainageUnits(bool metric)
		{
			m_isSurveyFeet = false;
			m_metric = metric;
			// CheckForSurveyFeet is declared in another part of this partial class and may set the
			// survey-feet flag, so it runs after the flag is reset to false.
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
					return UnitConversionManager.UnitIndex.uiUSAcres;
				}
				else
				{
					return UnitConversionManager.UnitIndex.uiSIHectares;
				}
			}
		}

		public UnitConversionManager.UnitIndex SubLengthUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.uiUSInches;
				}
				else
				{
					return UnitConversionManager.UnitIndex.uiSIMillimeters;
				}
			}
		}

		/// <summary>
		/// Metric wins over the survey-feet flag: with metric true the result is meters even when
		/// SurveyFeet is true.
		/// </summary>
		public UnitConversionManager.UnitIndex LengthUnit
		{
			get
			{
				if(m_metric)
				{
					return UnitConversionManager.UnitIndex.uiSIMeters;
				}
				if(!m_isSurveyFeet)
				{
					return UnitConversionManager.UnitIndex.uiUSFeet;
				}
				else
				{
					return UnitConversionManager.UnitIndex.uiUSSurveyFeet;
				}
			}
		}

		public UnitConversionManager.UnitIndex DischargeUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.uiUSCFS;
				}
				else
				{
					return UnitConversionManager.UnitIndex.uiSICubicMetersPerSecond;
				}
			}
		}

		public UnitConversionManager.UnitIndex VelocityUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.uiUSFeetPerSecond;
				}
				else
				{
					return UnitConversionManager.UnitIndex.uiSIMetersPerSecond;
				}
			}
		}

		public UnitConversionManager.UnitIndex IntensityUnit
		{
			get
			{
				if(!m_metric)
				{
					return UnitConversionManager.UnitIndex.uiUSInchesPerHour;
				}
				else
				{
					return UnitConversionManager.UnitIndex.uiSIMillimetersPerHour;
				}
			}
		}

		/// <summary>
		/// Slope units do not depend on the metric setting.
		/// </summary>
		public UnitConversionManager.UnitIndex SlopeUnit
		{
			get{return UnitConversionManager.UnitIndex.uiPercent;}
		}

		public UnitConversionManager.UnitIndex LongSlopeUnit
		{
			get{return UnitConversionManager.UnitIndex.uiPercentPerHundred;}
		}
	}
}
