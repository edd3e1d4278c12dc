/*
 * Base for a control-override value cell whose meaning follows the attribute chosen in the same
 * row's ControlOverridesAttribute field. The constructor loads that field's metadata into
 * FieldData and makes the cell read-only until a controlled element is chosen. Subclasses add the
 * choice source and DomainElementIdField. GetValue and SetValue look up the row's attribute in
 * FieldData. Unitized attributes convert between stored doubles and display strings using the
 * entry's storage unit and named formatter; other attributes hold numbers checked against the
 * entry's ChoiceValues. Failures are traced and swallowed.
 */
#region includes

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Water.Forms.Support.SCADA;

#endregion

namespace Syrofen.Water.Forms.Adapting.Scenarios
{
    public abstract class AttributeValueFieldDefinitionBase : ChoiceDomainFieldDefinition, IChoiceFieldDefinition
    {
        #region constructor

        public AttributeValueFieldDefinitionBase(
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

            // The metadata comes from the collection's ControlOverridesAttribute field, not from
            // this field's own Attribute, so it describes whichever attribute each row picks.
            var attributeField = controlOverridesCollection.Field("ControlOverridesAttribute") as IEnumeratedField;

            FieldData = ControlOverridesAttributeLibrary.GetFieldDataFor(attributeField);

            ReadOnlyDelegate = HandleControlOverridesAttributeListReadOnly;

        }

        #endregion

        #region overriden field definition methods

        public override object GetValue(int aid)
        {
            try
            {
                //if no value has been set, return the "not available" text
                object attrValueObject = GetValueBasic(aid);
                if (attrValueObject == null)
                {
                    return TextManager.Current["notAvailable_short"];
                }

                //convert object to a double if unitized
                //convert object to an int if enumerated

                var dfdAttribute = Attribute as IUnitizedField;

                var dfd = ((IElementEditorModel)EditorModel).FieldDefinitionNamed("ControlOverridesAttribute") as IDomainFieldDefinition;

                // The row's attribute selects the FieldData entry; the cast requires that field to
                // hold an int.
                int attributeValue = (int)dfd.GetValue(aid);

                int currentItemIndex = FieldData.FindIndex(d => d.EnumeratedValue == attributeValue);

                if (currentItemIndex > -1)
                {
                    // Unitized entries format the stored double through a handler built from the
                    // entry's storage unit and named formatter, so a stored 12.5 comes back as
                    // that formatter's text in its display unit.
                    if (FieldData[currentItemIndex].IsUnitized)
                    {
                        string nfName = FieldData[currentItemIndex].NumericFormatterName;
                        var fromUnit = UnitConversionManager.Current.UnitAt(FieldData[currentItemIndex].StorageUnitIndex);
                        var ch = new NumericConversionHandler(fromUnit, NumericPresentationManager[nfName]);
                        return ch.ViewStringFromStorageDouble((double)attrValueObject);
                    }
                    // Other entries return the stored choice as an int read through
                    // GetAttributeValue.
                    int choiceValue = Convert.ToInt32(GetAttributeValue(aid));
                    return choiceValue;
                }
                // An attribute with no FieldData entry shows the not-available text.
                return TextManager.Current["notAvailable_short"];

            }
            catch (Exception exp)
            {
                // Any exception, such as a stored value that is not a double for a unitized entry,
                // is traced at Debug level and shown as an empty string.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "GetValue: <" + Name + "> ", exp.Message);
                return string.Empty;
            }
        }

        public override void SetValue(int aid, object value)
        {
            try
            {
                //convert object to a double if unitized
                //convert object to an int if enumerated

                var dfd = ((IElementEditorModel)EditorModel).FieldDefinitionNamed("ControlOverridesAttribute") as IDomainFieldDefinition;

                var attributeValue = (int)dfd.GetValue(aid);

                int currentItemIndex = FieldData.FindIndex(d => d.EnumeratedValue == attributeValue);

                // String input is applied only for unitized entries, where it is parsed from
                // display text into the entry's storage unit; strings for other entries are not
                // stored.
                if (value is string)
                {
                    var dfdAttribute = Attribute as IUnitizedField;
                    NumericConversionHandler cu = null;
                    if (currentItemIndex > -1)
                    {
                        if (FieldData[currentItemIndex].IsUnitized)
                        {
                            string nfName = FieldData[currentItemIndex].NumericFormatterName;
                            var fromUnit = UnitConversionManager.Current.UnitAt(FieldData[currentItemIndex].StorageUnitIndex);
                            cu = new NumericConversionHandler(fromUnit, NumericPresentationManager[nfName]);
                            SetValueBasic(aid, cu.StorageDoubleFromViewString((string)value));
                        }
                        else if (value is int || value is double)
                        {
                            var iNewValue = Convert.ToInt32(value);
                            var currentIndex = Array.IndexOf(FieldData[currentItemIndex].ChoiceValues, iNewValue);
                            if (currentIndex > -1)
                            {
                                SetValueBasic(aid, value);
                            }
                        }
                    }
                }
                else if (value is int || value is double)
                {
                    // Numeric input is converted to int only to test membership, e.g. 1.0 becomes
                    // 1 and is accepted if ChoiceValues contains 1. The value is then stored as
                    // given, and values outside the list are dropped without notice.
                    var iNewValue = Convert.ToInt32(value);
                    var currentIndex = Array.IndexOf(FieldData[currentItemIndex].ChoiceValues, iNewValue);
                    if (currentIndex > -1)
                    {
                        SetValueBasic(aid, value);
                    }
                }
            }
            catch (Exception exp)
            {
                // Exceptions are traced at Release level and not rethrown, so callers get no
                // signal that the write failed.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SetValue", exp.Message);
            }

        }

        public override bool SupportsSetValues
        {
            get { return false; }
        }

        protected override object GetAttributeValue(int aid)
        {
            // A unitized attribute is read as a double; others defer to the base implementation.
            var dfdAttribute = Attribute as IUnitizedField;
            if (dfdAttribute != null)
            {
                return dfdAttribute.GetDoubleValue(aid);
            }
            return base.GetAttributeValue(aid);
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            var dfdAttribute = Attribute as IUnitizedField;
            object valueToSet = avalue;
            // String input is parsed with the current culture, so "1,5" is 1.5 under a
            // comma-decimal culture; text that doesn't parse throws FormatException to the caller.
            if (avalue is string)
            {
                valueToSet = double.Parse((string)avalue, System.Globalization.CultureInfo.CurrentCulture);
            }

            // A unitized attribute is written directly through its IEditField; otherwise the base
            // write path is used.
            if (dfdAttribute != null)
            {
                ((object)dfdAttribute as IEditField).SetValue(aid, valueToSet);
            }
            else
                base.SetAttributeValue(aid, valueToSet);
        }

        #endregion

        #region "common code from old fd"

        protected int DomainElementId(int id)
        {
            // Any non-int, such as null or DBNull, maps to 0.
            object value = DomainElementIdField.GetValue(id);
            if (value is int == false)
            {
                return 0;
            }

            return (int)value;
        }

        protected bool HandleControlOverridesAttributeListReadOnly(IFieldDefinition fd, int id)
        {
            // The cell stays read-only while the element id is 0 or negative.
            object value = DomainElementId(id);
            if (value == null || value == DBNull.Value || value is int == false || (int)value <= 0)
            {
                return true;
            }

            return false;
        }

        protected IField Field(string name)
        {
            // The first lookup result is cached by name, null included, so
            // CollectionFieldListManager is asked at most once per name.
            if (Fields.Contains(name) == false)
            {
                Fields[name] = CollectionFieldListManager.Field(name);
            }

            return (IField)Fields[name];
        }

        /// <summary>
        /// Builds one choice entry per member of an enumerated field, labelled by localizing a key
        /// formed from the field and member names.
        /// </summary>
        protected IList NewFactoryChoiceList(IEnumeratedField aief)
        {
            IList retval;
            retval = new ArrayList();

            IEnumeratedMember[] members = aief.GetEnumeratedMembers();
            int count = members.Length;

            // Attributes with standard names use a combination of the 
            // two and look up the localized string
            // Attributes with custom names display the member name as specified.
            bool useStandardNames = true;
            for (int i = 0; i < count; i++)
            {
                IEnumeratedMember member = members[i];
                string label = string.Empty;

                if (useStandardNames)
                {
                    var labelBuf = new System.Text.StringBuilder();
                    labelBuf.Append(aief.Name);
                    labelBuf.Append("_");
                    labelBuf.Append(member.Name);
                    // The key is lower-cased with the invariant culture, e.g. field Status and
                    // member Open give status_open.
                    label = TextManager.Current[labelBuf.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)];
                }
                else
                {
                    label = member.Label;
                }

                retval.Add(NewFactoryChoiceListElement(label, member.EnumerationValue));
            }
            return retval;
        }

        protected object NewFactoryChoiceListElement(
            object aoKey,
            object aoValue
            )
        {
            // Entries are marked HasBeenTranslated because NewFactoryChoiceList has already
            // localized their labels.
            return new DictionaryEntryEx(
                        aoKey,
                        aoValue,
                        DictionaryEntryExStringType.HasBeenTranslated);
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

        protected System.Collections.IDictionary Fields
        {
            get { return m_fields; }
        }

        protected abstract IDomainFieldDefinition DomainElementIdField { get; }

        #endregion

        #region members

        private readonly System.Collections.IDictionary m_fields = new Hashtable();
        private IDomainDataSet m_domainDataSet;
        private ICollectionFieldListManager m_controlOverridesCollection;
        private NumericPresentationManager m_npm;

        #endregion

        #region "Helper Properties"

        /// <summary>
        /// Assigned once in the constructor; the private setter keeps subclasses from replacing it.
        /// </summary>
        protected System.Collections.Generic.List<ControlOverridesAttributeFieldData> FieldData { get; private set; }

        #endregion
    }
}
