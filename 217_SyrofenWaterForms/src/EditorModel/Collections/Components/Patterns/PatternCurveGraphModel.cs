/*
 * Builds the data for a line graph of a pattern curve. The pattern's start time and starting
 * multiplier come from the pattern record, and each pattern point adds an offset time and a
 * multiplier. The constructor stores the managers and pattern id, then calls the virtual
 * InitializeFieldDefinitions. That method calls GetGraphTimes and GetGraphMultipliers and turns
 * both arrays into index-keyed tables for PatternCurveCollectionGraphField. Subclasses override
 * these three methods to plot other point fields. If no series exists afterwards, one line series
 * over the field definitions is added.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
    #region PatternCurveGraphModel class

    public class PatternCurveGraphModel : GraphModelBase
    {
        private ISupportElementManager m_managerPattern;
		private int m_currentPatternLoadId;
        private ICollectionFieldListManager m_patternPointsManager;

		public PatternCurveGraphModel(Syrofen.Framework.Manager.NumericPresentationManager numericPresentationManager, ISupportElementManager patternLoadManager, 
               int patternId, ICollectionFieldListManager patternPointsManager) : base(numericPresentationManager)
		{
			m_managerPattern = patternLoadManager;
			m_currentPatternLoadId = patternId;
            m_patternPointsManager = patternPointsManager;
            // This call must come after the three assignments above, because
            // InitializeFieldDefinitions and its overrides read PatternId, PatternManager and
            // PatternPointsManager. It runs before any subclass constructor body.
            InitializeFieldDefinitions();

			if(GraphSeriesModels.Count == 0)
			{
				GraphSeriesModels.Add(new GraphSeriesModel(1, "", Syrofen.Framework.Adapting.ChartType.Line, FieldDefinitions));
			}
		}

		protected virtual void InitializeFieldDefinitions()
		{
            IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[2];
            double[] times = GetGraphTimes();
            double[] multipliers = GetGraphMultipliers();

            fieldDefinitions[0] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, new PatternCurveCollectionGraphField(ArrayToHashtable(times), UnitConversionManager.UnitIndex.Seconds, UnitConversionManager.UnitIndex.Seconds, TextManager.Current["Time"], "Time"), NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()]);
            ((FieldDefinitionBase)fieldDefinitions[0]).Label = TextManager.Current["time"];

            fieldDefinitions[1] = new PatternCurveUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, new PatternCurveCollectionGraphField(ArrayToHashtable(multipliers), UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit, TextManager.Current["Multiplier"], "PatternCurve_Multiplier"), NumericPresentationManager[StandardNumericFormatters.Precision2DecimalPlaces.ToString().ToLowerInvariant()]);
            ((FieldDefinitionBase)fieldDefinitions[1]).Label = TextManager.Current["multiplier"];
            SetFieldDefinitions(fieldDefinitions);
		}

        protected virtual double[] GetGraphTimes()
        {
            int count = PatternPointsManager.Count;
            double[] times = new double[count];
            // The start time becomes seconds from its hour and minute only. For example, 08:20
            // gives (8 + 20/60) × 3600 = 30000.
            IField patternStartingTime = PatternManager.SupportElementField("IdahoPattern_PatternStartTime");
            DateTime dt = ((DateTime)patternStartingTime.GetValue(m_currentPatternLoadId));
            int hour = dt.Hour;
            int minute = dt.Minute;
            double fraction = minute / 60.0;
            double newStarttime = (hour + fraction) * 3600;
            if (count > 0)
            {
                // Index 0 holds the start itself and the points follow from index 1, so count
                // points make count + 1 entries. With no points, the array stays empty.
                times = new double[count + 1];
                times[0] = newStarttime;
                ICollectionFieldListManager pointsManager = PatternPointsManager;
                int j = 1;
                for (int i = 0; i < count; i++)
                {
                    // The offset is read with GetValue and a cast, without setting a working unit,
                    // so it is added to the start as whatever number the field holds.
                    times[j] = newStarttime + (double)pointsManager.Field("PatternCurve_TimeFromStart").GetValue(i);
                    j++;
                }
            }
            return times;
        }
        protected virtual double[] GetGraphMultipliers()
        {
            int count = PatternPointsManager.Count;
            double[] multipliers = new double[count];
            if (count > 0)
            {
                multipliers = new double[count + 1];
                multipliers[0] = (double)PatternManager.SupportElementField("IdahoPattern_PatternStartingMultiplier").GetValue(m_currentPatternLoadId);
                ICollectionFieldListManager pointsManager = PatternPointsManager;
                int j = 1;
                for (int i = 0; i < count; i++)
                {
                    multipliers[j] = (double)pointsManager.Field("PatternCurve_Multiplier").GetValue(i);
                    j++;
                }
            }
            return multipliers;
        }
		/// <summary>
		/// Keys are the array positions 0 to Length - 1, boxed as int, and each value is boxed as a
		/// double.
		/// </summary>
		protected Hashtable ArrayToHashtable(double[] array)
		{
			Hashtable hashtable = new Hashtable(array.Length);

			for(int i = 0; i < array.Length; i++)
			{
				hashtable[i] = array[i];
			}

			return hashtable;
		}

		/// <summary>
		/// Writes each value back at the position given by its key, so keys must be ints from 0 to
		/// Count - 1. A table from ArrayToHashtable round-trips to the same array whatever order
		/// the enumerator returns.
		/// </summary>
		protected double[] HashtableToArray(Hashtable table)
		{
			double[] array = new double[table.Count];

			IDictionaryEnumerator enumerator  = table.GetEnumerator();
			int i = 0;
			while(enumerator.MoveNext())
			{
				array[(Int32)enumerator.Key] = (double)enumerator.Value;
				i++;
			}

			return array;
		}

		#region Member Variables Access Methods
		protected int PatternId
		{
			get
			{
				return m_currentPatternLoadId;
			}
		}

		protected ISupportElementManager PatternManager
		{
			get
			{
				return m_managerPattern;
			}
		}

        protected ICollectionFieldListManager PatternPointsManager
        {
            get 
			{
				return m_patternPointsManager;
			}
        }

		#endregion
	}
	#endregion
}
