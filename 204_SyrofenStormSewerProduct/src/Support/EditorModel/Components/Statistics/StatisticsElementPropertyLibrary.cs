/*
 * Maps a statistics selection (its object category, numeric variable type, statistic method and
 * event time period) to the unit, numeric formatter name and localized label used to present that
 * statistic. The label methods build text from localized strings, and GetDisplayLabel and
 * GetDurationLabel combine those parts. Catchment, node and link variable types beyond the fixed
 * hydraulic ones are treated as pollutant entries, whose names come from the data set's pollutant
 * manager. Unit and formatter lookups come in pairs: one for the computed result, which depends on
 * the statistic method, one for the raw variable, which mostly does not, and one for minimum event
 * volume. SetVariableTypes writes derived flags and indices back onto the selection instead of
 * returning a value. Unmatched combinations give Unit.None or cubic feet from unit lookups, null
 * or a one-decimal default from formatter lookups, and an empty string from text lookups.
 */
#region

using System;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	/// <summary>
	/// Has only static lookups and no fields of its own, so each result depends on the selection
	/// passed in, the current text resources and, for pollutant names, the data set.
	/// </summary>
	internal class StatisticsElementPropertyLibrary
	{
		/// <summary>
		/// Builds the full label from three localized parts in a fixed order: time period,
		/// statistic, then variable. A part may be an empty string when its enum value or variable
		/// type is not matched, and the template is still filled with it.
		/// </summary>
		public static string GetDisplayLabel(StatsSelection statsSelect, IDomainDataSet domainDataSet)
		{
			string eventPeriod = GetEventTimePeriodString(statsSelect);
			string eventStatistic = GetEventStatisticString(statsSelect);
			// Takes the data set because pollutant variable types are named from the active
			// scenario's pollutant list.
			string variable = GetVariableString(statsSelect, domainDataSet);
			
			// The three-slot template receives the parts in the order built above.
			return TextManager.Current["StatisticsResultLabel3Variables", new string[] {eventPeriod, eventStatistic, variable}];
		}

		public static string GetDurationLabel(StatsSelection statsSelect)
		{
			string eventPeriod = GetEventTimePeriodString(statsSelect);
			
			// A duration label has no variable part, so a two-slot template takes the period and
			// the localized word for duration in place of a variable name.
			return TextManager.Current["StatisticsResultLabel", new string[] {eventPeriod, TextManager.Current["Duration"]}];
		}

		/// <summary>
		/// Return Unit object </summary>
		/// <param name="statsSelect">StatsSelection</param>
		public static Unit GetResultStorageUnit(StatsSelection statsSelect)
		{
			ObjectCategoryEnum objType;
			
			// Duration and inter-event time are tested before the object category, so they give
			// seconds and hours for every category and variable type.
			if (statsSelect.StatsType == StatisticMethodEnum.Duration) 
			{
				return Unit.Seconds;
			}
			if (statsSelect.StatsType == StatisticMethodEnum.InterEventTime) 
			{
				return Unit.Hours;
			}
			
			objType = statsSelect.ObjectType;
			
			switch (objType)
			{
				// For catchment variables 0 to 4, a Total statistic gives an accumulated quantity
				// in inches or cubic feet, and any other statistic gives the matching rate or
				// depth. For example, variable 3 with Total gives cubic feet, and with Mean gives
				// cubic feet per second.
				case ObjectCategoryEnum.Catchment:

					switch (statsSelect.VariableType)
					{
						case 0: // "Precipitation"
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.Inches;
							}
							else
							{
								return Unit.InchesPerHour;
							}
						case 1: // "Snow Depth",
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.Inches;
							}
						case 2: // "Losses"
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.Inches;
							}
							else
							{
								return Unit.InchesPerHour;
							}
						case 3: // Surface Runoff
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.CFS;
							}
						case 4: // Groundwater Flow
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.CFS;
							}
						case 5: // Groundwater Elevation
							return Unit.Feet;
						// Any other catchment type, including pollutant entries, takes its unit
						// from the statistic alone: concentration statistics give mg/L, mean or
						// peak load mg/s, and total load mg. Other statistics leave through both
						// breaks and end at Unit.None.
						default:
							if (statsSelect.StatsType == StatisticMethodEnum.MeanConcen || statsSelect.StatsType == StatisticMethodEnum.PeakConcen) 
							{
								return Unit.MilligramsPerLiter;
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.MeanLoad || statsSelect.StatsType == StatisticMethodEnum.PeakLoad) 
							{
								return Unit.MilliGramsPerSecond;
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.TotalLoad) 
							{
								return Unit.Milligram;
							}
							break;
					}
					break;
				// Nodes and air valves share one table in this method and in each lookup below.
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					switch (statsSelect.VariableType)
					{
						case 0: // Depth
						case 1: // Head
							return Unit.Feet;
						case 2: // Volume
							return Unit.CubicFeet;
						case 3: // Lateral Inflow
						case 4: // Total Inflow
						case 5: // Flooding
							// Inflow and flooding are flows, so a Total statistic gives the
							// accumulated volume and every other statistic the flow rate.
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.CFS;
							}
						default:
							// Node types above 5 give mg/L whatever the statistic, so variable 7
							// with PeakLoad still gives mg/L here, unlike the catchment and link
							// branches. A negative type breaks out to Unit.None.
							if (statsSelect.VariableType > 5)
							{
								return Unit.MilligramsPerLiter;
							}
							break;
					}
					break;
				// Every path of the link switch returns, including its default, so no break
				// follows it.
				case ObjectCategoryEnum.Link:
					switch (statsSelect.VariableType)
					{
						case 0: // Flow
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.CFS;
							}
						case 1: // Depth
							return Unit.Feet;
						case 2: // Velocity
							return Unit.VelocityFeetPerSecond;
						case 3: // FroudeNo
							return Unit.UnitlessUnit;
						case 4: // Capacity
							return Unit.UnitlessPercent;
						default:
							// Unmatched link types choose a pollutant unit from the statistic and
							// return Unit.None directly for any other statistic.
							if (statsSelect.StatsType == StatisticMethodEnum.MeanConcen || statsSelect.StatsType == StatisticMethodEnum.PeakConcen) 
							{
								return Unit.MilligramsPerLiter;
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.MeanLoad || statsSelect.StatsType == StatisticMethodEnum.PeakLoad) 
							{
								return Unit.MilliGramsPerSecond;
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.TotalLoad) 
							{
								return Unit.Milligram;
							}
							else
							{
								return Unit.None;
							}
					}
				// Pump variables other than 0 and 1 break out and end at Unit.None.
				case ObjectCategoryEnum.Pump:
					switch (statsSelect.VariableType)
					{
						case 0: // Head
							return Unit.Feet;
						case 1: // Discharge
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.CFS;
							}
					}
					break;
				case ObjectCategoryEnum.System:
					if (statsSelect.StatsType == StatisticMethodEnum.Duration)
					{
						return Unit.Hours;
					}
					if (statsSelect.StatsType == StatisticMethodEnum.InterEventTime)
					{
						return Unit.Hours;
					}
					// System variables 4 to 11 are all flows, so Total gives cubic feet and any
					// other statistic cubic feet per second. Variable 12 is a storage volume,
					// given in cubic feet for every statistic.
					switch (statsSelect.VariableType)
					{
						case 0: // Temp
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.Fahrenheit;
							}
						case 1: // Precip
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.Inches;
							}
							else
							{
								return Unit.InchesPerHour;
							}
						case 2: // Snow
							return Unit.Inches;
						case 3: // Infil
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.Inches;
							}
							else
							{
								return Unit.InfiltrationRateInchesPerHour;
							}
						case 4: // Dry
						case 5: // Wet
						case 6: // GW
						case 7: // RDII
						case 8: // User
						case 9: // Total
						case 10: // FloodLoss
						case 11: // NodeDischarge
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return Unit.CubicFeet;
							}
							else
							{
								return Unit.CFS;
							}
						case 12: // Storage
							return Unit.CubicFeet;
					}
					break;
			}
			// Reached by any category, variable or statistic not returned above, for example
			// System variable 13 or an unlisted object category.
			return  Unit.None;
		}

		/// <summary>
		/// The variable unit</summary>
		public static Unit GetVariableUnit(StatsSelection statsSelect) 
		{
			ObjectCategoryEnum objType;
			
			// Unlike GetResultStorageUnit, the statistic method is ignored and the instantaneous
			// unit of the variable is returned, so every flow variable gives cubic feet per second
			// and precipitation gives inches per hour.
			objType = statsSelect.ObjectType;
			
			switch(objType)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0: // "Precipitation"
							return Unit.InchesPerHour;
						case 1: // "Snow Depth",
							return Unit.Inches;
						case 2: // "Losses"
							return Unit.InchesPerHour;
						case 3: // Surface Runoff
						case 4: // Groundwater Flow
							return Unit.CFS;
						case 5: 
							return Unit.Feet;
						default:
							// Types above 5 give mg/L, and negative types fall through to
							// Unit.None.
							if (statsSelect.VariableType > 5) 
							{
								return Unit.MilligramsPerLiter;
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					switch (statsSelect.VariableType)
					{
						case 0: // "Depth"
						case 1: // "Head"
							return Unit.Feet;
						case 2: // "Volume"
							return Unit.CubicFeet;
						case 3: // "Lateral Inflow"
						case 4: // "Total Inflow"
						case 5: // "Flooding"
							return Unit.CFS;
						default:
							if (statsSelect.VariableType > 5) 
							{
								return Unit.MilligramsPerLiter;
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Link:
					switch (statsSelect.VariableType)
					{
						case 0: // "Flow"
							return Unit.CFS;
						case 1: // "Depth"
							return Unit.Feet;
						case 2: // "Velocity"
							return Unit.VelocityFeetPerSecond;
						case 3: // "Froude No"
							return Unit.UnitlessUnit;
						case 4: // "Capacity"
							return Unit.UnitlessPercent;
						default:
							// Links switch to mg/L above 4 rather than 5, since their fixed
							// variables run only from 0 to 4; for example link type 5 gives mg/L
							// where node type 5 gives cubic feet per second.
							if (statsSelect.VariableType > 4) 
							{
								return Unit.MilligramsPerLiter;
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Pump:
					switch (statsSelect.VariableType)
					{
						case 0: // "Head"
							return Unit.Feet;
						case 1: // "Discharge"
							return Unit.CFS;
					}
					break;
				case ObjectCategoryEnum.System:
					switch (statsSelect.VariableType)
					{
						case 0: // "Temperature"
							return Unit.Fahrenheit;
						case 1: // "Precipitation"
							return Unit.InchesPerHour;
						case 2: // "Snow Depth"
							return Unit.Inches;
						case 3: // "Losses"
							return Unit.InfiltrationRateInchesPerHour;
						case 4: // "Dry Inflow"
						case 5: // "Wet Inflow"
						case 6: // "Groundwater Inflow"
						case 7: // "RDII Inflow"
						case 8: // "Direct Inflow"
						case 9: // "Total Inflow"
						case 10: // "Flooding"
						case 11: // "Node Discharge"
							return Unit.CFS;
						case 12: // Storage Volume
							return Unit.CubicFeet;
					}
					break;
			}
			// Reached for pump types other than 0 and 1, system types outside 0 to 12, negative
			// types and unlisted categories.
			return Unit.None;
		}

		/// <summary>
		/// Gives the unit of the minimum event volume: catchment precipitation and losses (types 0
		/// and 2) are depths in inches, and every other combination, unlisted categories included,
		/// gives cubic feet.
		/// </summary>
		public static Unit GetMinimumEventVolumeUnit(StatsSelection statsSelect) 
		{
			ObjectCategoryEnum objType;
			
			objType = statsSelect.ObjectType;
			
			switch(objType)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0: //"Precipitation"
						case 2: //"Losses"
							return Unit.Inches;
						default:
							return Unit.CubicFeet;
					}
				case ObjectCategoryEnum.Link:
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.Pump:
				case ObjectCategoryEnum.AirValve:
				case ObjectCategoryEnum.System:
					return Unit.CubicFeet;
			}
			return Unit.CubicFeet;
		}

		/// <summary>
		/// Uses the same category, variable and statistic layout as GetResultStorageUnit but
		/// returns a formatter name instead of a unit, so a new variable type needs an entry in
		/// both.
		/// </summary>
		public static string GetResultNumericFormatterName(StatsSelection statsSelect)
		{
			ObjectCategoryEnum objType;

			// Duration and inter-event time use the time formatter whatever the category or
			// variable.
			if (statsSelect.StatsType == StatisticMethodEnum.Duration) 
			{
				return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
			}
			if (statsSelect.StatsType == StatisticMethodEnum.InterEventTime) 
			{
				return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
			}

			objType = statsSelect.ObjectType;

			switch (objType)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0: // "Precipitation"
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix);
							}
						case 1: // "Snow Depth",
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
							}
						case 2: // "Losses"
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix);
							}
						case 3: // Surface Runoff
						case 4: // Groundwater Flow
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
							}
						case 5: // Groundwater Elevation
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2);
						default:
							// Catchment pollutant formatters apply only above type 5 and only for
							// the concentration and load statistics; anything else breaks out and
							// the method returns null.
							if (statsSelect.VariableType > 5)
							{
								if (statsSelect.StatsType == StatisticMethodEnum.MeanConcen || statsSelect.StatsType == StatisticMethodEnum.PeakConcen) 
								{
									return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0);
								}
								else if (statsSelect.StatsType == StatisticMethodEnum.MeanLoad || statsSelect.StatsType == StatisticMethodEnum.PeakLoad) 
								{
									return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit);
								}
								else if (statsSelect.StatsType == StatisticMethodEnum.TotalLoad) 
								{
									return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSignificantDigits);
								}
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					switch (statsSelect.VariableType)
					{
						case 0: // Depth
						case 1: // Head
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 2: // Volume
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
						case 3: // Lateral Inflow
						case 4: // Total Inflow
						case 5: // Flooding
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
							}
						default:
							// For node and air valve pollutant types, plain Mean and Peak are
							// grouped with the concentration statistics and shown with no
							// decimals. This default also catches negative types, because no range
							// test is made here.
							if (statsSelect.StatsType == StatisticMethodEnum.Mean || statsSelect.StatsType == StatisticMethodEnum.Peak || 
								statsSelect.StatsType == StatisticMethodEnum.MeanConcen || statsSelect.StatsType == StatisticMethodEnum.PeakConcen) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0);
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.MeanLoad || statsSelect.StatsType == StatisticMethodEnum.PeakLoad) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit);
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.TotalLoad) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSignificantDigits);
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Link:
					switch (statsSelect.VariableType)
					{
						case 0: // Flow
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
							}
						case 1: // Depth
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 2: // Velocity
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
						case 3: // FroudeNo
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
						case 4: // Capacity
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent);
						default:
							// Link defaults choose by statistic alone, and Total or any other
							// unlisted statistic breaks out to null.
							if (statsSelect.StatsType == StatisticMethodEnum.MeanConcen || statsSelect.StatsType == StatisticMethodEnum.PeakConcen) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0);
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.MeanLoad || statsSelect.StatsType == StatisticMethodEnum.PeakLoad) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit);
							}
							else if (statsSelect.StatsType == StatisticMethodEnum.TotalLoad) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSignificantDigits);
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Pump:
					switch (statsSelect.VariableType)
					{
						case 0: // Head
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 1: // Discharge
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
							}
					}
					break;
				// System selections reaching this branch choose by variable type, splitting flows
				// by Total versus other statistics as in the unit lookup.
				case ObjectCategoryEnum.System:
					if (statsSelect.StatsType == StatisticMethodEnum.Duration)
					{
						return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
					}
					if (statsSelect.StatsType == StatisticMethodEnum.InterEventTime)
					{
						return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
					}
					switch (statsSelect.VariableType)
					{
						case 0: // Temp
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSeven);
							}
						case 1: // Precip
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix);
							}
						case 2: // Snow
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 3: // Infil
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit);
							}
						case 4: // Dry
						case 5: // Wet
						case 6: // GW
						case 7: // RDII
						case 8: // User
						case 9: // Total
						case 10: // FloodLoss
						case 11: // NodeDischarge
							if (statsSelect.StatsType == StatisticMethodEnum.Total)
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
							}
							else
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
							}
						case 12: // Storage
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
					}
					break;
			}
			// Null, not an empty name, marks an unmatched selection: unknown categories, pump
			// types beyond 1, and pollutant types with an unlisted statistic all end here.
			return null;
		}
		
		/// <summary>
		/// Follows the layout of GetVariableUnit: the formatter depends on the variable alone,
		/// except that a System selection with a Duration or InterEventTime statistic gets the time
		/// formatter.
		/// </summary>
		public static string GetVariableNumericFormatterName(StatsSelection statsSelect)
		{
			ObjectCategoryEnum objType;

			objType = statsSelect.ObjectType;

			switch(objType)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0: // "Precipitation"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix);
						case 1: // "Snow Depth",
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 2: // "Losses"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix);
						case 3: // Surface Runoff
						case 4: // Groundwater Flow
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
						case 5: // Groundwater Elevation
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2);
						default:
							// Pollutant types above 5, or above 4 for links, use no decimals,
							// pairing with the mg/L unit from GetVariableUnit.
							if (statsSelect.VariableType > 5) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0);
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					switch (statsSelect.VariableType)
					{
						case 0: // "Depth"
						case 1: // "Head"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 2: // "Volume"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
						case 3: // "Lateral Inflow"
						case 4: // "Total Inflow"
						case 5: // "Flooding"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
						default:
							if (statsSelect.VariableType > 5) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0);
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Link:
					switch (statsSelect.VariableType)
					{
						case 0: // "Flow"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
						case 1: // "Depth"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 2: // "Velocity"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
						case 3: // "Froude No"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
						case 4: // "Capacity"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent);
						default:
							if (statsSelect.VariableType > 4) 
							{
								return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0);
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Pump:
					switch (statsSelect.VariableType)
					{
						case 0: // "Head"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 1: // "Discharge"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
					}
					break;
				case ObjectCategoryEnum.System:
					if (statsSelect.StatsType == StatisticMethodEnum.Duration)
					{
						return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
					}
					if (statsSelect.StatsType == StatisticMethodEnum.InterEventTime)
					{
						return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
					}
					switch (statsSelect.VariableType)
					{
						case 0: // "Temperature"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSeven);
						case 1: // "Precipitation"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FixedSix);
						case 2: // "Snow Depth"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						case 3: // "Losses"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit);
						case 4: // "Dry Inflow"
						case 5: // "Wet Inflow"
						case 6: // "Groundwater Inflow"
						case 7: // "RDII Inflow"
						case 8: // "Direct Inflow"
						case 9: // "Total Inflow"
						case 10: // "Flooding"
						case 11: // "Node Discharge"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision);
						case 12: // Storage Volume
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
					}
					break;
			}
			// Reached for pump types other than 0 and 1, system types outside 0 to 12, negative
			// types and unlisted categories.
			return null;
		}

		/// <summary>
		/// Catchment precipitation and losses use the hydraulics decimal formatter, pairing with
		/// their inch unit, and every other combination uses one decimal, pairing with cubic feet
		/// from GetMinimumEventVolumeUnit.
		/// </summary>
		public static string GetMinimumEventVolumeNumericFormatterName(StatsSelection statsSelect) 
		{
			ObjectCategoryEnum objType;

			objType = statsSelect.ObjectType;

			switch(objType)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0: //"Precipitation"
						case 2: //"Losses"
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydraulicsDecimal);
						default:
							return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
					}
				case ObjectCategoryEnum.Link:
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.Pump:
				case ObjectCategoryEnum.AirValve:
				case ObjectCategoryEnum.System:
					return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
			}
			return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1);
		}
		
		/// <summary>
		/// Returns the localized name of the selected variable. Unmatched catchment, node and link
		/// types go to GetPollutantLabel, so any type outside the fixed range, negative ones
		/// included, is read as a pollutant; pump and system types outside their lists give an
		/// empty string.
		/// </summary>
		public static string GetVariableString(StatsSelection statsSelect, IDomainDataSet domainDataSet)
		{
			ObjectCategoryEnum objType;

			objType = statsSelect.ObjectType;

			switch(objType)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0: //"Precipitation"
							return TextManager.Current["Precipitation"];
						case 1: //"Snow Depth":
							return TextManager.Current["SnowDepth"];
						case 2: //"Losses"
							return TextManager.Current["Losses"];
						case 3: //"Surface Runoff"
							return TextManager.Current["Runoff"];
						case 4: //"Groundwater Flow"
							return TextManager.Current["GWFlow"];
						case 5: //"Groundwater Elevation"
							return TextManager.Current["GWElev"];
						default:
							return GetPollutantLabel(statsSelect, domainDataSet);							
					}
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					switch (statsSelect.VariableType)
					{
						case 0: //"Depth"
							return TextManager.Current["Depth"];
						case 1: //"Head"
							return TextManager.Current["Head"];
						case 2: //"Volume"
							return TextManager.Current["Volume"];
						case 3: //"Lateral Inflow"
							return TextManager.Current["LateralInflow"];
						case 4: //"Total Inflow"
							return TextManager.Current["TotalInflow"];
						case 5: //"Flooding"
							return TextManager.Current["Flooding"];
						default:
							return GetPollutantLabel(statsSelect, domainDataSet);							
					}
				case ObjectCategoryEnum.Link:
					switch (statsSelect.VariableType)
					{
						case 0: //"Flow"
							return TextManager.Current["Flow"];
						case 1: //"Depth"
							return TextManager.Current["Depth"];
						case 2: //"Velocity"
							return TextManager.Current["Velocity"];
						case 3: //"Froude No"
							return TextManager.Current["FroudeNo"];
						case 4: //"Capacity"
							return TextManager.Current["Capacity"];
						default:
							return GetPollutantLabel(statsSelect, domainDataSet);							
					}
				case ObjectCategoryEnum.Pump:
					switch (statsSelect.VariableType)
					{
						case 0: //"Head"
							return TextManager.Current["Head"];
						case 1: //"Discharge"
							return TextManager.Current["Discharge"];
					}
					break;
				case ObjectCategoryEnum.System:
					switch (statsSelect.VariableType)
					{
						case 0: //"Temperature"
							return TextManager.Current["Temperature"];
						case 1: //"Precipitation"
							return TextManager.Current["Precipitation"];
						case 2: //"Snow Depth"
							return TextManager.Current["SnowDepth"];
						case 3: //"Losses"
							return TextManager.Current["Losses"];
						case 4:
							return TextManager.Current["Runoff"];
						case 5:
							return TextManager.Current["DWInflow"];
						case 6: // Groundwater flow
							return TextManager.Current["GWInflow"];
						case 7: // Rainfall Dependent infiltration inflow
							return TextManager.Current["IIInflow"];
						case 8: // Direct Inflow
							return TextManager.Current["DirectInflow"];
						case 9: // Total Inflow
							return TextManager.Current["TotalInflow"];
						case 10: // Flooding
							return TextManager.Current["Flooding"];
						case 11: // Outflow
							return TextManager.Current["Outflow"];
						case 12: // Storage volume
							return TextManager.Current["Storage"];
					}
					break;
			}
			return string.Empty;
		}


		/// <summary>
		/// Get Event Period String</summary>
		/// <param name="statsSelect">StatsSelection</param>
		public static string GetEventTimePeriodString(StatsSelection statsSelect)
		{
			// Unmatched periods give an empty string, which leaves that slot blank in the labels
			// from GetDisplayLabel and GetDurationLabel.
			switch (statsSelect.TimePeriod)
			{
				case EventTimePeriodEnum.Daily:
					return TextManager.Current["Daily"]; 
				case EventTimePeriodEnum.Monthly:
					return TextManager.Current["Monthly"]; 
				case EventTimePeriodEnum.Annual:
					return TextManager.Current["Annual"]; 
				case EventTimePeriodEnum.EventDependent:
					return TextManager.Current["EventDependent"]; 
				default:
					return string.Empty;
			}
		}
		
		/// <summary>
		/// Get Event Statistic String</summary>
		/// <param name="statsSelect">StatsSelection</param>
		public static string GetEventStatisticString(StatsSelection statsSelect) 
		{
			// Each statistic method maps to the resource key of the same name, and an unmatched
			// method gives an empty string.
			switch (statsSelect.StatsType)
			{
				case StatisticMethodEnum.Mean:
					return TextManager.Current["Mean"];
				case StatisticMethodEnum.Peak:
					return TextManager.Current["Peak"];
				case StatisticMethodEnum.Total:
					return TextManager.Current["Total"];
				case StatisticMethodEnum.Duration:
					return TextManager.Current["Duration"];
				case StatisticMethodEnum.InterEventTime:
					return TextManager.Current["InterEventTime"];
				case StatisticMethodEnum.MeanConcen:
					return TextManager.Current["MeanConcen"];
				case StatisticMethodEnum.PeakConcen:
					return TextManager.Current["PeakConcen"];
				case StatisticMethodEnum.MeanLoad:
					return TextManager.Current["MeanLoad"];
				case StatisticMethodEnum.PeakLoad:
					return TextManager.Current["PeakLoad"];
				case StatisticMethodEnum.TotalLoad:
					return TextManager.Current["TotalLoad"];
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Get Pollutant Label</summary>
		/// <param name="statsSelect">StatsSelection</param>
		public static string GetPollutantLabel(StatsSelection statsSelect, IDomainDataSet domainDataSet) 
		{
			// Reads the active scenario from the scenario manager and casts it to IScenario; the
			// explicit cast throws if the element is of another type.
			IScenario activeScenario = (IScenario)domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID);
			// The calculation options ID for the named engine selects which record of the
			// EngineType field is read next.
			int calcOptID = activeScenario.CalculationOptionsID("IxsalioProductEngine");
			IField engineTypeField = domainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("EngineType");
			// The stored field value is cast to the engine-type enum, and only SwmmCalcOptionsType
			// goes on to read pollutant names; any other engine type returns an empty string.
			CivilStormDynamicEngine_EngineTypeEnum engineType = (CivilStormDynamicEngine_EngineTypeEnum)engineTypeField.GetValue(calcOptID);

			if (engineType == CivilStormDynamicEngine_EngineTypeEnum.SwmmCalcOptionsType)
			{
				ISupportElementManager supportMgr = domainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager);
			
				// An empty pollutant manager also gives an empty string instead of indexing an
				// empty collection.
				if (supportMgr.Count > 0)
				{
					IField labelField = supportMgr.ModelingElementField("Label");

					// The variable type = index + 100
					HmIDCollection pollutantIDs = supportMgr.ElementIDs();
					// For example, variable type 102 gives index 2, the third ID in the order
					// ElementIDs returns, so the label depends on that order.
					int modIndex = statsSelect.VariableType - 100;
					int pollutantID = pollutantIDs[modIndex];

					// The Label field value for that pollutant ID is cast to string and returned.
					return (string)labelField.GetValue(pollutantID);
				}
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Derives the fields the selection carries alongside its variable type: whether it is a
		/// quality or rain parameter, and which flow variable index goes with it. The selection is
		/// changed in place, so rerun this after ObjectType or VariableType changes, or the derived
		/// fields describe the earlier choice.
		/// </summary>
		public static void SetVariableTypes(StatsSelection statsSelect)
		{
			// Both flags and the flow index are reset first, so a repeated call leaves no value
			// from an earlier variable.
			statsSelect.IsQualParam = false;
			statsSelect.IsRainParam = false;

			// VarIndex is a plain copy of the variable type for every category.
			statsSelect.VarIndex = statsSelect.VariableType;
			// -1 marks no flow variable; it stays -1 for node variables 0 to 3, node pollutant and
			// negative types, and any unlisted category.
			statsSelect.FlowVaribleIndex = -1;

			switch (statsSelect.ObjectType)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0: // "Precipitation"
						case 1: // "Snow Depth",
						case 2: // "Losses"
						case 3: // Surface Runoff
						case 4: // Groundwater Flow
						case 5: // Groundwater Elevation
							// For the six fixed catchment variables, the flow index is the
							// variable's own index.
							statsSelect.FlowVaribleIndex = statsSelect.VarIndex;
							break;
						default:
							if (statsSelect.VariableType > 5)
							{
								statsSelect.IsQualParam = true;
								// Catchment pollutant types are flagged as quality parameters and
								// paired with the runoff variable as their flow.
								statsSelect.FlowVaribleIndex = (int)CatchmentVariableEnum.Runoff;
							}
							break;
					}
					// Tested after the inner switch, so it applies whichever branch ran; it
					// compares against the enum values for precipitation and losses.
					if (statsSelect.VariableType == (int)CatchmentVariableEnum.Precipitation || 
						statsSelect.VariableType == (int)CatchmentVariableEnum.Losses)
					{
						statsSelect.IsRainParam = true;
					}
					break;
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					switch (statsSelect.VariableType)
					{
						case 0: // "Depth"
						case 1: // "Head"
						case 2: // "Volume"
						case 3: // "Lateral Inflow"
							// Depth, head, volume and lateral inflow leave the flow index at -1.
							break;
						case 4: // "Total Inflow"
							// Total inflow and flooding use their own node variable as the flow
							// index.
							statsSelect.FlowVaribleIndex = (int)NodeVariableEnum.TotalInflow;
							break;
						case 5: // "Flooding"
							statsSelect.FlowVaribleIndex = (int)NodeVariableEnum.Flooding;
							break;
						default:
							// Node pollutant types set only the quality flag, and their flow index
							// stays -1, unlike catchment pollutants.
							if (statsSelect.VariableType > 5)
							{
								statsSelect.IsQualParam = true;
							}
							break;
					}
					break;
				case ObjectCategoryEnum.Link:
					// Every link selection, fixed or pollutant, is paired with the link Flow
					// variable.
					statsSelect.FlowVaribleIndex = (int)LinkVariableEnum.Flow;

					// As in the other lookups, link pollutant types start above 4.
					if (statsSelect.VariableType > 4)
					{
						statsSelect.IsQualParam = true;
					}
					break;
				case ObjectCategoryEnum.Pump:
					// Pump selections are paired with discharge and are never flagged as quality
					// or rain parameters.
					statsSelect.FlowVaribleIndex = (int)PumpVariableEnum.Discharge;
					break;
				case ObjectCategoryEnum.System:
					// System variables are their own flow index and never set the quality flag.
					statsSelect.FlowVaribleIndex = statsSelect.VarIndex;
					
					// Rainfall dependent results.
					if (statsSelect.VariableType == (int)SystemVariableEnum.Precipitation || 
						statsSelect.VariableType == (int)SystemVariableEnum.Losses)
					{
						statsSelect.IsRainParam = true;
					}
					break;
			}
		}
	}
}
