/*
 * Builds a list of time-step elements from an array of times and a scenario id. It creates one
 * TimeStepElement per entry and one supported field, a TimeStepAttributeModel over the same times.
 * The constructor resolves the scenario's active numerical engine type name, stores its inputs,
 * and then creates the elements and the field in that order. InitializeSupportedFields reads
 * m_timeSteps and m_boolAdjust0thIndex, so those must be assigned before it runs. The base class's
 * hooks for creating new elements throw NotSupportedException, and Add and Commit here do nothing.
 */
using System;

namespace Syrofen.Framework.Manager
{
    public class TimeStepElementListManager : ElementListManagerBase, IDisconnectedElementManager
    {
        double[] m_timeSteps;
        Syrofen.Domain.IScenarioManager m_scenarioManager;
        string m_numericalEngineTypeName;
        bool m_boolAdjust0thIndex;

        public TimeStepElementListManager(double[] timeSteps, int scenarioId, Syrofen.Domain.IScenarioManager scenarioManager)
            : this(timeSteps, scenarioId, scenarioManager, false)
        {
        }

        /// <summary>
        /// timeSteps must not be null, because its Length is read in the base call before the
        /// constructor body runs.
        /// </summary>
        public TimeStepElementListManager(double[] timeSteps, int scenarioId, Syrofen.Domain.IScenarioManager scenarioManager, bool adjust0thIndex)
            : base(timeSteps.Length)
        {
            if (scenarioManager != null)
            {
                // The scenario returned for scenarioId is cast to ScenarioBase, and any other type
                // throws InvalidCastException.
                m_numericalEngineTypeName = ((Syrofen.Domain.ModelingObjects.ScenarioBase)scenarioManager.Element(scenarioId)).GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            }
            else
            {
                // With no scenario manager, NumericalEngineTypeName is empty rather than null.
                m_numericalEngineTypeName = string.Empty;
            }

            m_scenarioManager = scenarioManager;
            m_timeSteps = timeSteps;
            m_boolAdjust0thIndex = adjust0thIndex;
            // Elements are added before the field is built, and both depend on the fields assigned
            // just above.
            AddElementForEachTimeStep(m_timeSteps, scenarioId);
            InitializeSupportedFields();
        }

        protected override IElementListManagerElement NewElement()
        {
            throw new NotSupportedException();
        }

        protected override void InitializeNewElement(int position)
        {
            throw new NotSupportedException();
        }

        protected override void InitializeSupportedFields()
        {
            // With no times, m_supportedFields is left unchanged.
            if (m_timeSteps != null)
            {
                m_supportedFields = new Syrofen.Support.Support.FieldCollection();
                // With the adjust flag set, field indices run one ahead of element indices. For
                // times {60, 120}, element 0 holds 60, while the field returns 0.0 at index 0 and
                // 60 at index 1.
                m_supportedFields.Add(new TimeStepAttributeModel(NewTimeAttributeDefinition(), "TimeStepAttributeModel", m_timeSteps, m_boolAdjust0thIndex));
            }
        }

        protected string NumericalEngineTypeName
        {
            get
            {
                return m_numericalEngineTypeName;
            }
        }

        protected Syrofen.Domain.IScenarioManager ScenarioManager
        {
            get
            {
                return m_scenarioManager;
            }
        }

        IAttributeDefinition NewTimeAttributeDefinition()
        {
            // The definition describes a double field named "TimeField" in seconds, with the
            // date-time formatter, no choice validation, a general category label and a default of
            // 0.
            return new DisconnectedAttributeDefinition(
                "TimeField",
                typeof(double),
                Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.DateTime),
                Syrofen.Support.Units.Unit.Seconds,
                Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(),
                "Time",
                Syrofen.Support.Support.TextManager.Current["category_general"],
                null,
                (double)0);
        }

        void AddElementForEachTimeStep(double[] timeSteps, int scenarioId)
        {
            for (int i = 0; i < timeSteps.Length; i++)
            {
                // Each element gets its position, its time, the scenario id and a back-reference
                // to this manager.
                TimeStepElement element = new TimeStepElement(i, timeSteps[i], scenarioId, this);
                Elements().Add(element);
            }
        }

        #region IElementManager Members

        public int Commit()
        {
            return 0;
        }

        /// <summary>
        /// Reports no element type, which is consistent with elements not being creatable here.
        /// </summary>
        public Type ElementType { get { return null; } }

        public object Add(object[] aarrayArgs)
        {
            return null;
        }
        #endregion
    }
}
