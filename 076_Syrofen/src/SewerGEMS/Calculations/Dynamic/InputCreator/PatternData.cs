/*
 * Reads pattern records from the domain data set into Pattern objects: start time, start
 * multiplier, format, a time/multiplier curve, and weekday and month multipliers. It also numbers
 * each pattern id in the order it is first requested. GetPatternIndex builds that id list,
 * GetPatternByIndex reads back from it, and PatternIdList and NumberOfPatterns expose it. All
 * field reads go through the pattern element manager taken from the data set in the constructor.
 * Dispose clears that manager and the list, so calls made after it fail.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class PatternData : ElementInputDataBase, IDisposable
	{
		/// <summary>
		/// Pattern element manager; every pattern field is read through it by pattern id.
		/// </summary>
		private IdahoPatternElementManager idahoPatternMan;
		/// <summary>
		/// Pattern ids in first-request order, stored as boxed ints; a pattern's index is its
		/// position here plus one.
		/// </summary>
		private ArrayList patternIds;
		private IField labelField;

		#region ElementInputDataBase Members
		public PatternData(int scenarioId,
				DomainNetworkElementInput networkinput,
				SupportElementElementInput supportinput,
				InputData inputData,
				IList userNotificationList,
				IDictionary numericFormatterMap,
				bool validateDetailedData) :
				base(scenarioId, networkinput, supportinput,
						inputData, userNotificationList, numericFormatterMap, validateDetailedData)
		{
			IxsalioDomainDataSet domainDataSet = (IxsalioDomainDataSet)NetworkInput.DomainDataSet;

			idahoPatternMan = domainDataSet.IdahoPatternElementManager;
			patternIds = new ArrayList();
		}

		/// <summary>
		/// Returns the one-based position of the id, appending it when unseen; requesting ids 7, 3,
		/// 7 yields 1, 2, 1. Contains and IndexOf compare boxed ints by value and scan the whole
		/// list.
		/// </summary>
		public int GetPatternIndex(int patternId)
		{
			if (patternIds.Contains(patternId))
			{
				return patternIds.IndexOf(patternId) + 1;
			}
			else
			{
				patternIds.Add(patternId);
				return patternIds.Count;
			}
		}

		/// <summary>
		/// patternIndex is a zero-based position in the id list; a position outside the list makes
		/// the ArrayList indexer throw ArgumentOutOfRangeException.
		/// </summary>
		public Pattern GetPatternByIndex(int patternIndex)
		{
			int patternId = (int)patternIds[patternIndex];
			return GetPatternFromDatabaseByPatternId(patternId);
		}

		/// <summary>
		/// Each cast assumes the field holds a value of that type for this id; a null or
		/// differently typed value throws at the cast.
		/// </summary>
		public Pattern GetPatternFromDatabaseByPatternId(int patternId)
		{
			IField startTimefield = idahoPatternMan.IdahoPattern_PatternStartTimeField;
			double startTime = GetHoursFromDateTime((DateTime)startTimefield.GetValue(patternId));

			IField startMultiplierField = idahoPatternMan.IdahoPattern_PatternStartingMultiplierField;
			double startMul = (double)startMultiplierField.GetValue(patternId);

			IField patternFormatField = idahoPatternMan.PatternFormatField;
			PatternFormatEnum patternFormat = (PatternFormatEnum)patternFormatField.GetValue(patternId);

			double[] times, multipliers;
			// The curve is built with the start multiplier as its first point, so it must be read
			// before the Pattern is filled.
			GetPatternCurve(idahoPatternMan, patternId, startMul, out times, out multipliers);


			Pattern pattern = new Pattern();
			pattern.PatternId = patternId;
			pattern.StartTime = startTime;
			pattern.StartMultiplier = startMul;
			pattern.PatternFormatType = patternFormat;
			pattern.Times = times;
			pattern.Multipliers = multipliers;
			pattern.DailyMultipliers = GetPatternDailyCurve(idahoPatternMan, patternId);
			pattern.MonthlyMultipliers = GetPatternMonthlyCurve(idahoPatternMan, patternId);

			return pattern;
		}

		/// <summary>
		/// Only the time of day is kept; the date and milliseconds are dropped. Example: 06:30:36
		/// gives 6 + 30/60 + 36/3600 = 6.51 hours.
		/// </summary>
		private double GetHoursFromDateTime(DateTime startTime)
		{
			double hour = startTime.Hour;
			double minute = startTime.Minute;
			double second = startTime.Second;

			hour = hour + minute / 60 + second / 3600;
			return hour;
		}

		/// <summary>
		/// Both arrays get one slot more than the collection has rows, with slot 0 holding time 0
		/// and the start multiplier and row i going to slot i + 1. Rows (1 h, 1.2) and (2 h, 0.8)
		/// with start 1.0 give times {0, 1, 2} and multipliers {1.0, 1.2, 0.8}. An empty collection
		/// leaves the single starting point.
		/// </summary>
		private void GetPatternCurve(IdahoPatternElementManager idahoPatternMan, int patternId, double startMul, out double[] times, out double[] multipliers)
		{
			IField patternCurveCollectionField = idahoPatternMan.PatternCurveField;
			ICollectionFieldListManager collectionListManager = (ICollectionFieldListManager)patternCurveCollectionField.GetValue(patternId);
			int count = collectionListManager.Count;
			// The time field's working unit is set to hours before any row is read, so curve times
			// share the unit of the start time.
			IField patternTimeField = collectionListManager.Field("PatternCurve_TimeFromStart");

			((IUnitizedField)patternTimeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(Unit.Hours);
			IField patternMultiplierField = collectionListManager.Field("PatternCurve_Multiplier");

			times = new double[count + 1];
			multipliers = new double[count + 1];

			times[0] = 0;
			multipliers[0] = startMul;

			for (int i = 0; i < count; i++)
			{
				times[i + 1] = (double)patternTimeField.GetValue(i);
				multipliers[i + 1] = (double)patternMultiplierField.GetValue(i);
			}			
		}

		/// <summary>
		/// Index 0 is Sunday through index 6 Saturday, the same order as .NET DayOfWeek values.
		/// </summary>
		private double[] GetPatternDailyCurve(IdahoPatternElementManager idahoPatternMan, int patternId)
		{
			double[] dailyMultipliers = new double[7];
			dailyMultipliers[0] = (double)idahoPatternMan.IdahoPattern_SundayMultiplierField.GetValue(patternId);
			dailyMultipliers[1] = (double)idahoPatternMan.IdahoPattern_MondayMultiplierField.GetValue(patternId);
			dailyMultipliers[2] = (double)idahoPatternMan.IdahoPattern_TuesdayMultiplierField.GetValue(patternId);
			dailyMultipliers[3] = (double)idahoPatternMan.IdahoPattern_WednesdayMultiplierField.GetValue(patternId);
			dailyMultipliers[4] = (double)idahoPatternMan.IdahoPattern_ThursdayMultiplierField.GetValue(patternId);
			dailyMultipliers[5] = (double)idahoPatternMan.IdahoPattern_FridayMultiplierField.GetValue(patternId);
			dailyMultipliers[6] = (double)idahoPatternMan.IdahoPattern_SaturdayMultiplierField.GetValue(patternId);

			return dailyMultipliers;
		}

		/// <summary>
		/// Index 0 is January through index 11 December.
		/// </summary>
		private double[] GetPatternMonthlyCurve(IdahoPatternElementManager idahoPatternMan, int patternId)
		{
			double[] monthlyMultipliers = new double[12];
			monthlyMultipliers[0] = (double)idahoPatternMan.IdahoPattern_JanuaryMultiplierField.GetValue(patternId);
			monthlyMultipliers[1] = (double)idahoPatternMan.IdahoPattern_FeburaryMultiplierField.GetValue(patternId);
			monthlyMultipliers[2] = (double)idahoPatternMan.IdahoPattern_MarchMultiplierField.GetValue(patternId);
			monthlyMultipliers[3] = (double)idahoPatternMan.IdahoPattern_AprilMultiplierField.GetValue(patternId);
			monthlyMultipliers[4] = (double)idahoPatternMan.IdahoPattern_MayMultiplierField.GetValue(patternId);
			monthlyMultipliers[5] = (double)idahoPatternMan.IdahoPattern_JuneMultiplierField.GetValue(patternId);
			monthlyMultipliers[6] = (double)idahoPatternMan.IdahoPattern_JulyMultiplierField.GetValue(patternId);
			monthlyMultipliers[7] = (double)idahoPatternMan.IdahoPattern_AugustMultiplierField.GetValue(patternId);
			monthlyMultipliers[8] = (double)idahoPatternMan.IdahoPattern_SeptemberMultiplierField.GetValue(patternId);
			monthlyMultipliers[9] = (double)idahoPatternMan.IdahoPattern_OctoberMultiplierField.GetValue(patternId);
			monthlyMultipliers[10] = (double)idahoPatternMan.IdahoPattern_NovemberMultiplierField.GetValue(patternId);
			monthlyMultipliers[11] = (double)idahoPatternMan.IdahoPattern_DecemberMultiplierField.GetValue(patternId);

			return monthlyMultipliers;
		}

		public IList PatternIdList
		{
			get { return patternIds; }
		}

		public int NumberOfPatterns
		{
			get { return patternIds.Count; }
		}

		/// <summary>
		/// Asks the element manager directly; the id need not be in the index list.
		/// </summary>
		public bool CheckIfPatternExist(int patternId)
		{
			return idahoPatternMan.Exists(patternId);
		}
		public string GetPatternLabel(int patternId)
		{
			return (string)LabelField.GetValue(patternId);
		}
		#endregion
		/// <summary>
		/// The label field is looked up once on first use and cached.
		/// </summary>
		private IField LabelField
		{
			get
			{
				if (labelField == null)
					labelField = idahoPatternMan.ModelingElementField("Label");

				return labelField;
			}
		}
		#region IDisposable Members

		/// <summary>
		/// Runs the base cleanup first, then drops the manager and id list references.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			patternIds = null;
			idahoPatternMan = null;
		}

		#endregion
	}
}
