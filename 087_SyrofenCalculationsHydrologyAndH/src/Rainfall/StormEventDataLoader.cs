/*
 * Builds a StormEvent for one storm event from its rainfall curve. The constructor fixes the storm
 * event id, taking it from the system record when an empty Guid is passed. ReadDataImpl loads the
 * curve and fills the event's label, climate multiplier and tags. It then builds a rainfall header
 * whose data type depends on the storm event group type: fixed-step curves are made cumulative and
 * scaled, and IDF event-based curves get coefficient checks. A missing curve yields an empty
 * FRMNONE event. The climate multiplier comes from a loader chosen by an overridable factory.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Rainfall
{
	public class StormEventDataLoader : HHDomainElementLoaderBase
	{
		/// <summary>
		/// Kept as text. When it is null or empty, events get Guid.Empty instead of being parsed.
		/// </summary>
		private string StormEventGuid
		{
			get;
			set;
		}

		private RunoffNetworkType RunoffType
		{
			get;
			set;
		}

		/// <summary>
		/// Created once in the constructor through a virtual factory. An override runs before a
		/// subclass's own constructor body, so it must not depend on fields that body sets.
		/// </summary>
		private IClimateMultiplierLoader _ClimateMultiplierLoader;

		public StormEventDataLoader(int ownerId, int id, Guid stormEventGuid, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, RunoffNetworkType runoffType, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
			_ClimateMultiplierLoader = GetNewClimateMultiplierLoader();

			RunoffType = runoffType;

			// An empty Guid means the id is read from the system record.
			if (stormEventGuid == Guid.Empty)
			{
				// Kept this code to avoid breaking other dependencies with getting an initial StormEventGuid for StormEventDataLoader
				StormEventGuid = (string)EngineInput.GetSystemRecordValue("RainfallRunoff", "SystemStormEventID");
			}
			else
			{
				StormEventGuid = stormEventGuid.ToString();
			}
		}

		/// <summary>
		/// The default loader; overrides supply real climate adjustment.
		/// </summary>
		protected virtual IClimateMultiplierLoader GetNewClimateMultiplierLoader()
		{
			return new NullClimateMultiplierLoader();
		}

		/// <summary>
		/// Uses the same argument rule as ReadHeaders: only a single boolean turns validation on.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			IsValidating = false;
			if ((args != null) && (args.Length == 1) && (args[0] is bool))
			{
				IsValidating = (bool)args[0];
			}

			RainfallDataLoader rainfallLoader = new RainfallDataLoader(DomainDataSet, EngineInput);

			IRainfallCurve rainfallCurve = rainfallLoader.LoadRainfall(StormEventGuid);
			IDataHeader rainfallHeader = null;

			StormEvent stormEvent = null;
			if (rainfallCurve != null)
			{
				stormEvent = new StormEvent(DataType.FRMRNFSTORM, rainfallCurve.OwnerID, rainfallCurve.ID)
				{
					Label = (string)LabelField.GetValue(rainfallCurve.OwnerID),
					ClimateMultiplier = _ClimateMultiplierLoader.GetMultiplier()
				};

				// A calculation-defined adjustment raises a warning under the
				// climate-multiplier-not-defined key.
				if (_ClimateMultiplierLoader.ClimateAdjustmentType == ClimateAdjustmentType.CalculationDefined)
				{
					AddUserNotification(-1, NotificationLevel.Warning, MessageKeys.NumericalEngineClimateMultiplierNotDefined.ToString(), "PreCalculationSource", -1, EngineInput.ActiveScenario);
				}

				// Tags are set before the switch because each header constructor below reads
				// StormTag.
				SetStormTag(stormEvent, rainfallCurve.ReturnPeriod);
				switch (rainfallCurve.StormEventGroupType)
				{
					case StormEventGroupTypeEnum.Standard:
					case StormEventGroupTypeEnum.NonStandard:
						// The curve is cast with as, made cumulative, then scaled. If the result
						// is null, the original curve is kept and no header is created.
						IFixedStepRainfallCurve newRainfallCurve = RainfallCurveLibrary.ApplyMultiplier(RainfallCurveLibrary.TranslateCurveToCumulative(rainfallCurve as IFixedStepRainfallCurve), stormEvent.ClimateMultiplier);
						if (newRainfallCurve != null)
						{
							rainfallCurve = newRainfallCurve;
							rainfallHeader = new DataHeader(DataType.FRMRNFTBL, 4, 105, rainfallCurve.OwnerID, rainfallCurve.ID, rainfallCurve.Label, stormEvent.StormTag);
							// Total depth is the last cumulative ordinate. Example: a curve ending
							// at 3.2 gives a TotalDepth of 3.2, while Depth and DurationMultiplier
							// are both 1.
							stormEvent.TotalDepth = ((IList<Syrofen.Support.NumericalMethods.Point>)rainfallCurve)[rainfallCurve.Count - 1].Y;
							stormEvent.DurationMultiplier = 1.0;
							stormEvent.Depth = 1.0;
							// Time-range validation results below go straight into the fatal error
							// list.
							stormEvent.SetFormType(DataType.FRMRNFSTORM);
							((List<IUserNotification>)FatalErrorMessages).AddRange(ValidationLibrary.ValidateTimes(105, rainfallCurve.ID, EngineInput.ActiveScenario, newRainfallCurve.Start, newRainfallCurve.Increment, newRainfallCurve.End));
						}
						break;
					// Event-based IDF curves keep the multiplier on the curve instead of scaling
					// ordinates.
					case StormEventGroupTypeEnum.IdfEventBasedDuration:
						rainfallHeader = new DataHeader(DataType.FRMRNFSTIDF2, 4, 105, rainfallCurve.OwnerID, rainfallCurve.ID, rainfallCurve.Label, stormEvent.StormTag);
						stormEvent.UseCoeff = 1;
						stormEvent.SetFormType(DataType.FRMRNFSTIDF2);
						ValidateEBDCoefficients(rainfallCurve);
						rainfallCurve.ClimateMultiplier = stormEvent.ClimateMultiplier; // NOTE: This needs to be performed AFTER ValidateEBDCoefficients
						break;
					// Every other group type gets an FRMRNFIDF header, and the multiplier is
					// carried on the curve.
					default:
						rainfallHeader = new DataHeader(DataType.FRMRNFIDF, 4, 105, rainfallCurve.OwnerID, rainfallCurve.ID, rainfallCurve.Label, stormEvent.StormTag);
						stormEvent.SetFormType(DataType.FRMRNFSTIDF);
						rainfallCurve.ClimateMultiplier = stormEvent.ClimateMultiplier;
						break;
				}
				
				stormEvent.Frequency = rainfallCurve.ReturnPeriod;
				stormEvent.Freq = stormEvent.Frequency.ToString();

				// Here StormEventGuid must be valid guid text, or new Guid throws a
				// FormatException.
				if (!String.IsNullOrEmpty(StormEventGuid))
				{
					stormEvent.StormEventGuid = new Guid(StormEventGuid);
					
					if (rainfallHeader != null)
					{
						rainfallHeader.StormEventGuid = new Guid(StormEventGuid);
					}
				}
				else
				{
					stormEvent.StormEventGuid = Guid.Empty;
				}
			
				stormEvent.Frequency = rainfallCurve.ReturnPeriod;
				stormEvent.Rainfall = rainfallCurve;
				stormEvent.RainfallHeader = rainfallHeader;
			}
			else
			{
				// With no rainfall, the result is an empty FRMNONE event with zero ids and no
				// header.
				stormEvent = new StormEvent(DataType.FRMNONE, 0, 0);
			}

			return stormEvent;
		}

		/// <summary>
		/// The returned event is discarded; only the notifications added while reading are kept.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			// Asking for the data will trigger a validation.
			ReadDataImpl(IsValidating);
		}

		/// <summary>
		/// With a positive prefix option, UserTag is the prefix plus the last three of six padded
		/// characters. Example: prefix 1 and return period 25 give "    25" → " 25" → "Pre 25", and
		/// 100 gives "Pre100". StormTag then takes the option text as it is. Otherwise both tags
		/// use the option text, or the return period when that text is empty.
		/// </summary>
		protected virtual void SetStormTag(StormEvent stormEvent, double returnEvent)
		{
			int stormTagPrefix = (int)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "StormTagPrefix");

			string stormTag = (string)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_StormEventTag");

			if (stormTagPrefix > 0)
			{
				string prefix = GetPrefix(stormTagPrefix);
				string storeTag = returnEvent.ToString().PadLeft(6);
				storeTag = prefix + storeTag.Substring(3, 3);

				stormEvent.UserTag = storeTag;
				stormEvent.StormTag = stormTag;
				stormEvent.Freq = returnEvent.ToString();				
			}
			else
			{
				if (String.IsNullOrEmpty(stormTag))
				{
					stormTag = returnEvent.ToString();
				}

				stormEvent.UserTag = stormTag;
				stormEvent.StormTag = stormEvent.UserTag;
				stormEvent.Freq = returnEvent.ToString();
			}
		}

		/// <summary>
		/// Skipped entirely once fatal errors exist. Otherwise it checks a, b and n on event-based
		/// IDF curves, where each must be strictly positive.
		/// </summary>
		protected virtual void ValidateEBDCoefficients(IRainfallCurve rainfall)
		{
			if (FatalErrorMessages.Count > 0)
			{
				return;
			}

			IIDFRainfallTimeSeries rainfallAsEbd = rainfall as IIDFRainfallTimeSeries;
			if (rainfallAsEbd != null && rainfallAsEbd.Coefficients != null)
			{
				string notificationSource = "PreCalculationSource";
				if (rainfallAsEbd.Coefficients.a <= 0)
				{
					AddUserNotification(10, NotificationLevel.Error, "StormEventECoefficientInvalid", notificationSource,
						ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { rainfallAsEbd.Coefficients.a, 0d }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
						new string[] { "coefficient", "coefficient" });
				}

				if (rainfallAsEbd.Coefficients.b <= 0)
				{
					AddUserNotification(10, NotificationLevel.Error, "StormEventBCoefficientInvalid", notificationSource,
						ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { rainfallAsEbd.Coefficients.b, 0d }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
						new string[] { "coefficient", "coefficient" });
				}

				if (rainfallAsEbd.Coefficients.n <= 0)
				{
					AddUserNotification(10, NotificationLevel.Error, "StormEventDCoefficientInvalid", notificationSource,
						ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { rainfallAsEbd.Coefficients.n, 0d }, new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
						new string[] { "coefficient", "coefficient" });
				}
			}
		}

		/// <summary>
		/// Every branch returns three characters, so the UserTag built in SetStormTag is six
		/// characters long.
		/// </summary>
		private string GetPrefix(int stormTagPrefix)
		{
			string prefix = string.Empty;
			
			switch (stormTagPrefix)
			{
				case 1:
					// 1 - Pre: 10, Pre: 25... etc
					prefix = "Pre";
					break;

				case 2:
					// 2 - Dev: 10, Dev: 25... etc
					prefix = "Dev";
					break;

				case 3:	// Will use 'A' thru 'Z' to store season tags.
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
					// 3 - Seasons 'A..' Thru 'Z..' : Only users who type in the actual tag could do this
					prefix = Convert.ToChar(stormTagPrefix + 62) + "..";
					break;

				default:
					// Mixed Output: 10, 25... etc
					prefix = "   ";
					break;
			}
			return prefix;
		}
	}
}
