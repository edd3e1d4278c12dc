/*
 * Holds pump curve flow values as a jagged array with one row per time step, and serves them as a
 * graph field. Rows are addressed by id, and a row is returned as a table from column index to
 * value. The parameterless GetValues maps the scenario's active time step to a row index through
 * the numerical engine's result connection, so that call reads the row for the current time step.
 * Unit, name and label are fixed, and scalar reads give zero.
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
    public class PumpCurveEfficiencyFlowGraphField : IPumpCurveEfficiencyGraphField
    {
        /// <summary>
        /// One row per time step. The array is created with size rows, which stay null until
        /// SetValue or SetValues fills them.
        /// </summary>
        private double[][] m_doubleFlow;
        private IDomainDataSet m_domainDataSet;
        private int m_pumpElementId;
        /// <summary>
        /// A value of -1 means follow the data set's active scenario; any other value pins one
        /// scenario.
        /// </summary>
        private int m_activeScenarioId;

        public PumpCurveEfficiencyFlowGraphField(int pumpElementId, int size, int activeScenarioId, IDomainDataSet domainDataSet)
        {
            m_pumpElementId = pumpElementId;
            m_doubleFlow = new double[size][];
            m_domainDataSet = domainDataSet;
            ActiveScenarioID = activeScenarioId;
        }

        #region IUnitizedArrayField Members

        public double GetDoubleValue(int id)
        {
            //Not sure what the Id of a graph field tells you.
            return 0.0f;
        }

        /// <summary>
        /// Returns the row's table boxed as object, not a double, by wrapping the id in a
        /// one-element collection.
        /// </summary>
        public object GetValue(int id)
        {
            HmIDCollection ids = new HmIDCollection(1);
            ids.Add(id);

            return GetValues(ids); //gets the column from the timestepindex'th row.
        }

        /// <summary>
        /// Exactly one id is accepted; an empty or larger collection yields null. For a row holding
        /// 10, 20 and 30, the result maps 0 to 10, 1 to 20 and 2 to 30. The row must have been set,
        /// because its Length is read.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary results;

            if (ids.Count > 1 || ids.Count < 1)
            {
                return null;
            }

            results = new Hashtable(ids.Count);
            double[] values = Flow[ids[0]];
            for (int i = 0; i < values.Length; i++)
            {
                results.Add(i, values[i]);
            }

            return results;
        }

        /// <summary>
        /// If the scenario has no results yet, row 0 is read.
        /// </summary>
        public IDictionary GetValues()
        {
            //gets the column from the timestepindex'th row
            return (IDictionary)GetValue(TranslatedTimeStepIndex);
        }

        public double[] GetValuesAtTimeStep(int timeStep)
        {
            return Flow[timeStep];
        }

        /// <summary>
        /// Replaces the whole array when given a double[][], which also changes Count. The
        /// operation argument is not consulted, and any other value is ignored.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        { 
            if( value is double[][] )
                m_doubleFlow = ((double [][])value);
        }

        /// <summary>
        /// Replaces one row. A value that is not a double[], or an id outside 0 to Count - 1, is
        /// ignored without error.
        /// </summary>
        public void SetValue(int id, object value)
        {
            if (!(value is double[]))
                return;

            if (id < 0 || id >= Flow.Length)
                return;

            Flow[id] = (double[])value;
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.LitersPerSecond; }
            set { }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.LitersPerSecond; }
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
            get { return "PumpCurveEfficiencyFlowGraphField"; }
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
            get
            {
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
            get { return Flow.Length; }
        }

        #endregion

        #region Scenario-derived Stuff


        /// <summary>
        /// When the engine has results, its result connection is taken; for a composite connection,
        /// the one active for this scenario is used. The scenario's active time step is then
        /// translated for this pump element into a row index. The connection must implement
        /// IDynamicTimeStepsResultDataConnection. Without results the index is 0.
        /// </summary>
        private int TranslatedTimeStepIndex
        {
            get
            {
                int activeScenarioId = ActiveScenarioID;
                IScenario scenario = (IScenario) m_domainDataSet.ScenarioManager.Element(activeScenarioId);
                string engineType = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                if (scenario.ResultManager(engineType).HasResults)
                {
                    IResultDataConnection resultDataConnection = m_domainDataSet.NumericalEngine(engineType).ResultDataConnection;
                    if (resultDataConnection is ICompositeResultDataConnection)
                    {
                        return  ((IDynamicTimeStepsResultDataConnection)((ICompositeResultDataConnection)resultDataConnection)
                            .GetActiveResultDataConnection(activeScenarioId)).GetTranslatedTimeStepIndex( activeScenarioId ,
                            m_pumpElementId, scenario.ActiveTimeStep);
                    }
                    else
                    {
                        return  ((IDynamicTimeStepsResultDataConnection)resultDataConnection).GetTranslatedTimeStepIndex(
                            activeScenarioId, m_pumpElementId, scenario.ActiveTimeStep);
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// The scenario's active time step before any translation.
        /// </summary>
        private int ActiveTimeStep
        {
            get
            {
                IScenario s = (IScenario)m_domainDataSet.ScenarioManager.Element(ActiveScenarioID);
                return s.ActiveTimeStep;
            }
        }


        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }


        /// <summary>
        /// Resolved on every read, so with -1 a change of active scenario is picked up by the next
        /// GetValues call.
        /// </summary>
        private int ActiveScenarioID
        {
            get { return m_activeScenarioId == -1 ? DomainDataSet.ScenarioManager.ActiveScenarioID : m_activeScenarioId; }
            set { m_activeScenarioId = value; }
        }

        #endregion

        //here for get/set value access.  
        private double[][] Flow
        {
            get { return m_doubleFlow; }
        }
    }
}
