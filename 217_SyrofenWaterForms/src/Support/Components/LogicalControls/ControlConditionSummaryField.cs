/*
 * Turns a control condition's masked description into readable text for a given id.
 * ExpandDescription chooses a template: it is built from the default masks unless the condition
 * defines its own description. It then replaces each valid mask it contains with ExpandMask's
 * result. The protected Expand* overrides produce that text by branching on simple-condition type,
 * referenced element type and attribute enum, and return resource strings or unitized numbers.
 * Private type fields and their flags carry an attribute choice from one expansion to the next
 * within a pass, so expansion order matters. Composite conditions are summarized by expanding each
 * child condition and joining them with logical-operator words.
 */
using System.Collections;
using System.Text;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;


namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    #region ControlConditionSummaryField

    /// <summary>
    /// Summary field for control-condition records; every read goes through the id being
    /// summarized. In the switches below, an enum value with no matching case returns the incoming
    /// mask unchanged. That mask text then stays visible in the summary instead of the expansion
    /// failing.
    /// </summary>
    public class ControlConditionSummaryField : ControlSummaryFieldBase
    {
        #region Private Variables
        /// <summary>
        /// Element type id passed to the field manager whenever one of the lazily created condition
        /// fields is looked up. DescriptionField, SimpleConditionTypeField,
        /// ControlConditionLabelField, DefineDescriptionField, NotesField and ExpandedDescription
        /// all share it. LabelFields instead keys its fields on the watched element's own type.
        /// </summary>
        private const int ControlConditionElementType = 56;

        /// <summary>
        /// Condition-type field passed to the constructor. GetIsComposite, GetDefaultValue and
        /// ExpandDescription read it directly, while ExpandValueMask and ExpandUnitMask read the
        /// "ConditionType" entry of Fields instead.
        /// </summary>
        IField m_fieldConditionType;
        /// <summary>
        /// Backing fields for the lazily created properties at the end of the class. Each stays
        /// null until its property is first read, then is reused for every id.
        /// </summary>
        IField m_fieldControlConditionLabelField;
        IField m_fieldDefineDescription;
        IField m_fieldNotes;
        IField m_fieldExpandedDescription;

        /// <summary>
        /// Last attribute choice seen for each element family, plus the simple-condition type. A
        /// GetXAttribute method (or ExpandElementMask for the simple type) stores its choice here
        /// and raises the matching flag. The matching value and unit methods then reuse it instead
        /// of reading the attribute field again.
        /// </summary>
        ConditionPipeAttributeEnum m_typePipeAttribute;
        ControlConditionPumpAttributeEnum m_typePumpAttribute;
        NodeAttributeEnum m_typeNodeAttribute;
        TankAttributeEnum m_typeTankAtribute;
        HydroTankAttributeEnum m_typeHydroTankAttribute;
        SurgeTankAttributeEnum m_typeSurgeTankAttribute;
        ControlConditionGPVAttributeEnum m_typeGPVAttribute;
        ControlConditionTCVAttributeEnum m_typeTCVAttribute;
        ControlConditionFCVAttributeEnum m_typeFCVAttribute;
        ControlConditionPressureValveAttributeEnum m_typePressureValveAttribute;
        SimpleConditionTypeEnum m_typeSimpleCondition;
        /// <summary>
        /// Flags saying whether the type field beside them holds a choice made earlier in the
        /// current pass. When a flag is false, the value and unit readers read the attribute field
        /// themselves. Most of their branches lower the flag after use, so the next id reads its
        /// own attribute rather than inheriting the previous one.
        /// </summary>
        bool m_boolPipeAttributeSet = false;
        bool m_boolPumpAttributeSet = false;
        bool m_boolNodeAttributeSet = false;
        bool m_boolTankAttributeSet = false;
        bool m_boolHydroTankAttributeSet = false;
        bool m_boolSurgeTankAttributeSet = false;
        bool m_boolGPVAttributeSet = false;
        bool m_boolTCVAttributeSet = false;
        bool m_boolFCVAttributeSet = false;
        bool m_boolPressureValveAttributeSet = false;
        bool m_boolSimpleConditionTypeSet = false;
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the field given to the constructor with no lazy lookup, unlike the other field
        /// properties in this class.
        /// </summary>
        private IField ConditionTypeField
        {
            get { return m_fieldConditionType; }
        }
        #endregion

        #region (de)Constructor

        /// <summary>
        /// Constructor Method
        /// </summary>
        /// <param name="adictionaryFields">Associated set of fields</param>
        /// <param name="adataSet">Information being displayed</param>
        /// <param name="aboolIsPrefixed">True if field is a prefix</param>
        /// <param name="afieldConditionType">Type of composite</param> 
        public ControlConditionSummaryField(IDictionary adictionaryFields,
                                            IDomainDataSet adataSet,
                                            bool aboolIsPrefixed,
                                            IField afieldConditionType) : base(adictionaryFields,
                                                                               adataSet,
                                                                               aboolIsPrefixed)
        {
            // Stored as given; every other per-condition field is resolved later, on demand,
            // through DomainDataSet.FieldManager.
            m_fieldConditionType = afieldConditionType;
        }
        #endregion

        #region Abstract Method Overrides
        /// <summary>
        /// Default value for the control condition description.
        /// </summary>
        public override object DefaultValue
        {
            // GetDefaultValue works from m_intTempId rather than from an argument. Code that needs
            // the default for a particular id sets m_intTempId first and restores it afterwards,
            // as ExpandDescription and GetCompositeConditionValue do.
            get { return GetDefaultValue(m_intTempId); }
        }
		

		/// <summary>
		/// Name of Field
		/// </summary>
        public override string Name
        {
            get
            {
                string astringReturnName;

                // Prefixed and unprefixed instances report different names, so the two variants of
                // this field can be told apart by name. IsPrefixed also decides quoting in
                // ExpandElementMask and the label wrapper in ExpandDescription.
                if(!IsPrefixed)
                {
                    astringReturnName = "ControlConditionSummaryField";
                }
                else
                {
                    astringReturnName = "ControlConditionSummaryFieldPrefixed";
                }

                return astringReturnName;
            }
        }

        /// <summary>
        /// Takes an unexpanded description and expands it to the degree
        /// that it can be expanded given the information in this record.
        /// </summary>
        /// <param name="astringUnExpandedDescription">Masked description from DescriptionField.</param>
        /// <param name="aintId">Id of element being summarized.</param>
        /// <returns>Description with what can be expanded from the current record expanded/masks replaced with values.</returns>
        protected override string ExpandDescription(string astringUnExpandedDescription, int aintId)
        {
            string astringDescription;
            bool boolSimpleConditionType;
   
            // A null template produces an empty summary before any field of the record is read.
            if(astringUnExpandedDescription == null)
            {
                return string.Empty;
            }

            // astringDescription should not be a default description, use the real DefaultValue instead.
            // It will be converted if it is in the Description field.  This should only happen once.
            if (astringUnExpandedDescription == "text")
            {
                // DefaultValue takes no id, so m_intTempId is swapped to aintId for this one read
                // and then put back, leaving the caller's temporary id as it was. The restore also
                // undoes the -1 that GetDefaultValue writes for ids below 1.
                int intTempId = m_intTempId;
                m_intTempId = aintId;
                astringUnExpandedDescription = (string)DefaultValue;
                m_intTempId = intTempId;
            }

            astringDescription = astringUnExpandedDescription;
            // True only for simple conditions. This decides which template is generated when no
            // description is defined, and whether a prefixed summary gets the label wrapper at the
            // end.
            boolSimpleConditionType = boolSimpleConditionType = (ConditionTypeEnum)ConditionTypeField.GetValue(aintId) == ConditionTypeEnum.SimpleConditionType;

            // DefineDescription is a per-condition boolean. False means the summary is generated
            // from the default masks; true means the stored Description text is the template.
            if (!(bool)DefineDescriptionField.GetValue(aintId))
            {
                if (boolSimpleConditionType)
                {
                    // Joins DefaultMasks with single spaces and no trailing space. With the list
                    // from GetDefaultMasks the loop runs five times and builds "%e %a %o %v %u";
                    // the last mask is appended without a separator.
                    int n = DefaultMasks.Length;
                    StringBuilder builder = new StringBuilder();
                    
                    for (int i = 0; i < n; i++)
                    {
                        if (i == n - 1)
                        {
                            builder.Append(DefaultMasks[i]);
                        }
                        else
                        {
                            builder.Append(DefaultMasks[i] + " ");
                        }                        
                    }
                     
                    astringDescription = builder.ToString();
                }
                else
                {
                    // Same single-mask template that GetDefaultValue returns for a composite
                    // condition; the composite's whole text comes from expanding that one mask.
                    astringDescription = "%v";
                }    
          }
          else
            {
                // The stored description is used as the template. A value still holding the
                // placeholder "text" becomes empty, so the placeholder never appears in the
                // summary.
                astringDescription = (string)DescriptionField.GetValue(aintId);
                if (astringDescription == "text")
                {   //this shouldn't happen, but just in case...
                    astringDescription = string.Empty;
                }
            }

            // Each mask found is passed once to ExpandMask, and all of its occurrences are
            // replaced with that one result. Masks are handled in ValidMasks order, and cached
            // attribute flags set by one expansion are read by later ones. Reordering the mask
            // list therefore changes which expansions reuse a cached choice and which read the
            // field again.
            foreach (string astringMask in ValidMasks)
            {
                if (astringDescription.IndexOf(astringMask) > -1)
                {
                    astringDescription = astringDescription.Replace(astringMask, this.ExpandMask(astringMask, aintId));
                }
            }

            // Only simple conditions get the label prefix. Example: label "C-1" and expanded text
            // "X" give "{C-1:  X}", with two spaces after the colon. Composite text is not
            // wrapped; each simple child already gets its own wrapper when
            // GetCompositeConditionValue expands it with this same instance.
            if (IsPrefixed == true)
            {
                if (boolSimpleConditionType)
                {
                    astringDescription = "{" + (string)ControlConditionLabelField.GetValue(aintId) + ":  " + astringDescription + "}";
                }
            }

            return astringDescription;
        }

        /// <summary>
        /// Retreives the Label of the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param> 
        /// <returns>Control Condition Label</returns>
        protected override string ExpandControlElementLabel(string astringMask, int aintId)
        {
            // Returns the condition's own label from the lazily created Label field. The label of
            // the element the condition watches comes from GetElementLabel instead.
            return (string)ControlConditionLabelField.GetValue(aintId);
        }

        /// <summary>
        /// Returns the Expanded Mask representing the Element Label of the ControlCondition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Element Label</returns>
        protected override string ExpandElementMask(string astringMask, int aintId)
        {
            // Reads the simple-condition type from Fields and remembers it in
            // m_typeSimpleCondition with the flag raised. ExpandActionMask, ExpandUnitMask and
            // GetSimpleConditionValue can then reuse it for the same id without another read.
            IField fieldConditionType = (IField)Fields["SimpleConditionType"];
            SimpleConditionTypeEnum type = (SimpleConditionTypeEnum)fieldConditionType.GetValue(aintId);

            switch (type)
            {
               case SimpleConditionTypeEnum.ElementType:
                    m_typeSimpleCondition = SimpleConditionTypeEnum.ElementType;
                    m_boolSimpleConditionTypeSet = true;
                    // Element conditions show the watched element's label. GetElementLabel handles
                    // the cases of no element, a non-positive id and a deleted element.
                    return this.GetElementLabel(astringMask, aintId);

                // The three non-element types have no element to name, so a resource string
                // describing the condition type takes the element slot. In prefixed mode it is
                // wrapped in double quotes; otherwise it is returned bare.
                case SimpleConditionTypeEnum.ClockTimeType:
                    m_typeSimpleCondition = SimpleConditionTypeEnum.ClockTimeType;
                    m_boolSimpleConditionTypeSet = true;
                    if (IsPrefixed)
                    {
                        return "\"" + FastGetResourceStringForKey("simpleconditiontype_clocktimetype") + "\"";
                    }
                    else
                    {
                        return FastGetResourceStringForKey("simpleconditiontype_clocktimetype");
                    }

                case SimpleConditionTypeEnum.SystemDemandType:
                    m_typeSimpleCondition = SimpleConditionTypeEnum.SystemDemandType;
                    m_boolSimpleConditionTypeSet = true;
                    if (IsPrefixed)
                    {
                        return "\"" + FastGetResourceStringForKey("simpleconditiontype_systemdemandtype") + "\"";
                    }
                    else
                    {
                        return FastGetResourceStringForKey("simpleconditiontype_systemdemandtype");
                    }

                case SimpleConditionTypeEnum.TimeFromStartType:
                    m_typeSimpleCondition = SimpleConditionTypeEnum.TimeFromStartType;
                    m_boolSimpleConditionTypeSet = true;
                    if (IsPrefixed)
                    {
                        return "\"" + FastGetResourceStringForKey("simpleconditiontype_timefromstarttype") + "\"";
                    }
                    else
                    {
                        return FastGetResourceStringForKey("simpleconditiontype_timefromstarttype");
                    }

                // For an unknown type the flag is lowered, so later expansions read the field
                // again, and the mask is left in the text.
                default:
                    m_boolSimpleConditionTypeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Retreives Element Type's Action Text
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Action Text</returns>
        protected override string ExpandActionMask(string astringMask, int aintId)
        {
            // Reuses the type cached by ExpandElementMask when that ran earlier in the pass.
            // Otherwise it reads the field itself but leaves the flag down.
            if (m_boolSimpleConditionTypeSet == false)
            {
                IField fieldConditionType = (IField)this.Fields["SimpleConditionType"];
                m_typeSimpleCondition = (SimpleConditionTypeEnum)fieldConditionType.GetValue(aintId);
            }

            switch (m_typeSimpleCondition)
            {
                case SimpleConditionTypeEnum.ElementType:
                    return this.GetElementTypeAction(astringMask, aintId);
                // Clock time, system demand and time-from-start conditions have no attribute, so
                // the action mask expands to nothing. In the default template "%e %a %o %v %u"
                // this leaves two adjacent spaces where the action word would be.
                case SimpleConditionTypeEnum.ClockTimeType:
                case SimpleConditionTypeEnum.SystemDemandType:
                case SimpleConditionTypeEnum.TimeFromStartType:
                    return string.Empty;
                default:
                    m_boolSimpleConditionTypeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Retreives the Comparison Operator
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Comparison Operator (=, &gt;, &lt;, &gt;=, &lt;=, &lt;&gt;)</returns>
        protected override string ExpandOperator(string astringMask, int aintId)
        {
            // Maps the stored comparison operator to its localized text. Six operators are
            // recognized; any other value leaves the mask in place.
            IField fieldOperator = (IField)this.Fields["CompareOperator"];
            CompareOperatorEnum typeOperator = (CompareOperatorEnum)fieldOperator.GetValue(aintId);

            switch (typeOperator)
            {
                case CompareOperatorEnum.EqualsType:
                    return FastGetResourceStringForKey("compareoperator_equalstype");
                case CompareOperatorEnum.GreaterThanEqualType:
                    return FastGetResourceStringForKey("compareoperator_greaterthanequaltype");
                case CompareOperatorEnum.GreaterThanType:
                    return FastGetResourceStringForKey("compareoperator_greaterthantype");
                case CompareOperatorEnum.LessThanEqualType:
                    return FastGetResourceStringForKey("compareoperator_lessthanequaltype");
                case CompareOperatorEnum.LessThanType:
                    return FastGetResourceStringForKey("compareoperator_lessthantype");
                case CompareOperatorEnum.NotEqualType:
                    return FastGetResourceStringForKey("compareoperator_notequaltype");
                default:
                    return astringMask;
            }
        }

        /// <summary>
        /// Retrieves the value of the element's measured property
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Element measured property value</returns>
        protected override string ExpandValueMask(string astringMask, int aintId)
        {
            // Branches on the record's condition type read from Fields. A simple condition
            // resolves to one element, clock, demand or time value; a composite resolves to the
            // joined text of all its child conditions.
            IField fieldConditionType = (IField)Fields["ConditionType"];
            ConditionTypeEnum type = (ConditionTypeEnum)fieldConditionType.GetValue(aintId);

            switch (type)
            {
                case ConditionTypeEnum.SimpleConditionType:
                    return this.GetSimpleConditionValue(astringMask, aintId);

                case ConditionTypeEnum.CompositeConditionType:
                    return this.GetCompositeConditionValue(astringMask, aintId);

                default:
                    return astringMask;
            }
        }

        /// <summary>
        /// Retreives the units of the Element's measured property
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Element measured property's units</returns>
        protected override string ExpandUnitMask(string astringMask, int aintId)
        {
            // Units apply only to simple conditions. A composite returns empty here because each
            // child's expanded text, built from its own template, carries its own units.
            IField fieldConditionType = (IField)Fields["ConditionType"];
            ConditionTypeEnum type = (ConditionTypeEnum)fieldConditionType.GetValue(aintId);

            if (type == ConditionTypeEnum.SimpleConditionType)
            {
                if (m_boolSimpleConditionTypeSet == false)
                {
                    IField fieldSimpleConditionType = (IField)this.Fields["SimpleConditionType"];
                    m_typeSimpleCondition = (SimpleConditionTypeEnum)fieldSimpleConditionType.GetValue(aintId);
                }

                switch (m_typeSimpleCondition)
                {
                    case SimpleConditionTypeEnum.ElementType:
                        // Lowering the flag here ends reuse of the cached simple type, so the next
                        // record summarized reads its own type.
                        m_boolSimpleConditionTypeSet = false;
                        return this.GetElementUnit(astringMask, aintId);
                    // Clock times are already formatted as a time of day by GetClockTime, so there
                    // is no separate unit.
                    case SimpleConditionTypeEnum.ClockTimeType:
                        return string.Empty;
                    case SimpleConditionTypeEnum.SystemDemandType:
                        // System demand and time-from-start units come from their own unitized
                        // fields through the base GetNumericValueUnit helper.
                        return this.GetSystemDemandUnit(astringMask, aintId);
                    case SimpleConditionTypeEnum.TimeFromStartType:
                        return this.GetTimeFromStartUnit(astringMask, aintId);
                    default:
                        return astringMask;
                }                
            }

            return string.Empty;
        }
 
        /// <summary>
        /// Reads the constructor-supplied condition-type field, so the answer agrees with
        /// ExpandDescription's choice of template for the same id.
        /// </summary>
        protected override bool GetIsComposite(int id)
        {
            return (ConditionTypeEnum)ConditionTypeField.GetValue(id) == ConditionTypeEnum.CompositeConditionType;
        }

        /// <summary>
        /// Writes the finished summary into the condition's Notes field. The cast requires the
        /// Notes field to implement IEditField.
        /// </summary>
        protected override void SaveSummary(int aintId, string astringSummary)
        {
            ((IEditField)NotesField).SetValue(aintId, astringSummary);
        }

        protected override void SaveExpandedDescription(int aintId, string astringDescription)
        {
            // C# string comparison is by value, so the edit is made only when the new expanded
            // text actually differs from what is stored. An unchanged record is not written again.
            string oldValue = (string)ExpandedDescription.GetValue(aintId);
            if (oldValue != astringDescription)
            {
                ((IEditField)ExpandedDescription).SetValue(aintId, astringDescription);
            }
        }

        /// <summary>
        /// Every mask ExpandDescription will try to replace, in the order it tries them. "%#" is
        /// honoured in a stored description but is not part of the generated default template.
        /// </summary>
        protected override string[] GetValidMasks()
        {
            return new string[] { "%#", "%e", "%a", "%o", "%v", "%u" };
        }

        /// <summary>
        /// The order here is the word order of the generated template; ExpandDescription joins
        /// these five masks with single spaces.
        /// </summary>
        protected override string[] GetDefaultMasks()
        {
            return new string[] { "%e", "%a", "%o", "%v", "%u" };
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Computes the template for a condition with no usable description. An id of 0 or below
        /// gives the full element template and resets m_intTempId to -1. A composite id gives "%v".
        /// A simple id whose description is null, empty or "text" gets a template built from its
        /// simple type. Any other id returns its stored description unchanged.
        /// </summary>
        private string GetDefaultValue(int elementId)
        {
            char quote = '"';

            //Deal with the add button (or anything else that doesn't have an id yet).
            int id = elementId;
            // Ids below 1 have no record to read, for example a condition still being added, so no
            // field is touched on this path.
            if (id < 1)
            {
                m_intTempId = -1; 
                // Full template: the element mask sits inside literal double quotes, followed by
                // action, operator, value and unit masks, and the whole is wrapped in braces.
                return "{" + quote + "%e" + quote + " %a %o %v %u}";
            }
            
            ConditionTypeEnum conditionType = (ConditionTypeEnum)ConditionTypeField.GetValue(id);
            if (conditionType == ConditionTypeEnum.CompositeConditionType)
            {
                return "%v";
            }

            object description = DescriptionField.GetValue(id);

            // Null, empty and the placeholder "text" all count as having no description; only then
            // is a fresh template formatted from the simple type.
            if ( description == null || 
                    (description != null && (string)description == string.Empty) ||
                    (description != null && (string)description == "text") )
            {   //format new value
                SimpleConditionTypeEnum simpleType = (SimpleConditionTypeEnum)SimpleConditionTypeField.GetValue(id);
                // Only element conditions keep the action mask. The other simple types have no
                // attribute, so their template goes straight from the quoted element slot to the
                // operator.
                if (simpleType == SimpleConditionTypeEnum.ElementType)
                {
                    return "{" + quote + "%e" + quote + " %a %o %v %u}";
                }
                else
                {
                    return "{" + quote + "%e" + quote + " %o %v %u}";
                }
            }
            else
            {   //return current value
                return (string)description;
            }
        }

        /// <summary>
        /// Per-element-type cache of Label fields, filled by GetDomainElementLabelField. The
        /// LabelFields property creates it on first access.
        /// </summary>
        private IHmIDToObjectDictionary m_dictionaryLabelFields;

        /// <summary>
        /// Returns the Label field for one domain element type id. The field manager is asked only
        /// the first time that type is seen; later calls are served from the cache, so summarizing
        /// many elements of one type costs one lookup.
        /// </summary>
        private IField GetDomainElementLabelField(int aintDomainElementType)
        {
            if (m_dictionaryLabelFields == null)
            {
                m_dictionaryLabelFields = new HmIDToObjectHashtable(DomainDataSet.DomainDataSetType().DomainElementTypes().Count);
            }
            if (LabelFields[aintDomainElementType] == null)
            {
                LabelFields[aintDomainElementType] = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, aintDomainElementType);
            }
            return (IField)LabelFields[aintDomainElementType];
        }

        /// <summary>
        /// Retreives Element Label of the Element
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Element Label</returns>
        private string GetElementLabel(string astringMask, int aintId)
        {
            string label;
            // Cases: no element value or DBNull gives the "NoControlElement" text; a stored id of
            // 0 or less gives the same text; a positive id no longer in the data set gives the
            // "deletedElement" text; otherwise the element's own label is returned.
            IField fieldElement = (IField)this.Fields["ElementType_Element"];
            object elementValue = fieldElement.GetValue(aintId);

            if (elementValue != null && elementValue != System.DBNull.Value)
            {
                int id = (int)elementValue;
                if (id > 0)
                {
                    // The label field depends on the element's type, so the type id is resolved
                    // from the element id first. This lookup runs before the existence check.
                    IField fieldLabel = this.GetDomainElementLabelField(DomainDataSet.DomainElementTypeID(id));

                    if (DomainDataSet.Exists(id))
                    {
                        label = (string)fieldLabel.GetValue(id);
                    }
                    else
                    {
                        label = TextManager.Current["deletedElement"];
                    }
                }
                else
                {
                    label = TextManager.Current["NoControlElement"];
                }
            }
            else
            {
                label = TextManager.Current["NoControlElement"];
            }

            return label;
        }

        /// <summary>
        /// Retreives Element Type's Action Text
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Element Type's Action Text</returns>
        private string GetElementTypeAction(string astringMask, int aintId)
        {
            // Dispatches on the watched element's domain type to that family's attribute reader.
            // Culverts share the pipe attributes, and four node kinds share the node attributes.
            // Reservoirs reach the tank attributes through GetWetWellAttribute, and PRV, PSV and
            // PBV share one attribute set. Other types, or no element, leave the mask.
            IField fieldElement = (IField)this.Fields["ElementType_Element"];
            object elementValue = fieldElement.GetValue(aintId);

            if (elementValue != null && elementValue != System.DBNull.Value)
            {
                int id = (int)elementValue;
                switch ((DomainElementType)DomainDataSet.DomainElementTypeID(id))
                {
                    case DomainElementType.Culvert:
                    case DomainElementType.ConduitElementManager:
                        return this.GetPipeAttribute(astringMask, aintId);

                    case DomainElementType.PumpElementManager:
                        return this.GetPumpAttribute(astringMask, aintId);

                    case DomainElementType.IdahoJunctionElementManager:
                    case DomainElementType.IdahoHydrantElementManager:
                    case DomainElementType.CustomerNodeElementManager:
                    case DomainElementType.IdahoDemandNodeElementManager:
                        return this.GetNodeAttribute(astringMask, aintId);

                    case DomainElementType.IdahoTankElementManager:
                        return this.GetTankAttribute(astringMask, aintId);

                    case DomainElementType.IdahoReservoirElementManager:
                        return this.GetWetWellAttribute(astringMask, aintId);
                        
                    case DomainElementType.HydropneumaticTankElementManager:
                        return this.GetHydroTankAttribute(astringMask, aintId);

                    case DomainElementType.SurgeTank:
                        return this.GetSurgeTankAttribute(astringMask, aintId);

                    case DomainElementType.GPVElementManager:
                        return this.GetGPVAttribute(astringMask, aintId);

                    case DomainElementType.TCVElementManager:
                        return this.GetTCVAttribute(astringMask, aintId);

                    case DomainElementType.FCVElementManager:
                        return this.GetFCVAttribute(astringMask, aintId);

                    case DomainElementType.PRVElementManager:
                    case DomainElementType.PSVElementManager:
                    case DomainElementType.PBVElementManager:
                        return this.GetPressureValveAttribute(astringMask, aintId);
                        
                    default:
                        return astringMask;
                }
            }

            return astringMask;
        }


        /// <summary>
        /// Retreives Pipe Attribue attached to the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Pipe Attribute</returns>
        private string GetPipeAttribute(string astringMask, int aintId)
        {
            // Every attribute reader has the same shape. It reads the attribute enum for the
            // condition, caches it in its type field with the flag raised for the later value and
            // unit expansions, and returns the localized attribute name. The pipe reader has two
            // choices, discharge and status.
            IField fieldPipeAttribute = (IField)this.Fields["ConditionPipeAttribute"];
            ConditionPipeAttributeEnum typePipeAttribute = (ConditionPipeAttributeEnum)fieldPipeAttribute.GetValue(aintId);

            switch (typePipeAttribute)
            {
                case ConditionPipeAttributeEnum.PipeDischargeType:
                    m_typePipeAttribute = ConditionPipeAttributeEnum.PipeDischargeType;
                    m_boolPipeAttributeSet = true;
                    return FastGetResourceStringForKey("conditionpipeattribute_pipedischargetype");
                case ConditionPipeAttributeEnum.ConditionPipeStatusType:
                    m_typePipeAttribute = ConditionPipeAttributeEnum.ConditionPipeStatusType;
                    m_boolPipeAttributeSet = true;
                    return FastGetResourceStringForKey("conditionpipeattribute_conditionpipestatustype");
                default:
                    m_boolPipeAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Retreives the Pump Attribue attached to the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Pump Attribute Text</returns>
        private string GetPumpAttribute(string astringMask, int aintId)
        {
            // Three pump attributes: setting, status and discharge. The cached choice is consumed
            // by GetPumpValue and GetPumpValueUnit.
            IField fieldPumpAttribute = (IField)this.Fields["ControlConditionPumpAttribute"];
            ControlConditionPumpAttributeEnum typePumpAttribute = (ControlConditionPumpAttributeEnum)fieldPumpAttribute.GetValue(aintId);

            switch (typePumpAttribute)
            {
                case ControlConditionPumpAttributeEnum.ConditionPumpSettingType:
                    m_typePumpAttribute = ControlConditionPumpAttributeEnum.ConditionPumpSettingType;
                    m_boolPumpAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionpumpattribute_conditionpumpsettingtype");
                case ControlConditionPumpAttributeEnum.ConditionPumpStatusType:
                    m_typePumpAttribute = ControlConditionPumpAttributeEnum.ConditionPumpStatusType;
                    m_boolPumpAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionpumpattribute_conditionpumpstatustype");
                case ControlConditionPumpAttributeEnum.PumpDischargeType:
                    m_typePumpAttribute = ControlConditionPumpAttributeEnum.PumpDischargeType;
                    m_boolPumpAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionpumpattribute_pumpdischargetype");
                default:
                    m_boolPumpAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Retreives the Node Attribue attached to the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Node Attribute Text</returns>
        private string GetNodeAttribute(string astringMask, int aintId)
        {
            // Node attributes demand, hydraulic grade and pressure are shared by junctions,
            // hydrants, customer nodes and demand nodes. The cached choice is read by GetNodeValue
            // and GetNodeValueUnit.
            IField fieldNodeAttribute = (IField)this.Fields["NodeAttribute"];
            NodeAttributeEnum typeNodeAttribute = (NodeAttributeEnum)fieldNodeAttribute.GetValue(aintId);

            switch (typeNodeAttribute)
            {
                case NodeAttributeEnum.NodeDemandType:
                    m_typeNodeAttribute = NodeAttributeEnum.NodeDemandType;
                    m_boolNodeAttributeSet = true;
                    return FastGetResourceStringForKey("nodeattribute_nodedemandtype");
                case NodeAttributeEnum.NodeHydraulicGradeType:
                    m_typeNodeAttribute = NodeAttributeEnum.NodeHydraulicGradeType;
                    m_boolNodeAttributeSet = true;
                    return FastGetResourceStringForKey("nodeattribute_nodehydraulicgradetype");
                case NodeAttributeEnum.NodePressureType:
                    m_typeNodeAttribute = NodeAttributeEnum.NodePressureType;
                    m_boolNodeAttributeSet = true;
                    return FastGetResourceStringForKey("nodeattribute_nodepressuretype");
                default:
                    m_boolNodeAttributeSet = true;
                    return astringMask;
            }
        }

        /// <summary>
        /// Retreives the Reservoir Attribue attached to the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Reservoir Attribute Text</returns>
        private string GetWetWellAttribute(string astringMask, int aintId)
        {
            // Reservoirs offer the same attribute set as tanks, so this delegates and shares the
            // tank type field and flag.
            return this.GetTankAttribute(astringMask, aintId);
        }

        /// <summary>
        /// Retreives the Tank Attribue attached to the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Tank Attribute Text</returns>
        private string GetTankAttribute(string astringMask, int aintId)
        {
            // Seven tank attributes, each with its own resource key. The cached choice is read by
            // GetTankValue and GetTankValueUnit, which reservoirs also reach.
            IField fieldTankAttribute = (IField)this.Fields["TankAttribute"];
            TankAttributeEnum typeTankAttribute = (TankAttributeEnum)fieldTankAttribute.GetValue(aintId);

            switch (typeTankAttribute)
            {
                case TankAttributeEnum.TankDemandType:
                    m_typeTankAtribute = TankAttributeEnum.TankDemandType;
                    m_boolTankAttributeSet = true;
                    return FastGetResourceStringForKey("tankattribute_tankdemandtype");
                case TankAttributeEnum.TankHydraulicGradeType:
                    m_typeTankAtribute = TankAttributeEnum.TankHydraulicGradeType;
                    m_boolTankAttributeSet = true;
                    return FastGetResourceStringForKey("tankattribute_tankhydraulicgradetype");
                case TankAttributeEnum.TankLevelType:
                    m_typeTankAtribute = TankAttributeEnum.TankLevelType;
                    m_boolTankAttributeSet = true;
                    return FastGetResourceStringForKey("tankattribute_tankleveltype");
                case TankAttributeEnum.TankPressureType:
                    m_typeTankAtribute = TankAttributeEnum.TankPressureType;
                    m_boolTankAttributeSet = true;
                    return FastGetResourceStringForKey("tankattribute_tankpressuretype");
                case TankAttributeEnum.TankTimeToDrainType:
                    m_typeTankAtribute = TankAttributeEnum.TankTimeToDrainType;
                    m_boolTankAttributeSet = true;
                    return FastGetResourceStringForKey("tankattribute_tanktimetodraintype");
                case TankAttributeEnum.TankTimeToFillType:
                    m_typeTankAtribute = TankAttributeEnum.TankTimeToFillType;
                    m_boolTankAttributeSet = true;
                    return FastGetResourceStringForKey("tankattribute_tanktimetofilltype");
                case TankAttributeEnum.TankPercentFullType:
                    m_typeTankAtribute = TankAttributeEnum.TankPercentFullType;
                    m_boolTankAttributeSet = true;
                    return FastGetResourceStringForKey("tankattribute_tankpercentfulltype");
                default:
                    m_boolTankAttributeSet = false;
                    return astringMask;
            }
        }
        
        /// <summary>
        /// Retreives the HydroTank Attribue attached to the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>HydroTank Attribute Text</returns>
        private string GetHydroTankAttribute(string astringMask, int aintId)
        {
            // Hydropneumatic tanks expose only hydraulic grade and pressure.
            IField fieldHydroTankAttributeAttribute = (IField)this.Fields["HydroTankAttribute"];
            HydroTankAttributeEnum typeHydroTankAttribute = (HydroTankAttributeEnum)fieldHydroTankAttributeAttribute.GetValue(aintId);

            switch (typeHydroTankAttribute)
            {
                case HydroTankAttributeEnum.HydroTankHydraulicGradeType:
                    m_typeHydroTankAttribute = HydroTankAttributeEnum.HydroTankHydraulicGradeType;
                    m_boolHydroTankAttributeSet = true;
                    return FastGetResourceStringForKey("hydrotankattribute_hydrotankhydraulicgradetype");
                case HydroTankAttributeEnum.HydroTankPressureType:
                    m_typeHydroTankAttribute = HydroTankAttributeEnum.HydroTankPressureType;
                    m_boolHydroTankAttributeSet = true;
                    return FastGetResourceStringForKey("hydrotankattribute_hydrotankpressuretype");
                default:
                    m_boolHydroTankAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Retreives the SurgeTank Attribue attached to the Control Condition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>SurgeTank Attribute Text</returns>
        private string GetSurgeTankAttribute(string astringMask, int aintId)
        {
            // Surge tanks expose demand, hydraulic grade and pressure; the choice is consumed by
            // GetSurgeTankValue and GetSurgeTankUnit.
            IField fieldSurgeTankAttributeAttribute = (IField)this.Fields["SurgeTankAttribute"];
            SurgeTankAttributeEnum typeSurgeTankAttribute = (SurgeTankAttributeEnum)fieldSurgeTankAttributeAttribute.GetValue(aintId);

            switch (typeSurgeTankAttribute)
            {
                case SurgeTankAttributeEnum.SurgeTankDemandType:
                    m_typeSurgeTankAttribute = SurgeTankAttributeEnum.SurgeTankDemandType;
                    m_boolSurgeTankAttributeSet = true;
                    return FastGetResourceStringForKey("surgetankattribute_surgetankdemandtype");
                case SurgeTankAttributeEnum.SurgeTankHydraulicGradeType:
                    m_typeSurgeTankAttribute = SurgeTankAttributeEnum.SurgeTankHydraulicGradeType;
                    m_boolSurgeTankAttributeSet = true;
                    return FastGetResourceStringForKey("surgetankattribute_surgetankhydraulicgradetype");
                case SurgeTankAttributeEnum.SurgeTankPressureType:
                    m_typeSurgeTankAttribute = SurgeTankAttributeEnum.SurgeTankPressureType;
                    m_boolSurgeTankAttributeSet = true;
                    return FastGetResourceStringForKey("surgetankattribute_surgetankpressuretype");
                default:
                    m_boolSurgeTankAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// GPV attributes are discharge or status. Status text is produced later by GetGPVStatus
        /// through GetGPVValue.
        /// </summary>
        private string GetGPVAttribute(string astringMask, int aintId)
        {
            IField fieldGPVAttribute = (IField)this.Fields["ControlConditionGPVAttribute"];
            ControlConditionGPVAttributeEnum typeGPVAttribute = (ControlConditionGPVAttributeEnum)fieldGPVAttribute.GetValue(aintId);

            switch (typeGPVAttribute)
            {
                case ControlConditionGPVAttributeEnum.GPVDischargeType:
                    m_typeGPVAttribute = ControlConditionGPVAttributeEnum.GPVDischargeType;
                    m_boolGPVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditiongpvattribute_gpvdischargetype");
                case ControlConditionGPVAttributeEnum.GPVStatusType:
                    m_typeGPVAttribute = ControlConditionGPVAttributeEnum.GPVStatusType;
                    m_boolGPVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditiongpvattribute_gpvstatustype");
                default:
                    m_boolGPVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// TCV attributes are discharge, setting and status, with the choice cached for GetTCVValue
        /// and GetTCVValueUnit.
        /// </summary>
        private string GetTCVAttribute(string astringMask, int aintId)
        {
            IField fieldTCVAttribute = (IField)this.Fields["ControlConditionTCVAttribute"];
            ControlConditionTCVAttributeEnum typeTCVAttribute = (ControlConditionTCVAttributeEnum)fieldTCVAttribute.GetValue(aintId);

            switch (typeTCVAttribute)
            {
                case ControlConditionTCVAttributeEnum.TCVDischargeType:
                    m_typeTCVAttribute = ControlConditionTCVAttributeEnum.TCVDischargeType;
                    m_boolTCVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditiontcvattribute_tcvdischargetype");
                case ControlConditionTCVAttributeEnum.TCVSettingType:
                    m_typeTCVAttribute = ControlConditionTCVAttributeEnum.TCVSettingType;
                    m_boolTCVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditiontcvattribute_tcvsettingtype");
                case ControlConditionTCVAttributeEnum.TCVStatusType:
                    m_typeTCVAttribute = ControlConditionTCVAttributeEnum.TCVStatusType;
                    m_boolTCVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditiontcvattribute_tcvstatustype");
                default:
                    m_boolTCVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// FCV attributes mirror the TCV set of discharge, setting and status.
        /// </summary>
        private string GetFCVAttribute(string astringMask, int aintId)
        {
            IField fieldFCVAttribute = (IField)this.Fields["ControlConditionFCVAttribute"];
            ControlConditionFCVAttributeEnum typeFCVAttribute = (ControlConditionFCVAttributeEnum)fieldFCVAttribute.GetValue(aintId);

            switch (typeFCVAttribute)
            {
                case ControlConditionFCVAttributeEnum.FCVDischargeType:
                    m_typeFCVAttribute = ControlConditionFCVAttributeEnum.FCVDischargeType;
                    m_boolFCVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionfcvattribute_fcvdischargetype");
                case ControlConditionFCVAttributeEnum.FCVSettingType:
                    m_typeFCVAttribute = ControlConditionFCVAttributeEnum.FCVSettingType;
                    m_boolFCVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionfcvattribute_fcvsettingtype");
                case ControlConditionFCVAttributeEnum.FCVStatusType:
                    m_typeFCVAttribute = ControlConditionFCVAttributeEnum.FCVStatusType;
                    m_boolFCVAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionfcvattribute_fcvstatustype");
                default:
                    m_boolFCVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Shared by PRV, PSV and PBV elements: discharge, setting and status, cached for
        /// GetPressureValveValue and GetPressureValveValueUnit.
        /// </summary>
        private string GetPressureValveAttribute(string astringMask, int aintId)
        {
            IField fieldPressureValveAttribute = (IField)this.Fields["ControlConditionPressureValveAttribute"];
            ControlConditionPressureValveAttributeEnum typePressureValveAttribute = (ControlConditionPressureValveAttributeEnum)fieldPressureValveAttribute.GetValue(aintId);

            switch (typePressureValveAttribute)
            {
                case ControlConditionPressureValveAttributeEnum.PressureValveDischargeType:
                    m_typePressureValveAttribute = ControlConditionPressureValveAttributeEnum.PressureValveDischargeType;
                    m_boolPressureValveAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionpressurevalveattribute_pressurevalvedischargetype");
                case ControlConditionPressureValveAttributeEnum.PressureValveSettingType:
                    m_typePressureValveAttribute = ControlConditionPressureValveAttributeEnum.PressureValveSettingType;
                    m_boolPressureValveAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionpressurevalveattribute_pressurevalvesettingtype");
                case ControlConditionPressureValveAttributeEnum.PressureValveStatusType:
                    m_typePressureValveAttribute = ControlConditionPressureValveAttributeEnum.PressureValveStatusType;
                    m_boolPressureValveAttributeSet = true;
                    return FastGetResourceStringForKey("controlconditionpressurevalveattribute_pressurevalvestatustype");
                default:
                    m_boolPressureValveAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Same element-type dispatch as GetElementTypeAction, routed to the unit readers. The
        /// three dispatch switches must stay in step when an element type is added; otherwise the
        /// action, value and unit of one condition come from different branches.
        /// </summary>
        private string GetElementUnit(string astringMask, int aintId)
        {
            IField fieldElement = (IField)this.Fields["ElementType_Element"];
            object elementValue = fieldElement.GetValue(aintId);

            if (elementValue != null && elementValue != System.DBNull.Value)
            {
                int id = (int)elementValue;
                switch ((DomainElementType)DomainDataSet.DomainElementTypeID(id))
                {
                    case DomainElementType.Culvert:
                    case DomainElementType.ConduitElementManager:
                        return this.GetPipeValueUnit(astringMask, aintId);

                    case DomainElementType.PumpElementManager:
                        return this.GetPumpValueUnit(astringMask, aintId);

                    case DomainElementType.IdahoJunctionElementManager:
                    case DomainElementType.IdahoHydrantElementManager:
                    case DomainElementType.CustomerNodeElementManager:
                    case DomainElementType.IdahoDemandNodeElementManager:
                        return this.GetNodeValueUnit(astringMask, aintId);

                    case DomainElementType.IdahoTankElementManager:
                        return this.GetTankValueUnit(astringMask, aintId);

                    case DomainElementType.IdahoReservoirElementManager:
                        return this.GetWetWellValueUnit(astringMask, aintId);
                        
                    case DomainElementType.HydropneumaticTankElementManager:
                        return this.GetHydroTankUnit(astringMask, aintId);

                    case DomainElementType.SurgeTank:
                        return this.GetSurgeTankUnit(astringMask, aintId);

                    case DomainElementType.GPVElementManager:
                        return this.GetGPVValueUnit(astringMask, aintId);

                    case DomainElementType.TCVElementManager:
                        return this.GetTCVValueUnit(astringMask, aintId);

                    case DomainElementType.FCVElementManager:
                        return this.GetFCVValueUnit(astringMask, aintId);

                    case DomainElementType.PRVElementManager:
                    case DomainElementType.PSVElementManager:
                    case DomainElementType.PBVElementManager:
                        return this.GetPressureValveValueUnit(astringMask, aintId);
                        
                    default:
                        return astringMask;
                }
            }

            return astringMask;
        }

        /// <summary>
        /// Same dispatch again for the value mask. Each branch's value reader uses the attribute
        /// cached by the action expansion while its flag is raised.
        /// </summary>
        private string GetElementValue(string astringMask, int aintId)
        {
            IField fieldElement = (IField)Fields["ElementType_Element"];
            object elementValue = fieldElement.GetValue(aintId);

            if (elementValue != null && elementValue != System.DBNull.Value)
            {
                int id = (int)elementValue;
                switch ((DomainElementType)DomainDataSet.DomainElementTypeID(id))
                {
                    case DomainElementType.Culvert:
                    case DomainElementType.ConduitElementManager:
                        return this.GetPipeValue(astringMask, aintId);

                    case DomainElementType.PumpElementManager:
                        return this.GetPumpValue(astringMask, aintId);

                    case DomainElementType.IdahoJunctionElementManager:
                    case DomainElementType.IdahoHydrantElementManager:
                    case DomainElementType.CustomerNodeElementManager:
                    case DomainElementType.IdahoDemandNodeElementManager:
                        return this.GetNodeValue(astringMask, aintId);

                    case DomainElementType.IdahoTankElementManager:
                        return this.GetTankValue(astringMask, aintId);

                    case DomainElementType.IdahoReservoirElementManager:
                        return this.GetWetWellValue(astringMask, aintId);
                        
                    case DomainElementType.HydropneumaticTankElementManager:
                        return this.GetHydroTankValue(astringMask, aintId);

                    case DomainElementType.SurgeTank:
                        return this.GetSurgeTankValue(astringMask, aintId);

                    case DomainElementType.GPVElementManager:
                        return this.GetGPVValue(astringMask, aintId);

                    case DomainElementType.TCVElementManager:
                        return this.GetTCVValue(astringMask, aintId);

                    case DomainElementType.FCVElementManager:
                        return this.GetFCVValue(astringMask, aintId);

                    case DomainElementType.PRVElementManager:
                    case DomainElementType.PSVElementManager:
                    case DomainElementType.PBVElementManager:
                        return this.GetPressureValveValue(astringMask, aintId);
                        
                    default:
                        return astringMask;
                }
            }

            return astringMask;
        }
          
        /// <summary>
        /// For element conditions the flag is lowered before delegating, which ends reuse of the
        /// cached simple type. The other three types read their own dedicated fields.
        /// </summary>
        private string GetSimpleConditionValue(string astringMask, int aintId)
        {
            if (m_boolSimpleConditionTypeSet == false)
            {
                IField fieldConditionType = (IField)this.Fields["SimpleConditionType"];
                m_typeSimpleCondition = (SimpleConditionTypeEnum)fieldConditionType.GetValue(aintId);
            }

            switch (m_typeSimpleCondition)
            {
                case SimpleConditionTypeEnum.ElementType:
                    m_boolSimpleConditionTypeSet = false;
                    return this.GetElementValue(astringMask, aintId);
                case SimpleConditionTypeEnum.ClockTimeType:
                    return this.GetClockTime(astringMask, aintId);
                case SimpleConditionTypeEnum.SystemDemandType:
                    return this.GetSystemDemand(astringMask, aintId);
                case SimpleConditionTypeEnum.TimeFromStartType:
                    return this.GetTimeFromStart(astringMask, aintId);
                default:
                    return astringMask; 
            }       
        }

        /// <summary>
        /// Returns the Expanded Mask representing the Clock Time of the ControlCondition
        /// </summary>
        /// <param name="astringMask">Mask being Expanded</param>
        /// <param name="aintId">Element being Summarized</param>
        /// <returns>Clock Time</returns>
        private string GetClockTime(string astringMask, int aintId)
        {
            // The stored value must be a boxed DateTime, or the cast throws. It is rendered in the
            // current culture's short time format with no date part.
            IField fieldClockTime = (IField)this.Fields["ClockTimeType_ClockTime"];
            object value = fieldClockTime.GetValue(aintId);

            return ((System.DateTime)value).ToShortTimeString();
        }

        private string GetSystemDemand(string astringMask, int aintId)
        {
            // Numeric values go through the base GetNumericValue helper with the field's
            // FieldType, so formatting follows that helper. GetSystemDemandUnit reads the same
            // field, so the value and its unit come from one source.
            IUnitizedField fieldSystemDemand = (IUnitizedField)this.Fields["SystemDemandType_SystemDemand"];
            IFieldType type = ((IDomainField)(fieldSystemDemand)).FieldType;

            return this.GetNumericValue(fieldSystemDemand, type, aintId);
        }

        private string GetSystemDemandUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldSystemDemand = (IUnitizedField)this.Fields["SystemDemandType_SystemDemand"];
            IFieldType type = ((IDomainField)(fieldSystemDemand)).FieldType;

            return this.GetNumericValueUnit(fieldSystemDemand, type, aintId);
        }
        
        private string GetTimeFromStart(string astringMask, int aintId)
        {
            // Time from start is formatted the same way; GetTimeFromStartUnit supplies the unit
            // from the same field.
            IUnitizedField fieldTimeFromStart = (IUnitizedField)this.Fields["TimeFromStartType_TimeFromStart"];
            IFieldType type = ((IDomainField)(fieldTimeFromStart)).FieldType;

            return this.GetNumericValue(fieldTimeFromStart, type, aintId);
        }

        private string GetTimeFromStartUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldTimeFromStart = (IUnitizedField)this.Fields["TimeFromStartType_TimeFromStart"];
            IFieldType type = ((IDomainField)(fieldTimeFromStart)).FieldType;

            return this.GetNumericValueUnit(fieldTimeFromStart, type, aintId);
        }

        private string GetPipeValue(string astringMask, int aintId)
        {
            // Value readers follow one pattern. They reuse the attribute cached by the matching
            // GetXAttribute call if its flag is raised, otherwise read the attribute field, then
            // lower the flag and format the value. Pipe discharge is numeric; pipe status becomes
            // localized open or closed text.
            if (m_boolPipeAttributeSet == false)
            {
                IField fieldPipeAttribute = (IField)this.Fields["ConditionPipeAttribute"];
                m_typePipeAttribute = (ConditionPipeAttributeEnum)fieldPipeAttribute.GetValue(aintId);
            }

            switch (m_typePipeAttribute)
            {
                case ConditionPipeAttributeEnum.PipeDischargeType:
                    m_boolPipeAttributeSet = false;
                    return this.GetDischarge(astringMask, aintId);
                case ConditionPipeAttributeEnum.ConditionPipeStatusType:
                    m_boolPipeAttributeSet = false;
                    return this.GetPipeStatus(astringMask, aintId);
                default:
                    m_boolPipeAttributeSet = false;
                    return astringMask;
            }
        }

        private string GetPipeValueUnit(string astringMask, int aintId)
        {
            // Unit twin of GetPipeValue using the same cached choice; discharge gets the unit of
            // its field, and status has no unit, so it returns empty.
            if (m_boolPipeAttributeSet == false)
            {
                IField fieldPipeAttribute = (IField)this.Fields["ConditionPipeAttribute"];
                m_typePipeAttribute = (ConditionPipeAttributeEnum)fieldPipeAttribute.GetValue(aintId);
            }

            switch (m_typePipeAttribute)
            {
                case ConditionPipeAttributeEnum.PipeDischargeType:
                    m_boolPipeAttributeSet = false;
                    return this.GetDischargeUnit(astringMask, aintId);
                case ConditionPipeAttributeEnum.ConditionPipeStatusType:
                    return string.Empty;
                default:
                    m_boolPipeAttributeSet = false;
                    return astringMask;
            }
        }

        private string GetPipeStatus(string astringMask, int aintId)
        {
            // Maps open or closed to resource text; any other stored status leaves the mask.
            IField fieldPipeStatus = (IField)this.Fields["ControlConditionPipeStatus"];
            ControlConditionPipeStatusEnum typePipeStatus = (ControlConditionPipeStatusEnum)fieldPipeStatus.GetValue(aintId);

            switch (typePipeStatus)
            {
                case ControlConditionPipeStatusEnum.OpenType:
                    return FastGetResourceStringForKey("controlconditionpipestatus_opentype");
                case ControlConditionPipeStatusEnum.ClosedType:
                    return FastGetResourceStringForKey("controlconditionpipestatus_closedtype");
                default:
                    return astringMask;
            }
        }

        private string GetPumpValue(string astringMask, int aintId)
        {
            // Pump setting, status or discharge. Discharge uses the shared GetDischarge, the same
            // reader pipes and valves use.
            if (m_boolPumpAttributeSet == false)
            {
                IField fieldPumpAttribute = (IField)this.Fields["ControlConditionPumpAttribute"];
                m_typePumpAttribute = (ControlConditionPumpAttributeEnum)fieldPumpAttribute.GetValue(aintId);
            }

            switch (m_typePumpAttribute)
            {
                case ControlConditionPumpAttributeEnum.ConditionPumpSettingType:
                    m_boolPumpAttributeSet = false;
                    return this.GetPumpSetting(astringMask, aintId);
                case ControlConditionPumpAttributeEnum.ConditionPumpStatusType:
                    m_boolPumpAttributeSet = false;
                    return this.GetPumpStatus(astringMask, aintId);
                case ControlConditionPumpAttributeEnum.PumpDischargeType:
                    m_boolPumpAttributeSet = false;
                    return this.GetDischarge(astringMask, aintId);
                default:
                    m_boolPumpAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Unit twin of GetPumpValue; status is unitless and returns empty.
        /// </summary>
        private string GetPumpValueUnit(string astringMask, int aintId)
        {
            if (m_boolPumpAttributeSet == false)
            {
                IField fieldPumpAttribute = (IField)this.Fields["ControlConditionPumpAttribute"];
                m_typePumpAttribute = (ControlConditionPumpAttributeEnum)fieldPumpAttribute.GetValue(aintId);
            }

            switch (m_typePumpAttribute)
            {
                case ControlConditionPumpAttributeEnum.ConditionPumpSettingType:
                    m_boolPumpAttributeSet = false;
                    return this.GetPumpSettingUnit(astringMask, aintId);
                case ControlConditionPumpAttributeEnum.ConditionPumpStatusType:
                    return string.Empty;
                case ControlConditionPumpAttributeEnum.PumpDischargeType:
                    m_boolPumpAttributeSet = false;
                    return this.GetDischargeUnit(astringMask, aintId);
                default:
                    m_boolPumpAttributeSet = false;
                    return astringMask;
            }
        }

        private string GetPumpSetting(string astringMask, int aintId)
        {
            // A pump setting is shown from the ElementType_RelativeSpeedFactor field, and
            // GetPumpSettingUnit reads the same field for its unit.
            IUnitizedField fieldPumpSetting = (IUnitizedField)this.Fields["ElementType_RelativeSpeedFactor"];
            IFieldType type = ((IDomainField)(fieldPumpSetting)).FieldType;

            return this.GetNumericValue(fieldPumpSetting, type, aintId);
        }

        private string GetPumpSettingUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldPumpSetting = (IUnitizedField)this.Fields["ElementType_RelativeSpeedFactor"];
            IFieldType type = ((IDomainField)(fieldPumpSetting)).FieldType;

            return this.GetNumericValueUnit(fieldPumpSetting, type, aintId);
        }

        private string GetPumpStatus(string astringMask, int aintId)
        {
            // On or off as localized text; other values leave the mask.
            IField fieldPumpStatus = (IField)this.Fields["ControlConditionPumpStatus"];
            ControlConditionPumpStatusEnum typePumpStatus = (ControlConditionPumpStatusEnum)fieldPumpStatus.GetValue(aintId);

            switch (typePumpStatus)
            {
                case ControlConditionPumpStatusEnum.OnType:
                    return FastGetResourceStringForKey("controlconditionpumpstatus_ontype");
                case ControlConditionPumpStatusEnum.OffType:
                    return FastGetResourceStringForKey("controlconditionpumpstatus_offtype");
                default:
                    return astringMask;
            }
        }

        private string GetNodeValue(string astringMask, int aintId)
        {
            // Node values are demand, hydraulic grade or pressure, each read through the shared
            // reader for that quantity.
            if (m_boolNodeAttributeSet == false)
            {
                IField fieldnodeAttribute = (IField)this.Fields["NodeAttribute"];
                m_typeNodeAttribute = (NodeAttributeEnum)fieldnodeAttribute.GetValue(aintId);
            }

            switch (m_typeNodeAttribute)
            {
                case NodeAttributeEnum.NodeDemandType:
                    m_boolNodeAttributeSet = false;
                    return this.GetDemand(astringMask, aintId);
                case NodeAttributeEnum.NodeHydraulicGradeType:
                    m_boolNodeAttributeSet = false;
                    return this.GetHydraulicGrade(astringMask, aintId);
                case NodeAttributeEnum.NodePressureType:
                    m_boolNodeAttributeSet = false;
                    return this.GetPressure(astringMask, aintId);
                default:
                    m_boolNodeAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Unit twin of GetNodeValue, reading the same three fields for their units.
        /// </summary>
        private string GetNodeValueUnit(string astringMask, int aintId)
        {
            if (m_boolNodeAttributeSet == false)
            {
                IField fieldnodeAttribute = (IField)this.Fields["NodeAttribute"];
                m_typeNodeAttribute = (NodeAttributeEnum)fieldnodeAttribute.GetValue(aintId);
            }

            switch (m_typeNodeAttribute)
            {
                case NodeAttributeEnum.NodeDemandType:
                    m_boolNodeAttributeSet = false;
                    return this.GetDemandUnit(astringMask, aintId);
                case NodeAttributeEnum.NodeHydraulicGradeType:
                    m_boolNodeAttributeSet = false;
                    return this.GetHydraulicGradeUnit(astringMask, aintId);
                case NodeAttributeEnum.NodePressureType:
                    m_boolNodeAttributeSet = false;
                    return this.GetPressureUnit(astringMask, aintId);
                default:
                    m_boolNodeAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Reservoir values reuse the tank reader and its cached attribute.
        /// </summary>
        private string GetWetWellValue(string astringMask, int aintId)
        {
            return this.GetTankValue(astringMask, aintId);
        }

        private string GetTankValue(string astringMask, int aintId)
        {
            // Demand, hydraulic grade and pressure reuse the shared readers. Level, time to drain,
            // time to fill and percent full read tank-specific fields.
            if (m_boolTankAttributeSet == false)
            {
                IField fieldTankAttribute = (IField)this.Fields["TankAttribute"];
                m_typeTankAtribute = (TankAttributeEnum)fieldTankAttribute.GetValue(aintId);
            }

            switch (m_typeTankAtribute)
            {
                case TankAttributeEnum.TankDemandType:
                    m_boolTankAttributeSet = false;
                    return this.GetDemand(astringMask, aintId);
                case TankAttributeEnum.TankHydraulicGradeType:
                    m_boolTankAttributeSet = false;
                    return this.GetHydraulicGrade(astringMask, aintId);
                case TankAttributeEnum.TankLevelType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankLevel(astringMask, aintId);
                case TankAttributeEnum.TankPressureType:
                    m_boolTankAttributeSet = false;
                    return this.GetPressure(astringMask, aintId);
                case TankAttributeEnum.TankTimeToDrainType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankTimeToDrain(astringMask, aintId);
                case TankAttributeEnum.TankTimeToFillType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankTimeToFill(astringMask, aintId);
                case TankAttributeEnum.TankPercentFullType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankPercentFull(astringMask, aintId);
                default:
                    m_boolTankAttributeSet = false;
                    return astringMask;
            }
        }
        
        /// <summary>
        /// Hydropneumatic tank values are hydraulic grade or pressure, both through the shared
        /// readers.
        /// </summary>
        private string GetHydroTankValue(string astringMask, int aintId)
        {
            if (m_boolHydroTankAttributeSet == false)
            {
                IField fieldHydroTankAttribute = (IField)this.Fields["HydroTankAttribute"];
                m_typeHydroTankAttribute = (HydroTankAttributeEnum)fieldHydroTankAttribute.GetValue(aintId);
            }

            switch (m_typeHydroTankAttribute)
            {
                case HydroTankAttributeEnum.HydroTankHydraulicGradeType:
                    m_boolHydroTankAttributeSet = false;
                    return this.GetHydraulicGrade(astringMask, aintId);
                case HydroTankAttributeEnum.HydroTankPressureType:
                    m_boolHydroTankAttributeSet = false;
                    return this.GetPressure(astringMask, aintId);
                default:
                    m_boolHydroTankAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Surge tank values are demand, hydraulic grade or pressure, all through the shared
        /// readers.
        /// </summary>
        private string GetSurgeTankValue(string astringMask, int aintId)
        {
            if (m_boolSurgeTankAttributeSet == false)
            {
                IField fieldSurgeTankAttribute = (IField)this.Fields["SurgeTankAttribute"];
                m_typeSurgeTankAttribute = (SurgeTankAttributeEnum)fieldSurgeTankAttribute.GetValue(aintId);
            }

            switch (m_typeSurgeTankAttribute)
            {
                case SurgeTankAttributeEnum.SurgeTankDemandType:
                    m_boolSurgeTankAttributeSet = false;
                    return this.GetDemand(astringMask, aintId);
                case SurgeTankAttributeEnum.SurgeTankHydraulicGradeType:
                    m_boolSurgeTankAttributeSet = false;
                    return this.GetHydraulicGrade(astringMask, aintId);
                case SurgeTankAttributeEnum.SurgeTankPressureType:
                    m_boolSurgeTankAttributeSet = false;
                    return this.GetPressure(astringMask, aintId);
                default:
                    m_boolSurgeTankAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Reservoir units reuse the tank unit reader.
        /// </summary>
        private string GetWetWellValueUnit(string astringMask, int aintId)
        {
            return this.GetTankValueUnit(astringMask, aintId);
        }

        /// <summary>
        /// Unit twin of GetTankValue with the same seven cases, reading each field's unit instead
        /// of its value.
        /// </summary>
        private string GetTankValueUnit(string astringMask, int aintId)
        {
            if (m_boolTankAttributeSet == false)
            {
                IField fieldTankAttribute = (IField)this.Fields["TankAttribute"];
                m_typeTankAtribute = (TankAttributeEnum)fieldTankAttribute.GetValue(aintId);
            }

            switch (m_typeTankAtribute)
            {
                case TankAttributeEnum.TankDemandType:
                    m_boolTankAttributeSet = false;
                    return this.GetDemandUnit(astringMask, aintId);
                case TankAttributeEnum.TankHydraulicGradeType:
                    m_boolTankAttributeSet = false;
                    return this.GetHydraulicGradeUnit(astringMask, aintId);
                case TankAttributeEnum.TankLevelType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankLevelUnit(astringMask, aintId);
                case TankAttributeEnum.TankPressureType:
                    m_boolTankAttributeSet = false;
                    return this.GetPressureUnit(astringMask, aintId);
                case TankAttributeEnum.TankTimeToDrainType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankTimeToDrainUnit(astringMask, aintId);
                case TankAttributeEnum.TankTimeToFillType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankTimeToFillUnit(astringMask, aintId);
                case TankAttributeEnum.TankPercentFullType:
                    m_boolTankAttributeSet = false;
                    return this.GetTankPercentFullUnit(astringMask, aintId);
                default:
                    m_boolTankAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Unit twin of GetHydroTankValue, giving hydraulic grade or pressure units.
        /// </summary>
        private string GetHydroTankUnit(string astringMask, int aintId)
        {
            if (m_boolHydroTankAttributeSet == false)
            {
                IField fieldHydroTankAttribute = (IField)this.Fields["HydroTankAttribute"];
                m_typeHydroTankAttribute = (HydroTankAttributeEnum)fieldHydroTankAttribute.GetValue(aintId);
            }

            switch (m_typeHydroTankAttribute)
            {
                case HydroTankAttributeEnum.HydroTankHydraulicGradeType:
                    m_boolHydroTankAttributeSet = false;
                    return this.GetHydraulicGradeUnit(astringMask, aintId);
                case HydroTankAttributeEnum.HydroTankPressureType:
                    m_boolTankAttributeSet = false;
                    return this.GetPressureUnit(astringMask, aintId);
                default:
                    m_boolHydroTankAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Surge tank units for hydraulic grade, pressure and demand, matching GetSurgeTankValue's
        /// three cases.
        /// </summary>
        private string GetSurgeTankUnit(string astringMask, int aintId)
        {
            if (m_boolSurgeTankAttributeSet == false)
            {
                IField fieldSurgeTankAttribute = (IField)this.Fields["SurgeTankAttribute"];
                m_typeSurgeTankAttribute = (SurgeTankAttributeEnum)fieldSurgeTankAttribute.GetValue(aintId);
            }

            switch (m_typeSurgeTankAttribute)
            {
                case SurgeTankAttributeEnum.SurgeTankHydraulicGradeType:
                    m_boolSurgeTankAttributeSet = false;
                    return this.GetHydraulicGradeUnit(astringMask, aintId);
                case SurgeTankAttributeEnum.SurgeTankPressureType:
                    m_boolTankAttributeSet = false;
                    return this.GetPressureUnit(astringMask, aintId);
                case SurgeTankAttributeEnum.SurgeTankDemandType:
                    m_boolTankAttributeSet = false;
                    return this.GetDemandUnit(astringMask, aintId);
                default:
                    m_boolSurgeTankAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Level, time to fill, time to drain and percent full each read their own ElementType_
        /// field and format it with the base numeric helper. The four unit methods below read the
        /// same fields.
        /// </summary>
        private string GetTankLevel(string astringMask, int aintId)
        {
            IUnitizedField fieldTankLevel = (IUnitizedField)this.Fields["ElementType_TankLevel"];
            IFieldType type = ((IDomainField)(fieldTankLevel)).FieldType;

            return this.GetNumericValue(fieldTankLevel, type, aintId);
        }

        private string GetTankTimeToFill(string astringMask, int aintId)
        {
            IUnitizedField fieldTankTimeToFill = (IUnitizedField)this.Fields["ElementType_TankTimeToFill"];
            IFieldType type = ((IDomainField)(fieldTankTimeToFill)).FieldType;

            return this.GetNumericValue(fieldTankTimeToFill, type, aintId);
        }

        private string GetTankTimeToDrain(string astringMask, int aintId)
        {
            IUnitizedField fieldTankTimeToDrain = (IUnitizedField)this.Fields["ElementType_TankTimeToDrain"];
            IFieldType type = ((IDomainField)(fieldTankTimeToDrain)).FieldType;

            return this.GetNumericValue(fieldTankTimeToDrain, type, aintId);
        }

        private string GetTankPercentFull(string astringMask, int aintId)
        {
            IUnitizedField fieldTankPercentFull = (IUnitizedField)this.Fields["ElementType_TankPercentFull"];
            IFieldType type = ((IDomainField)(fieldTankPercentFull)).FieldType;

            return this.GetNumericValue(fieldTankPercentFull, type, aintId);
        }

        private string GetTankLevelUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldTankLevel = (IUnitizedField)this.Fields["ElementType_TankLevel"];
            IFieldType type = ((IDomainField)(fieldTankLevel)).FieldType;

            return this.GetNumericValueUnit(fieldTankLevel, type, aintId);
        }

        private string GetTankTimeToFillUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldTankTimeToFill = (IUnitizedField)this.Fields["ElementType_TankTimeToFill"];
            IFieldType type = ((IDomainField)(fieldTankTimeToFill)).FieldType;

            return this.GetNumericValueUnit(fieldTankTimeToFill, type, aintId);
        }

        private string GetTankTimeToDrainUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldTankTimeToDrain = (IUnitizedField)this.Fields["ElementType_TankTimeToDrain"];
            IFieldType type = ((IDomainField)(fieldTankTimeToDrain)).FieldType;

            return this.GetNumericValueUnit(fieldTankTimeToDrain, type, aintId);
        }

        private string GetTankPercentFullUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldTankPercentFull = (IUnitizedField)this.Fields["ElementType_TankPercentFull"];
            IFieldType type = ((IDomainField)(fieldTankPercentFull)).FieldType;

            return this.GetNumericValueUnit(fieldTankPercentFull, type, aintId);
        }

        /// <summary>
        /// GPV values are discharge through GetDischarge or status through GetGPVStatus.
        /// </summary>
        private string GetGPVValue(string astringMask, int aintId)
        {
            if (m_boolGPVAttributeSet == false)
            {
                IField fieldGPVAttribute = (IField)this.Fields["ControlConditionGPVAttribute"];
                m_typeGPVAttribute = (ControlConditionGPVAttributeEnum)fieldGPVAttribute.GetValue(aintId);
            }

            switch (m_typeGPVAttribute)
            {
                case ControlConditionGPVAttributeEnum.GPVDischargeType:
                    m_boolGPVAttributeSet = false;
                    return this.GetDischarge(astringMask, aintId);
                case ControlConditionGPVAttributeEnum.GPVStatusType:
                    m_boolGPVAttributeSet = false;
                    return this.GetGPVStatus(astringMask, aintId);
                default:
                    m_boolGPVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Unit twin of GetGPVValue; GPV status is unitless.
        /// </summary>
        private string GetGPVValueUnit(string astringMask, int aintId)
        {
            if (m_boolGPVAttributeSet == false)
            {
                IField fieldGPVAttribute = (IField)this.Fields["ControlConditionGPVAttribute"];
                m_typeGPVAttribute = (ControlConditionGPVAttributeEnum)fieldGPVAttribute.GetValue(aintId);
            }

            switch (m_typeGPVAttribute)
            {
                case ControlConditionGPVAttributeEnum.GPVDischargeType:
                    m_boolGPVAttributeSet = false;
                    return this.GetDischargeUnit(astringMask, aintId);
                case ControlConditionGPVAttributeEnum.GPVStatusType:
                    return string.Empty;
                default:
                    m_boolGPVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Closed or active as localized text; unlike GetValveStatus, there is no inactive case.
        /// </summary>
        private string GetGPVStatus(string astringMask, int aintId)
        {
            IField fieldGPVStatus = (IField)this.Fields["ControlConditionGPVStatus"];
            ControlConditionGPVStatusEnum typeGPVStatus = (ControlConditionGPVStatusEnum)fieldGPVStatus.GetValue(aintId);

            switch (typeGPVStatus)
            {
                case ControlConditionGPVStatusEnum.ClosedType:
                    return FastGetResourceStringForKey("controlconditiongpvstatus_closedtype");
                case ControlConditionGPVStatusEnum.ActiveType:
                    return FastGetResourceStringForKey("controlconditiongpvstatus_activetype");
                default:
                    return astringMask;
            }
        }

        /// <summary>
        /// TCV values are discharge, a setting through GetValveSetting, or a status through
        /// GetValveStatus.
        /// </summary>
        private string GetTCVValue(string astringMask, int aintId)
        {
            if (m_boolTCVAttributeSet == false)
            {
                IField fieldTCVAttribute = (IField)this.Fields["ControlConditionTCVAttribute"];
                m_typeTCVAttribute = (ControlConditionTCVAttributeEnum)fieldTCVAttribute.GetValue(aintId);
            }

            switch (m_typeTCVAttribute)
            {
                case ControlConditionTCVAttributeEnum.TCVDischargeType:
                    m_boolTCVAttributeSet = false;
                    return this.GetDischarge(astringMask, aintId);
                case ControlConditionTCVAttributeEnum.TCVSettingType:
                    m_boolTCVAttributeSet = false;
                    return this.GetValveSetting(astringMask, aintId);
                case ControlConditionTCVAttributeEnum.TCVStatusType:
                    m_boolTCVAttributeSet = false;
                    return this.GetValveStatus(astringMask, aintId);
                default:
                    m_boolTCVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Unit twin of GetTCVValue; status has no unit.
        /// </summary>
        private string GetTCVValueUnit(string astringMask, int aintId)
        {
            if (m_boolTCVAttributeSet == false)
            {
                IField fieldTCVAttribute = (IField)this.Fields["ControlConditionTCVAttribute"];
                m_typeTCVAttribute = (ControlConditionTCVAttributeEnum)fieldTCVAttribute.GetValue(aintId);
            }

            switch (m_typeTCVAttribute)
            {
                case ControlConditionTCVAttributeEnum.TCVDischargeType:
                    m_boolTCVAttributeSet = false;
                    return this.GetDischargeUnit(astringMask, aintId);
                case ControlConditionTCVAttributeEnum.TCVSettingType:
                    m_boolTCVAttributeSet = false;
                    return this.GetValveSettingUnit(astringMask, aintId);
                case ControlConditionTCVAttributeEnum.TCVStatusType:
                    m_boolTCVAttributeSet = false;
                    return string.Empty;
                default:
                    m_boolTCVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// FCV values use the same setting and status readers as TCVs.
        /// </summary>
        private string GetFCVValue(string astringMask, int aintId)
        {
            if (m_boolFCVAttributeSet == false)
            {
                IField fieldFCVAttribute = (IField)this.Fields["ControlConditionFCVAttribute"];
                m_typeFCVAttribute = (ControlConditionFCVAttributeEnum)fieldFCVAttribute.GetValue(aintId);
            }

            switch (m_typeFCVAttribute)
            {
                case ControlConditionFCVAttributeEnum.FCVDischargeType:
                    m_boolFCVAttributeSet = false;
                    return this.GetDischarge(astringMask, aintId);
                case ControlConditionFCVAttributeEnum.FCVSettingType:
                    m_boolFCVAttributeSet = false;
                    return this.GetValveSetting(astringMask, aintId);
                case ControlConditionFCVAttributeEnum.FCVStatusType:
                    m_boolFCVAttributeSet = false;
                    return this.GetValveStatus(astringMask, aintId);
                default:
                    m_boolFCVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Unit twin of GetFCVValue with the same three cases.
        /// </summary>
        private string GetFCVValueUnit(string astringMask, int aintId)
        {
            if (m_boolFCVAttributeSet == false)
            {
                IField fieldFCVAttribute = (IField)this.Fields["ControlConditionFCVAttribute"];
                m_typeFCVAttribute = (ControlConditionFCVAttributeEnum)fieldFCVAttribute.GetValue(aintId);
            }

            switch (m_typeFCVAttribute)
            {
                case ControlConditionFCVAttributeEnum.FCVDischargeType:
                    m_boolFCVAttributeSet = false;
                    return this.GetDischargeUnit(astringMask, aintId);
                case ControlConditionFCVAttributeEnum.FCVSettingType:
                    m_boolFCVAttributeSet = false;
                    return this.GetValveSettingUnit(astringMask, aintId);
                case ControlConditionFCVAttributeEnum.FCVStatusType:
                    m_boolFCVAttributeSet = false;
                    return string.Empty;
                default:
                    m_boolFCVAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Pressure valve values are discharge, a setting read by GetPressureValveSetting, or the
        /// valve status shared with TCVs and FCVs.
        /// </summary>
        private string GetPressureValveValue(string astringMask, int aintId)
        {
            if (m_boolPressureValveAttributeSet == false)
            {
                IField fieldPressureValveAttribute = (IField)this.Fields["ControlConditionPressureValveAttribute"];
                m_typePressureValveAttribute = (ControlConditionPressureValveAttributeEnum)fieldPressureValveAttribute.GetValue(aintId);
            }

            switch (m_typePressureValveAttribute)
            {
                case ControlConditionPressureValveAttributeEnum.PressureValveDischargeType:
                    m_boolPressureValveAttributeSet = false;
                    return this.GetDischarge(astringMask, aintId);
                case ControlConditionPressureValveAttributeEnum.PressureValveSettingType:
                    m_boolPressureValveAttributeSet = false;
                    return this.GetPressureValveSetting(astringMask, aintId);
                case ControlConditionPressureValveAttributeEnum.PressureValveStatusType:
                    m_boolPressureValveAttributeSet = false;
                    return this.GetValveStatus(astringMask, aintId);
                default:
                    m_boolPressureValveAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Unit twin of GetPressureValveValue; status is unitless.
        /// </summary>
        private string GetPressureValveValueUnit(string astringMask, int aintId)
        {
            if (m_boolPressureValveAttributeSet == false)
            {
                IField fieldPressureValveAttribute = (IField)this.Fields["ControlConditionPressureValveAttribute"];
                m_typePressureValveAttribute = (ControlConditionPressureValveAttributeEnum)fieldPressureValveAttribute.GetValue(aintId);
            }

            switch (m_typePressureValveAttribute)
            {
                case ControlConditionPressureValveAttributeEnum.PressureValveDischargeType:
                    m_boolPressureValveAttributeSet = false;
                    return this.GetDischargeUnit(astringMask, aintId);
                case ControlConditionPressureValveAttributeEnum.PressureValveSettingType:
                    m_boolPressureValveAttributeSet = false;
                    return this.GetPressureValveSettingUnit(astringMask, aintId);
                case ControlConditionPressureValveAttributeEnum.PressureValveStatusType:
                    m_boolPressureValveAttributeSet = false;
                    return string.Empty;
                default:
                    m_boolPressureValveAttributeSet = false;
                    return astringMask;
            }
        }

        /// <summary>
        /// Builds a composite summary from its child conditions. An empty collection gives the
        /// "NoControlElement" text. Otherwise each child id that is set, positive and present in
        /// the data set is expanded, and from row 1 on, that row's logical operator goes before it.
        /// Example: children A, B, C with And at row 1 and Or at row 2 read "A and B or C" in
        /// resource wording.
        /// </summary>
        private string GetCompositeConditionValue(string astringMask, int aintId)
        {
            IField conditionCountField = (IField)Fields["ControlConditionCollectionCount"];
            // The count comes from a separate count field, so the collection itself is read only
            // when there is at least one row.
            int count = (int)conditionCountField.GetValue(aintId);
            if (count == 0)
            {
                return FastGetResourceStringForKey("NoControlElement");
            }

            IField field = (IField)this.Fields["ControlConditionCollection"];
            ICollectionFieldListManager list = (ICollectionFieldListManager)field.GetValue(aintId);

            IField conditionField = list.Field("ControlConditionCollection_ControlCondition");
            IField operatorField = list.Field("LogicalOperator");

            // Condition ids and operators are both looked up by the loop index, so row i of one
            // dictionary pairs with row i of the other.
            IDictionary conditionIds = conditionField.GetValues();
            IDictionary operators = operatorField.GetValues();

            // Fifteen characters per row is only an initial capacity; the builder grows as needed.
            StringBuilder summaryBuilder = new StringBuilder(list.Count * 15);            

            for (int i = 0; i < list.Count; i++)
            {
                // A row with no id, a DBNull id, an id of 0 or less, or an id absent from the data
                // set is skipped entirely, operator included.
                if (conditionIds[i] != null && conditionIds[i] != System.DBNull.Value)
                {
                    int conditionId = (int)conditionIds[i];
                    if (DomainDataSet.Exists(conditionId) && conditionId > 0)
                    {
                        string description = (string)DescriptionField.GetValue(conditionId);

                        //Deal with a simple condition that never had a description assigned...
                        if (description == "text")
                        {
                            // A child whose description is still the "text" placeholder gets its
                            // default template computed with m_intTempId swapped to the child id.
                            // That template is written back to the child's Description field, so
                            // the replacement happens only once per child.
                            int intTempId = m_intTempId;
                            m_intTempId = conditionId;
                            description = (string)DefaultValue;

                            ((IEditField)DescriptionField).SetValue(conditionId, description);
                            m_intTempId = intTempId;
                        }

                        this.SetValue(conditionId, description);
                        // Each child is expanded against its own id, so its element, attribute,
                        // value and unit come from its own fields. In prefixed mode a simple child
                        // gets its own label wrapper.
                        string expandedDescription = this.ExpandDescription(description, conditionId);

                        if (i > 0)
                        {
                            // Only And and Or add text; any other operator value joins the two
                            // descriptions with nothing between them.
                            switch ((LogicalOperatorEnum)operators[i])
                            {
                                case LogicalOperatorEnum.OperatorAndType:
                                    summaryBuilder.Append(" " + FastGetResourceStringForKey("logicaloperator_operatorandtype") + " ");
                                    break;
                                case LogicalOperatorEnum.OperatorOrType:
                                    summaryBuilder.Append(" " + FastGetResourceStringForKey("logicaloperator_operatorortype") + " ");
                                    break;
                            }
                        }

                        summaryBuilder.Append(expandedDescription);
                    }
                }
            }

            return summaryBuilder.ToString();
        }

        private string GetDischarge(string astringMask, int aintId)
        {
            // Discharge is shared by pipes, pumps and every valve kind. It reads
            // ElementType_Discharge for the condition id being summarized.
            IUnitizedField fieldCondition = (IUnitizedField)this.Fields["ElementType_Discharge"];
            IFieldType type = ((IDomainField)(fieldCondition)).FieldType;

            return this.GetNumericValue(fieldCondition, type, aintId);
        }

        private string GetDischargeUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldCondition = (IUnitizedField)this.Fields["ElementType_Discharge"];
            IFieldType type = ((IDomainField)(fieldCondition)).FieldType;

            return this.GetNumericValueUnit(fieldCondition, type, aintId);
        }

        private string GetDemand(string astringMask, int aintId)
        {
            // Demand is shared by nodes, tanks and surge tanks.
            IUnitizedField fieldDemand = (IUnitizedField)this.Fields["ElementType_Demand"];
            IFieldType type = ((IDomainField)(fieldDemand)).FieldType;

            return this.GetNumericValue(fieldDemand, type, aintId);
        }

        private string GetDemandUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldDemand = (IUnitizedField)this.Fields["ElementType_Demand"];
            IFieldType type = ((IDomainField)(fieldDemand)).FieldType;

            return this.GetNumericValueUnit(fieldDemand, type, aintId);
        }

        private string GetHydraulicGrade(string astringMask, int aintId)
        {
            // Hydraulic grade is shared by nodes and all tank kinds; GetPressureValveSetting reads
            // the same field.
            IUnitizedField fieldHydraulicGrade = (IUnitizedField)this.Fields["ElementType_HydraulicGrade"];
            IFieldType type = ((IDomainField)(fieldHydraulicGrade)).FieldType;

            return this.GetNumericValue(fieldHydraulicGrade, type, aintId);
        }

        private string GetHydraulicGradeUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldHydraulicGrade = (IUnitizedField)this.Fields["ElementType_HydraulicGrade"];
            IFieldType type = ((IDomainField)(fieldHydraulicGrade)).FieldType;

            return this.GetNumericValueUnit(fieldHydraulicGrade, type, aintId);
        }

        private string GetPressure(string astringMask, int aintId)
        {
            // Pressure is shared by nodes and all tank kinds.
            IUnitizedField fieldPressure = (IUnitizedField)this.Fields["ElementType_Pressure"];
            IFieldType type = ((IDomainField)(fieldPressure)).FieldType;

            return this.GetNumericValue(fieldPressure, type, aintId);
        }

        private string GetPercentFull(string astringMask, int aintId)
        {
            // Reads the tank percent-full field, the same one GetTankPercentFull reads.
            IUnitizedField fieldPressure = (IUnitizedField)this.Fields["ElementType_TankPercentFull"];
            IFieldType type = ((IDomainField)(fieldPressure)).FieldType;

            return this.GetNumericValue(fieldPressure, type, aintId);
        }

        private string GetPressureUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldPressure = (IUnitizedField)this.Fields["ElementType_Pressure"];
            IFieldType type = ((IDomainField)(fieldPressure)).FieldType;

            return this.GetNumericValueUnit(fieldPressure, type, aintId);
        }

        private string GetPercentFullUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldPressure = (IUnitizedField)this.Fields["ElementType_TankPercentFull"];
            IFieldType type = ((IDomainField)(fieldPressure)).FieldType;

            return this.GetNumericValueUnit(fieldPressure, type, aintId);
        }

        private string GetValveStatus(string astringMask, int aintId)
        {
            // Closed or inactive as localized text, shared by TCV, FCV and pressure valve status;
            // other values leave the mask.
            IField fieldValveStatus = (IField)this.Fields["ControlConditionValveStatus"];
            ControlConditionValveStatusEnum typeValveStatus = (ControlConditionValveStatusEnum)fieldValveStatus.GetValue(aintId);

            switch (typeValveStatus)
            {
                case ControlConditionValveStatusEnum.ClosedType:
                    return FastGetResourceStringForKey("controlconditionvalvestatus_closedtype");
                case ControlConditionValveStatusEnum.InactiveType:
                    return FastGetResourceStringForKey("controlconditionvalvestatus_inactivetype");
                default:
                    return astringMask;
            }
        }

        private string GetValveSetting(string astringMask, int aintId)
        {
            // TCV and FCV settings are both shown from ElementType_HeadlossCoefficient.
            IUnitizedField fieldHeadlossCoefficient = (IUnitizedField)this.Fields["ElementType_HeadlossCoefficient"];
            IFieldType type = ((IDomainField)(fieldHeadlossCoefficient)).FieldType;

            return this.GetNumericValue(fieldHeadlossCoefficient, type, aintId);
        }

        private string GetValveSettingUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldHeadlossCoefficient = (IUnitizedField)this.Fields["ElementType_HeadlossCoefficient"];
            IFieldType type = ((IDomainField)(fieldHeadlossCoefficient)).FieldType;

            return this.GetNumericValueUnit(fieldHeadlossCoefficient, type, aintId);
        }

        private string GetPressureValveSetting(string astringMask, int aintId)
        {
            // Pressure valve settings are shown from ElementType_HydraulicGrade, with
            // GetPressureValveSettingUnit reading the same field.
            IUnitizedField fieldHeadlossCoefficient = (IUnitizedField)this.Fields["ElementType_HydraulicGrade"];
            IFieldType type = ((IDomainField)(fieldHeadlossCoefficient)).FieldType;

            return this.GetNumericValue(fieldHeadlossCoefficient, type, aintId);
        }

        private string GetPressureValveSettingUnit(string astringMask, int aintId)
        {
            IUnitizedField fieldHeadlossCoefficient = (IUnitizedField)this.Fields["ElementType_HydraulicGrade"];
            IFieldType type = ((IDomainField)(fieldHeadlossCoefficient)).FieldType;

            return this.GetNumericValueUnit(fieldHeadlossCoefficient, type, aintId);
        }
        /// <summary>
        /// Resolved on first use and then reused for every id; the other field properties below
        /// follow the same lazy pattern.
        /// </summary>
        private IField DescriptionField
        {
            get
            {
                if (m_fieldDescriptionField == null)
                {
                   m_fieldDescriptionField = DomainDataSet.FieldManager.SupportElementField("IdahoControlCondition_Description", ControlConditionElementType);
                }
                return m_fieldDescriptionField;
            }
        }

        /// <summary>
        /// Backing fields for DescriptionField and SimpleConditionTypeField.
        /// </summary>
        IField m_fieldDescriptionField;
        IField m_fieldSimpleConditionTypeField;
        /// <summary>
        /// Used by GetDefaultValue; ExpandElementMask and the other readers take the simple type
        /// from Fields instead.
        /// </summary>
        private IField SimpleConditionTypeField
        {
            get
            {
                if (m_fieldSimpleConditionTypeField == null)
                {
                    m_fieldSimpleConditionTypeField = DomainDataSet.FieldManager.SupportElementField("SimpleConditionType", ControlConditionElementType);
                }
                return m_fieldSimpleConditionTypeField;
            }
        }

        /// <summary>
        /// The condition's own Label field, read for the prefix wrapper and by
        /// ExpandControlElementLabel.
        /// </summary>
        private IField ControlConditionLabelField
        {
            get
            {
                if (m_fieldControlConditionLabelField == null)
                {
                    m_fieldControlConditionLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, ControlConditionElementType);
                }

                return m_fieldControlConditionLabelField;
            }
        }

        /// <summary>
        /// Creates the label-field cache with an initial size of 16 on first access.
        /// </summary>
        private IHmIDToObjectDictionary LabelFields
        {
            get
            {
                if (m_dictionaryLabelFields == null)
                {
                    m_dictionaryLabelFields = new HmIDToObjectHashtable(16);
                }
                return m_dictionaryLabelFields;
            }
        }

        /// <summary>
        /// Per-condition boolean: whether the stored description, rather than the default masks, is
        /// the template.
        /// </summary>
        private IField DefineDescriptionField
        {
            get
            {
                if (m_fieldDefineDescription == null)
                {
                    m_fieldDefineDescription = DomainDataSet.FieldManager.SupportElementField("IdahoControlCondition_DefineDescription", ControlConditionElementType);
                }
                return m_fieldDefineDescription;
            }
        }

        /// <summary>
        /// Target field written by SaveSummary.
        /// </summary>
        private IField NotesField
        {
            get
            {
                if (m_fieldNotes == null)
                {
                    m_fieldNotes = DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.SupportElement, ControlConditionElementType);
                }
                return m_fieldNotes;
            }
        }

        /// <summary>
        /// Read and written by SaveExpandedDescription, which compares against it to skip unchanged
        /// writes.
        /// </summary>
        private IField ExpandedDescription
        {
            get
            {
                if (m_fieldExpandedDescription == null)
                {
                    m_fieldExpandedDescription = DomainDataSet.FieldManager.SupportElementField("IdahoControlCondition_ExpandedDescription", ControlConditionElementType);
                }
                return m_fieldExpandedDescription;
            }
        }
        #endregion

    }
    #endregion
}
