/*
 * Records trials per time step, each with a trial index and a relative flow change, and lists them
 * through an ObjectListManagerBase subclass. TrialElement is a mutable holder; the manager creates
 * it from positional arguments and lazily describes three columns, pairing each definition with
 * the property of the same name. The two integer columns carry Unit.None and no formatter. The
 * flow change column is a double with Unit.UnitlessUnit and a six-digit decimal formatter.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Scenarios
{
    public class TrialElement
    {
        private int m_intTimeStep;
        private int m_intTrialIndex;
        private double m_doubleRelativeFlowChange;

        public TrialElement(int timeStep, int trialIndex, double relativeFlowChange)
        {
            m_intTimeStep = timeStep;
            m_intTrialIndex = trialIndex;
            m_doubleRelativeFlowChange = relativeFlowChange;
        }

        public int TimeStep
        {
            get { return m_intTimeStep; }
            set { m_intTimeStep = value; }
        }

        public int TrialIndex
        {
            get { return m_intTrialIndex; }
            set { m_intTrialIndex = value; }
        }

        public double RelativeFlowChange
        {
            get { return m_doubleRelativeFlowChange; }
            set { m_doubleRelativeFlowChange = value; }
        }
    }

    public class TrialElementManager : ObjectListManagerBase
    {
        private FieldCollection m_SupportedFields = null;

        public TrialElementManager() : base() { }

        /// <summary>
        /// Empties the inherited list; the cached columns stay.
        /// </summary>
        public void Clear()
        {
            base.ListManager.Clear();
        }

        /// <summary>
        /// Built on the first call and cached in m_SupportedFields; later calls return the same
        /// collection. A change to a definition method therefore only shows up in a manager created
        /// afterwards.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_SupportedFields == null)
            {
                m_SupportedFields = new FieldCollection();

                m_SupportedFields.Add(new ObjectListAttributeModel(NewTimeStepAttributeDefinition(), this, "TimeStep"));
                m_SupportedFields.Add(new ObjectListAttributeModel(NewTrialIndexAttributeDefinition(), this, "TrialIndex"));
                m_SupportedFields.Add(new ObjectListAttributeModel(NewRelativeFlowChangeAttributeDefinition(), this, "RelativeFlowChange"));
            }

            return m_SupportedFields;
        }

        public override Type ElementType
        {
            get
            {
                return typeof(TrialElement);
            }
        }

        /// <summary>
        /// Indexes 0 and 1 must be boxed ints and index 2 a boxed double. Unboxing needs the exact
        /// type, so passing 0 instead of 0.0 at index 2 throws InvalidCastException.
        /// </summary>
        protected override object NewElement(params object[] aarrayArgs)
        {
            return new TrialElement((int)aarrayArgs[0], (int)aarrayArgs[1], (double)aarrayArgs[2]);
        }

        protected override void SetDefaultValues(int aiPosition)
        { }

        private IAttributeDefinition NewTimeStepAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("TimeStep",
                typeof(int),
                string.Empty, // no format for this value yet
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "TimeStep",
                "domainStandardFieldsCategory",
                string.Empty,
                1);
        }
        private IAttributeDefinition NewTrialIndexAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("TrialIndex",
                typeof(int),
                string.Empty, // no format for this value yet
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "Trial",
                "domainStandardFieldsCategory",
                string.Empty,
                1);
        }
        /// <summary>
        /// The formatter name is looked up through NumericFormatterLibrary when this definition is
        /// created. That happens once per manager, because the method is only called from
        /// SupportedFields while the cache is still empty.
        /// </summary>
        private IAttributeDefinition NewRelativeFlowChangeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RelativeFlowChange",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision),
                Unit.UnitlessUnit,
                ChoiceValidaterFactory.Current.None(),
                "RelativeFlowChange",
                "domainStandardFieldsCategory",
                string.Empty,
                0.0);
        }
    }
}
