/*
 * Base for a control-override field that picks which attribute of a controlled element a row
 * targets. The constructor hooks the choice list to the subclass's HandleTargetAttributeList. It
 * also makes the cell read-only until a controlled element is chosen, as read through the
 * subclass's DomainElementIdField. Setting the attribute first resets the row's
 * ControlOverridesCollection_Value field to 0.0. Collection fields are fetched lazily and cached
 * by name.
 */
#region includes

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Scenarios;

#endregion

namespace Syrofen.Water.Forms.Adapting.Scenarios
{
    public abstract class AttributeFieldDefinitionBase : ChoiceDomainFieldDefinition, IChoiceFieldDefinition
    {
        #region constructors

        public AttributeFieldDefinitionBase(
            IElementEditorModel aeditormodel,
            IField attribute,
            string aname,
            object adefaultValue,
            IDomainDataSet domainDataSet,
            ICollectionFieldListManager controlOverridesCollection,
            NumericPresentationManager npm)
            :
            base(aeditormodel, attribute, aname, adefaultValue)
        {
            m_npm = npm;
            m_domainDataSet = domainDataSet;
            m_controlOverridesCollection = controlOverridesCollection;
            ChoicesDelegate = HandleTargetAttributeList;
            ReadOnlyDelegate = HandleTargetAttributeListReadOnly;
        }

        #endregion

        #region overriden field definition methods

        public override object GetValue(int aid)
        {
            // Values that are neither int nor string are converted with Convert.ToInt32, so a
            // stored 3.0 comes back as 3 and null comes back as 0.
            object o = base.GetValue(aid);
            if ((o is int) == false && (o is string) == false)
            {
                return Convert.ToInt32(o);
            }
            return o;
        }

        public override bool SupportsSetValues
        {
            get { return false; }
        }

        protected override void SetAttributeValue(
            int aid,
            object avalue)
        {
            // The value field is cleared before the new attribute is written, so a number entered
            // for the previous attribute is not kept under the new one.
            IEditField attributeValueField = EditField("ControlOverridesCollection_Value");
            attributeValueField.SetValue(aid, 0.0);
            base.SetAttributeValue(aid, avalue);
        }

        /// <summary>
        /// Any non-int value, such as null or DBNull, maps to 0, which the read-only rule treats as
        /// no element selected.
        /// </summary>
        protected int DomainElementId(int id)
        {
            object value = DomainElementIdField.GetValue(id);
            if (value is int == false)
            {
                return 0;
            }
            return (int)value;
        }

        /// <summary>
        /// Read-only whenever the element id is 0 or negative, meaning no controlled element is
        /// chosen.
        /// </summary>
        protected bool HandleTargetAttributeListReadOnly(IFieldDefinition fd, int id)
        {
            object value = DomainElementId(id);
            if (value == null || value == DBNull.Value || value is int == false || (int)value <= 0)
            {
                return true;
            }

            return false;
        }

        protected abstract IList HandleTargetAttributeList(IFieldDefinition fd, int id);

        #endregion

        #region fields

        protected IField Field(string name)
        {
            // The first lookup is stored even if it is null, so each name is fetched from
            // CollectionFieldListManager at most once.
            if (Fields.Contains(name) == false)
            {
                Fields[name] = CollectionFieldListManager.Field(name);
            }

            return (IField)Fields[name];
        }

        protected IEditField EditField(string name)
        {
            return (IEditField)Field(name);
        }

        protected IDomainField DomainField(string name)
        {
            return (IDomainField)Field(name);
        }


        #endregion

        #region helpers

        /// <summary>
        /// Builds the suffix for choice labels: empty for the unitless unit, otherwise a space and
        /// the unit label in parentheses, e.g. " (m)".
        /// </summary>
        protected string GetDisplayUnitLabel(Unit unit)
        {
            if (unit == Unit.UnitlessUnit)
            {
                return string.Empty;
            }

            return " (" + unit.Label + ")";
        }

        #endregion

        #region properties

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        protected ICollectionFieldListManager CollectionFieldListManager
        {
            get { return m_controlOverridesCollection; }
        }

        protected NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }

        protected IDictionary Fields
        {
            get { return m_fields; }
        }

        protected bool IsCommitting
        {
            get { return m_boolIsCommitting; }
            set { m_boolIsCommitting = value; }
        }

        #endregion

        #region members

        private readonly IDictionary m_fields = new Hashtable();
        private IDomainDataSet m_domainDataSet;
        private ICollectionFieldListManager m_controlOverridesCollection;
        private NumericPresentationManager m_npm;
        private bool m_boolIsCommitting = true;

        #endregion

        #region "protected abstract methods and properties"

        protected abstract IDomainFieldDefinition DomainElementIdField { get; }
        protected abstract IDomainFieldDefinition TargetElementTypeField { get; }

        #endregion
    }
}
