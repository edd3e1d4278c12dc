/*
 * Holds one pump's operating-point series, with one double per time step kept in the storage unit,
 * and serves it to curve graphs through the field interfaces. Every read goes through
 * OperatingPoint, which builds a new array each call, either converted to the working unit or
 * copied as is, so callers never hold the stored array. SetValue is the only way to write.
 * GetValue and the parameterless GetValues pick an entry by asking the scenario's numerical engine
 * result connection to translate the scenario's active time step for this pump. The scenario is
 * the one given at construction, or the data set's active scenario when that id is -1.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class PumpCurveEfficiencyOperatingPointGraphField : IPumpCurveEfficiencyGraphField
    {
        /// <summary>
        /// The series starts as size zeros. The working unit starts equal to the storage unit, so
        /// reads return stored values unchanged until WorkingUnitIndex is set. Passing -1 as
        /// activeScenarioId makes every later lookup follow the data set's active scenario.
        /// </summary>
        public PumpCurveEfficiencyOperatingPointGraphField(int pumpElementId, int size, int activeScenarioId, IDomainDataSet domainDataSet, UnitConversionManager.UnitIndex storageUnitIndex)
        {
            m_pumpElementId = pumpElementId;
            m_operatingPoint = new double[size];
            m_domainDataSet = domainDataSet;
            m_storageUnitIndex = storageUnitIndex;
            m_workingUnitIndex = StorageUnitIndex;
            ActiveScenarioID = activeScenarioId;
        }

        #region IPumpCurveEfficiencyField Members

        /// <summary>
        /// Count is fixed at construction and bounds every index accepted by SetValue and
        /// GetValues.
        /// </summary>
        public int Count
        {
            get { return m_operatingPoint.Length; }
        }
        /// <summary>
        /// timeStep is used directly as an index, with no translation, so a value outside
        /// 0..Count-1 throws IndexOutOfRangeException. Each call converts the whole series and then
        /// keeps one entry.
        /// </summary>
        public double[] GetValuesAtTimeStep(int timeStep)
        {
            return new double[] { OperatingPoint[timeStep] };
        }
        /// <summary>
        /// The id is ignored and 0 is always returned, which is also what DefaultValue reports.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return 0;
        }
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_storageUnitIndex; }
        }

        /// <summary>
        /// Changing this affects only later reads; stored values stay in StorageUnitIndex and are
        /// converted on the way out.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return m_workingUnitIndex;
            }
            set
            {
                m_workingUnitIndex = value;
            }
        }

        #endregion

        #region IFIeld Members

        public string Category
        {
            get { return string.Empty; }
            set { }
        }
        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }
        /// <summary>
        /// The id is ignored. The entry comes from TranslatedTimeStepIndex, so the result follows
        /// the scenario's active time step and is in the working unit.
        /// </summary>
        public object GetValue(int id)
        {
            return OperatingPoint[TranslatedTimeStepIndex];
        }
        /// <summary>
        /// Each id is treated as a time-step index. An index at or past Count maps to NaN instead
        /// of throwing. For example, with Count 24, ids {3, 30} give {3: converted value at 3, 30:
        /// NaN}.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary htValues = new Hashtable(ids.Count);

            foreach (int iPumpPower in ids)
            {
                if (iPumpPower < m_operatingPoint.Length)
                {
                    htValues.Add(iPumpPower, OperatingPoint[iPumpPower]);
                }
                else
                {
                    htValues.Add(iPumpPower, double.NaN);
                }
            }

            return htValues;
        }
        /// <summary>
        /// Wraps the translated current index in a one-item collection, so the result is a
        /// single-entry dictionary keyed by that index, or NaN if the index is beyond Count.
        /// </summary>
        public IDictionary GetValues()
        {
            HmIDCollection ids = new HmIDCollection(1);
            ids.Add(TranslatedTimeStepIndex);

            return GetValues(ids);
        }

        public int Id
        {
            get { return 0; }
        }
        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { }
        }
        public string Name
        {
            get { return "PumpCurveEfficiencyOperatingPointGraphField"; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { }
        }
        public object DefaultValue
        {
            get { return GetDoubleValue(0); }
        }

        /// <summary>
        /// Values are stored as given, in the storage unit whatever WorkingUnitIndex is. A value
        /// that is not a boxed double, such as a boxed int 5, is ignored without error, and so is
        /// an id outside 0..Count-1.
        /// </summary>
        public void SetValue(int id, object value)
        {
            if (value is double && id >= 0 && id < m_operatingPoint.Length)
            {
                m_operatingPoint[id] = (double)value;
            }
        }
        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IResultField Members

        public Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IResultTimeVariantField Members

        public Array GetUniqueValues(int scenarioID, int timeStep)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public object GetValue(int elementID, int scenarioID, int timeStep)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// elementID and scenarioID are ignored, and the whole converted copy of the series is
        /// returned.
        /// </summary>
        public Array GetValuesOverTime(int elementID, int scenarioID)
        {
            return OperatingPoint;
        }
        public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public bool HasResults(int scenarioId)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public bool IsActive(int scenarioId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IResultField Members

        public INumericalEngineType NumericalEngineType
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IResultRecordType ResultRecordType
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Returns the scenario fixed at construction. When that id is -1, the data set's active
        /// scenario is read on each access, so results follow scenario changes.
        /// </summary>
        private int ActiveScenarioID
        {
            get
            {
                if (m_activeScenarioID == INVALID_SCENARIO_ID)
                {
                    return m_domainDataSet.ScenarioManager.ActiveScenarioID;
                }
                else
                {
                    return m_activeScenarioID;
                }
            }
            set { m_activeScenarioID = value; }
        }

        private int ActiveTimeStep
        {
            get { return ((IScenario)m_domainDataSet.ScenarioManager.Element(ActiveScenarioID)).ActiveTimeStep; }
        }

        /// <summary>
        /// A fresh array keeps the stored values out of callers' reach. When the units differ, each
        /// value is converted from the storage unit to the working unit; otherwise the array is
        /// copied.
        /// </summary>
        private double[] OperatingPoint
        {
            get
            {
                double[] adoubleValues = new double[m_operatingPoint.Length];

                if (WorkingUnitIndex != StorageUnitIndex)
                {
                    Unit unitTargetUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
                    Unit unitSourceUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

                    for (int i = 0; i < m_operatingPoint.Length; ++i)
                    {
                        adoubleValues[i] = unitTargetUnit.ConvertFrom(m_operatingPoint[i], unitSourceUnit);
                    }
                }
                else
                {
                    m_operatingPoint.CopyTo(adoubleValues, 0);
                }

                return adoubleValues;
            }
        }

        /// <summary>
        /// The scenario's active time step is mapped to an index in this series by the result data
        /// connection of the scenario's active numerical engine for the scenario result record
        /// type. For a composite connection, the sub-connection active for this scenario does the
        /// mapping. Both branches cast to IDynamicTimeStepsResultDataConnection, so any other
        /// connection type throws InvalidCastException.
        /// </summary>
        private int TranslatedTimeStepIndex
        {
            get
            {
                int iScenarioId = ActiveScenarioID;
                IScenario iScenario = (IScenario)m_domainDataSet.ScenarioManager.Element(iScenarioId);
                string strNumericalEngineTypeName = iScenario.GetActiveNumericalEngineTypeName(SCENARIO_RESULT_RECORD_ELEMENT_TYPE_NAME);
                IResultDataConnection iResultDataConnection = m_domainDataSet.NumericalEngine(strNumericalEngineTypeName).ResultDataConnection;

                if (iResultDataConnection is ICompositeResultDataConnection)
                {
                    return ((IDynamicTimeStepsResultDataConnection)((ICompositeResultDataConnection)iResultDataConnection)
                        .GetActiveResultDataConnection(iScenarioId))
                        .GetTranslatedTimeStepIndex(iScenarioId, m_pumpElementId, iScenario.ActiveTimeStep);
                }
                else
                {
                    return ((IDynamicTimeStepsResultDataConnection)iResultDataConnection)
                        .GetTranslatedTimeStepIndex(iScenarioId, m_pumpElementId, iScenario.ActiveTimeStep);
                }
            }
        }

        /// <summary>
        /// Values are in the storage unit, one per time step, and only SetValue changes them.
        /// </summary>
        private double[] m_operatingPoint;
        private IDomainDataSet m_domainDataSet;
        private UnitConversionManager.UnitIndex m_storageUnitIndex;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;
        private int m_pumpElementId;
        /// <summary>
        /// The value -1 (INVALID_SCENARIO_ID) means follow the data set's active scenario.
        /// </summary>
        private int m_activeScenarioID;
        private const int INVALID_SCENARIO_ID = -1;
        private const string SCENARIO_RESULT_RECORD_ELEMENT_TYPE_NAME = "HmiScenarioResultRecord";

        #endregion
    }
}
