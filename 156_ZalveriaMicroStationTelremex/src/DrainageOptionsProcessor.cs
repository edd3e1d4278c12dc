/*
 * Base class for processors of drainage calculation options. It binds two option fields from the
 * calculation options manager registered under IxsalioProductEngine and exposes them to derived
 * classes through protected properties.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Zalveria.MicroStation.Telremex
{
    public abstract class DrainageOptionsProcessor : DrainageElementProcessor
    {
        private IField m_AverageVelocityMethodField;
        private IField m_MinimumTimeOfConcentrationField;

        protected DrainageOptionsProcessor(DrainageProjectBase pProj)
            : base(pProj)
        { }

        /// <summary>
        /// Derived classes must call this before reading either property; until then both fields
        /// are null. The option names are passed exactly as written and must match the engine's
        /// option fields.
        /// </summary>
        protected virtual void InitializeFields()
        {
            ICalculationOptionsManager calcOptions = ProjectData.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            AverageVelocityMethodField = calcOptions.CalculationOptionsField("AverageVelocityMethod");
            MinimumTimeOfConcentrationField = calcOptions.CalculationOptionsField("PondPackNumericalEngine_MiniumumTc");
        }
        protected override int DomainElementRefType()
        {
            return -1;
        }

        protected IField AverageVelocityMethodField
        {
            get { return m_AverageVelocityMethodField; }
            set { m_AverageVelocityMethodField = value; }
        }

        protected IField MinimumTimeOfConcentrationField
        {
            get { return m_MinimumTimeOfConcentrationField; }
            set { m_MinimumTimeOfConcentrationField = value; }
        }
    }
}
