using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods.StatisticalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Statistics (minimum, maximum, mean, sum, count, standard deviation, area under curve) over
	/// field values. Values that are no number, and NaN, are not counted.
	/// </summary>
	public static class StatisticsLibrary
	{
		/// <summary>
		/// At most this many time steps are read for a quick estimate.
		/// </summary>
		private const int QuickEstimateTimeStepCount = 10;

		/// <summary>
		/// One statistic per entry of statTypes, over the values of all the dictionaries.
		/// </summary>
		public static double[] GetStatisticValues(IDictionary[] valueSets, StatisticType[] statTypes)
		{
			List<double> values = new List<double>();
			foreach (IDictionary valueSet in valueSets)
			{
				if (valueSet == null)
					continue;
				foreach (object value in valueSet.Values)
					AddNumber(values, value);
			}
			return GetStatisticValues(values, null, statTypes);
		}

		public static double[] GetStatisticValues(IDictionary values, StatisticType[] statTypes)
		{
			return GetStatisticValues(new IDictionary[] { values }, statTypes);
		}

		/// <summary>
		/// Statistics of one element's values over time; the area under the curve is taken over
		/// the time steps (trapezoids).
		/// </summary>
		public static double[] GetStatisticValuesOverTime(double[] timeSteps, Array valuesOverTime, StatisticType[] statTypes)
		{
			List<double> times = new List<double>();
			List<double> values = new List<double>();
			int count = Math.Min(timeSteps.Length, valuesOverTime.Length);
			for (int i = 0; i < count; i++)
			{
				int before = values.Count;
				AddNumber(values, valuesOverTime.GetValue(i));
				if (values.Count > before)
					times.Add(timeSteps[i]);
			}
			return GetStatisticValues(values, times, statTypes);
		}

		/// <summary>
		/// A few time steps spread evenly over the given ones, first and last included.
		/// </summary>
		public static int[] SetUpTimeStepIndicesForQuickEstimate(int[] timeSteps)
		{
			if (timeSteps.Length <= QuickEstimateTimeStepCount)
				return timeSteps;

			int[] sample = new int[QuickEstimateTimeStepCount];
			for (int i = 0; i < sample.Length; i++)
				sample[i] = timeSteps[(int)Math.Round(i * (timeSteps.Length - 1) / (double)(sample.Length - 1))];
			return sample;
		}

		/// <summary>
		/// The field's values for each element type and time step, of the elements that pass the
		/// filters (all of them when there are none).
		/// </summary>
		public static IDictionary[] SetUpValuesForStatistics(int[] timeSteps, HmIDCollection domainElementTypeIDs, IDomainDataSet domainDataSet,
			IResultField field, FilterContextCollection filterContexts, int scenarioID)
		{
			List<IDictionary> valueSets = new List<IDictionary>();
			foreach (int domainElementTypeID in domainElementTypeIDs)
			{
				IDomainElementManager manager = domainDataSet.DomainElementManager(domainElementTypeID);
				HmIDCollection ids;
				if (filterContexts != null && (filterContexts.Count > 0 || filterContexts.IdsToFilter != null))
				{
					using (IHmIDDelayedCollection selected = manager.SelectElementIDs(new SortContextCollection(), filterContexts))
						ids = new HmIDCollection((HmIDCollection)selected);
				}
				else
				{
					ids = manager.ElementIDs();
				}

				foreach (int timeStep in timeSteps)
				{
					IDictionary values = new Hashtable(ids.Count);
					foreach (int id in ids)
					{
						values[id] = field is IResultTimeVariantField
							? ((IResultTimeVariantField)field).GetValue(id, scenarioID, timeStep)
							: ((IResultNonTimeVariantField)field).GetValue(id, scenarioID);
					}
					valueSets.Add(values);
				}
			}
			return valueSets.ToArray();
		}

		#region Private

		private static void AddNumber(List<double> values, object value)
		{
			if (value == null || value is DBNull || value is bool || value is string)
				return;
			double number;
			try
			{
				number = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (InvalidCastException)
			{
				return;
			}
			if (!double.IsNaN(number))
				values.Add(number);
		}

		/// <summary>
		/// With no values every statistic is NaN but the count and the sum, which are 0. The area
		/// under the curve needs the times (else NaN).
		/// </summary>
		private static double[] GetStatisticValues(List<double> values, List<double> times, StatisticType[] statTypes)
		{
			double[] result = new double[statTypes.Length];
			for (int i = 0; i < statTypes.Length; i++)
			{
				switch (statTypes[i])
				{
					case StatisticType.Count:
						result[i] = values.Count;
						break;
					case StatisticType.Sum:
						result[i] = Sum(values);
						break;
					case StatisticType.Minimum:
						result[i] = values.Count == 0 ? double.NaN : MathLibrary.Min(values);
						break;
					case StatisticType.Maximum:
						result[i] = values.Count == 0 ? double.NaN : MathLibrary.Max(values);
						break;
					case StatisticType.Mean:
						result[i] = values.Count == 0 ? double.NaN : MathLibrary.Mean(values);
						break;
					case StatisticType.StandardDeviation:
						// Sample standard deviation (n - 1).
						result[i] = values.Count < 2 ? double.NaN : Statistics.StandardDeviation(values.ToArray());
						break;
					case StatisticType.AreaUnderCurve:
						result[i] = times == null || values.Count < 2 ? double.NaN : MathLibrary.ComputeAreaUnderCurve(times, values);
						break;
					default:
						throw new ArgumentOutOfRangeException("statTypes");
				}
			}
			return result;
		}

		private static double Sum(List<double> values)
		{
			double sum = 0;
			foreach (double value in values)
				sum += value;
			return sum;
		}

		#endregion
	}
}
