#region Imports
using System;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExPatternCurveDataTransformation.
	/// </summary>
	public class EpanetExPatternCurveDataTransformation : EpanetExCollectionDataTransformation
	{
		#region Constructors
		private double m_timeStep;
		private		System.DateTime		m_analysisStartTime;

		/// <summary>
		/// Static and shared by all instances, so the pattern time step and its warning flag carry
		/// over between exports unless they are reset.
		/// </summary>
		internal static double PatternTimeStepInHours          = 0.0;
		internal static bool PatternTimeStepWarningShown 		= false;

		/// <summary>
		/// Each export starts with no pattern time step: its first pattern sets it.
		/// </summary>
		public EpanetExPatternCurveDataTransformation(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
			PatternTimeStepInHours = 0.0;
			PatternTimeStepWarningShown = false;
			m_startMultiplierFld = m_importer.DomainDataSet.FieldManager.SupportElementField("IdahoPattern_PatternStartingMultiplier", (int)SupportElementType.IdahoPatternElementManager);
		}

        #endregion

		private IField m_startMultiplierFld;

		/// <summary>
		/// A pattern's multipliers, one for each pattern time step from the start: the starting
		/// multiplier, then the curve's multiplier in force at each step (a pattern holds its
		/// multiplier until its next point) up to its last point, which closes the pattern. The
		/// step is the time of the first pattern's first point; a pattern on another step is read
		/// on that one, with one warning.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			ICollectionFieldListManager points = (ICollectionFieldListManager)sourceValue;
			IUnitizedField times = (IUnitizedField)points.Field("PatternCurve_TimeFromStart");
			times.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;
			IField multipliers = points.Field("PatternCurve_Multiplier");
			double[] pointTimes = new double[points.Count];
			double[] pointMultipliers = new double[points.Count];
			for (int point = 0; point < points.Count; point++)
			{
				pointTimes[point] = Convert.ToDouble(times.GetValue(point));
				pointMultipliers[point] = Convert.ToDouble(multipliers.GetValue(point));
			}
			double startMultiplier = Convert.ToDouble(m_startMultiplierFld.GetValue(context.OldElementID));
			if (pointTimes.Length == 0 || pointTimes[0] <= 0)
				return new double[] { startMultiplier };

			if (PatternTimeStepInHours == 0.0)
			{
				PatternTimeStepInHours = pointTimes[0];
			}
			else if (Math.Abs(PatternTimeStepInHours - pointTimes[0]) > 1e-9 && !PatternTimeStepWarningShown)
			{
				m_importer.AddWarningUserNotification(context.OldElementID, "hwde.warning.PatternTimeStepDiffers", "hwde.info.SourceKey");
				PatternTimeStepWarningShown = true;
			}
			return Sample(pointTimes, pointMultipliers, startMultiplier, PatternTimeStepInHours);
		}

		/// <summary>
		/// The values of a stepwise curve at each step from 0 to its last point (not included):
		/// the start value, then the value of the last point at or before each step.
		/// </summary>
		internal static double[] Sample(double[] pointTimes, double[] pointValues, double startValue, double step)
		{
			int count = Math.Max(1, (int)Math.Round(pointTimes[pointTimes.Length - 1] / step));
			double[] values = new double[count];
			values[0] = startValue;
			int point = -1;
			for (int index = 1; index < count; index++)
			{
				while (point + 1 < pointTimes.Length && pointTimes[point + 1] <= index * step + 1e-9)
					point++;
				values[index] = point < 0 ? startValue : pointValues[point];
			}
			return values;
		}
    }//end class EpanetExPatternCurveDataTransformation
}//end namespace Syrofen.Idaho.Exporter.Epanet
