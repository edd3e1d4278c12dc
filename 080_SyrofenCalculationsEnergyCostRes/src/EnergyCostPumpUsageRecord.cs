/*
 * Holds the summary results of one pump over a run: totals, averages, daily figures, cost per unit
 * volume and carbon emission. The pump id is fixed by the constructor and has no setter, so a
 * record stays with one pump for its life. Every other value is a settable field starting at zero.
 * The pump usage reader/writer creates these records from stored values and writes them out field
 * by field.
 */
using System;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public class EnergyCostPumpUsageRecord : IEnergyCostPumpUsageRecord
    {
        private int m_pumpId;
        /// <summary>
        /// The pump usage writer converts this value from seconds to hours on the way out, so a
        /// record read from storage carries the stored figure.
        /// </summary>
        private Double m_timeOfUse;
        private Double m_utilization;
        /// <summary>
        /// Stays 0 for streams of version 1 or lower, where the reader reads nothing. Apart from
        /// carbon emission, it is the only value the reader does not reset explicitly.
        /// </summary>
        private Double m_CostPerUnitVolume;
        private Double m_totalVolumePumped;
        private Double m_averageWaterPower;
        private Double m_averagePumpEfficiency;
        private Double m_averageWireToWaterEfficiency;
        private Double m_averageWirePower;
        private Double m_totalEnergyUsed;
        private Double m_totalEnergyUseCost;
        private Double m_dailyEnergyUsage;
        private Double m_dailyEnergyUseCost;
        /// <summary>
        /// Stays 0 for records read from a stream older than version 3, because the reader reads it
        /// only from version 3 on and assigns no default.
        /// </summary>
        private Double m_carbonEmission;

        /// <summary>
        /// The reader/writer passes the element id with its storage offset removed, so a record
        /// read from storage id 50007 gets pump id 7.
        /// </summary>
        public EnergyCostPumpUsageRecord(int pumpId)
        {
            m_pumpId = pumpId;
        }

        public int PumpId
        {
            get { return m_pumpId; }
        }

        public Double TimeOfUse
        {
            get
            {
                return m_timeOfUse;
            }
            set
            {
                m_timeOfUse = value;
            }
        }

        public Double Utilization
        {
            get
            {
                return m_utilization;
            }
            set
            {
                m_utilization = value;
            }
        }

        public Double CostPerUnitVolume
        {
            get
            {
                return m_CostPerUnitVolume;
            }
            set
            {
                m_CostPerUnitVolume = value;
            }
        }

        public Double TotalVolumePumped
        {
            get
            {
                return m_totalVolumePumped;
            }
            set
            {
                m_totalVolumePumped = value;
            }
        }

        public Double AverageWaterPower
        {
            get
            {
                return m_averageWaterPower;
            }
            set
            {
                m_averageWaterPower = value;
            }
        }

        public Double AveragePumpEfficiency
        {
            get
            {
                return m_averagePumpEfficiency;
            }
            set
            {
                m_averagePumpEfficiency = value;
            }
        }

        public Double AverageWireToWaterEfficiency
        {
            get
            {
                return m_averageWireToWaterEfficiency;
            }
            set
            {
                m_averageWireToWaterEfficiency = value;
            }
        }

        public Double AverageWirePower
        {
            get
            {
                return m_averageWirePower;
            }
            set
            {
                m_averageWirePower = value;
            }
        }

        public Double TotalEnergyUsed
        {
            get
            {
                return m_totalEnergyUsed;
            }
            set
            {
                m_totalEnergyUsed = value;
            }
        }

        public Double TotalEnergyUseCost
        {
            get
            {
                return m_totalEnergyUseCost;
            }
            set
            {
                m_totalEnergyUseCost = value;
            }
        }

        public Double DailyEnergyUsage
        {
            get
            {
                return m_dailyEnergyUsage;
            }
            set
            {
                m_dailyEnergyUsage = value;
            }
        }

        public Double DailyEnergyUseCost
        {
            get
            {
                return m_dailyEnergyUseCost;
            }
            set
            {
                m_dailyEnergyUseCost = value;
            }
        }

        public double CarbonEmission
        {
            get
            {
                return m_carbonEmission;
            }
            set
            {
                m_carbonEmission = value;
            }
        }
    }
}
