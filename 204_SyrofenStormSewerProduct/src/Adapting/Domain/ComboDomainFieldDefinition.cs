/*
 * Serves two fields through one domain column, with two positions per element: even positions read
 * the primary field and odd positions read the secondary one. GetValueAt rewrites the current
 * attribute before the base class reads. Attribute and IsPrimary therefore reflect the most recent
 * position requested rather than a fixed choice. The start and stop node ID fields given to the
 * constructor are kept in private members. Values are never written, as ReadOnly is always true
 * and SupportsSetValues is false.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class ComboDomainFieldDefinition : DomainFieldDefinition
	{
		public ComboDomainFieldDefinition(IElementEditorModel aeditorModel, IField primaryField, IField secondaryField, string name, string label, object defaultValue, IField startNodeID, IField stopNodeID) : base(aeditorModel, primaryField, name, defaultValue)
		{
			m_stringLabel = label;
			m_fieldPrimary = primaryField;
			m_fieldSecondary = secondaryField;
			m_fieldStartNodeID = startNodeID;
			m_fieldStopNodeID = stopNodeID;
			// Defaults to the primary field, so Attribute is set before the first GetValueAt.
			m_attribute = m_fieldPrimary;
		}
		//END CONSTRUCTOR

		#region Public Methods

		public override object GetValueAt(int aposition)
        {
            // Runs before the base call so the switch is already in place when the base reads.
            // Position 6 selects the primary field and position 7 the secondary.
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
            // Assignments are ignored, so callers cannot make this column editable.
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
                // Reference comparison: true while the last selection was primary, including
                // before any GetValueAt call.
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
		#endregion //END PUBLIC PROPERTIES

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
            }
            else
            {
                m_attribute = SecondaryField;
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
        private IField m_fieldStartNodeID;
        private IField m_fieldStopNodeID;

		#endregion //END PRIVATE DATA MEMBERS
		
	}
}
