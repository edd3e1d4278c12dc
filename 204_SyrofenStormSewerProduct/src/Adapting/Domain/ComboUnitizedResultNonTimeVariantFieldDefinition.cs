/*
 * Reads a non-time-variant calculation result for one of an element's two end nodes, with two
 * positions per element. Even positions use the primary result field with the start node ID field,
 * and odd positions the secondary result field with the stop node ID field. GetValueAt swaps the
 * result field and node ID field held in instance state. The overridden GetFieldValue maps the
 * element ID through the chosen node ID field before asking the base class for the result. Name
 * and label come from the constructor rather than from the field.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	public class ComboUnitizedResultNonTimeVariantFieldDefinition : UnitizedResultNonTimeVariantFieldDefinitionBase
	{
		public ComboUnitizedResultNonTimeVariantFieldDefinition(IEditorModel aeditorModel, IResultNonTimeVariantField primaryField, IResultNonTimeVariantField secondaryField, string name, string label, IScenarioManager scenarioManager, NumericFormatter formatter, IField startNodeID, IField stopNodeID)
			: base(aeditorModel, primaryField, scenarioManager, formatter)
		{
			m_stringName = name;
			m_stringLabel = label;
			m_fieldStartNodeID = startNodeID;
			m_fieldStopNodeID = stopNodeID;
			m_fieldPrimary = primaryField;
			m_fieldSecondary = secondaryField;
			m_attribute = m_fieldPrimary;
		}
		//END CONSTRUCTOR

		#region Public Methods
		public override object GetValueAt(int aposition)
        {
            // Position 8 selects primary and start node; position 9 selects secondary and stop
            // node.
            SetAttribute((aposition % 2 == 0));
            return base.GetValueAt(aposition);
        }
		#endregion //END PUBLIC METHODS

		#region Public Properties
		public override string Name
        {
            get
            {
                return m_stringName;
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
		protected override object GetFieldValue(int aid)
        {
            // With no node ID field, the element's own ID is used; this happens before any
            // GetValueAt, or when the selected start or stop field was passed as null. Otherwise
            // element 12 with node ID 40 reads the result for 40, and the cast throws on a null or
            // non-int node ID.
            if( NodeIDField != null )
            {
                var id = (int)(NodeIDField.GetValue(aid));
                return base.GetFieldValue(id);
            }
            return base.GetFieldValue(aid);
        }
		#endregion //END PROTECTED METHODS

		#region Protected Properties
		protected override IResultField ResultField
        {
            get { return m_attribute; }
        }

        protected override string DefaultLabel
        {
            get
            {
                return m_stringLabel;
            }
        }

        protected IField NodeIDField
        {
            get
            {
                return m_fieldNodeID;
            }
        }

        protected IField StartNodeIDField
        {
            get
            {
                return m_fieldStartNodeID;
            }
        }

        protected IField StopNodeIDField
        {
            get
            {
                return m_fieldStopNodeID;
            }
        }
		#endregion //END PROTECTED PROPERTIES

		#region Private Methods
		private void SetAttribute(bool isPrimary)
        {
            if (isPrimary)
            {
                m_attribute = m_fieldPrimary;
                m_fieldNodeID = StartNodeIDField;
            }
            else
            {
                m_attribute =  m_fieldSecondary;
                m_fieldNodeID = StopNodeIDField;
            }
        }

		#endregion //END PRIVATE METHODS
		
		#region Private Data Members

		private IResultNonTimeVariantField m_fieldPrimary;

        private IResultNonTimeVariantField m_fieldSecondary;

        private IResultNonTimeVariantField m_attribute;

        private string m_stringName;

        private string m_stringLabel;

        private IField m_fieldNodeID;

        private IField m_fieldStartNodeID;

        private IField m_fieldStopNodeID;



		#endregion //END PRIVATE DATA MEMBERS


	}
} 
