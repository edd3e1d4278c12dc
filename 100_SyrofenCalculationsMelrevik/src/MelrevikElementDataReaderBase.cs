/*
 * Gives Melrevik element readers shared access to engine input. It keeps the engine data reader
 * and engine input passed to its constructor. It resolves and caches the active scenario and the
 * label field on first use. Subclasses read element labels through it, look up the active
 * scenario's alternative IDs, and fetch alternative fields bound to those IDs. It also turns an
 * elevation profile into depths below the lower of the profile's two end points.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
namespace Syrofen.Calculations.Melrevik
{
    public class MelrevikElementDataReaderBase
    {
        private INumericalEngineInput m_engineInput;
        private MelrevikEngineDataReader m_engineDataReader;

        private IField m_labelField;
        private IScenario m_scenario;
        protected double SMALLVALUE = 0.0001;
        public MelrevikElementDataReaderBase(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput)
        {
            m_engineDataReader = engineDataReader;
            m_engineInput = engineInput;
        }

        protected INumericalEngineInput EngineInput
        {
            get { return m_engineInput; }
        }
        protected MelrevikEngineDataReader EngineDataReader
        {
            get { return m_engineDataReader; }
        }
        /// <summary>
        /// Resolved once from the engine input's active scenario and cached; every alternative
        /// lookup below depends on it, so the active scenario is read only on first access.
        /// </summary>
        protected IScenario Scenario
        {
            get
            {
                if (m_scenario == null)
                    m_scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element(EngineInput.ActiveScenario);
                return m_scenario;
            }
        }
        /// <summary>
        /// Cached after the first lookup, so every label read reuses the same field instance.
        /// </summary>
        protected IField LabelField
        {
            get
            {
                if (m_labelField == null)
                    m_labelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
                return m_labelField;
            }
        }

        protected string GetElementLabel(int elementId)
        {
            return (string)LabelField.GetValue(elementId);
        }
        protected int GetAlternativeId(string alternativeTypeName)
        {
            return Scenario.AlternativeID(alternativeTypeName);
        }

        protected int GetAlternativeId(AlternativeType alternativeType)
        {
            return Scenario.AlternativeID((int)alternativeType);
        }

        /// <summary>
        /// Resolves the alternative ID through the active scenario first, so the returned field
        /// reads values from that scenario's alternative.
        /// </summary>
        protected IField GetAlternativeField(string fieldName, string alternativeTypeName, string domainElementTypeName)
        {
            return EngineInput.DomainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeName, domainElementTypeName, GetAlternativeId(alternativeTypeName));
        }
        /// <summary>
        /// Enum overload of the string version: both enums are passed to the field manager as their
        /// integer values.
        /// </summary>
        protected IField GetAlternativeField(string fieldName, AlternativeType alternativeType, DomainElementType domainElementType)
        {
            return EngineInput.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)alternativeType, (int)domainElementType, GetAlternativeId(alternativeType));
        }
        protected void ValidateError()         
        {
        }
        protected void VelidateWarning()
        {
        }


        /// <summary>
        /// The reference level is the lower of the first and last elevations, and each depth is
        /// that level minus the point's elevation, floored at zero. For example, [5, 2, 4] gives a
        /// reference of 4 and depths [0, 2, 0]. A single point gives [0], and an empty array gives
        /// an empty result.
        /// </summary>
        protected double[] ConvertElevationsToDepth(double[] elevations)
        {
            double minElevation = 1000000000;
            double maxElevation = -1000000000;
            for (int i = 0; i < elevations.Length; i++)
            {
                double elevation = elevations[i];
                if (minElevation > elevation)
                    minElevation = elevation;
                // The first element seeds the reference, and the last element can only lower it;
                // interior points never change it.
                if (i == 0)
                    maxElevation = elevation;
                else if (i == elevations.Length - 1)
                {
                    if (maxElevation > elevation)
                        maxElevation = elevation;
                }
            }
            double[] depths = new double[elevations.Length];
            for (int i = 0; i < elevations.Length; i++)
            {
                double elevation = elevations[i];
                depths[i] = (maxElevation > elevation) ? (maxElevation - elevation) : 0;
            }
            return depths;
        }

    }   // end class MelrevikElementDataReaderBase
}   // end namespace Syrofen.Calculations.Melrevik
