using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// Reads the values of one kind of element from the computed results. A variable that the
    /// file does not hold reads as NaN.
    /// </summary>
    public abstract class ResultFacadeBase
    {
        protected ResultFacadeBase(DynamicResults dynamicResults, Hashtable attributeMap,
                                   int[] waterQualityAttributeIndices, long valuesOffset, int numberOfAttributes)
        {
            m_DynamicResults = dynamicResults;
            m_AttributeMap = attributeMap;
            m_WaterQualityAttributeIndices = waterQualityAttributeIndices;
            m_ValuesOffset = valuesOffset;
            m_NumberOfAttributes = numberOfAttributes;
        }

        /// <summary>
        /// The series of one variable (a code of the element's results type) of one element.
        /// </summary>
        public float[] GetValueOverTime(int elementIndex, int attribute)
        {
            return GetOverTime(elementIndex, record => GetValue(record, attribute));
        }

        /// <summary>
        /// One series per pollutant, in the order of the file's pollutants.
        /// </summary>
        public List<float[]> GetAllWaterQualitiesOverTimeForElement(int elementIndex)
        {
            List<float[]> concentrations = new List<float[]>();
            foreach (int attributeIndex in m_WaterQualityAttributeIndices)
            {
                concentrations.Add(new float[NumberOfTimeSteps]);
            }
            for (int timeStep = 0; timeStep < NumberOfTimeSteps; timeStep++)
            {
                float[] record = GetRecord(elementIndex, timeStep);
                for (int i = 0; i < m_WaterQualityAttributeIndices.Length; i++)
                {
                    concentrations[i][timeStep] = record[m_WaterQualityAttributeIndices[i]];
                }
            }
            return concentrations;
        }

        /// <summary>
        /// All variables of one element at one reporting period.
        /// </summary>
        protected float[] GetRecord(int elementIndex, int timeStep)
        {
            return m_DynamicResults.ReadValues(timeStep, m_ValuesOffset + 4L * m_NumberOfAttributes * elementIndex,
                                               m_NumberOfAttributes);
        }

        protected float GetValue(float[] record, int attribute)
        {
            object position = m_AttributeMap[attribute];
            return (position == null) ? float.NaN : record[(int)position];
        }

        protected float[] GetWaterQualities(float[] record)
        {
            float[] concentrations = new float[m_WaterQualityAttributeIndices.Length];
            for (int i = 0; i < concentrations.Length; i++)
            {
                concentrations[i] = record[m_WaterQualityAttributeIndices[i]];
            }
            return concentrations;
        }

        protected float[] GetOverTime(int elementIndex, Func<float[], float> valueOf)
        {
            float[] values = new float[NumberOfTimeSteps];
            for (int timeStep = 0; timeStep < values.Length; timeStep++)
            {
                values[timeStep] = valueOf(GetRecord(elementIndex, timeStep));
            }
            return values;
        }

        protected int NumberOfTimeSteps
        {
            get { return m_DynamicResults.Header.NumberOfPeriods; }
        }

        protected DynamicResults m_DynamicResults;
        protected int m_NumberOfAttributes;
        protected long m_ValuesOffset;
        private Hashtable m_AttributeMap;
        private int[] m_WaterQualityAttributeIndices;

        /// <summary>
        /// The code of a variable that a version's files do not hold.
        /// </summary>
        protected const int NOT_IN_FILE = -1;
    }
}
