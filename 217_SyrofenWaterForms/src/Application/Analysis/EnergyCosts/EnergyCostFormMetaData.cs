using System;
using System.Collections.Generic;
using Syrofen.Domain;
using System.Linq;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;


namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class EnergyCostFormMetaData
    {
        /// <summary>
        /// Called with the data set and the scenario ids before and after a switch; the constructor
        /// installs a do-nothing default so callers can invoke it without a null check.
        /// </summary>
        public delegate void ScenarioChanger(IDomainDataSet dataSet, int oldScenarioID, int newScenarioID);

        private ScenarioChanger _ScenarioChangerAction = null;
        private Func<int, IDomainDataSet, double[]> _ComputeTimeStepsInSecondsFunction = null;
        private HashSet<DomainElementType> _SupportedDomainElementTypes;
        private bool _SupportsEnergyManagement = true;

        /// <summary>
        /// EnergyCostFormMetaData object contatins meta data related to
        /// the display constraints for how the Energy Cost dialog will
        /// function.  
        /// -- SourceCalculationEngine: This is a string that idenfies the Engine.  It
        ///    will get passed back when doing an calculations
        /// -- SupportsCarbonEmmisions:  Either excludes or injects the Carbon Emissions tab.
        /// -- DischargeFieldLabel: Name of the the class column that
        ///    should appear on the Performance curve 2D grid.
        /// -- HeadFieldLabel: Name of the the class column that
        ///    should appear on the Performance curve 2D grid.
        /// -- PumpResultsRecord:  This is the name of the record that is used to persist the results.
        /// -- supported elements: Domain types that this dialog will support.
        /// </summary>
        /// <param name="calcEngine">Name of the network calculation engine.</param>
        /// <param name="supportsCarbonEmmisions">True if carbon emissions calculations are supported.</param>
        /// <param name="dischargeFieldName">Label of the discharge field.</param>
        /// <param name="headFieldName">Label of the head field.</param>
        /// <param name="resultRecordName">Name of the results record.</param>
        /// <param name="supportedElements">Domain element types supported by the dialog.</param>
        public EnergyCostFormMetaData(
            string calcEngine,
            bool supportsCarbonEmmisions,
            string dischargeFieldName,
            string headFieldName,
            string resultRecordName,
            params DomainElementType[] supportedElements)
        {
            // Every value is fixed here; the properties have private setters, so a different
            // engine or labels needs a new instance.
            SourceCalculationEngine = calcEngine;
            SupportsCarbonEmmisions = supportsCarbonEmmisions;
            DischargeFieldLabel = dischargeFieldName;
            HeadFieldLabel = headFieldName;
            PumpResultsRecord = resultRecordName;
            // Duplicate element types in the params array collapse to one entry; an empty array
            // leaves isSupported false for every type.
            _SupportedDomainElementTypes = new HashSet<DomainElementType>(supportedElements);

            // Empty default so RefreshScenario can invoke the delegate directly; assigning null
            // through the setter would make that call throw.
            _ScenarioChangerAction = (IDomainDataSet dataSet, int oldScenarioID, int newScenarioID) =>
            {
            };

        }


        /// <summary>
        /// Based on this meta data, is the provided element supported?
        /// 
        /// </summary>
        /// <param name="domType">Any legal domain element types</param>
        /// <returns>True if the metadata includes this, false if not</returns>
        public bool isSupported(DomainElementType domType)
        {
            // Only types passed to the constructor count as supported.
            return _SupportedDomainElementTypes.Contains(domType);
        }



        /// <summary>
        /// Return all domain element types supported by this form
        /// </summary>
        /// <returns>Domain types known by the application.</returns>
        public DomainElementType[] GetSupportDomainElementTypes()
        {
            // Returns a fresh array built from the set, in no guaranteed order.
            return _SupportedDomainElementTypes.ToArray();
        }
        public string DischargeFieldLabel { get; private set; }
        public string HeadFieldLabel { get; private set; }
        public string PumpResultsRecord { get; private set; }
        public string SourceCalculationEngine { get; private set; }
        public bool SupportsCarbonEmmisions { get; private set; }

        /// <summary>
        /// Returns time steps in seconds for a scenario id. It falls back to the scenario's own
        /// result time steps when nothing was assigned.
        /// </summary>
        public Func<int, IDomainDataSet, double[]> ComputeTimeStepsInSecondsFunction
        {
            get
            {
                // Setting this to null restores the default on the next read rather than leaving
                // it null.
                if (_ComputeTimeStepsInSecondsFunction == null)
                {
                    _ComputeTimeStepsInSecondsFunction = DefaultTimeStepFunction;
                }
                return _ComputeTimeStepsInSecondsFunction;
            }
            set
            {
                _ComputeTimeStepsInSecondsFunction = value;
            }
        }

        public ScenarioChanger ScenarioChangerAction
        {
            get { return _ScenarioChangerAction; }
            set { _ScenarioChangerAction = value; }
        }


        public bool SupportsEnergyManagement
        {
            get { return _SupportsEnergyManagement; }
            set { _SupportsEnergyManagement = value; }
        }


        /// <summary>
        /// Reads the result manager keyed by SourceCalculationEngine, so the time steps come from
        /// the same engine whose results are costed. The id must name a ScenarioBase or the cast
        /// throws.
        /// </summary>
        private double[] DefaultTimeStepFunction(int scenarioID, IDomainDataSet dataSet)
        {
            ScenarioBase scenario = ((ScenarioBase)dataSet.ScenarioManager.Element(scenarioID));
            return scenario.ResultManager(SourceCalculationEngine).TimeSteps(TimeUnit.Seconds);
        }

    }
}
