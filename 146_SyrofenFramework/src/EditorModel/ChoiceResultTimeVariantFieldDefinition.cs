/*
 * Defines a choice field over a time-variant result field. Its choices come from either a fixed
 * list or a ChoicesDelegate, both kept in one field, so the later setter replaces the earlier one.
 * Choices maps the editor model's current position to an element id and resolves it through
 * GetChoices. ChoiceFor, DisplayLabelFor and DefaultNullValue each return the localized
 * "NoDataAvailable_ShortText" text, and ObjectFromString keeps the incoming string unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public class ChoiceResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase, IChoiceFieldDefinition, IChoiceDomainFieldDefinition
    {
        /// <summary>
        /// StringFromChoice invokes this name by reflection as a method or property getter, so
        /// choices display their ToString text until another member is named.
        /// </summary>
        private string m_stringDisplayMember = "ToString";
        private bool m_boolPickOnly;
        /// <summary>
        /// Either an IList or a ChoicesDelegate. Both the Choices setter and the ChoicesDelegate
        /// setter store into it, so only the last one assigned is used.
        /// </summary>
        private object m_objectChoices;
        private string m_stringValueMember;
        private bool m_supportsNoPositionChoicesDelegate;

        #region Constructors

        public ChoiceResultTimeVariantFieldDefinition(
            IElementEditorModel aeditormodel, 
            IResultTimeVariantField anattribute, 
            IScenarioManager scenarioManager)
            : base(aeditormodel, anattribute, scenarioManager)
        {
        }

        #endregion

        #region IChoiceFieldDefinition Members

        public string ChoiceDisplayMember
        {
            get { return m_stringDisplayMember; }
            set { m_stringDisplayMember = value; }
        }

        public string ChoiceValueMember
        {
            get { return m_stringValueMember; }
            set { m_stringValueMember = value; }
        }

        public IList Choices
        {
            get { return GetChoicesAt(EditorModel.Position); }
            set { m_objectChoices = value; }
        }

        public ChoicesDelegate ChoicesDelegate
        {
            set { m_objectChoices = value; }
        }

        public bool PickOnly
        {
            get { return m_boolPickOnly; }
            set { m_boolPickOnly = value; }
        }

        public bool SupportsNoPositionChoicesDelegate
        {
            get { return m_supportsNoPositionChoicesDelegate; }
            set { m_supportsNoPositionChoicesDelegate = value; }
        }

        /// <summary>
        /// For example, with a delegate stored and aid = -1, an empty ArrayList comes back and the
        /// delegate is skipped unless SupportsNoPositionChoicesDelegate is set. A stored list is
        /// returned as is for any id, and when nothing was set the result is null.
        /// </summary>
        public IList GetChoices(int aid)
        {
            if (m_objectChoices is ChoicesDelegate)
                if (aid == -1 && !SupportsNoPositionChoicesDelegate)
                    return new ArrayList();
                else
                    return ((ChoicesDelegate)m_objectChoices)(this, aid);
            else
                return (IList)m_objectChoices;
        }

        /// <summary>
        /// Casting through object compiles for any editor model type, but it throws
        /// InvalidCastException at run time when the model does not implement
        /// IDomainElementEditorModel.
        /// </summary>
        public IList GetChoicesAt(int aindex)
        {
            return GetChoices(((IDomainElementEditorModel)(object)EditorModel).ElementIdAt(aindex));
        }

        /// <summary>
        /// Whatever value is passed, the result is a fresh entry holding the no-data text and
        /// DBNull.Value.
        /// </summary>
        public object ChoiceFor(object value)
        {
            return new DictionaryEntryEx(TextManager.Current["NoDataAvailable_ShortText"], DBNull.Value, DictionaryEntryExStringType.Value);
        }

        public string DisplayLabelFor(object value)
        {
            return TextManager.Current["NoDataAvailable_ShortText"];
        }
        
        #endregion

        #region ResultFieldSemanticDefinitionBase Methods

        protected override object DefaultNullValue()
        {
            return TextManager.Current["NoDataAvailable_ShortText"];
        }

        /// <summary>
        /// The string is the stored value, whatever the id.
        /// </summary>
        protected override object ObjectFromString(int aid, string astring)
        {
            return astring;
        }

        /// <summary>
        /// Casts the invoked member's result to string, so a display member that returns another
        /// type throws InvalidCastException; the call uses no arguments and the invariant culture.
        /// </summary>
        string StringFromChoice(object achoice)
        {
            return (string)achoice.GetType().InvokeMember(ChoiceDisplayMember, System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.GetProperty, null, achoice, new object[]{}, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion


    }
}
