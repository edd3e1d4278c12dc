/*
 * Presents a unitized value taken from the node at one end of each element, with two positions per
 * element. Even positions read the primary field on the start node and odd positions the secondary
 * field on the stop node. GetValueAt sets the attribute and the node ID field together. The
 * overridden GetAttributeValue then maps the element ID to a node ID and asks the base class for
 * that node's value. The column is read-only, accepts no bulk setting and reports no statistics.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class ComboUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition
	{
		public ComboUnitizedDomainFieldDefinition(IElementEditorModel aeditorModel, IField primaryField, IField secondaryField, string name, string label, object defaultValue, NumericFormatter formatter, IField startNodeID, IField stopNodeID) : base(aeditorModel, primaryField, name, defaultValue, formatter)
		{
			m_fieldPrimary = primaryField;
			m_fieldSecondary = secondaryField;
			m_stringLabel = label;
			m_fieldStartNodeID = startNodeID;
			m_fieldStopNodeID = stopNodeID;
			// Only the attribute gets a starting value; the node ID field stays null until
			// GetValueAt runs.
			m_attribute = m_fieldPrimary;

		}
		//END CONSTRUCTOR

		#region Public Methods
		public override object GetValueAt(int aposition)
        {
            // Position 0 selects primary plus start node and position 1 secondary plus stop node;
            // the pair is always switched together.
            SetAttribute((aposition % 2 == 0));
            return base.GetValueAt(aposition);
        }
		#endregion //END PUBLIC METHODS

		#region Protected Methods
		protected override string DefaultLabel
		{
			get
			{
				return m_stringLabel;
			}
		}
		#endregion //END PROTECTED METHODS
		
		#region Public Properties
		public override bool ReadOnly
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public IField PrimaryField
        {
            get
            {
                return m_fieldPrimary;
            }
        }

        public IField SecondaryField
        {
            get
            {
                return m_fieldSecondary;
            }
        }

        public bool IsPrimary
        {
            get
            {
                // True when the last position selected the primary field, and therefore the start
                // node.
                return Attribute == PrimaryField;
            }
        }

        public override bool SupportsSetValues
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsStatistics
        {
            get
            {
                return false;
            }
        }
		#endregion //END PUBLIC PROPERTIES

		#region Protected Methods
		protected override object GetAttributeValue(int aid)
        {
            // For example, if element 12 holds 40 in the selected node ID field, the base is asked
            // for ID 40, not 12. A null or non-int node ID makes the unboxing cast throw.
            var id = (int)(NodeIDField.GetValue(aid));
            return base.GetAttributeValue(id);
        }
		#endregion //END PROTECTED METHODS

		#region Protected Properties
		protected override IField Attribute
        {
            get { return m_attribute; }
        }
		#endregion //END PROTECTED PROPERTIES

		#region Private Methods
		
		private void SetAttribute(bool isPrimary)
        {
            if (isPrimary)
            {
                m_attribute = PrimaryField;
                m_fieldNodeID = StartNodeIDField;
            }
            else
            {
                m_attribute = SecondaryField;
                m_fieldNodeID = StopNodeIDField;
            }
        }

        private IField NodeIDField
        {
            get
            {
                return m_fieldNodeID;
            }

        }

        private IField StartNodeIDField
        {
            get
            {
                return m_fieldStartNodeID;
            }
        }

        private IField StopNodeIDField
        {
            get
            {
                return m_fieldStopNodeID;
            }
        }

		#endregion //END PRIVATE METHODS
		
		#region Private Data Members

		private string m_stringLabel;

        private IField m_attribute;

        private IField m_fieldPrimary;

        private IField m_fieldSecondary;

        private IField m_fieldNodeID;

        private IField m_fieldStartNodeID;

        private IField m_fieldStopNodeID;

		#endregion //END PRIVATE DATA MEMBERS
		
	}
}
