/*
 * Defines a choice field over a non-time-variant result field. Its choice list comes from either a
 * fixed list or a ChoicesDelegate, and both are kept in one field, so whichever was set last wins.
 * Choices maps the editor model's current position to an element id and passes it to GetChoices.
 * ChoiceFor, DisplayLabelFor and DefaultNullValue all answer with the same localized
 * "NoDataAvailable_ShortText" text, and ObjectFromString passes strings through unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public class ChoiceResultNonTimeVariantFieldDefinition : ResultNonTimeVariantFieldDefinitionBase, IChoiceFieldDefinition, IChoiceDomainFieldDefinition
    {
        /// <summary>
        /// Defaults to "ToString". StringFromChoice invokes it by reflection as a method or a
        /// property getter, so a choice shows its ToString text until another member name is set.
        /// </summary>
        private string m_stringDisplayMember = "ToString";
        private bool m_boolPickOnly;
        /// <summary>
        /// Holds either an IList or a ChoicesDelegate. The Choices setter and the ChoicesDelegate
        /// setter both write here, so setting one discards the other.
        /// </summary>
        private object m_objectChoices;
        private string m_stringValueMember;
        private bool m_supportsNoPositionChoicesDelegate;

        #region Constructors

        public ChoiceResultNonTimeVariantFieldDefinition(
            IElementEditorModel aeditormodel,
            IResultNonTimeVariantField anattribute,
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
        /// With a delegate stored, an id of -1 returns a new empty ArrayList without calling the
        /// delegate, unless SupportsNoPositionChoicesDelegate is true. With a list stored, that
        /// list is returned for every id, and if nothing was ever set the cast of null yields null.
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
        /// Turns a row index into an element id through IDomainElementEditorModel. Casting through
        /// object lets this compile for any editor model type, but it throws InvalidCastException
        /// at run time if the model lacks that interface.
        /// </summary>
        public IList GetChoicesAt(int aindex)
        {
            return GetChoices(((IDomainElementEditorModel)(object)EditorModel).ElementIdAt(aindex));
        }

        /// <summary>
        /// The argument is ignored; every call builds a new entry pairing the no-data text with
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
        /// The id is not used; the text is stored as given.
        /// </summary>
        protected override object ObjectFromString(int aid, string astring)
        {
            return astring;
        }

        /// <summary>
        /// Invokes ChoiceDisplayMember with no arguments under the invariant culture and casts the
        /// result to string, so a member that returns a non-string throws InvalidCastException.
        /// </summary>
        string StringFromChoice(object achoice)
        {
            return (string)achoice.GetType().InvokeMember(ChoiceDisplayMember, System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.GetProperty, null, achoice, new object[]{}, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion


    }
}
