/*
 * Lets the user choose one time-variant, unitized result field of a domain element manager and
 * keeps the choice in a TimeSeriesAssociatedAttributeData object. The constructor stores the
 * managers and then builds one pick-only choice field, whose options come from a lazily built and
 * cached list. The first option is written into the data object at once, so a fresh editor starts
 * with a selection whenever any field qualifies. RetrieveSelectedField turns a chosen field name
 * back into the manager's result field, finding its result group first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.EditorModel.Support
{
    /// <summary>
    /// Wraps a field name so the choice list can hold it as an object value.
    /// </summary>
    public class FieldNameForFieldDefinition
    {
        private string m_FieldName;
        public FieldNameForFieldDefinition(string fieldName)
        {
            m_FieldName = fieldName;
        }
        public string FieldName
        {
            get { return m_FieldName; }
            set { m_FieldName = value; }
        }
    }
    public class TimeSeriesAssociatedAttributeData
    {
        private FieldNameForFieldDefinition m_AssociatedFieldName;
        public TimeSeriesAssociatedAttributeData()
        {
        }

        /// <summary>
        /// Reads and writes through AssociatedFieldName, so that object must be assigned first; a
        /// new instance starts with none.
        /// </summary>
        public string AssociatedFieldNameString
        {
            get { return m_AssociatedFieldName.FieldName; }
            set { m_AssociatedFieldName.FieldName = value; }
        }
        public FieldNameForFieldDefinition AssociatedFieldName
        {
            get { return m_AssociatedFieldName; }
            set { m_AssociatedFieldName = value; }
        }

    }
    public partial class TimeSeriesSelectAssociatedAttributesEditorModel : SingleElementEditorModelBase
    {
        System.Collections.IList m_AllowedElementAttributes;
        IDomainElementManager m_ElementManager;
        ISupportElementManager m_TimeSeriesManager;
        int m_TimeSeriesId;
        
        public TimeSeriesSelectAssociatedAttributesEditorModel(IDomainElementManager elementManager, ISupportElementManager timeSeriesManager, int timeSeriesId, TimeSeriesAssociatedAttributeData dataObject)
			: base("TimeSeriesSelectAssociatedAttributesEditorModel", dataObject)
		{
            m_ElementManager = elementManager;
            m_TimeSeriesManager = timeSeriesManager;
            m_TimeSeriesId = timeSeriesId;
            // Must run after m_ElementManager is set, because building the choice list queries
            // that manager.
            InitializeFieldDefinitionsImpl();
        }
        /// <summary>
        /// The name is resolved to its result group first. When no supported result field has that
        /// name, the group passed on is an empty string.
        /// </summary>
        public IResultField RetrieveSelectedField(string fieldName)
        {
            string resultGroup = GetResultGroupForField(fieldName);
            return (IResultField)m_ElementManager.ResultField(fieldName, resultGroup);
        }
        protected override void InitializeFieldDefinitions()
        {
        }
        /// <summary>
        /// The result record type (group) of the element manager's result field of that name;
        /// an empty string when the manager has no such result field.
        /// </summary>
        private string GetResultGroupForField(string fieldName)
        {
            FieldCollection fields = m_ElementManager.SupportedResultFields();
            for (int i = 0; i < fields.Count; i++)
            {
                IResultField resultField = fields[i] as IResultField;
                // The first matching field wins. Fields with no result record type are skipped, so
                // such a field also yields an empty group.
                if (resultField != null && resultField.Name == fieldName && resultField.ResultRecordType != null)
                {
                    return resultField.ResultRecordType.Name;
                }
            }
            return string.Empty;
        }
        protected void InitializeFieldDefinitionsImpl()
        {
            IField field = new ObjectAttributeModel(new DisconnectedAttributeDefinition("AssociatedFieldName", typeof(string)), Element, "AssociatedFieldName");
            ChoiceFieldDefinition choiceDefinition = new ChoiceFieldDefinition(this, field, field.Name);
            choiceDefinition.ChoiceDisplayMember = "Key";
            choiceDefinition.ChoiceValueMember = "Value";
            // With PickOnly, only the listed entries can be chosen. Each entry shows its Key (the
            // field label) and stores its Value (the FieldNameForFieldDefinition).
            choiceDefinition.PickOnly = true;
            choiceDefinition.ChoicesDelegate = GetAllowedElementAttributes;

            // Preselects the first entry of the ordered list; with no qualifying fields the data
            // object keeps whatever it held.
            if (AllowedElementAttributes.Count > 0)
            {
                FieldNameForFieldDefinition fieldName = (FieldNameForFieldDefinition)(AllowedElementAttributes[0] as DictionaryEntryEx).Value;
                ((TimeSeriesAssociatedAttributeData)Element).AssociatedFieldName = fieldName;
            }

            FieldDefinitions.Add(choiceDefinition);

        }
        protected override string[] ElementProperties
        {
            get { return new string[] { "AttributeIds" }; }
        }
        private IList GetAllowedElementAttributes(IFieldDefinition afd, int id)
        {
            return AllowedElementAttributes;
		}
        private IList BuildAllowedElementAttributeList()
        {
            ArrayList list = new ArrayList();
            FieldCollection fields = m_ElementManager.SupportedResultFields();
            for (int i = 0; i < fields.Count; i++)
            {
                IField field = fields[i];
                // Only fields that are both time-variant results and unitized qualify. This is the
                // same test TimeSeriesTreeEditorModel uses to decide whether a domain type gets a
                // root node.
                if (fields[i] is IResultTimeVariantField && fields[i] is IUnitizedField)
                {
                    list.Add(new DictionaryEntryEx(field.Label, new FieldNameForFieldDefinition(field.Name), DictionaryEntryExStringType.Value));
                }
            }
            // The list is ordered with StringKeyDictionaryEntryExComparer before it is cached, and
            // that order decides which entry InitializeFieldDefinitionsImpl preselects.
            list.Sort(new StringKeyDictionaryEntryExComparer());
            return list;
        }
        /// <summary>
        /// Built on first read and cached, so later reads return the same list without querying the
        /// manager again.
        /// </summary>
        IList AllowedElementAttributes
        {
            get
            {
                if (m_AllowedElementAttributes == null) m_AllowedElementAttributes = BuildAllowedElementAttributeList();
                return m_AllowedElementAttributes;
            }
        }
    }
}
