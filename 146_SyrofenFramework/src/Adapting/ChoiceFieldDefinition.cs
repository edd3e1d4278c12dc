/*
 * Wraps a field so its values are shown and entered as picks from a list of choices. Choices come
 * from an explicit list, a per-position delegate, or the view side of a ChoiceMapping. GetValueAt
 * and DefaultValue turn model values into view values through ViewFromModel, and SetValueAt turns
 * them back with ModelFromView. Both choice and mapping delegates receive the editor position; at
 * NO_POSITION they are called only if SupportsNoPositionChoicesDelegate is set. Text entered by
 * the user is matched against the choices by ObjectFromString when a display or value member name
 * is configured.
 */
#region Using directives

using System;
using System.Globalization;
using System.Collections;
using System.Reflection;

using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;



#endregion

namespace Syrofen.Framework.Adapting
    {
    /// <summary>
    /// Summary description for ChoiceField.
    /// </summary>
    public class ChoiceFieldDefinition : FieldDefinition, IChoiceFieldDefinition
        {
        #region Constructors

        public ChoiceFieldDefinition(IElementEditorModel aam, IField aad)
            : this(aam, aad, null) { }

        /// <summary>
        /// When false, GetChoiceMappingAt returns null, so values pass through unchanged and
        /// Choices without an explicit list or delegate is an empty list.
        /// </summary>
        bool m_boolDoMapping = true;
        public ChoiceFieldDefinition(IElementEditorModel aam, IField aad, string asName)
            : base(aam, aad, asName) { }

        #endregion


        /// <summary>
        /// Boxed bool; null means PickOnly was never set, and the validator's ChoicesOnly setting
        /// applies instead.
        /// </summary>
        object m_objectPickOnly;
        string m_stringDisplayMember;
        string m_stringValueMember;
        /// <summary>
        /// Lets the choices and mapping delegates be called with NO_POSITION, as DefaultValue does;
        /// otherwise that position yields an empty list or ChoiceMapping.Empty without calling
        /// them.
        /// </summary>
        bool   m_supportsNoPositionChoicesDelegate;


        #region IChoiceFieldDefinition Members

        /// <summary>
        /// Name of a property or parameterless method read by reflection to get the text shown for
        /// a choice; null means ToString() is used.
        /// </summary>
        public string ChoiceDisplayMember
            {
            get { return m_stringDisplayMember; }
            set { m_stringDisplayMember = value; }
            }

        /// <summary>
        /// Name of a property or parameterless method read by reflection to get the stored value of
        /// a choice; null means the choice object itself is the value.
        /// </summary>
        public string ChoiceValueMember
            {
            get { return m_stringValueMember; }
            set { m_stringValueMember = value; }
            }

        public ChoiceMappingDelegate ChoiceMappingDelegate
            {
            set { m_objectChoiceMapping = value; }
            }

        /// <summary>
        /// Reads the choices at the editor's current position. The setter shares its field with
        /// ChoicesDelegate, so whichever of the two was set last is the one used.
        /// </summary>
        public IList Choices
            {
            get { return GetChoicesAt(EditorModel.Position); }
            set { m_objectChoices = value; }
            }

        public ChoicesDelegate ChoicesDelegate
            {
            set { m_objectChoices = value; }
            }

        public bool DoMapping
            {
            get { return m_boolDoMapping; }
            set { m_boolDoMapping = value; }
            }

        public bool PickOnly
            {
            get { return m_objectPickOnly != null ? (bool) m_objectPickOnly : ChoiceValidater.ChoicesOnly; }
            set { m_objectPickOnly = value; }
            }

        /// <summary>
        /// Resolves in this order: with nothing set, the view choices of the mapping, or an empty
        /// list when there is no mapping; with a delegate, its result for the position; otherwise
        /// the stored object cast to IList.
        /// </summary>
        public IList GetChoicesAt(int aiPosition)
            {
            if( m_objectChoices == null )
                {
                ChoiceMapping choicemapping = GetChoiceMappingAt(aiPosition);
                return choicemapping != null ? choicemapping.ViewChoices : new ArrayList();
                }

            else if ( m_objectChoices is ChoicesDelegate )
                {
                if( aiPosition != ElementEditorModelBase.NO_POSITION || SupportsNoPositionChoicesDelegate )
                    return ((ChoicesDelegate) m_objectChoices)(this, aiPosition);
                else
                    {
                    // A new list on each call, so a caller that fills it does not affect later
                    // results.
                    IList listGetChoicesAt = new ArrayList();
                    return listGetChoicesAt;
                    }
                }
            else
                return (IList) m_objectChoices;
            }

        public bool SupportsNoPositionChoicesDelegate
            {
            get { return m_supportsNoPositionChoicesDelegate; }
            set { m_supportsNoPositionChoicesDelegate = value; }
            }

        /// <summary>
        /// Example: a stored code 3, with a mapping whose view for 3 is "Open", comes back as
        /// "Open"; SetValueAt maps "Open" back to 3 before storing.
        /// </summary>
        public override object GetValueAt(int aiPosition)
            {
            object objectModelValue = base.GetValueAt(aiPosition);
            ChoiceMapping choicemapping = GetChoiceMappingAt(aiPosition);

            if(choicemapping != null)
                return choicemapping.ViewFromModel(objectModelValue);
            else
                return objectModelValue;
            }

        public override object DefaultValue
            {
            get
                {
                object objectModelValue = base.DefaultValue;
                // Uses NO_POSITION, so with a mapping delegate and
                // SupportsNoPositionChoicesDelegate false the default is converted through
                // ChoiceMapping.Empty rather than the delegate.
                ChoiceMapping choicemapping = GetChoiceMappingAt(ElementEditorModelBase.NO_POSITION);

                if(choicemapping != null)
                    return choicemapping.ViewFromModel(objectModelValue);
                else
                    return objectModelValue;

                } // end get
            } // end DefaultValue

        /// <summary>
        /// Always reports the field as enumerated, whatever choices it currently has.
        /// </summary>
        public override bool IsEnumerated()
            {
            return true;
            }

        public override void SetValueAt(int aiPosition, object avalue)
            {
            ChoiceMapping choicemapping = GetChoiceMappingAt(aiPosition);

            if(choicemapping != null)
                base.SetValueAt(aiPosition, choicemapping.ModelFromView(avalue));
            else
                base.SetValueAt(aiPosition, avalue);

            } // end SetValueAt

        #endregion

        #region Overrides
        protected override object DefaultNullValue()
            {
            return null;
            }

        /// <summary>
        /// Returns null when DoMapping is off; a mapping delegate is given the position, or yields
        /// ChoiceMapping.Empty at NO_POSITION without the opt-in; otherwise the ChoiceMapping
        /// member is returned.
        /// </summary>
        protected ChoiceMapping GetChoiceMappingAt(int aiPosition)
            {
            if(!DoMapping)
                return null;

            if(m_objectChoiceMapping is ChoiceMappingDelegate)
                {
                if( aiPosition != ElementEditorModelBase.NO_POSITION || SupportsNoPositionChoicesDelegate )
                    return ((ChoiceMappingDelegate) m_objectChoiceMapping)(this, aiPosition);
                else
                    return ChoiceMapping.Empty;
                }

            return ChoiceMapping;
            } // end GetChoiceMappingAt

        /// <summary>
        /// Matching is case-insensitive in the current culture, and the first matching choice wins.
        /// Example: "red" matches a choice displayed as "Red" and returns that choice's value
        /// member. When nothing matches the result is null, not the base conversion. Base parsing
        /// applies only when neither member name is set.
        /// </summary>
        protected override object ObjectFromString(int aintIdOrPosition, string astring)
            {
            if(ChoiceDisplayMember != null || ChoiceValueMember != null)
                {
                object objectObjectFromString = null;
                IList listChoices = GetChoicesAt(aintIdOrPosition);
                foreach(object choice in listChoices)
                    {
                    if(String.Compare(StringFromChoice(choice), astring, true, CultureInfo.CurrentCulture) == 0)
                        return ValueFromChoice(choice);
                    }
                return objectObjectFromString;
                }
            return base.ObjectFromString(aintIdOrPosition, astring);
            }

        private string StringFromChoice(object achoice)
            {
            if(ChoiceDisplayMember != null)
                {
                // GetProperty together with InvokeMethod lets the member be either a property or a
                // method with no arguments; the result is cast to string, so it must return a
                // string.
                return (string) achoice.GetType().InvokeMember(ChoiceDisplayMember, BindingFlags.GetProperty | BindingFlags.InvokeMethod, null, achoice, new object[]{}, CultureInfo.InvariantCulture);
                }
            return achoice.ToString();
            } // end StringFromChoice

        private object ValueFromChoice(object achoice)
            {
            if(ChoiceValueMember != null)
                {
                return achoice.GetType().InvokeMember(ChoiceValueMember, BindingFlags.GetProperty | BindingFlags.InvokeMethod, null, achoice, new object[]{}, CultureInfo.InvariantCulture);
                }
            return achoice;
            } // end ValueFromChoice
        #endregion
        } // end class ChoiceFieldDefinition
    } // end namespace Syrofen.Framework.Adapting
