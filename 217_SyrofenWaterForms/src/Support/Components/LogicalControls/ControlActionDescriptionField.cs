using System;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    /// <summary>
    /// This field class either automatically generates Control Action descriptions on the fly or returns search and replace
    /// definition strings from the database.  Note that the database will hold the value "%v" when the field ActionType equals
    /// the value ControlActionTypeEnum.CompositeActionType.
    /// </summary>
    public class ControlActionDescriptionField : ControlDescriptionFieldBase
    {
        IEditField m_fieldActionType;
        ElementIdDelegate m_delegateElementId;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ControlActionDescriptionField(ElementIdDelegate adelegateElementId, 
            IEditField afieldActionType, 
            IEditField afieldDescription, 
            IEditField afieldDefineDescription)
            : base(afieldDescription, afieldDefineDescription)
        {
            m_delegateElementId = adelegateElementId;
            m_fieldActionType = afieldActionType;
        }

        /// <summary>
        /// The default value.  When the action type is Expression the value will be "%v", otherwise it is the
        /// standard element, attribute, operator, value and unit template.
        /// </summary>
        public override object DefaultValue
        {
            get { return GetDefaultValue(m_intTempId); }
        }

        /// <summary>
        /// Works out the template for an action id; a value under 1 falls back to the delegate's
        /// id.
        /// </summary>
        private string GetDefaultValue(int elementId)
        {
            char cQuote = '\"';
            int iID = elementId;
            if (iID < 1)
            {
                iID = ElementId();
            }
            // With no valid id the generic template is returned, as the action type cannot be
            // read.
            if (iID < 1)
            {
                // Every return path resets the temporary id to -1, so a stale id is never reused
                // by the next DefaultValue read.
                m_intTempId = (-1);
                return "{" + cQuote + "%e" + cQuote + " " + "%a %o %v %u}";
            }
            ControlActionTypeEnum fieldActionType = (ControlActionTypeEnum)ActionTypeField.GetValue(iID);

            // Expression actions keep only the value placeholder, because the expression itself is
            // the whole action.
            if (fieldActionType == ControlActionTypeEnum.CompositeActionType)
            {
                m_intTempId = (-1);
                return "%v";
            }
            else
            {
                m_intTempId = (-1);
                return "{" + cQuote + "%e" + cQuote + " " + "%a %o %v %u}";
            }
        }

        IEditField ActionTypeField
        {
            get { return m_fieldActionType; }
        }
        ElementIdDelegate ElementId
        {
            get { return m_delegateElementId; }
        }
    }

    /// <summary>
    /// A fixed operator field, so action summaries always show "=" for every id.
    /// </summary>
    public class ControlActionOperatorField : IField
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ControlActionOperatorField()
        {

        }

        public object GetValue(int id)
        {
            return "=";
        }

        /// <summary>
        /// Bulk reads are not supported and return null.
        /// </summary>
        public System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
        {
            return null;
        }

        public System.Collections.IDictionary GetValues()
        {
            return null;
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get { return null; }
            set { }
        }

        public string Name
        {
            get { return "ControlActionOperatorField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.LongText; }
        }

        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { }
        }

        public string Category
        {
            get { return ""; }
            set { }
        }
    }
}
