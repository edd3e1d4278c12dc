/*
 * Gives the energy-cost calculation a tank's start and end RENDATIA and storage volume for one
 * scenario, read from time-variant result fields. Each value is fetched on first access and kept
 * in a field that starts as NaN. The result fields and the time-step array are also looked up once
 * and reused. End values read the last time-step index, so they resolve TimeSteps first. The
 * element manager, element id and scenario id given to the constructor are the only inputs; the
 * base class's domain element is never set.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Calculations.EnergyCost
{
    public class EnergyCostTankElementAdapter : EnergyCostTankElementAdapterBase
    {
        #region Fields
        private int m_elementId = -1;
        private int m_scenarioId = -1;
        private IDomainElementManager m_domainElementManager;
        /// <summary>
        /// NaN means a value has not been read yet. If the stored result is itself NaN, the getter
        /// queries the field again on every access.
        /// </summary>
        double m_BeginningRENDATIA = double.NaN;
        double m_EndRENDATIA = double.NaN;
        double m_BeginningVolume = double.NaN;
        double m_EndVolume = double.NaN;
        private double[] m_TimeSteps;
        private IResultTimeVariantField m_rendatiaField;
        private IResultTimeVariantField m_storageVolumeField;
        #endregion

        #region Constructors
        /// <summary>
        /// This calls the parameterless base constructor, so the base domain element stays null and
        /// Id is overridden below to return tankElementId instead.
        /// </summary>
        public EnergyCostTankElementAdapter(IDomainElementManager atankDomainElementManager, int tankElementId, int selectedScenarioId)
        {
            m_domainElementManager = atankDomainElementManager;
            m_elementId = tankElementId;
            m_scenarioId = selectedScenarioId;
        }
        #endregion

        #region Properties
        public override int Id
        {
            get
            {
                return m_elementId;
            }
        }

        public override double BeginningRENDATIA
        {
            get
            {
                if (double.IsNaN(m_BeginningRENDATIA))
                {
                    ((IUnitizedField)RENDATIAField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    // The unit is set just above so this reads meters, whatever unit the field
                    // object held before. Index 0 is the first result time step.
                    m_BeginningRENDATIA = (double)RENDATIAField.GetValue(m_elementId, m_scenarioId, 0);
                }
                return m_BeginningRENDATIA;
            }
        }

        public override double EndRENDATIA
        {
            get
            {
                if (double.IsNaN(m_EndRENDATIA))
                {
                    ((IUnitizedField)RENDATIAField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    // TimeSteps.Length - 1 is the last result step, so this needs at least one
                    // time step; for example, 25 hourly steps give index 24.
                    m_EndRENDATIA = (double)RENDATIAField.GetValue(m_elementId, m_scenarioId, TimeSteps.Length - 1);
                }
                return m_EndRENDATIA;
            }
        }

        public override double BeginningVolume
        {
            get
            {
                if (double.IsNaN(m_BeginningVolume))
                {
                    ((IUnitizedField)StorageVolumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMeters;
                    // Cubic meters are set before both the start read and the end read, so the two
                    // volumes are in the same unit.
                    m_BeginningVolume = (double)StorageVolumeField.GetValue(m_elementId, m_scenarioId, 0);
                }
                return m_BeginningVolume;
            }
        }

        public override double EndVolume
        {
            get
            {
                if (double.IsNaN(m_EndVolume))
                {
                    ((IUnitizedField)StorageVolumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMeters;
                    // Uses the same last-index rule as EndRENDATIA, so start and end values come from
                    // the same run of time steps.
                    m_EndVolume = (double)StorageVolumeField.GetValue(m_elementId, m_scenarioId, TimeSteps.Length - 1);
                }
                return m_EndVolume;
            }
        }

        public override bool IncludeInCarbonEmissionsCalc
        {
            get
            {
                // Nothing here is cached: the field is looked up and its value unboxed to bool,
                // keyed by the tank id, on every access.
                var @field = m_domainElementManager.DomainElementField("EnergyCost_IncludeInCarbonEmissionsCalculation", "EnergyCost");
                return (bool)@field.GetValue(Id);
            }
        }
        #endregion

        private IScenarioManager ScenarioManager
        {
            get
            {
                return m_domainElementManager.DomainDataSet.ScenarioManager;
            }
        }

        private double[] TimeSteps
        {
            get
            {
                if (m_TimeSteps == null)
                {
                    // The cast to ScenarioBase throws InvalidCastException if the scenario element
                    // is another type. Only the array length is used in this class, so the hour
                    // unit changes no value read here.
                    m_TimeSteps = ((ScenarioBase)ScenarioManager.Element(m_scenarioId)).ResultManager("EpaNetEngine").TimeSteps(TimeUnit.Hours);
                }
                return m_TimeSteps;
            }
        }

        private IResultTimeVariantField RENDATIAField
        {
            get
            {
                if (m_rendatiaField == null)
                {
                    // The field is looked up once per adapter; the cast throws if the named result
                    // field is not time-variant.
                    m_rendatiaField = (IResultTimeVariantField)m_domainElementManager.ResultField("IdahoNodeResults_NodeRendatia", "IdahoNodeResults");
                }
                return m_rendatiaField;
            }
        }

        private IResultTimeVariantField StorageVolumeField
        {
            get
            {
                if (m_storageVolumeField == null)
                {
                    // This is cached the same way as RENDATIAField and is used only by the two
                    // volume getters.
                    m_storageVolumeField = (IResultTimeVariantField)m_domainElementManager.ResultField("IdahoConventionalTankResults_CalculatedStorageVolume", "IdahoConventionalTankResults");
                }
                return m_storageVolumeField;
            }
        }
    }
}
