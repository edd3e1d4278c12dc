/*
 * Extends the pump time-detail list manager for a variable speed pump battery by adding a count of
 * running lag pumps. That count comes from the battery results record of the numerical engine, not
 * from the energy cost record, and is looked up once through the pump element manager and then
 * cached. The supported-field list keeps the pump order, with the lag pump count placed after
 * head.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.Support.Support
{
    /// <summary>                                              
    /// Manages details for a variable speed pump batery for a 
    /// range of time steps.                                 
    /// </summary>                                                
    public class EnergyCostsVspbTimeDetailsElementListManager : EnergyCostsPumpTimeDetailsElementListManager
    {
        #region Fields

        /// <summary>
        /// Left lazy on purpose: the base constructor calls InitializeSupportedFields, which
        /// dispatches to this class's override and reads this getter before any constructor body of
        /// this class would run.
        /// </summary>
        private IField m_NumberOfRunningLagPumpsField;

        #endregion

        #region Constructor

        public EnergyCostsVspbTimeDetailsElementListManager(double[] timeSteps,
                                                      int scenarioId,
                                                      IScenarioManager scenarioManager,
                                                      IModelingElementManager standardPumpElementManager,
                                                      EnergyCostFormMetaData metaData)
            : base(timeSteps, scenarioId, scenarioManager, standardPumpElementManager, metaData) { }

        #endregion

        #region Properties

        public IField NumberOfRunningLagPumpsField
        {
            get
            {
                if(m_NumberOfRunningLagPumpsField == null)
                {
                    // The element manager given to the constructor must implement
                    // IDomainElementManager, or this cast throws InvalidCastException.
                    m_NumberOfRunningLagPumpsField = ((Syrofen.Domain.IDomainElementManager)this.m_elementManager).ResultField("IdahoBatteryResults_NumberOfRunningLagPumps", NumericalEngineTypeName, "IdahoBatteryResults");
                }
                return m_NumberOfRunningLagPumpsField;
            }
        }

        #endregion

        #region Methods

        protected override void InitializeSupportedFields()
        {
            // The base constructor calls this after it assigns m_elementManager; with a null
            // element manager no fields are added, not even the TimeStepElementListManager ones.
            if(m_elementManager != null)
            {
                base.InitializeSupportedFields();

                m_supportedFields.Add(TimeChangeField);
                m_supportedFields.Add(DischargeField);
                m_supportedFields.Add(HeadField);
                m_supportedFields.Add(NumberOfRunningLagPumpsField);
                m_supportedFields.Add(IncrementalVolumePumpedField);                
                m_supportedFields.Add(CumulativeVolumePumpedField);                
                m_supportedFields.Add(WaterPowerField);                
                m_supportedFields.Add(PumpEfficiencyField);                
                m_supportedFields.Add(WireToWaterEfficiencyField);                
                m_supportedFields.Add(MotorEfficiencyField);                
                m_supportedFields.Add(WirePowerField);                
                m_supportedFields.Add(IncrementalEnergyUsedField);                
                m_supportedFields.Add(CumulativeEnergyUsedField);                
                m_supportedFields.Add(EnergyPriceField);                
                m_supportedFields.Add(IncrementalEnergyCostField);                
                m_supportedFields.Add(CumulativeEnergyCostField);                
                m_supportedFields.Add(CostPerVolumeField);                
                m_supportedFields.Add(PumpSpeedField);
            }
        }

        #endregion
    }
}
