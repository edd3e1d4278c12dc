/*
 * Builds the text summary of one logical control: for a control id it reads the condition, action,
 * optional else action, control type and priority from fields looked up by name in the shared
 * field dictionary. It takes the condition and action texts from their own summary fields and
 * fills a localized template with them. In prefixed mode it uses the elements' prefixed summary
 * fields and the prefixed templates. Otherwise it uses their expanded description fields, and a
 * user-defined description, when flagged, replaces the generated text. The base class's GetValue
 * drives each call and then passes the result to SaveSummary or SaveExpandedDescription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    /// <summary>
    /// LCM summary field.
    /// </summary>
    public class ControlSummaryField : ControlSummaryFieldBase
    {
        #region Member Variables
        /// <summary>
        /// Each field below starts null and is filled on first use by the matching private property
        /// from the Fields dictionary, then reused for every later id.
        /// </summary>
        private IField m_fieldNotes;
        private IField m_fieldHasElse;
        private IField m_fieldConditionId;
        private IField m_fieldActionId;
        private IField m_fieldElseActionId;
        private IField m_fieldDefineDescription;
        private IField m_fieldDescription;
        private IField m_fieldExpandedDescription;
        private IField m_fieldActionNotes;
        private IField m_fieldActionDescription;
        private IField m_fieldConditionNotes;
        private IField m_fieldConditionDescription;
        private IField m_fieldHasPriority;
        private IField m_fieldPriority;
        private IField m_fieldControlType;
        /// <summary>
        /// Text returned by DefaultValue; the base GetValue stores it as the raw description of an
        /// id that has none yet.
        /// </summary>
        private string m_stringDefaultValue = "";
        #endregion

        #region Constructors
        public ControlSummaryField(IDictionary adictionaryFields, IDomainDataSet adataSet, bool aboolIsPrefixed) : base(adictionaryFields, adataSet, aboolIsPrefixed)
        {
            // Read once here from the text manager and kept for the lifetime of the instance.
            m_stringDefaultValue =  TextManager.Current["LogicalControlSummaryDefaultValue"];
        }
        #endregion
        #region Methods
        protected override string[] GetValidMasks()
        {
            // No masks apply to this summary: the mask hooks below all return an empty string, and
            // the text comes only from ExpandDescription.
            return new string[] { };
        }

        protected override string[] GetDefaultMasks()
        {
            return new string[] { };    
        }
        #endregion
        #region Properties
        public override object DefaultValue
        {
            get
            {
                return m_stringDefaultValue;
            }
        }
        /// <summary>
        /// The name is also the resource key the base class uses for Label, so the two modes show
        /// different labels.
        /// </summary>
        public override string Name
        {
            get
            {
                if (!IsPrefixed)
                {
                    return "LogicalControlSummaryField";
                }
                return "LogicalControlSummaryFieldPrefixed";
            }
        }
        #region IsComposite

        /// <summary>
        /// Fixed at false: the setter discards its value, and GetIsComposite returns false for
        /// every id.
        /// </summary>
        public override bool IsComposite
        {
            get
            {
                return false;
            }
            set
            {

            }
        }
        protected override bool GetIsComposite(int id)
        {
            return false;
        }
        #endregion

        #endregion
        #region Abstract Members
        /// <summary>
        /// The unexpanded description passed in by the base class is not read; the text is rebuilt
        /// from the control's fields on each call. Example, non-prefixed: condition 12 and action
        /// 30 exist, HasElse is set, the type is simple, else action 31 exists and there is no
        /// priority; the "ControlElse" template then gets the three expanded descriptions as its
        /// parameters.
        /// </summary>
        protected override string ExpandDescription(string astringUnExpandedDescription, int aintId)
        {
            // A user-defined description wins only in non-prefixed mode; prefixed summaries are
            // always generated.
            if (!IsPrefixed && (bool)DefineDescription.GetValue(aintId))
            {
                return (string)Description.GetValue(aintId);
            }
            // Element ids come back as object because they may be null or DBNull when nothing is
            // assigned; they are unboxed to int only after that check.
            object valueIfConditionId = IfCondition.GetValue(aintId);
            object valueThenActionId = Action.GetValue(aintId);
            bool valueHasElse = (bool)HasElse.GetValue(aintId);
            string stringDescription = "";
            string stringIfCondition = FastGetResourceStringForKey("NoControlElement");
            string stringThenAction = FastGetResourceStringForKey("NoControlElement");
            // Stays empty unless an existing or missing else action id is found; an empty string
            // later selects the no-else template even when HasElse is set.
            string stringElseAction = "";
            // Else branches and priorities only count for the simple control type; for other types
            // both are left out of the text.
            bool isSimple = ((ControlTypeEnum)ControlType.GetValue(aintId) == ControlTypeEnum.SimpleType);
            bool hasPriority = (bool)HasPriority.GetValue(aintId);

            

            #region Get the if condition expanded description.
            //Assign the if condition element description.
            if (valueIfConditionId != null
                && valueIfConditionId != DBNull.Value)
            {
                // An id that is set but not found in the condition element manager shows as
                // "noneWithBrackets", the same as an unset one.
                if (DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager).Exists((int)valueIfConditionId))
                {

                    // Both branches read the summary field with the condition element's own id,
                    // not the control's id.
                    if (IsPrefixed)
                    {
                        stringIfCondition = (string)ConditionNotes.GetValue((int)valueIfConditionId);
                    }
                    else
                    {
                        stringIfCondition = (string)this.ConditionExpandedDescription.GetValue((int)valueIfConditionId);
                    }
                }
                else
                {
                    stringIfCondition = FastGetResourceStringForKey("noneWithBrackets");
                }
            }
            else if (valueIfConditionId == null
                    || valueIfConditionId == DBNull.Value)
            {
                stringIfCondition = FastGetResourceStringForKey("noneWithBrackets");
            }
           #endregion

            #region Get the then action expanded description.
            //Assign the then action element description.
            if (valueThenActionId != null
                && valueThenActionId != DBNull.Value)
            {
                // Same lookup as for the condition, but against the action element manager.
                if (DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager).Exists((int)valueThenActionId))
                {
                    if (IsPrefixed)
                    {
                        stringThenAction = (string)this.ActionNotes.GetValue((int)valueThenActionId);
                    }
                    else
                    {
                        stringThenAction = (string)this.ActionExpandedDescription.GetValue((int)valueThenActionId);
                    }
                }
                else 
                {
                    stringThenAction = FastGetResourceStringForKey("noneWithBrackets");
                }
            }
            else if (valueThenActionId == null
                    || valueThenActionId == DBNull.Value)
            {
                stringThenAction = FastGetResourceStringForKey("noneWithBrackets");
            }
            #endregion

            #region Get the else action expanded description.
            //Assign the else action element description.
            if (valueHasElse && isSimple)
            {
                // Read only for simple controls with an else branch; for other controls the else
                // field is never consulted.
                object valueElseActionId = ElseAction.GetValue(aintId);
                // A null or DBNull else action leaves stringElseAction empty, unlike the condition
                // and action, which fall back to "noneWithBrackets".
                if (valueElseActionId != null
                    && valueElseActionId != DBNull.Value)
                {
                    // Else actions are checked in the action element manager, like the then
                    // action.
                    if (DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager).Exists((int)valueElseActionId))
                    {

                        if (IsPrefixed)
                        {
                            stringElseAction = (string)ActionNotes.GetValue((int)valueElseActionId);
                        }
                        else
                        {
                            stringElseAction = (string)this.ActionExpandedDescription.GetValue((int)valueElseActionId);
                        }
                    }
                    else 
                    { 
                        stringElseAction = FastGetResourceStringForKey("noneWithBrackets");
                    }
                }
            }
            #endregion

            #region Format the summary field for the UI.
            string priorityDescription = "";
            String strDesc = "";

            // Plain templates apply only when neither prefixed mode nor the static reporting flag
            // is set. Templates are fetched with parameter replacement turned off, and
            // MessageFromParms then fills them in order: condition, action, else action.
            if (!IsPrefixed && !IsReporting)
            {
                // Example: HasElse is set but the else action id is DBNull, so stringElseAction is
                // "" and the two-parameter no-else template is used.
                if (isSimple && valueHasElse && (stringElseAction != ""))
                {
                    strDesc = FastGetResourceStringForKey("ControlElse", true);
                    stringDescription = TextManager.MessageFromParms(strDesc, stringIfCondition, stringThenAction, stringElseAction);
                }
                else
                {
                    strDesc = FastGetResourceStringForKey("ControlNoElse", true);
                    stringDescription = TextManager.MessageFromParms(strDesc, stringIfCondition, stringThenAction);
                }
                // The priority text is appended after the main description, for simple controls
                // only; the priority field must hold an int for this id.
                if (hasPriority && isSimple)
                {
                    priorityDescription = FastGetResourceStringForKey("LogicalControlSummary_Priority", true);
                    priorityDescription = TextManager.MessageFromParms(priorityDescription, ((int)Priority.GetValue(aintId)).ToString());
                }

            }
            else
            {
                if (isSimple && valueHasElse && (stringElseAction != ""))
                {
                    strDesc = FastGetResourceStringForKey("ControlElsePrefixed", true);
                    stringDescription = TextManager.MessageFromParms(strDesc, stringIfCondition, stringThenAction, stringElseAction);
                }
                else
                {
                    strDesc = FastGetResourceStringForKey("ControlNoElsePrefixed", true);
                    stringDescription = TextManager.MessageFromParms(strDesc, stringIfCondition, stringThenAction);
                }
                if (hasPriority && isSimple)
                {
                    priorityDescription = FastGetResourceStringForKey("LogicalControlSummary_PriorityPrefixed", true);
                    priorityDescription = TextManager.MessageFromParms(priorityDescription, ((int)Priority.GetValue(aintId)).ToString());
                }
            }
            // When no priority applies, priorityDescription is empty and the description is
            // unchanged.
            stringDescription = stringDescription + priorityDescription;
            // Equivalent to IsPrefixed or IsReporting; those outputs get "\r\n" line breaks, while
            // grid text keeps bare "\n". Example: "If A\nThen B" becomes "If A\r\nThen B".
            if (IsPrefixed || (!IsPrefixed && IsReporting))
            {
                stringDescription = stringDescription.Replace("\n", "\r\n");
            }

            // While the user has not defined a description, the generated text is written back
            // into the description field, so that field follows the latest generated summary.
            if (!IsPrefixed && !(bool)DefineDescription.GetValue(aintId))
            { 
                ((IEditField)Description).SetValue(aintId, stringDescription);
            }
            #endregion
            // The base GetValue then saves this text again, to the expanded description when not
            // prefixed or to the notes field when prefixed.
            return stringDescription;
        }
        protected override string ExpandActionMask(string astringMask, int aintId)
        {
            return "";
        }
        protected override string ExpandControlElementLabel(string astringMask, int aintId)
        {
            return "";
        }
        protected override string ExpandElementMask(string astringMask, int aintId)
        {
            return "";
        }
        protected override string ExpandMask(string astringMask, int aintId)
        {
            return "";
        }
        protected override string ExpandOperator(string astringMask, int aintId)
        {
            return "";
        }
        protected override string ExpandValueMask(string astringMask, int aintId)
        {
            return "";
        }
        protected override string ExpandUnitMask(string astringMask, int aintId)
        {
            return "";
        }
        /// <summary>
        /// Prefixed summaries are stored in the control's Notes field through its edit interface;
        /// the field must implement IEditField or the cast throws.
        /// </summary>
        protected override void SaveSummary(int aintId, string astringSummary)
        {
            ((IEditField)NotesField).SetValue(aintId, astringSummary);
        }
        /// <summary>
        /// Writes only when the text differs by value from what is stored, so repeated reads of an
        /// unchanged control do not set the field again.
        /// </summary>
        protected override void SaveExpandedDescription(int aintId, string astringDescription)
        {
            string valueExpandedDescrtiption = (string)ExpandedDescription.GetValue(aintId);
            if (valueExpandedDescrtiption != astringDescription)
            {
                ((IEditField)ExpandedDescription).SetValue(aintId, astringDescription);
            }
        }
        #endregion

        #region Field Properties
        /// <summary>
        /// Each accessor looks its field up once by key in Fields and caches it; a null result is
        /// looked up again on the next access. The keys must match the names the fields were stored
        /// under.
        /// </summary>
        private IField ControlType
        {
            get
            {
                if (m_fieldControlType == null)
                {
                    m_fieldControlType = (IField)Fields["ControlType"];
                }
                return m_fieldControlType;
            }
        }
        private IField NotesField
        {
            get
            {
                if (m_fieldNotes == null)
                {
                    m_fieldNotes = (IField)Fields["Notes"];
                }
                return m_fieldNotes;
            }
        }
        /// <summary>
        /// Prefixed action summary, used for both the then and the else action in prefixed mode.
        /// </summary>
        private IField ActionNotes
        {
            get
            {
                if (m_fieldActionNotes == null)
                {
                    m_fieldActionNotes = (IField)Fields["ControlActionSummaryFieldPrefixed"];
                }
                return m_fieldActionNotes;
            }
        }
        /// <summary>
        /// Non-prefixed action summary, likewise shared by the then and the else action.
        /// </summary>
        private IField ActionExpandedDescription
        {
            get
            {
                if (m_fieldActionDescription == null)
                {
                    m_fieldActionDescription = (IField)Fields["ControlActionSummaryField"];
                }
                return m_fieldActionDescription;
            }
        }
        private IField ConditionNotes
        {
            get
            {
                if (m_fieldConditionNotes == null)
                {
                    m_fieldConditionNotes = (IField)Fields["ControlConditionSummaryFieldPrefixed"];
                }
                return m_fieldConditionNotes;
            }
        }
        private IField ConditionExpandedDescription
        {
            get
            {
                if (m_fieldConditionDescription == null)
                {
                    m_fieldConditionDescription = (IField)Fields["ControlConditionSummaryField"];
                }
                return m_fieldConditionDescription;
            }
        }
        private IField HasElse
        {
            get
            {
                if (m_fieldHasElse == null)
                {
                    m_fieldHasElse = (IField)Fields["LogicalType_HasElse"];
                }
                return m_fieldHasElse;
            }
        }
        private IField IfCondition
        {
            get
            {
                if (m_fieldConditionId == null)
                {
                    m_fieldConditionId = (IField)Fields["IdahoControl_ControlCondition"];
                }
                return m_fieldConditionId;
            }
        }
        private IField Action
        {
            get
            {
                if (m_fieldActionId == null)
                {
                    m_fieldActionId = (IField)Fields["IdahoControl_ControlAction"];
                }
                return m_fieldActionId;
            }
        }
        private IField ElseAction
        {
            get
            {
                if (m_fieldElseActionId == null)
                {
                    m_fieldElseActionId = (IField)Fields["LogicalType_ElseAction"];
                }
                return m_fieldElseActionId;
            }
        }
        /// <summary>
        /// Must hold a bool for the control id; it decides between the user's description and the
        /// generated one.
        /// </summary>
        private IField DefineDescription
        {
            get
            {
                if (m_fieldDefineDescription == null)
                {
                    m_fieldDefineDescription = (IField)Fields["IdahoControl_DefineDescription"];
                }
                return m_fieldDefineDescription;
            }
        }
        private IField Description
        {
            get
            {
                if (m_fieldDescription == null)
                {
                    m_fieldDescription = (IField)Fields["IdahoControl_Description"];
                }
                return m_fieldDescription;
            }
        }
        private IField ExpandedDescription
        {
            get
            {
                if (m_fieldExpandedDescription == null)
                {
                    m_fieldExpandedDescription = (IField)Fields["IdahoControl_ExpandedDescription"];
                }
                return m_fieldExpandedDescription;
            }
        }
        private IField HasPriority
        {
            get
            {
                if (m_fieldHasPriority == null)
                {
                    m_fieldHasPriority = (IField)Fields["LogicalType_HasPriority"];
                }
                return m_fieldHasPriority;
            }
        }
        private IField Priority
        {
            get
            {
                if (m_fieldPriority == null)
                {
                    m_fieldPriority = (IField)Fields["ControlPriority"];
                }
                return m_fieldPriority;
            }
        }
        #endregion
    }
}
