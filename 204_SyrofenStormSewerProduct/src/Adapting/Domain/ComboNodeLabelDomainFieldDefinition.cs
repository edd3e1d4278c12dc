/*
 * Shows, for each element, the ID of one of its two end nodes as a read-only integer column, with
 * two positions per element. Even positions read the start node ID field and odd positions the
 * stop node ID field. GetValueAt records the position and selects the node ID field. The
 * overridden GetAttributeValue then reads the element's ID from whichever field was chosen.
 * Because the selection lives in instance state, GetAttributeValue needs GetValueAt to have run
 * first.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class ComboNodeLabelDomainFieldDefinition : ChoiceDomainFieldDefinition
	{
		public ComboNodeLabelDomainFieldDefinition(IElementEditorModel aeditorModel, IField attribute, string name, string label, object defaultValue, IField startNodeID, IField stopNodeID)
			: base(aeditorModel, attribute, name, defaultValue)
		{
			m_stringLabel = label;
			m_fieldStartNodeID = startNodeID;
			m_fieldStopNodeID = stopNodeID;
		}
		//END CONSTRUCTOR

		#region Public Methods

		public override object GetValueAt(int aposition)
        {
            // Kept so Position reports the last requested position, whose parity tells which end
            // was read.
            m_intPosition = aposition;
            // Position 2 selects the start node ID field and position 3 the stop node ID field.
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

        public override bool SupportsSetValues
        {
            get
            {
                return false;
            }
        }

        public int Position
        {
            get
            {
                return m_intPosition;
            }
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer ;
            }
        }
		#endregion //END PUBLIC PROPERTIES

		#region Protected Methods
		protected override object GetAttributeValue(int aid)
        {
            // Returns the node ID itself rather than a value looked up on the node. The unboxing
            // cast throws if the field yields null or a non-int, and NodeIDField is null until
            // GetValueAt has chosen a field.
            var id = (int)(NodeIDField.GetValue(aid));
            return id;
        }
		#endregion //END PROTECTED METHODS
		
		#region Private Methods
		
		private void SetAttribute(bool isPrimary)
        {
            if (isPrimary)
            {
                m_fieldNodeID = StartNodeIDField;
            }
            else
            {
                m_fieldNodeID = StopNodeIDField;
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

        private IField NodeIDField
        {
            get
            {
                return m_fieldNodeID;
            }
        }
		#endregion //END PRIVATE METHODS
		
		#region Private Data Members
		private string m_stringLabel;

        private IField m_fieldStartNodeID;

        private IField m_fieldStopNodeID;

        private IField m_fieldNodeID;

        private int m_intPosition;

		#endregion //END PRIVATE DATA MEMBERS
		
	}
}
