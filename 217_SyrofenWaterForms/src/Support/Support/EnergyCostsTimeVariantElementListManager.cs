/*
 * Builds a fixed list with one EnergyCostsTimeVariantElement per time step of a scenario, plus a
 * single time column read straight from the time step array. The constructor resolves the
 * scenario's active numerical engine type name, fills the list and then sets up the columns. After
 * construction, the base class hooks can't create further elements.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support;

namespace Syrofen.Water.Forms.Support.Support
{
    public class EnergyCostsTimeVariantElementListManager : ElementListManagerBase, IDisconnectedElementManager
    {
        double[] m_timeSteps;
        IScenarioManager m_scenarioManager;
        string m_numericalEngineTypeName;
        /// <summary>
        /// timeSteps must not be null, since its length is read in the base call before the body
        /// runs. scenarioId must identify a ScenarioBase, or the cast throws InvalidCastException.
        /// m_timeSteps is assigned before InitializeSupportedFields runs because that method adds
        /// the time column only when the array is set.
        /// </summary>
        public EnergyCostsTimeVariantElementListManager(double[] timeSteps, int scenarioId, IScenarioManager scenarioManager)
            : base(timeSteps.Length)
        {
            ScenarioBase scenario = (ScenarioBase)scenarioManager.Element(scenarioId);
            m_numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            m_scenarioManager = scenarioManager;

            m_timeSteps = timeSteps;

            AddElementForEachTimeStep(m_timeSteps, scenarioId);
            InitializeSupportedFields();
        }
        /// <summary>
        /// Both creation hooks throw NotSupportedException, so new elements can't be made through
        /// the base class; the contents come from AddElementForEachTimeStep.
        /// </summary>
        protected override IElementListManagerElement NewElement()
        {
            throw new NotSupportedException();
        }

        protected override void InitializeNewElement(int position)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Replaces m_supportedFields with a new collection whose only column reads its values
        /// straight from m_timeSteps.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            if (m_timeSteps != null)
            {
                m_supportedFields = new FieldCollection();
                m_supportedFields.Add(new TimeStepAttributeModel(NewTimeAttributeDefinition(), "TimeStepAttributeModel", m_timeSteps));
            }
        }
        protected string NumericalEngineTypeName
        {
            get { return m_numericalEngineTypeName; }
        }
        protected IScenarioManager ScenarioManager
        {
            get { return m_scenarioManager; }
        }
        private IAttributeDefinition NewTimeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("TimeField", typeof(double),
                StandardNumericFormatters.ThreeDecimalPlaces.ToString().ToLower(),
                Unit.Seconds, ChoiceValidaterFactory.Current.None(), "Time", TextManager.Current["category_general"],
                null, 0.0);
        }
        /// <summary>
        /// Element i gets position i, the value timeSteps[i], the scenario ID and a reference to
        /// this manager. For times {0, 3600} that gives two elements, at positions 0 and 1.
        /// </summary>
        private void AddElementForEachTimeStep(double[] timeSteps, int scenarioId)
        {
            for (int i = 0; i < timeSteps.Length; i++)
            {
                EnergyCostsTimeVariantElement element = new EnergyCostsTimeVariantElement(i, timeSteps[i], scenarioId, this);
                Elements().Add(element);
            }
        }
        #region IDisconnectedElementManager Members

        public int Commit()
        {
            return 0;
        }

        public System.Type ElementType
        {
            get { return null; }
        }

        public object Add(object[] aarrayArgs)
        {
            return null;
        }
        #endregion 
    }
}
