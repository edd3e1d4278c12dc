/*
 * Builds a line graph of one pattern, with time on the bottom axis and multiplier on the left,
 * read from a pattern support element manager. The constructor stores the manager and pattern id
 * before it builds the field definitions, because GetGraphTimes and GetGraphMultipliers read both.
 * Each series is turned into a Hashtable keyed by point index and wrapped in a
 * PatternCurveCollectionGraphField. Both arrays get a leading point for the pattern's start time
 * and starting multiplier, followed by one point per curve row.
 */
namespace Syrofen.StormSewer.EditorModel.Collections
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Domain;
	using Syrofen.Framework;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;

	public class PatternCurveGraphModel : GraphModelBase
	{
		private ISupportElementManager m_managerPattern = null;
		
		private int m_currentPatternLoadId = 0;

		public PatternCurveGraphModel(NumericPresentationManager numericPresentationManager, 
			ISupportElementManager patternLoadManager, int patternId) : base(numericPresentationManager)
		{
			m_managerPattern = patternLoadManager;
			m_currentPatternLoadId = patternId;
			InitializeFieldDefinitions();

			// A single line series with an empty label is added only when the base has not already
			// supplied a series.
			if (GraphSeriesModels.Count == 0) { GraphSeriesModels.Add(new GraphSeriesModel(1, "", ChartType.Line, FieldDefinitions)); }
		}

		protected void InitializeFieldDefinitions()
		{
			IGraphFieldDefinition[] graphDefs = new IGraphFieldDefinition[2];

			double[] times = GetGraphTimes();
			double[] multipliers = GetGraphMultipliers();

			// Time values use UnitIndex.None for both units, so they are plotted as read, with no
			// unit conversion.
			graphDefs[0] = new PatternCurveUnitizedGraphFieldDefinition(
				AxisType.BottomAxis, this,
				new PatternCurveCollectionGraphField(ArrayToHashtable(times), UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None, TextManager.Current["Time"], "Time"),
				NumericPresentationManager[StandardNumericFormatters.TimeNumericFormatter.ToString().ToLowerInvariant()]);
			((FieldDefinitionBase)graphDefs[0]).Label = TextManager.Current["time"];
			// Multipliers are unitless and use the base numeric formatter; the name matches the
			// table model's multiplier field.
			graphDefs[1] = new PatternCurveUnitizedGraphFieldDefinition(
				AxisType.LeftAxis, this,
				new PatternCurveCollectionGraphField(ArrayToHashtable(multipliers), UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit, TextManager.Current["Multiplier"], "PatternCurve_PatternMultiplier"),
				NumericPresentationManager[StandardNumericFormatters.BaseNumericFormatter.ToString().ToLowerInvariant()]);
			((FieldDefinitionBase)graphDefs[1]).Label = TextManager.Current["multiplier"];

			SetFieldDefinitions(graphDefs);
		}

		/// <summary>
		/// For a pattern with N curve rows, this returns N+1 times: the start time, then start plus
		/// each row's time from start. For example, start 2 with durations 1 and 3 gives [2, 3, 5].
		/// When N is 0 the result is an empty array.
		/// </summary>
		protected virtual double[] GetGraphTimes()
		{
			int patternIrregularCount = (int)PatternManager.SupportElementField("PatternCurveCount").GetValue(m_currentPatternLoadId);
			double[] times = new double[patternIrregularCount];
			
			//Graph starts at the patternLoad_startTime
			IField pl_startTime = PatternManager.SupportElementField("Pattern_StartTime");
			((IUnitizedField)pl_startTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
			// The working unit is set to None first, so the start time is read unconverted. The
			// shared field keeps that setting after this method returns.
			double patternLoad_startTime = ((double)pl_startTime.GetValue(m_currentPatternLoadId));

			if (patternIrregularCount > 0)
			{
				times = new double[patternIrregularCount+1];
				times[0] = patternLoad_startTime;
				
				//Get the PatternStandard objects collection field: PatternCurve
				ICollectionFieldListManager patternCurves = (ICollectionFieldListManager)PatternManager.SupportElementField("PatternCurve").GetValue(m_currentPatternLoadId);
				int index = 1;
				IUnitizedField durationField = (IUnitizedField)patternCurves.Field("PatternCurve_TimeFromStart");
				// Durations are read unconverted as well, so they are added in the same units as
				// the start time.
				durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
				
				for (int i = 0; i < patternIrregularCount; i++)
				{
					times[index] = patternLoad_startTime + durationField.GetDoubleValue(i);
					index++;
				}
			}
			return times;
		}

		/// <summary>
		/// Mirrors GetGraphTimes: N+1 values, with the starting multiplier first and then each
		/// row's multiplier, or an empty array when N is 0. This keeps both arrays the same length.
		/// </summary>
		protected virtual double[] GetGraphMultipliers()
		{
			int patternIrregularCount = (int)PatternManager.SupportElementField("PatternCurveCount").GetValue(m_currentPatternLoadId);
			double[] multipliers = new double[patternIrregularCount];

			if (patternIrregularCount > 0)
			{
				multipliers = new double[patternIrregularCount+1];
				multipliers[0] = (double)PatternManager.SupportElementField("Pattern_StartingMultiplier").GetValue(m_currentPatternLoadId);

				//Get the PatternStandard objects collection field: PatternCurve
				ICollectionFieldListManager patternCurves = (ICollectionFieldListManager)PatternManager.SupportElementField("PatternCurve").GetValue(m_currentPatternLoadId);

				int index = 1;
				for (int i = 0; i < patternIrregularCount; i++)
				{
					multipliers[index] = (double)patternCurves.Field("PatternCurve_PatternMultiplier").GetValue(i);
					index++;
				}
			}

			return multipliers;
		}

		/// <summary>
		/// Keys are the array indexes 0 to Length-1, which are the ids that
		/// PatternCurveCollectionGraphField.GetValue is later called with.
		/// </summary>
		protected Hashtable ArrayToHashtable(double[] array)
		{
			Hashtable hashtable = new Hashtable(array.Length);
			for (int i =0; i < array.Length; i++) { hashtable[i] = array[i]; }
			return hashtable;
		}

		/// <summary>
		/// Each value is placed at the index given by its key, so the keys must be exactly 0 to
		/// Count-1.
		/// </summary>
		protected double[] HashtableToArray(Hashtable table)
		{
			double[] array = new double[table.Count];

			IDictionaryEnumerator etor = table.GetEnumerator();
			int index = 0;
			while (etor.MoveNext())
			{
				array[(int)etor.Key] = (double)etor.Value;
				index++;
			}
			return array;
		}

		private ISupportElementManager PatternManager
		{
			get { return m_managerPattern; }
		}
	}
}
