/*
 * Holds fire flow statistics rows, each a label and a node count, and presents them as a
 * two-column list through an ObjectListManagerBase subclass. A row can't be changed after
 * construction. The manager builds rows from positional arguments and builds its column set
 * lazily, pairing each definition with the read-only property of the same name.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.Support.Scenarios
{
    public class FireFlowStatisticsElement
    {
        private string m_label;
        private int m_nodeCount;

        public FireFlowStatisticsElement(string label, int nodeCount)
        {
            m_label = label;
            m_nodeCount = nodeCount;
        }

        public string FireFlowStatisticsLabel
        {
            get { return m_label; }
        }

        public int FireFlowStatisticsNodeCount
        {
            get { return m_nodeCount; }
        }
    }

    public class FireFlowStatisticsElementManager : ObjectListManagerBase
    {
        private FieldCollection m_supportedFields = null;

        public FireFlowStatisticsElementManager() : base() { }

        /// <summary>
        /// Empties the inherited list and leaves the cached columns in place.
        /// </summary>
        public void Clear()
        {
            base.ListManager.Clear();
        }

        /// <summary>
        /// Creates the two columns on the first call and returns the same collection afterwards.
        /// The strings passed to ObjectListAttributeModel match the property names
        /// FireFlowStatisticsLabel and FireFlowStatisticsNodeCount exactly as spelled.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_supportedFields == null)
            {
                m_supportedFields = new FieldCollection();

                m_supportedFields.Add(new ObjectListAttributeModel(NewFireFlowLabelAttributeDefinition(), this, "FireFlowStatisticsLabel"));
                m_supportedFields.Add(new ObjectListAttributeModel(NewNodeCountAttributeDefinition(), this, "FireFlowStatisticsNodeCount"));
            }

            return m_supportedFields;
        }

        public override Type ElementType
        {
            get
            {
                return typeof(FireFlowStatisticsElement);
            }
        }

        /// <summary>
        /// Expects a string label at index 0 and a boxed int node count at index 1. The casts are
        /// unchecked, so a wrong type throws InvalidCastException and a null at index 1 throws
        /// NullReferenceException on unboxing.
        /// </summary>
        protected override object NewElement(params object[] aarrayArgs)
        {
            return new FireFlowStatisticsElement((string)aarrayArgs[0], (int)aarrayArgs[1]);
        }

        protected override void SetDefaultValues(int aiPosition)
        { }

        private IAttributeDefinition NewFireFlowLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("FireFlowStatisticsLabel",
                typeof(string),
                string.Empty, // no format for this value yet
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "FireFlowStatisticsLabel",
                "domainStandardFieldsCategory",
                string.Empty,
                string.Empty);
        }
        private IAttributeDefinition NewNodeCountAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("FireFlowStatisticsNodeCount",
                typeof(int),
                string.Empty, // no format for this value yet
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "FireFlowStatisticsNodeCount",
                "domainStandardFieldsCategory",
                string.Empty,
                0);
        }
    }
}
