/*
 * Runs and validates scenarios by handing each one to the sub-engine chosen in its calculation
 * options. For each scenario it reads the calculation options ID for this engine type and reads
 * the HmiActiveSubNumericalEngine field at that ID. The resulting engine type ID is then resolved
 * to a named engine from the data set. RunImpl and Validate first group scenarios by sub-engine,
 * so each sub-engine is called once with all of its scenarios.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class CompositeNumericalEngineBase : NumericalEngineBase, ICompositeNumericalEngine
    {
        /// <summary>
        /// Resolved once in the constructor and read with a calculation options element ID.
        /// </summary>
        private IField activeSubEngineField;
        private IDictionary<int, INumericalEngine> m_numericalEngineMap = new Dictionary<int, INumericalEngine>();

        public INumericalEngine GetActiveNumericalEngine(int scenarioID)
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int calculationOptionsId = scenario.CalculationOptionsID(NumericalEngineTypeName);
            // The field value must be a boxed int; it is the ID of a numerical engine type.
            int activeSubEngineId = (int)ActiveSubEngineField.GetValue(calculationOptionsId);

            INumericalEngine retVal = null;
            // A cached entry skips the type lookup; otherwise the engine is fetched from the data
            // set by the type's name.
            if (!m_numericalEngineMap.TryGetValue(activeSubEngineId, out retVal))
            {
                // The type lookup returns null when no type has this ID, and reading Name then
                // throws.
                INumericalEngineType activeSubEngine = GetNumericalEngineTypeById(DomainDataSet.DomainDataSetType(), activeSubEngineId);
                retVal = DomainDataSet.NumericalEngine(activeSubEngine.Name);
            }

            return retVal;
        }

        public bool SupportsValidation(int scenarioID)
        {
            // Scenarios whose sub-engine lacks IValidatingNumericalEngine are left out of
            // Validate.
            return GetActiveNumericalEngine(scenarioID) is IValidatingNumericalEngine;
        }

        public static INumericalEngineType GetNumericalEngineTypeById(IDomainDataSetType dataSetType, int numericalEngineID)
        {
            // Linear search; the first type with a matching Id is returned, and null if there is
            // none.
            NumericalEngineTypeCollection types = dataSetType.NumericalEngineTypes();
            foreach (INumericalEngineType numericalEngineType in types)
            {
                if (numericalEngineType.Id == numericalEngineID)
                {
                    return numericalEngineType;
                }
            }

            return null;
        }

        public void Validate(ModelingElementCollection scenarios)
        {
            // Groups are keyed by engine object, so two scenarios share a group only when the data
            // set returns an equal engine for both.
            Dictionary<INumericalEngine, ModelingElementCollection> subEnginesToScenarios = new Dictionary<INumericalEngine, ModelingElementCollection>();
            foreach (IModelingElement scenario in scenarios)
            {
                if (SupportsValidation(scenario.Id))
                {
                    ModelingElementCollection currentSubEngineScenarios;
                    INumericalEngine numericalEngine = GetActiveNumericalEngine(scenario.Id);

                    if (!subEnginesToScenarios.TryGetValue(numericalEngine, out currentSubEngineScenarios))
                    {
                        currentSubEngineScenarios = new ModelingElementCollection();
                        subEnginesToScenarios.Add(numericalEngine, currentSubEngineScenarios);
                    }
                    currentSubEngineScenarios.Add(scenario);
                }
            }

            // The cast holds because only engines that passed SupportsValidation were added to the
            // dictionary.
            foreach (KeyValuePair<INumericalEngine, ModelingElementCollection> subEngineToScenarios in subEnginesToScenarios)
            {
                ((IValidatingNumericalEngine)subEngineToScenarios.Key).Validate(subEngineToScenarios.Value);
            }
        }

        public CompositeNumericalEngineBase(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
            INumericalEngineType numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(numericalEngineTypeName);
            // The engine type must exist in the data set type, and the sub-engine field is looked
            // up on CalculationOptions elements of that type's Id.
            activeSubEngineField = DomainDataSet.FieldManager.ModelingElementField("HmiActiveSubNumericalEngine", ModelingElementType.CalculationOptions, numericalEngineType.Id);
        }

        protected override void RunImpl(ModelingElementCollection scenarios)
        {
            // Groups are keyed by sub-engine ID. Example: scenarios A and C selecting engine 5 and
            // B selecting engine 7 give two Run calls, engine 5 with A and C and engine 7 with B.
            Dictionary<int, ModelingElementCollection> subEnginesToScenarios = new Dictionary<int, ModelingElementCollection>();
            foreach (IModelingElement modelingElement in scenarios)
            {
                // Every element must be an IScenario, or this cast throws.
                IScenario scenario = (IScenario)modelingElement;
                int calculationOptionsId = scenario.CalculationOptionsID(NumericalEngineTypeName);
                int activeSubEngineId = (int)ActiveSubEngineField.GetValue(calculationOptionsId);

                ModelingElementCollection currentSubEngineScenarios;
                if (!subEnginesToScenarios.TryGetValue(activeSubEngineId, out currentSubEngineScenarios))
                {
                    // The full scenario count is an upper bound on the size of any group.
                    currentSubEngineScenarios = new ModelingElementCollection(scenarios.Count);
                    subEnginesToScenarios.Add(activeSubEngineId, currentSubEngineScenarios);
                }

                currentSubEngineScenarios.Add(scenario);
            }

            foreach (KeyValuePair<int,ModelingElementCollection> subEngineToScenarios in subEnginesToScenarios)
            {
                INumericalEngineType activeSubEngine = GetNumericalEngineTypeById(DomainDataSet.DomainDataSetType(), subEngineToScenarios.Key);
                // The engines run in dictionary enumeration order, which Dictionary does not
                // define.
                DomainDataSet.NumericalEngine(activeSubEngine.Name).Run(subEngineToScenarios.Value);
            }
        }

        protected IField ActiveSubEngineField { get { return activeSubEngineField; } }
    }
}
