/*
 * Presents a pair of read-only fields as one choice column in which each element takes two
 * consecutive positions: even positions read the primary field and odd positions read the
 * secondary one. GetValueAt switches the shared current attribute before delegating to the base
 * class. The value read, IsPrimary and the overridden Attribute therefore all depend on the last
 * position requested. Nothing can be written, because ReadOnly is fixed at true and
 * SupportsSetValues at false.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class ComboChoiceDomainFieldDefinition : ChoiceDomainFieldDefinition
	{
		public ComboChoiceDomainFieldDefinition(IElementEditorModel aeditorModel, IField primaryField, IField secondaryField, string name, string label, object defaultValue) : base(aeditorModel, primaryField, name, defaultValue)
		{
			m_fieldPrimary = primaryField;
			m_fieldSecondary = secondaryField;
			// Starts on the primary side, so Attribute and IsPrimary have a value before any
			// GetValueAt call.
			m_attribute = m_fieldPrimary;
			m_stringLabel = label;
		}
		//END CONSTRUCTOR

		#region Public Methods

		public override object GetValueAt(int aposition)
        {
            // Parity picks the field. Position 4 gives 4 % 2 == 0 and reads the primary field,
            // while position 5 reads the secondary. A negative odd position such as -1 yields -1
            // and also reads the secondary.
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
            // The setter discards assignments, so ReadOnly stays true.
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
                return Attribute == PrimaryField ;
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
		#endregion //END PRIVATE METHODS
		
		#region Private Data Members

		private string m_stringLabel;
        private IField m_attribute;
        private IField m_fieldPrimary;
        private IField m_fieldSecondary;

		#endregion //END PRIVATE DATA MEMBERS
		
	}
}
