/*
 * Exposes an array of time-step values in seconds as an attribute column that is read by index,
 * with seconds as both the storage unit and the initial working unit. With adjust0thIndex the
 * input is copied into a new array shifted one place right, so slot 0 is 0.0 and input i is read
 * at index i+1. For example, {60, 120} becomes {0, 60, 120} with Count 3. Otherwise the caller's
 * array is kept by reference.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
    public class TimeStepAttributeModel : AttributeModelBase, Syrofen.Domain.IUnitizedField
    {
        /// <summary>
        /// Only stored; no read path converts values into this unit.
        /// </summary>
        UnitConversionManager.UnitIndex m_WorkingUnitIndex;
        double[] m_timeStepsInSeconds;

        public TimeStepAttributeModel(IAttributeDefinition aattributeDefinition,
            string astringField, double[] timeStepsInSeconds)
            : this(aattributeDefinition, astringField, timeStepsInSeconds, false)
        {

        }

        public TimeStepAttributeModel(IAttributeDefinition aattributeDefinition,
            string astringField, double[] timeStepsInSeconds, bool adjust0thIndex)
            : base(aattributeDefinition, astringField)
        {
            if (adjust0thIndex)
            {
                // One slot longer than the input; the copy starts at destination index 1, so index
                // 0 keeps its default of 0.0.
                double[] arrResult = new double[timeStepsInSeconds.Length + 1];
                Array.Copy(timeStepsInSeconds, 0, arrResult, 1, timeStepsInSeconds.Length);
                m_timeStepsInSeconds = arrResult;
            }
            else
            {
                // Shared with the caller, so later changes to that array show up here.
                m_timeStepsInSeconds = timeStepsInSeconds;
            }

            WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
        }

        public override object GetValue(int aindex)
        {
            // An index outside the array throws IndexOutOfRangeException.
            return m_timeStepsInSeconds[aindex];
        }

        public override void SetValue(int aiIndex, object aoValue)
        {
            // The index is ignored: a double[] replaces the whole array as given, with no
            // 0th-index shift, and Count follows its length. Other values are silently dropped.
            if (aoValue is double[])
            {
                m_timeStepsInSeconds = (double[])aoValue;
            }
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
        }

        protected override int Count
        {
            get { return m_timeStepsInSeconds.Length; }
        }

        #region IUnitizedField Members
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_WorkingUnitIndex; }
            set { m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.Seconds; }
        }

        public double GetDoubleValue(int id)
        {
            // Returns the raw seconds, whatever the working unit is.
            return m_timeStepsInSeconds[id];
        }
        #endregion
    }
}
