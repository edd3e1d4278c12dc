/*
 * Serves local-inflow results for nodes, catchments and reservoirs by field name, either at one
 * time step or as a time series. GetValue and GetValuesOverTime first check that the scenario's
 * SWMM output is open and that the element is a mapped node or catchment. If either check fails,
 * control falls through to a reservoir check on the domain element type, and anything else gets
 * NaN or a NaN array. Whether an element has local inflow is read from an inflow count field in
 * the scenario's infiltration-and-inflow alternative. The inflow value comes from a lazily created
 * CalculatedLocalInflowResult, solved at a time in seconds taken from the scenario's time steps.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class StandardInflowNodeRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Created on first use by the LocalInflowResult property and reused for every later call
        /// on this broker.
        /// </summary>
        private CalculatedLocalInflowResult m_LocalInflowResult;
        private IField m_HasLocalInflowField;

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen())
            {
                // If the output is not open or the element is not mapped, this method does not
                // return here; control continues to the reservoir check below.
                if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID) || SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
                {
                    switch (fieldTypeName)
                    {
                        case "InflowNodeResults_TotalLocalInflowResult":
                            // Gives 0 rather than NaN when the element's inflow count is not
                            // positive.
                            return GetLocalInflow(elementID, scenarioID, timeStep);
                        case "InflowNodeResults_HasLocalInflow":
                            return GetHasLocalInflow(elementID, scenarioID);
                        default:
                            // At a single step an unknown field name yields NaN; GetValuesOverTime
                            // throws instead.
                            return double.NaN;
                    }
                }
            }

            // Reservoirs reach this check whether or not the output is open or they are mapped,
            // and they answer the same two field names as above.
            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Reservoir)
            {
                switch (fieldTypeName)
                {
                    case "InflowNodeResults_TotalLocalInflowResult":
                        return GetLocalInflow(elementID, scenarioID, timeStep);
                    case "InflowNodeResults_HasLocalInflow":
                        return GetHasLocalInflow(elementID, scenarioID);
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen())
            {
                if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID) || SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
                {
                    switch (fieldTypeName)
                    {
                        case "InflowNodeResults_TotalLocalInflowResult":
                            double[] timeSteps = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID);
                            // Solves the whole series over every time step in seconds; unlike
                            // GetLocalInflow, there is no inflow count check first, so the solver
                            // runs even when the count is zero.
                            return LocalInflowResult.Solve(elementID, scenarioID, timeSteps);
                        case "InflowNodeResults_HasLocalInflow":
                            // HasLocalInflow has no time series, so an empty array is returned
                            // instead of a value per step.
                            return new bool[0];
                        default:
                            // An unknown field name for a mapped element throws here, whereas
                            // GetValue returns NaN for the same case.
                            throw new IndexOutOfRangeException();
                    }
                }
            }

            //Reservoir
            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Reservoir)
            {
                if (fieldTypeName == "InflowNodeResults_TotalLocalInflowResult")
                {
                    double[] timeSteps = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID);
                    return LocalInflowResult.Solve(elementID, scenarioID, timeSteps);
                }
                else
                {
                    // For reservoirs, every other field name, HasLocalInflow included, gives null
                    // rather than a NaN array.
                    return null;
                }
            }
            // Elements that are neither mapped nor reservoirs get the base class's NaN array for
            // the scenario.
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// "InflowNodeResults" is the record name given to the base, and every field name handled
        /// above starts with that prefix.
        /// </summary>
        public StandardInflowNodeRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "InflowNodeResults")
        {
        }

        /// <summary>
        /// Converts the step index to seconds before solving; for example, with steps [0, 300, 600,
        /// 900], timeStep 3 is solved at 900 s. An index past the end of the array throws.
        /// </summary>
        private double GetLocalInflow(int elementID, int scenarioID, int timeStep)
        {
            double result = 0;
            if (GetHasLocalInflow(elementID, scenarioID))
            {
                double[] timeSteps = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID);
                double time = timeSteps[timeStep];
                result = LocalInflowResult.Solve(elementID, scenarioID, time);
            }
            return result;
        }

        #region Properties

        /// <summary>
        /// Built from the domain data set on first access and then shared by the single-step and
        /// time-series paths.
        /// </summary>
        private CalculatedLocalInflowResult LocalInflowResult
        {
            get
            {
                if (m_LocalInflowResult == null)
                {
                    m_LocalInflowResult = new CalculatedLocalInflowResult(SWMMResultDataConnection.DomainDataSet);
                }
                return m_LocalInflowResult;
            }
        }

        private IField HasLocalInflowField
        {
            get
            {
                if (m_HasLocalInflowField == null)
                {
                    m_HasLocalInflowField = ResultDataConnection.DomainDataSet.FieldManager.ResultField("InflowNodeResults_HasLocalInflow", ResultDataConnection.NumericalEngine.NumericalEngineTypeName, "InflowNodeResults");
                }
                return m_HasLocalInflowField;
            }
        }

        /// <summary>
        /// Looks up the InflowListCount field for the element's domain type in the
        /// infiltration-and-inflow alternative that this scenario uses. The field is fetched again
        /// on every call and is not cached.
        /// </summary>
        private IField GetLocalInflowCountField(int elementID, int scenarioID)
        {
            int domainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            int alternativeID = ((IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID)).AlternativeID((int)AlternativeType.InfiltrationAndInflowAlternative);
            return ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("InflowListCount", (int)AlternativeType.InfiltrationAndInflowAlternative, domainElementTypeID, alternativeID);
        }

        private bool GetHasLocalInflow(int elementID, int scenarioID)
        {
            IField countField = GetLocalInflowCountField(elementID, scenarioID);
            // The field value is cast to int, so a count of 0 or less means no local inflow.
            return ((int)countField.GetValue(elementID) > 0);
        }
        #endregion
    }
}
