/*
 * Holds pump curve efficiency values, in unitless percent, with one row per time step, behind the
 * IPumpCurveEfficiencyGraphField interface. A row is read by id as a table from column index to
 * value. The parameterless GetValues reads the row that the active scenario's current time step
 * translates to in the numerical engine's results. Writes replace one row or the whole array,
 * while scalar reads, Id and DefaultValue give zero.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Pressure.NumericalEngine;
using System.Collections;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class PumpCurveEfficiencyGraphField : IPumpCurveEfficiencyGraphField
    {
        /// <summary>
        /// Rows start null; the row index is the id used by GetValues, SetValue and
        /// GetValuesAtTimeStep.
        /// </summary>
        private double[][] m_doubleEfficiency;
        /// <summary>
        /// -1 selects whatever scenario the data set has active at each read; any other value fixes
        /// the scenario.
        /// </summary>
        private int m_activeScenarioId;
        private int m_pumpElementId;

        public PumpCurveEfficiencyGraphField(int pumpElementId, int size, int activeScenarioId, IDomainDataSet domainDataSet)
        {
            m_pumpElementId = pumpElementId;
            m_doubleEfficiency = new double[size][];
            DomainDataSet = domainDataSet;
            ActiveScenarioID = activeScenarioId;
        }

        #region IUnitizedArrayField Members

        public double GetDoubleValue(int id)
        {
            //Not sure what the Id of a graph field tells you.
            return 0.0f;
        }

        /// <summary>
        /// The result is the row's table boxed as object, not the zero that GetDoubleValue returns.
        /// </summary>
        public object GetValue(int id)
        {
            HmIDCollection ids = new HmIDCollection(1);
            ids.Add(id);

            return GetValues(ids); //gets the column from the timestepindex'th row.
        }

        /// <summary>
        /// Only a single id is served; zero or several ids give null. The table is sized to the row
        /// length, so a row of four values yields keys 0 to 3. The row must already be set.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary results;
            
            if (ids.Count > 1 || ids.Count < 1)
            {
                return null;
            }

            double [] values = Efficiency[ids[0]];
            results = new Hashtable(values.Length);
            for(int i= 0; i < values.Length; i++){
                results.Add(i,values[i]);
            }

            return results;
        }

        public IDictionary GetValues()
        {
            //gets the column from the timestepindex'th row
            return (IDictionary)GetValue(TranslatedTimeStepIndex);
        }

        /// <summary>
        /// Returns the stored row array itself, so changes the caller makes to it show up in later
        /// reads.
        /// </summary>
        public double[] GetValuesAtTimeStep(int timeStep)
        {
            return Efficiency[timeStep];
        }

        /// <summary>
        /// The operation argument is ignored. Only a double[][] replaces the array, after which
        /// Count reports the new row count.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            if (value is double [][])
                m_doubleEfficiency = (double [][])value;
        }

        /// <summary>
        /// Out-of-range ids and values that are not double[] are dropped silently, so a write never
        /// grows the array.
        /// </summary>
        public void SetValue(int id, object value)
        {
            if (!(value is double[]))
                return;

            if (id < 0 || id >= Efficiency.Length)
                return;

            Efficiency[id] = (double[])value;
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.UnitlessPercent; }
            set { }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.UnitlessPercent; }
        }

        #endregion

        #region IField Members

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set { }
        }

        public string Name
        {
            get { return "PumpCurveEfficiencyGraphField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            } 
            set { }
        }

        public string Category
        {
            get {
                return String.Empty;
            }
            set { }
        }

        #endregion

        #region IEditField Members

        public object DefaultValue
        {
            get { return GetDoubleValue(0); }
        }


        public int Count
        {
            get { return Efficiency.Length; }
        }

        #endregion

        #region Properties and member accessers unique to this graphfield class
        /// <summary>
        /// Resolves the active scenario, asks it for its engine type and, if that engine has
        /// results, translates the scenario's active time step for this pump into a row index. When
        /// the engine's connection is composite, the connection active for this scenario is used.
        /// Without results the first row is used.
        /// </summary>
        private int TranslatedTimeStepIndex
        {
            get
            {

                int activeScenarioId = ActiveScenarioID;
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioId);
                string engineType = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                if (scenario.ResultManager(engineType).HasResults)
                {
                    IResultDataConnection resultDataConnection = DomainDataSet.NumericalEngine(engineType).ResultDataConnection; 
                    if (resultDataConnection is ICompositeResultDataConnection)
                    {
                        return ((IDynamicTimeStepsResultDataConnection)((ICompositeResultDataConnection)resultDataConnection)
                            .GetActiveResultDataConnection(activeScenarioId))
                            .GetTranslatedTimeStepIndex( activeScenarioId, m_pumpElementId, scenario.ActiveTimeStep);
                    }
                    else
                    {
                        return ((IDynamicTimeStepsResultDataConnection)resultDataConnection)
                            .GetTranslatedTimeStepIndex(activeScenarioId, m_pumpElementId, scenario.ActiveTimeStep);
                    }
                }

                return 0;
            }
        }

        private int ActiveTimeStep
        {
            get
            {
                IScenario s = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID);
                return s.ActiveTimeStep;
            }
        }


        /// <summary>
        /// Checked on every read, so a pinned id always wins and -1 defers to the scenario manager.
        /// </summary>
        private int ActiveScenarioID
        {
            get { return m_activeScenarioId == -1 ? DomainDataSet.ScenarioManager.ActiveScenarioID : m_activeScenarioId; }
            set { m_activeScenarioId = value; }
        }

        private double[][] Efficiency
        {
            get { return m_doubleEfficiency; }
        }

        /// <summary>
        /// Set once in the constructor; every scenario and engine lookup goes through it.
        /// </summary>
        private IDomainDataSet DomainDataSet { get; set; }

        #endregion
    }
}
